using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CommClassLib.SchEditor;
using CommClassLib.ValbelorComponents;

namespace PelleLin
{
    /// <summary>
    /// Вид исполнительной схемы (вкладка исполнительной схемы): по строке на команду с реле
    /// её описателя и ключами каждого реле. Листы для PDF - GetSchBmpLst.
    /// </summary>
    public class SchContainer : UserControl
    {
        private const int LINE_HEIGHT = 18;
        private const int PAGE_WIDTH = 794;
        private const int PAGE_HEIGHT = 1123;
        private const int MARGIN = 20;

        private List<string> lines = new List<string>();

        public SchContainer()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        public void SetCmdList(List<CmdDescrStruct> _cmd_lst)
        {
            lines.Clear();
            foreach (CmdDescrStruct cmd in _cmd_lst)
            {
                lines.Add(cmd.Name + " (модуль " + (cmd.NumMod + 1).ToString() + ")");
                if (cmd.Describer == null)
                    continue;
                DescriberParser parser = new DescriberParser(cmd.Describer);
                foreach (DescriberParser.SchGroupClass grp in parser.GetLstSchGrps())
                {
                    lines.Add("    " + DescribeGroup(grp));
                }
            }
            AutoScrollMinSize = new Size(PAGE_WIDTH, MARGIN * 2 + lines.Count * LINE_HEIGHT);
            Invalidate();
        }

        private static string DescribeGroup(DescriberParser.SchGroupClass _grp)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Реле ").Append(Numeration.GetNameRelay(_grp.NumRelay)).Append(": ");
            string join = _grp.LogicType.ToString() == "OR" ? " ИЛИ " : " И ";
            for (int i = 0; i < _grp.lst_NumKeys.Count; i++)
            {
                if (i > 0)
                    sb.Append(join);
                sb.Append("К").Append(Numeration.GetNameKey(_grp.lst_NumKeys[i]));
            }
            return sb.ToString();
        }

        private void DrawLines(Graphics _g, int _first, int _count, int _offset_y)
        {
            using (Font font = new Font(FontFamily.GenericSansSerif, 9f))
            {
                for (int i = 0; i < _count && _first + i < lines.Count; i++)
                {
                    _g.DrawString(lines[_first + i], font, Brushes.Black, MARGIN, _offset_y + MARGIN + i * LINE_HEIGHT);
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawLines(e.Graphics, 0, lines.Count, AutoScrollPosition.Y);
        }

        /// <summary>
        /// Схема по листам A4 (96 dpi), по строкам на лист сколько помещается.
        /// </summary>
        public List<Bitmap> GetSchBmpLst()
        {
            List<Bitmap> pages = new List<Bitmap>();
            int per_page = (PAGE_HEIGHT - 2 * MARGIN) / LINE_HEIGHT;
            for (int first = 0; first < Math.Max(lines.Count, 1); first += per_page)
            {
                Bitmap bmp = new Bitmap(PAGE_WIDTH, PAGE_HEIGHT);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    DrawLines(g, first, per_page, 0);
                }
                pages.Add(bmp);
            }
            return pages;
        }
    }
}

/*
 * Draws a black frame around the control. Once Parser is set, it also draws one 3-pixel,
 * inset-aligned rectangle for each key number that Parser reports for relay -1. The rectangles are
 * 20 by 40 pixels at X=40, spaced 80 pixels apart and roughly centred on the control's vertical
 * middle. Without a Parser, only the frame is drawn.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using CommClassLib.SchEditor;
using CommClassLib.ValbelorComponents;

namespace PelleLin.Controls.Tests
{
    public partial class ctlTestMod : UserControl
    {
        public DescriberParser Parser;         // Разборщик строк в формате VALBELOR

        const int IndentX = 40;
        const int IndentY = 40;
        const int SizeX = 20;
        const int SizeY = 40;

        public ctlTestMod()
        {
            InitializeComponent();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Pen pen = new Pen(Brushes.Black);
            e.Graphics.DrawRectangle(pen, this.ClientRectangle);

            if (Parser == null)
            {
                base.OnPaint(e);
                return;
            }

            String s_log = Parser.GetLogicFromNumRelay(-1).ToString();
            List<byte> KeyList = Parser.GetNumKeysFromNumRelay(-1);
            Pen pen2 = new Pen(Brushes.Black, 3);
            pen2.Alignment = System.Drawing.Drawing2D.PenAlignment.Inset;

            // The top offset comes from integer halving of the key count: height 190 with 3 keys
            // gives 95 - 1*80 = 15, so rectangles start at 15, 95 and 175.
            int y_center = (ClientSize.Height / 2) - (((KeyList.Count / 2) * 80));

            for (int j = 0; j < KeyList.Count; j++)
            {
                byte key = KeyList[j];

                string s_key = Numeration.GetNameKey(KeyList[j]).ToString();

                String str = "RSX" + s_key;

                Point point = new Point(IndentX, y_center + (j * 80));
                Size size = new Size(SizeX, SizeY);

                e.Graphics.DrawRectangle(pen2, new Rectangle(point, size));
            }
            base.OnPaint(e);
            
        }
    }

}

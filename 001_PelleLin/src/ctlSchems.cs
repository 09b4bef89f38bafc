using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using CommClassLib.Controls.ExSch;
using CommClassLib.Device;
using CommClassLib.ReportManager;
using CommClassLib.Utils.Observable;

namespace PelleLin
{
    /// <summary>
    /// Исполнительная схема прибора (Device.ExSch) для сохранения в PDF и BMP без редактора схем.
    /// </summary>
    public class ctlSchems : UserControl
    {
        private Device_t Device = Device_t.Instance;
        private ctlExSch ctlExSch;

        public ctlSchems()
        {
            ctlExSch = new ctlExSch();
            ctlExSch.Dock = DockStyle.Fill;
            ctlExSch.Commands = new ObservableList<ExCommand>();
            Size = new Size(620, 480);
            Controls.Add(ctlExSch);
        }

        /// <summary>
        /// Заполняет схему командами, считанными из прибора.
        /// </summary>
        public void Refill()
        {
            // The diagram adds its rows through Invoke when called from another thread, which
            // needs a window handle.
            if (!ctlExSch.IsHandleCreated)
            {
                var handle = ctlExSch.Handle;
            }
            // built anew from the switching matrix read last, as the scheme editor does (the read's
            // answers only append to ExSch, so a second read would repeat every command)
            Device.ExSch_FromCommMx();
            ctlExSch.Commands.Clear();
            ctlExSch.Commands.AddRange(Device.ExSch);
        }

        /// <summary>
        /// Изображения команд схемы сверху вниз.
        /// </summary>
        private List<Bitmap> GetSchemBitmaps()
        {
            Refill();
            return ctlExSch.GetBitmapsLst();
        }

        public void SaveSchemToPDF(string filename)
        {
            ReportManager.Instance.SaveSch2Pdf(filename, GetSchemBitmaps());
        }

        /// <summary>
        /// Команды схемы, сложенные одна под другой в один рисунок; без команд рисунок пустой (1x1).
        /// </summary>
        public void SaveSchemToBMP(string filename)
        {
            List<Bitmap> schsBitmapsLst = GetSchemBitmaps();

            int maxWidth = 0;
            int totalHeight = 0;
            foreach (Bitmap bitmap in schsBitmapsLst)
            {
                maxWidth = Math.Max(maxWidth, bitmap.Width);
                totalHeight += bitmap.Height;
            }

            using (Bitmap finalBitmap = new Bitmap(Math.Max(maxWidth, 1), Math.Max(totalHeight, 1)))
            {
                using (Graphics g = Graphics.FromImage(finalBitmap))
                {
                    g.Clear(Color.White);
                    int height = 0;
                    foreach (Bitmap bitmap in schsBitmapsLst)
                    {
                        g.DrawImage(bitmap, 0, height);
                        height += bitmap.Height;
                    }
                }
                finalBitmap.Save(filename, System.Drawing.Imaging.ImageFormat.Bmp);
            }
        }
    }
}

/*
 * Panel that paints its own rounded background and outline and clips itself to the same rounded
 * shape. LineWidth and Smoothing raise their change events and repaint only when the value really
 * changes. OnPaint fills a rectangle inset by LineWidth, then outlines that same rectangle with a
 * ForeColor pen LineWidth wide. It then sets Region to a rectangle inset by half of LineWidth, and
 * finally lets base painting and Paint handlers run.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CommClassLib.Utils;

namespace CommClassLib.Controls
{
    public class CustomPanel : Panel
    {
        protected float _LineWidth = 2f;

        [Category("Внешний вид")]
        [Description("Толщина линии обводки.")]
        [DefaultValue(2)]
        [Browsable(true)]
        public float LineWidth
        {
            get { return _LineWidth; }
            set
            {
                float o = _LineWidth;
                float n = value;
                if (o != n)
                {
                    _LineWidth = n;
                    OnLineWidthChanged(o, n);
                }
            }
        }

        public event ChangedEventHandler<float>? LineWidthChanged;

        protected void OnLineWidthChanged(float o, float n)
        {
            ChangedEventArgs<float> args = new ChangedEventArgs<float>(o, n);
            LineWidthChanged?.Invoke(this, args);
            this.Refresh();
        }


        protected float _Smoothing = 0f;

        [Category("Внешний вид")]
        [Description("Насколько закруглена форма панели.")]
        [DefaultValue(0)]
        [Browsable(true)]
        public float Smoothing
        {
            get { return _Smoothing; }
            set
            {
                float o = _Smoothing;
                float n = value;
                if (o != n)
                {
                    _Smoothing = n;
                    OnSmoothingChanged(o, n);
                }
            }
        }

        public event ChangedEventHandler<float>? SmoothingChanged;

        protected void OnSmoothingChanged(float o, float n)
        {
            ChangedEventArgs<float> args = new ChangedEventArgs<float>(o, n);
            SmoothingChanged?.Invoke(this, args);
            this.Refresh();
        }


        [Browsable(false)]
        private BorderStyle BorderStyle;

        public CustomPanel()
        {
            // OnPaint redraws the whole background on every paint, so double buffering keeps that
            // from flickering.
            this.DoubleBuffered = true;
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.HighQuality;

            RectangleF rect = ClientRectangle;

            // With LineWidth 2, a 100x50 client gives a fill rectangle of (2, 2, 96, 46).
            rect.X += LineWidth;
            rect.Y += LineWidth;
            rect.Width -= LineWidth * 2;
            rect.Height -= LineWidth * 2;

            ViewUtils.FillRoundedRectangle(g, new SolidBrush(this.BackColor),
                rect, Smoothing, Direction8.All);

            // A LineWidth of 0 or less draws no outline, but the fill and Region are still inset
            // by it.
            if (LineWidth > 0)
            {
                rect = ClientRectangle;

                rect.X += LineWidth;
                rect.Y += LineWidth;
                rect.Width -= LineWidth * 2;
                rect.Height -= LineWidth * 2;

                Pen pen = new Pen(this.ForeColor, LineWidth);
                ViewUtils.DrawRoundedRectangle(g, pen, rect, Smoothing, Direction8.All);
            }

            // A pen is centred on its path, so the outline reaches LineWidth/2 outside the inset
            // rectangle, and this Region edge sits on that outer edge. For example, LineWidth 2
            // gives a stroke over x 1 to 3 and a Region of (1, 1, 98, 48).
            RectangleF rect2 = ClientRectangle;
            rect2.X += LineWidth / 2f;
            rect2.Y += LineWidth / 2f;
            rect2.Width -= LineWidth;
            rect2.Height -= LineWidth;

            GraphicsPath path = new GraphicsPath();
            ViewUtils.AddRoundedRectangle(path, rect2, Smoothing, Direction8.All);
            this.Region = new Region(path);

            // Called last so Paint handlers draw on top of the custom background.
            base.OnPaint(e);
        }
    }
}

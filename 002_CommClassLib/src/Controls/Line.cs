/*
 * Draws a straight or curved line onto its parent's surface rather than its own. The control stays
 * invisible and only supplies bounds, colour and shape settings. Whenever its parent changes, it
 * moves a Paint handler from the old parent to the new one. That handler draws a Bezier curve
 * inside the control's rectangle, offset to its Location. Each shape property raises its own
 * change event and triggers a redraw.
 */
using CommClassLib.Utils;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommClassLib.Controls
{
    public class Line : Control
    {
        protected int _LineWidth = 1;
        [System.ComponentModel.Category("Внешний вид")]
        [System.ComponentModel.DefaultValue(1)]
        [System.ComponentModel.Browsable(true)]
        public int LineWidth
        {
            get
            {
                return _LineWidth;
            }
            set
            {
                var o = _LineWidth;
                var n = value;
                if (o != n)
                {
                    _LineWidth = value;
                    OnLineWidthChanged(o, n);
                }
            }
        }
        public event ChangedEventHandler<int> LineWidthChanged;
        /// <summary>
        /// Each shape setter raises its event only on a real change, then repaints the control and
        /// invalidates the parent, because the visible curve is drawn on the parent's surface.
        /// </summary>
        protected void OnLineWidthChanged(int o, int n)
        {
            var e = new ChangedEventArgs<int>(o, n);
            LineWidthChanged?.Invoke(this, e);
            Refresh();
            Parent?.Invalidate();
        }
        protected int _LineAngle = 0;
        [System.ComponentModel.Category("Внешний вид")]
        [System.ComponentModel.DefaultValue(0)]
        [System.ComponentModel.Browsable(true)]
        public int LineAngle
        {
            get
            {
                return _LineAngle;
            }
            set
            {
                var o = _LineAngle;
                var n = value;
                if (o != n)
                {
                    _LineAngle = value;
                    OnLineAngleChanged(o, n);
                }
            }
        }
        public event ChangedEventHandler<int> LineAngleChanged;
        protected void OnLineAngleChanged(int o, int n)
        {
            var e = new ChangedEventArgs<int>(o, n);
            LineAngleChanged?.Invoke(this, e);
            Refresh();
            Parent?.Invalidate();
        }
        /// <summary>
        /// Fraction of the control width spanned by the two middle control points; 0 puts both at
        /// the centre.
        /// </summary>
        protected float _ArcWidthPrc = 0;
        [System.ComponentModel.Category("Внешний вид")]
        [System.ComponentModel.DefaultValue(0)]
        [System.ComponentModel.Browsable(true)]
        public float ArcWidthPrc
        {
            get
            {
                return _ArcWidthPrc;
            }
            set
            {
                var o = _ArcWidthPrc;
                var n = value;
                if (o != n)
                {
                    _ArcWidthPrc = value;
                    OnArcWidthChanged(o, n);
                }
            }
        }
        public event ChangedEventHandler<float> ArcWidthChanged;
        protected void OnArcWidthChanged(float o, float n)
        {
            var e = new ChangedEventArgs<float>(o, n);
            ArcWidthChanged?.Invoke(this, e);
            Refresh();
            Parent?.Invalidate();
        }
        /// <summary>
        /// Fraction of the control height by which the middle control points are pushed
        /// perpendicular to the line. A value of 0, together with ArcWidthPrc 0, gives a straight
        /// line.
        /// </summary>
        protected float _ArcHeight = 0;
        [System.ComponentModel.Category("Внешний вид")]
        [System.ComponentModel.DefaultValue(0)]
        [System.ComponentModel.Browsable(true)]
        public float ArcHeightPrc
        {
            get
            {
                return _ArcHeight;
            }
            set
            {
                var o = _ArcHeight;
                var n = value;
                if (o != n)
                {
                    _ArcHeight = value;
                    OnArcHeightChanged(o, n);
                }
            }
        }
        public event ChangedEventHandler<float> ArcHeightChanged;
        protected void OnArcHeightChanged(float o, float n)
        {
            var e = new ChangedEventArgs<float>(o, n);
            ArcHeightChanged?.Invoke(this, e);
            Refresh();
            Parent?.Invalidate();
        }
        /// <summary>
        /// Parent whose Paint event currently carries the drawing handler, kept so the handler can
        /// be detached when the parent changes.
        /// </summary>
        private Control PrevParent = null;
        private System.ComponentModel.IContainer components = null;
        public Line()
        {
            InitializeComponent();
            SetStyle
            (
                ControlStyles.SupportsTransparentBackColor,
                true
            );
            BackColor = Color.Transparent;
            ParentChanged += Paint_OnParentChanged;
            // The control never paints itself; its bounds only place the curve that the parent's
            // Paint handler draws.
            Visible = false;
        }
        private void Paint_OnParentChanged(object sender, EventArgs e)
        {
            if (PrevParent != null)
            {
                PrevParent.Paint -= Parent_Paint;
            }
            if (Parent != null)
            {
                Parent.Paint += Parent_Paint;
            }
            PrevParent = Parent;
        }
        /// <summary>
        /// Draws a cubic Bezier whose ends lie on the control's edges, along a line through its
        /// centre at LineAngle degrees.
        /// </summary>
        private void Parent_Paint(object sender, PaintEventArgs e)
        {
            var g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            var l = Math.PI / 180.0 * LineAngle;
            double w = Width / 2;
            // The half-length is the smaller of the distances from the centre to the vertical and
            // horizontal edges along that angle. At 0 degrees the sine term is infinite, so the
            // cosine term wins.
            w = Math.Min
            (
                w / Math.Abs(Math.Cos(l)),
                w / Math.Abs(Math.Sin(l))
            );
            double h = Height / 2;
            h = Math.Min
            (
                h / Math.Abs(Math.Cos(l)),
                h / Math.Abs(Math.Sin(l))
            );
            // Example at 45 degrees in a 100 by 40 control: w becomes 70.7 and w1 50, h becomes
            // 28.3 and h1 20, so the ends are (0,0) and (100,40), corner to corner. At 0 degrees
            // the ends are (0,20) and (100,20).
            int w1 = (int)(w * Math.Cos(l));
            int h1 = (int)(h * Math.Sin(l));
            var p1 = new PointF
            (
                Width / 2 - w1,
                Height / 2 - h1
            );
            var p4 = new PointF
            (
                Width / 2 + w1,
                Height / 2 + h1
            );
            var w2 = Width * ArcWidthPrc;
            var h2 = Height * ArcHeightPrc;
            // The middle control points sit half of w2 on either side of the centre along the line
            // and are shifted by h2 against the perpendicular. Example at 0 degrees in 100 by 40
            // with ArcWidthPrc 0.5 and ArcHeightPrc 0.25: p2 is (25,10) and p3 is (75,10), so the
            // curve bows toward the top.
            var p2 = new PointF
            (
                (int)(Width / 2 - w2 / 2 * Math.Cos(l) - h2 * Math.Cos(l + Math.PI / 2)),
                (int)(Height / 2 - w2 / 2 * Math.Sin(l) - h2 * Math.Sin(l + Math.PI / 2))
            );
            var p3 = new PointF
            (
                (int)(Width / 2 + w2 / 2 * Math.Cos(l) - h2 * Math.Cos(l + Math.PI / 2)),
                (int)(Height / 2 + w2 / 2 * Math.Sin(l) - h2 * Math.Sin(l + Math.PI / 2))
            );
            var p = new Pen(ForeColor, LineWidth);
            // The parent's Graphics uses parent client coordinates, so the drawing is shifted by
            // Location. The transform is reset afterwards so the parent's other painting is
            // unaffected.
            g.TranslateTransform(Location.X, Location.Y);
            g.DrawBezier(p, p1, p2, p3, p4);
            g.ResetTransform();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}

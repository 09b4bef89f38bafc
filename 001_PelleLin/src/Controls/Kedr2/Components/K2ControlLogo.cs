/*
 * A control that draws a logo from shapes defined in a 100 by 100 design space. It scales them
 * uniformly and centres them in the client area, and fills them with ForeColor. It also clips the
 * control's own Region to the shape, so only the logo's outline is visible.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;

namespace PelleLin.Controls.Kedr2.Components
{
    public class K2ControlLogo : System.Windows.Forms.Control
    {
        public K2ControlLogo() : base()
        {
                            
        }
        /// <summary>
        /// The region passed in starts infinite, so intersecting it with the path leaves exactly
        /// the path's area. With the path's default alternate fill mode, the inner closed curves
        /// overlap the outer figure and are cut out as openings. The second path is then unioned
        /// in.
        /// </summary>
        protected void Draw(System.Drawing.Region reg)
        {
            GraphicsPath path=new GraphicsPath();
            path.AddLines(new PointF[]{
                new PointF(30, 98), // Points
                new PointF(50, 2),
                new PointF(64, 78)
            });
            path.AddCurve(new PointF[]{
                new PointF(30, 98), // Direction point
                new PointF(51, 69), // Bottom point
                new PointF(64, 78)  // Direction point
            });
            path.CloseFigure();
            path.AddCurve(new PointF[]{
                new PointF(42, 67), // Right upper point
                new PointF(44, 57), // Right bottom point
                new PointF(54, 50), // Left bottom point
                new PointF(56, 62)  // Left bottom point
            });
            path.CloseFigure();
            path.AddCurve(new PointF[]{
                new PointF(44, 51), // Left upper point
                new PointF(50, 26), // Upper point
                new PointF(55, 45)  // Right upper
                            });
            path.CloseFigure();
            reg.Intersect(path);
            GraphicsPath path1 = new GraphicsPath();
            path1.AddCurve(new PointF[]{
                new PointF(17, 34), // Left point
                new PointF(66, 34), // Right point
                new PointF(50, 38), // Right bottom
                new PointF(86, 43), // Right bottom
                new PointF(35, 43), // Left bottom
                new PointF(50, 39)  // Left bottom
            });
            path1.CloseFigure();
            reg.Union(path1);

        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g=e.Graphics;
            g.SmoothingMode=SmoothingMode.AntiAlias;
            g.InterpolationMode=InterpolationMode.HighQualityBilinear;
            g.CompositingQuality=CompositingQuality.HighQuality;
            Region reg=new Region();            
            Draw(reg);
            Single xRatio=(Single)ClientSize.Width/100f;
            Single yRatio=(Single)ClientSize.Height/100f;
            Single ratio=Math.Min(xRatio, yRatio);
            // The scale is applied first and the centring offset second, in pixels. For a 200 by
            // 100 client the ratio is 1 and the shape moves 50 pixels right.
            reg.Transform(new Matrix(ratio, 0, 0, ratio, 0, 0));
            reg.Transform(new Matrix(1, 0, 0, 1, (ClientSize.Width-100f*ratio)/2, (ClientSize.Height-100f*ratio)/2));
            g.FillRegion(new SolidBrush(ForeColor), reg);
            // The control's Region is replaced only when the computed shape differs. This keeps
            // the window's clipping from being reset on every paint when the size has not changed.
            if (Region == null || !Region.Equals(reg, g))
                Region = reg;
            base.OnPaint(e);
        }
    }
}

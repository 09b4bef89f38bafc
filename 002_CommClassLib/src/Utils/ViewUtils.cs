using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;

namespace CommClassLib.Utils
{
    /// <summary>
    /// Drawing helpers shared by the controls and the reports: rounded rectangles and shapes,
    /// arrows, fitting a font into a box, resizing images.
    /// </summary>
    public static class ViewUtils
    {
        /// <summary>
        /// Corner radius from the smoothing: 0 gives square corners, 1 gives half of the smaller
        /// side (fully round ends).
        /// </summary>
        static float GetRadius(RectangleF rect, float smoothing)
        {
            if (smoothing < 0f) smoothing = 0f;
            if (smoothing > 1f) smoothing = 1f;
            return Math.Min(rect.Width, rect.Height) / 2f * smoothing;
        }

        /// <summary>
        /// Adds a closed rectangle to the path; the corners named in dir are rounded by smoothing.
        /// </summary>
        public static void AddRoundedRectangle(GraphicsPath path, RectangleF rect, float smoothing, Direction8 dir)
        {
            float r = GetRadius(rect, smoothing);
            float d = r * 2f;
            path.StartFigure();
            if (d <= 0f || rect.Width <= 0f || rect.Height <= 0f)
            {
                path.AddRectangle(rect);
                path.CloseFigure();
                return;
            }
            bool tl = (dir & Direction8.TopLeft) == Direction8.TopLeft;
            bool tr = (dir & Direction8.TopRight) == Direction8.TopRight;
            bool br = (dir & Direction8.BottomRight) == Direction8.BottomRight;
            bool bl = (dir & Direction8.BottomLeft) == Direction8.BottomLeft;

            if (tl) path.AddArc(rect.X, rect.Y, d, d, 180, 90);
            else path.AddLine(rect.X, rect.Y, rect.X, rect.Y);
            if (tr) path.AddArc(rect.Right - d, rect.Y, d, d, 270, 90);
            else path.AddLine(rect.Right, rect.Y, rect.Right, rect.Y);
            if (br) path.AddArc(rect.Right - d, rect.Bottom - d, d, d, 0, 90);
            else path.AddLine(rect.Right, rect.Bottom, rect.Right, rect.Bottom);
            if (bl) path.AddArc(rect.X, rect.Bottom - d, d, d, 90, 90);
            else path.AddLine(rect.X, rect.Bottom, rect.X, rect.Bottom);
            path.CloseFigure();
        }

        public static void FillRoundedRectangle(Graphics g, Brush brush, RectangleF rect, float smoothing, Direction8 dir)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                AddRoundedRectangle(path, rect, smoothing, dir);
                g.FillPath(brush, path);
            }
        }

        public static void DrawRoundedRectangle(Graphics g, Pen pen, RectangleF rect, float smoothing, Direction8 dir)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                AddRoundedRectangle(path, rect, smoothing, dir);
                g.DrawPath(pen, path);
            }
        }

        /// <summary>
        /// Adds the shape inscribed in rect: Rectangle (rounded by smoothing at the corners in dir),
        /// Semicircle (a rectangle whose short ends are half circles, a circle for a square rect;
        /// smoothing 0 keeps it square), Triangle (pointing right). None adds nothing.
        /// </summary>
        public static void AddShape(GraphicsPath path, Shapes shape, RectangleF rect, float smoothing, Direction8 dir)
        {
            switch (shape)
            {
                case Shapes.Rectangle:
                    AddRoundedRectangle(path, rect, smoothing, dir);
                    break;
                case Shapes.Semicircle:
                    AddRoundedRectangle(path, rect, smoothing, Direction8.All);
                    break;
                case Shapes.Triangle:
                    path.StartFigure();
                    path.AddPolygon(new PointF[] {
                        new PointF(rect.X, rect.Y),
                        new PointF(rect.Right, rect.Y + rect.Height / 2f),
                        new PointF(rect.X, rect.Bottom) });
                    path.CloseFigure();
                    break;
            }
        }

        /// <summary>
        /// Draws a line from (x1,y1) to (x2,y2) with an open arrow head of the given size at the end.
        /// </summary>
        public static void DrawArrow(Graphics g, Pen pen, int x1, int y1, int x2, int y2, int size)
        {
            g.DrawLine(pen, x1, y1, x2, y2);
            double len = Math.Sqrt((double)(x2 - x1) * (x2 - x1) + (double)(y2 - y1) * (y2 - y1));
            if (len < 1 || size <= 0)
                return;
            double ux = (x2 - x1) / len;
            double uy = (y2 - y1) / len;
            PointF tip = new PointF(x2, y2);
            PointF p1 = new PointF((float)(x2 - size * ux - size * uy / 2), (float)(y2 - size * uy + size * ux / 2));
            PointF p2 = new PointF((float)(x2 - size * ux + size * uy / 2), (float)(y2 - size * uy - size * ux / 2));
            g.DrawLine(pen, tip, p1);
            g.DrawLine(pen, tip, p2);
        }

        /// <summary>
        /// The largest font size (in the font's unit) at which text fits into width x height.
        /// </summary>
        public static float GetOptimalFontSize(Font font, Graphics g, string text, float width, float height, StringFormat sf = null)
        {
            if (String.IsNullOrEmpty(text) || width <= 0 || height <= 0)
                return font.Size;
            SizeF sz = sf == null ? g.MeasureString(text, font) : g.MeasureString(text, font, new PointF(0, 0), sf);
            if (sz.Width <= 0 || sz.Height <= 0)
                return font.Size;
            float size = font.Size * Math.Min(width / sz.Width, height / sz.Height);
            // Text size is not exactly proportional to the em size: step down until it fits.
            for (int i = 0; i < 20 && size > 1f; i++)
            {
                using (Font f = new Font(font.FontFamily, size, font.Style, font.Unit))
                {
                    SizeF s = sf == null ? g.MeasureString(text, f) : g.MeasureString(text, f, new PointF(0, 0), sf);
                    if (s.Width <= width && s.Height <= height)
                        break;
                }
                size *= 0.95f;
            }
            return size < 1f ? 1f : size;
        }

        public static Bitmap ResizeImage(Image img, int width, int height)
        {
            return (Bitmap)ViewManager.ViewManager.ResizeImage(img, width, height);
        }

        /// <summary>
        /// One list row per public field of the structure: name and value (arrays as values joined
        /// by spaces).
        /// </summary>
        public static ListViewItem[] GetStructMembersWithValues(object value, Type type)
        {
            List<ListViewItem> items = new List<ListViewItem>();
            foreach (FieldInfo fi in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object v = value == null ? null : fi.GetValue(value);
                string s;
                if (v is IEnumerable && !(v is string))
                {
                    List<string> parts = new List<string>();
                    foreach (object o in (IEnumerable)v)
                        parts.Add(Convert.ToString(o));
                    s = String.Join(" ", parts);
                }
                else
                    s = Convert.ToString(v);
                items.Add(new ListViewItem(new string[] { fi.Name, s }));
            }
            return items.ToArray();
        }
    }
}

/*
 * Draws a relay symbol as a WinForms control: a rounded frame, three terminal circles, captions
 * and a contact whose tilt shows the open or closed state. Width and Height hide the base
 * properties, and their setters recompute the drawing area and end points from the new size.
 * OnPaint derives every point from that area, so the symbol scales with the control. The position
 * and fault methods only change fields and call Invalidate, leaving the redraw to OnPaint.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Windows.Forms.VisualStyles;
using System.Drawing.Drawing2D;

namespace CommClassLib.UserControls
{
    public class Relay : UserControl
    {
        #region == Переменные и Константы ==
        public const int RHEIGHT = 75;// высота компоненты по умолчанию
        public const int RWIDTH = 75;// ширина компоненты по умолчанию

        /// <summary>
        /// Taken at mid-height on the left and right edges of RelayArea; for 75 x 75 they are (5,
        /// 37) and (50, 37).
        /// </summary>
        public Point StartPoint,EndPoint;//две конечные точки реле
        public bool RelayPosition;//положение реле ЗАМК=false,ОТК=true
        public bool RelayPositionOld;//старое положение реле ЗАМК=false,ОТК=true
        public bool IsSelected;//состояние реле  выделено
        public Brush SelectionBrush;//выделение реле
        /// <summary>
        /// Inset 5 px from the left and top, and 30 px narrower and 10 px shorter than the control,
        /// leaving room on the right for terminal captions; for 75 x 75 it is (5, 5, 45, 65).
        /// </summary>
        private Rectangle RelayArea;//область отображения контролла
        public int NumLinkedCommand;//№ команды руководства, "привязанной" к данному реле
        private int _height;
        private int _width;
        /// <summary>
        /// The constructors set Height before Width, so the Height setter first runs with width 0
        /// and this setter then produces the final layout.
        /// </summary>
        public new int Width
        {
            get { return _width; }
            set
            {
                _width = value;

                Size = new Size(Width, Height);
                RelayArea = new Rectangle(5, 5, Width - 30, Height - 10);
                StartPoint = new Point(RelayArea.X, RelayArea.Height / 2 + RelayArea.Y);
                EndPoint = new Point(RelayArea.Width + RelayArea.X, StartPoint.Y);
            }
        }
        public new int Height
        {
            get { return _height; }
            set
            {
                _height = value;
                RelayArea = new Rectangle(5, 5, Width - 30, Height - 10);
                StartPoint = new Point(RelayArea.X, RelayArea.Height / 2 + RelayArea.Y);
                EndPoint = new Point(RelayArea.Width + RelayArea.X, StartPoint.Y);
                Size = new Size(Width, Height);
            }
        }
        #endregion
        #region == Метод: RelayInit Инициализация реле() ==
        /// <summary>
        /// Called after both sizes are set. The end points here get Location.X added to X; a later
        /// Width or Height change recomputes them without it.
        /// </summary>
        private void RelayInit()
        //Метод: Инициализация реле
        {
            Size = new Size(Width, Height);
            RelayArea = new Rectangle(5, 5, Width - 30, Height - 10);
            RelayPosition = false;
            // BackColor accepts Color.Transparent only with this style set; without it the
            // assignment throws.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
            Invalidate();
            Update();
            StartPoint = new Point(RelayArea.X + Location.X, RelayArea.Height / 2 + RelayArea.Y);
            EndPoint = new Point(RelayArea.Width + RelayArea.X + Location.X, StartPoint.Y);
            IsSelected = false;
            SelectionBrush = Brushes.LightSkyBlue;
            NumLinkedCommand = -1;
        }
        #endregion


        private static Brush NormalContactColor = Brushes.CornflowerBlue;
        private static Brush MulfunctionContactColor = Brushes.Tomato;
        private Brush ContactColor = NormalContactColor;
        private Color RelColor = Color.Black;

        public bool TextVisible = true;
        /// <summary>
        /// A field that hides Control.Text; OnPaint draws this field beside the left terminal, not
        /// the base property.
        /// </summary>
        public new string Text = "";
        public string EP1_Caption = "1";
        public string EP2_Caption = "2";
        public string RelayCaption = "Реле";

        /// <summary>
        /// Конструктор из кода
        /// </summary>
        public Relay()
        {
            Height = RHEIGHT;
            Width = RWIDTH;
            RelayInit();
        }
        /// <summary>
        /// Конструктор из кода
        /// </summary>
        /// <param name="W">Ширина контрола</param>
        /// <param name="H">Высота контрола</param>
        public Relay(int W, int H)
        {
            Height = H;
            Width = W;
            RelayInit();
        }

        #region == Методы ==

        /// <summary>
        /// Layers: the frame, filled with SelectionBrush when IsSelected; the frame outlined again
        /// so the fill does not hide its edge; an outer border 1 px larger with radius 8; then
        /// leads, contact, captions and, last, the terminal circles over the line ends.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Pen p = new Pen(Brushes.Black, 1f);
            p.LineJoin = LineJoin.Bevel;
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;

            DrawRoundRect(g, p, RelayArea, 7f, IsSelected, SelectionBrush);
            DrawRoundRect(g, p, RelayArea, 7f, false, Brushes.Transparent);

            p.Brush = Brushes.LightSteelBlue;

            DrawRoundRect(g, p, new Rectangle(RelayArea.X - 1, RelayArea.Y - 1, RelayArea.Width + 2, RelayArea.Height + 2), 8f, false, Brushes.Transparent);

            p.Brush = Brushes.LightSlateGray;
            p.Width = 2f;
            Point P1 = new Point(RelayArea.X, RelayArea.Height / 2 + RelayArea.Y);
            Point P2 = new Point(RelayArea.Width + RelayArea.X, P1.Y);

            Point P3 = new Point(RelayArea.X + RelayArea.Width / 3, P1.Y);
            Point P4 = new Point(RelayArea.X + 2 * RelayArea.Width / 3, P1.Y);

            // Right terminals at one and two thirds of the area height; for a 65 px area, Y is 26
            // and 49.
            Point P7 = new Point(RelayArea.Width + RelayArea.X, RelayArea.Height / 3 + RelayArea.Y);
            Point P8 = new Point(RelayArea.Width + RelayArea.X, RelayArea.Height - RelayArea.Height / 3 + RelayArea.Y);

            // P11 and P12 sit half and a quarter of the area width left of the right edge (28 and
            // 39 for width 45). The leads run from P8 to P11, up to P7's height, and from P12 to
            // P7, leaving the gap P11 to P12 for the contact.
            Point P11 = new Point(P8.X - RelayArea.Width / 2, P7.Y);
            Point P12 = new Point(P8.X - RelayArea.Width / 4, P7.Y);
            g.DrawLine(p, P8, new Point(P11.X, P8.Y));
            g.DrawLine(p, new Point(P11.X, P8.Y), new Point(P11.X, P7.Y));
            g.DrawLine(p, new Point(P12.X, P7.Y), new Point(P7.X, P7.Y));

            // Setting the pen's Brush changes its colour, so the contact shows Tomato after
            // RelayWrongPosition(true).
            p.Brush = ContactColor;
            Point P10 = new Point(P4.X, P4.Y);
            // A true position means open. The contact end is pulled left by S/3 and raised by
            // S/2 so the contact is drawn tilted. For S = 11 that is 3 left and 5 up.
            if (RelayPosition)
            {
                int S = P12.X - P11.X;
                P12.X -= S / 3;
                P12.Y -= S / 2;
            }
            g.DrawLine(p, P11, P12);

            if (TextVisible)
            {
                p.Brush = Brushes.Black;
                g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                g.DrawString(Text, SystemFonts.CaptionFont, p.Brush, new Point(P1.X + 10,
                    P1.Y - SystemFonts.CaptionFont.Height / 2));
                g.DrawString(EP1_Caption, SystemFonts.CaptionFont, p.Brush, new Point(P7.X + 5,
                    P7.Y - SystemFonts.CaptionFont.Height / 2));
                g.DrawString(EP2_Caption, SystemFonts.CaptionFont, p.Brush, new Point(P8.X + 5,
                    P8.Y - SystemFonts.CaptionFont.Height / 2));
                // Both coordinates come from RelayArea.Height; for a 65 px area the caption starts
                // at (21, 55).
                g.DrawString(RelayCaption, SystemFonts.CaptionFont, p.Brush, new Point(RelayArea.Height / 3, RelayArea.Height - 10));
            }
            p.Width = 1f;

            g.FillEllipse(Brushes.White, new Rectangle(new Point(P1.X - 3, P1.Y - 3), new Size(6, 6)));
            g.DrawEllipse(p, new Rectangle(new Point(P1.X - 3, P1.Y - 3), new Size(6, 6)));

            g.FillEllipse(Brushes.White, new Rectangle(new Point(P7.X - 3, P7.Y - 3), new Size(6, 6)));
            g.DrawEllipse(p, new Rectangle(new Point(P7.X - 3, P7.Y - 3), new Size(6, 6)));

            g.FillEllipse(Brushes.White, new Rectangle(new Point(P8.X - 3, P8.Y - 3), new Size(6, 6)));
            g.DrawEllipse(p, new Rectangle(new Point(P8.X - 3, P8.Y - 3), new Size(6, 6)));
        }
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
        }
        /// <summary>
        /// Builds a closed path of four edges and four arcs of diameter 2 * radius, starting at
        /// 270, 0, 90 and 180 degrees from the top-right corner. It draws the outline, then fills
        /// it when fill is set. The shared Graphics is switched to AntiAlias, which stays in effect
        /// for the rest of OnPaint.
        /// </summary>
        public void DrawRoundRect(Graphics g, Pen p, Rectangle rect, float radius, bool fill, Brush b)
        {
            GraphicsPath gp = new GraphicsPath();
            g.SmoothingMode = SmoothingMode.AntiAlias;
            gp.AddLine(rect.X + radius, rect.Y, rect.X + rect.Width - (radius * 2), rect.Y);
            gp.AddArc(rect.X + rect.Width - (radius * 2), rect.Y, radius * 2, radius * 2, 270, 90);
            gp.AddLine(rect.X + rect.Width, rect.Y + radius, rect.X + rect.Width, rect.Y + rect.Height - (radius * 2));
            gp.AddArc(rect.X + rect.Width - (radius * 2), rect.Y + rect.Height - (radius * 2), radius * 2, radius * 2, 0, 90);
            gp.AddLine(rect.X + rect.Width - (radius * 2), rect.Y + rect.Height, rect.X + radius, rect.Y + rect.Height);
            gp.AddArc(rect.X, rect.Y + rect.Height - (radius * 2), radius * 2, radius * 2, 90, 90);
            gp.AddLine(rect.X, rect.Y + rect.Height - (radius * 2), rect.X, rect.Y + radius);
            gp.AddArc(rect.X, rect.Y, radius * 2, radius * 2, 180, 90);
            gp.CloseFigure();

            g.DrawPath(p, gp);
            if (fill)
            {
                g.FillPath(b, gp);
            }
            gp.Dispose();
        }
        /// <summary>
        /// Saves the previous state in RelayPositionOld before flipping, then requests a repaint.
        /// </summary>
        public void ChangeRelayPosition()
        //Метод: Переключение реле ЗАМК->ОТК->ЗАМК
        {
            RelayPositionOld = RelayPosition;
            RelayPosition = !RelayPosition;
            Invalidate();
        }
        public void SetRelayPosition(bool val)
        {
            RelayPositionOld = RelayPosition;
            RelayPosition = val;
            Invalidate();
        }
        /// <summary>
        /// Changes only the contact colour, not the position.
        /// </summary>
        public void RelayWrongPosition(bool p)
        {
            if (p)
                ContactColor = MulfunctionContactColor;
            else
                ContactColor = NormalContactColor;
            Invalidate();
        }
        #endregion

    }
}

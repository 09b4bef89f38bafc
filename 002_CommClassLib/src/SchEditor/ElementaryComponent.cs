/*
 * Shows one schematic element as a WinForms control. Its picture comes from a given bitmap or from
 * an SVG file rendered at half scale. Two connection points, input on the left edge and output
 * near the right edge, sit at the height fraction YProportion. OnResize and SetPoints recompute
 * these points, and GetInPoint and GetOutPoint shift them by Location into the parent's
 * coordinates. The picture is produced only through PaintProc, which GetCtrlImg and PaintToBitmap
 * call on a fresh bitmap; OnPaint adds nothing to the base control. Derived classes can override
 * ColSchFill, CalcPoints, PaintProc and PaintToBitmap.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Svg;


namespace CommClassLib.SchEditor
{
    public class ElementaryComponent : UserControl
    {
        /// <summary>
        /// Connection points in the control's own coordinates, set by CalcPoints; callers read them
        /// through GetInPoint and GetOutPoint, which add Location.
        /// </summary>
        private Point InPoint;
        private Point OutPoint;
        private static Color ClrBody_A = Color.Transparent;
        private static Color ClrStroke_A = Color.Black;
        private static Color ClrText_A = Color.Black;
        /// <summary>
        /// Fraction of the height at which both connection points sit, e.g. 0.5 on a 50-pixel-high
        /// control gives Y = 25.
        /// </summary>
        private float YProportion;
        /// <summary>
        /// Follows the control's size minus one pixel, together with its Location; OnResize keeps
        /// it current.
        /// </summary>
        private Rectangle DrawRect;

        /// <summary>
        /// Size that OnResize forces while DefSize is true; also the size of the initial DrawRect.
        /// </summary>
        protected int DEF_WIDTH = 50;
        protected int DEF_HEIGHT = 50;

        /// <summary>
        /// Last image made by PaintToBitmap; each call to that method disposes the previous one
        /// before making a new one.
        /// </summary>
        public Bitmap ControlImg;

        public List<string> lst_ParNames = null;
        public List<string> lst_Parameters = null;

        /// <summary>
        /// Anchor for the designator text in parent coordinates, computed by the SetTxtPoint
        /// methods from the current Location and size.
        /// </summary>
        public Point TxtPoint;
        public TxtLabel Designator;

        #region Псевдочастные поля и свойства класса
        private bool b_DefSize = false;

        protected struct ColorSchema
        {
            public Color Body;
            public Color Stroke;
            public Color Text;
        }
        /// <summary>
        /// Устанавливает точку пивота текста для данного блока
        /// </summary>
        /// <param name="VertSpace">Отступ вверх</param>
        public void SetTxtPoint_Top(int VertSpace)
        {
            // Horizontal centre of the control, VertSpace pixels above its top edge; e.g. Location
            // (100,40), Width 50 and VertSpace 10 give (125,30).
            TxtPoint = new Point(this.Location.X + this.Width / 2, this.Location.Y - VertSpace);
        }
        /// <summary>
        /// Устанавливает точку пивота текста для данного блока
        /// </summary>
        /// <param name="hor_space">Отступ в лево.</param>
        public void SetTxtPoint_Left(int hor_space)
        {
            // Vertical centre of the control, hor_space pixels past its right edge; e.g. Location
            // (100,40), 50 by 30 and hor_space 5 give (155,55).
            TxtPoint = new Point(this.Location.X + this.Width + hor_space, this.Location.Y + this.Height / 2);
        }

        /// <summary>
        /// Размер по умолчаниию
        /// </summary>
        public bool DefSize
        {
            get
            {
                return b_DefSize;
            }
            set
            {
                b_DefSize = value;
                // Runs the resize logic at once, so setting true snaps the control to DEF_WIDTH by
                // DEF_HEIGHT without waiting for a size change.
                OnResize(new EventArgs());
            }
        }
        /// <summary>
        /// Картинка который несет в себе этот элемент. (считывается из ресурсов)
        /// </summary>
        private Bitmap SVGImg;
        #endregion
        /// <summary>
        /// Цветовая схема по умолчанию
        /// </summary>
        protected ColorSchema ColSch_A;
        /// <summary>
        /// Используемая цветовая схема
        /// </summary>
        protected ColorSchema UsedSch;
        /// <summary>
        /// Предоставляет возможность переопределять фиксированные цвета элемента
        /// </summary>
        public virtual void ColSchFill()
        {
            // The constructors call this virtual method, so an override runs before the derived
            // constructor's body and cannot rely on fields that body sets.
            ColSch_A.Body = ClrBody_A;
            ColSch_A.Stroke = ClrStroke_A;
            ColSch_A.Text = ClrText_A;
        }
        #region Частные методы класса
        private System.ComponentModel.IContainer components = null;
        #endregion
        #region Конструкторы класса

        /// <summary>
        /// Инициализация
        /// </summary>
        /// <param name="ECPic">Рисунок для элемента. Обязательно</param>
        public ElementaryComponent(Bitmap ECPic)
        {
            InitializeComponent();
            YProportion = 0.5f;
            DrawRect = new Rectangle(this.Location, new Size(DEF_WIDTH - 1, DEF_HEIGHT - 1));
            // One extra pixel each way over the picture. This assignment raises OnResize, which
            // places the connection points using the YProportion just set.
            this.Size = new Size(ECPic.Width + 1, ECPic.Height + 1);
            SVGImg = ECPic;
            ColSchFill();
            this.DoubleBuffered = true;
        }
        /// <summary>
        /// Инициализация
        /// </summary>
        /// <param name="ECPic">Рисунок для элемента. Обязательно</param>
        /// <param name="yprop">процент по вертикали "1" или наоборот для входных точек</param>
        public ElementaryComponent(Bitmap ECPic, float yprop)
        {
            InitializeComponent();
            YProportion = yprop;
            DrawRect = new Rectangle(this.Location, new Size(DEF_WIDTH - 1, DEF_HEIGHT - 1));
            this.Size = new Size(ECPic.Width + 1, ECPic.Height + 1);
            SVGImg = ECPic;
            ColSchFill();
            this.DoubleBuffered = true;
        }
        public ElementaryComponent(string name)
        {
            InitializeComponent();
            YProportion = 0.5f;
            DrawRect = new Rectangle(this.Location, new Size(DEF_WIDTH - 1, DEF_HEIGHT - 1));
            try
            {
                // name is opened as an SVG document; any error opening or rendering it reaches the
                // caller unchanged.
                Svg.SvgDocument octocat = Svg.SvgDocument.Open(name);
                octocat.Transforms = new Svg.Transforms.SvgTransformCollection();
                // The scale transform shrinks the drawing and the halved Width and Height shrink
                // the canvas to match, so Draw yields a bitmap half the file's size.
                octocat.Transforms.Add(new Svg.Transforms.SvgScale(0.5f));
                octocat.Width = new Svg.SvgUnit(octocat.Width.Type, octocat.Width * 0.5f);
                octocat.Height = new Svg.SvgUnit(octocat.Height.Type, octocat.Height * 0.5f);

                this.Size = new Size((int)octocat.Width.Value + 1, (int)octocat.Height.Value + 1);
                SVGImg = octocat.Draw();
                ColSchFill();
                this.DoubleBuffered = true;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Инициализация если рисунок будет вырисовываться как векторный нарисованный в Foto
        /// </summary>
        public ElementaryComponent()
        {
            InitializeComponent();
            YProportion = 0.5f;
            ColSchFill();
            this.DoubleBuffered = true;
        }

        
        #endregion

        public float GetYprop()
        {
            return YProportion;
        }
        public void SetLocationFromInPoint(Point in_point)
        {
            // Places the control so that its input point lands on in_point. InPoint.X is 0, so
            // only Y is offset; e.g. in_point (100,200) with InPoint.Y 25 gives Location
            // (100,175).
            this.Location = new Point(in_point.X, in_point.Y-InPoint.Y);
        }
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (b_DefSize)
            {
                // Each of these assignments raises another resize, which repeats the checks and
                // the recomputation below.
                if (this.Height != DEF_HEIGHT) this.Height = DEF_HEIGHT;
                if (this.Width != DEF_WIDTH) this.Width = DEF_WIDTH;
            }
            DrawRect.Width = this.Width - 1;
            DrawRect.Height = this.Height - 1;
            DrawRect.Location = this.Location;
            // The points must follow every size change, because both depend on Height and OutPoint
            // also depends on Width.
            CalcPoints();
        }

        /// <summary>
        /// Устанавливает точки привязки для данного компонента
        /// </summary>
        /// <param name="yproportion">Середина для точек привязки</param>
        public void SetPoints(float yproportion)
        {
            YProportion = yproportion;
            CalcPoints();
        }
        /// <summary>
        /// Expects full ovverride
        /// Сосчитать точки привязки с учетом пропорции которую задает YProportion
        /// </summary>
        public virtual void CalcPoints()
        {
            // e.g. a 60 by 40 control with YProportion 0.5 gives InPoint (0,20) and OutPoint
            // (58,20).
            InPoint = new Point(0, (int)(this.Height * YProportion));
            OutPoint = new Point(this.Width - 2, InPoint.Y);

        }
        private Point PointRecalc(Point p)
        {
            return new Point(p.X + this.Location.X, p.Y + this.Location.Y);
        }
        /// <summary>
        /// Возвращает точку соединения на входе
        /// </summary>
        /// <returns></returns>
        public Point GetInPoint()
        {
            return PointRecalc(InPoint);
        }
        /// <summary>
        /// Возвращает точку соединения на выходе
        /// </summary>
        /// <returns></returns>
        public Point GetOutPoint()
        {
            return PointRecalc(OutPoint);
        }

        public Int32 GetYINDim()
        {
            // Same value as InPoint.Y, but computed from the current Height instead of the stored
            // point.
            return (int)(this.Height * YProportion);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }
        public Bitmap GetCtrlImg()
        {
            // Returns a new bitmap on each call, owned by the caller; ControlImg is left
            // untouched.
            Bitmap b = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(b);
            PaintProc(g);
            return b;

        }
        private void DrawEllipceFromCenter(Graphics g, Point cPoint, Size s, Pen p)
        {
            // Turns a centre and size into the bounding rectangle that DrawEllipse needs, e.g.
            // centre (10,10) and size 6 by 4 give (7,8,6,4).
            g.DrawEllipse(p, new Rectangle(cPoint.X - s.Width / 2, cPoint.Y - s.Height / 2, s.Width, s.Height));
        }
        protected virtual void PaintProc(Graphics g)
        {
            // Records which colour scheme this paint used, so derived classes can draw with
            // UsedSch.
            UsedSch = ColSch_A;
            g.DrawImage(SVGImg, new Point(0, 0));

        }
        public void DrawDesignatorFromHCenter(Graphics g)
        {
            // Designator must be assigned beforehand, and TxtPoint should be refreshed with a
            // SetTxtPoint method after the control moves.
            Designator.DrawFromHCentralPoint(g, TxtPoint);
        }
        public void DrawDesignatorFromVCenter(Graphics g)
        {
            Designator.DrawFromVCentralPoint(g, TxtPoint);
        }

        public virtual void PaintToBitmap()
        {

            if (ControlImg != null) ControlImg.Dispose();
            // A bitmap cannot be created with a zero dimension, so a control with no area gets no
            // new image.
            if ((this.Width>0)&&(this.Height>0))
            {
            Bitmap tmp_bitm = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(tmp_bitm);
            PaintProc(g);
            ControlImg = tmp_bitm;
            g.Dispose();
            }
        }

        protected override void Dispose(bool disposing)
        {
             if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        #region Autogenerated procedures by the Designer
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ElementaryComponent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ElementaryComponent";
            this.Size = new System.Drawing.Size(100, 100);
            this.ResumeLayout(false);

        }
        #endregion

    }
}

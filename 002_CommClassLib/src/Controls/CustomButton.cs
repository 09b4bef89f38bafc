/*
 * Draws a push button entirely by hand, taking its fill, border colours, shape, rounding and
 * rotation from a CustomButtonAppearance and working out its state by polling the mouse. A 100 ms
 * timer calls State_Update, which assigns State. The State setter raises StateChanged and repaints
 * only when the value really changes. OnPaint fills and outlines the shape for the current state,
 * draws the image and text, and then replaces the control's Region with a slightly larger copy of
 * the shape. State_Update hit-tests against that Region, so the button can reach Focus only after
 * it has been painted once.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CommClassLib.Utils;

namespace CommClassLib.Controls
{
    public class CustomButton : ButtonBase
    {
        /// <summary>
        /// Each state picks one back colour and one border colour from CustomButtonAppearance.
        /// </summary>
        public enum States
        {
            Idle,
            Focus,
            Pushed,
            Blocked
        }

        /// <summary>
        /// Backing field for State, written only through the State setter, so StateChanged and the
        /// repaint always follow a real change.
        /// </summary>
        protected States _State;

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public States State
        {
            get { return _State; }
            set
            {
                States o = _State;
                States n = value;
                if (o != n)
                {
                    _State = n;
                    OnStateChanged(o, n);
                }
            }
        }

        public event ChangedEventHandler<States>? StateChanged;

        /// <summary>
        /// Raises StateChanged with the old and new state, then repaints at once so the new state's
        /// colours show immediately.
        /// </summary>
        protected void OnStateChanged(States o, States n)
        {
            ChangedEventArgs<States> args = new ChangedEventArgs<States>(o, n);
            StateChanged?.Invoke(this, args);
            this.Refresh();
        }


        /// <summary>
        /// State is driven by this poll rather than by mouse events, so a hover or press can take
        /// up to one interval to show.
        /// </summary>
        protected Timer StateTimer;

        /// <summary>
        /// Also runs on EnabledChanged. Priority: a disabled control is always Blocked; otherwise a
        /// held left button while already in Focus or Pushed gives Pushed; a cursor inside Region
        /// gives Focus; anything else gives Idle. Once Pushed, the state stays Pushed while the
        /// left button is held, even if the cursor leaves the region.
        /// </summary>
        protected void State_Update(object? sender, EventArgs e)
        {
            States newState = States.Idle;
            // MousePosition is in screen coordinates; converting it makes it comparable with
            // Region, which OnPaint builds in client space.
            Point MouseCoords = this.PointToClient(MousePosition);

            if (this.Enabled)
            {
                if ((State == States.Focus || State == States.Pushed) && (MouseButtons & MouseButtons.Left) == MouseButtons.Left)
                    newState = States.Pushed;
                else if (this.Region != null && this.Region.IsVisible(MouseCoords.X, MouseCoords.Y))
                    newState = States.Focus;
            }
            else
                newState = States.Blocked;

            // Going through the setter means an unchanged state raises nothing and causes no
            // repaint.
            State = newState;
        }

        /// <summary>
        /// Attached to Disposed so the polling timer is released together with the control.
        /// </summary>
        private void State_Disposed(object? sender, EventArgs e)
        {
            StateTimer.Dispose();
        }


        /// <summary>
        /// The TextVertical setter only stores the value, with no event and no repaint; the new
        /// direction appears on the next paint.
        /// </summary>
        protected bool _TextVertical;

        [System.ComponentModel.Category("Внешний вид")]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Browsable(true)]
        public bool TextVertical
        {
            get { return _TextVertical; }
            set
            {
                bool o = _TextVertical;
                bool n = value;
                if (o != n)
                {
                    _TextVertical = n;
                }
            }
        }


        protected ContentAlignment _TextAlign;

        [System.ComponentModel.Category("Внешний вид")]
        [System.ComponentModel.DefaultValue(typeof(ContentAlignment), "TopLeft")]
        [System.ComponentModel.Browsable(true)]
        public ContentAlignment TextAlign
        {
            get { return _TextAlign; }
            set
            {
                ContentAlignment o = _TextAlign;
                ContentAlignment n = value;
                if (o != n)
                {
                    _TextAlign = n;
                    OnTextAlignChanged(o, n);
                }
            }
        }

        public event ChangedEventHandler<ContentAlignment>? TextAlignChanged;

        protected void OnTextAlignChanged(ContentAlignment o, ContentAlignment n)
        {
            ChangedEventArgs<ContentAlignment> args = new ChangedEventArgs<ContentAlignment>(o, n);
            TextAlignChanged?.Invoke(this, args);
            this.Refresh();
        }

        /// <summary>
        /// Text is drawn only by OnPaint, so every text change needs a repaint.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            this.Refresh();
        }


        /// <summary>
        /// The Appearance setter subscribes Refresh to ParameterChanged, so edits to the appearance
        /// repaint the button.
        /// </summary>
        private CustomButtonAppearance? _Appearance;

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Внешний вид")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public CustomButtonAppearance? Appearance
        {
            get { return _Appearance; }
            set
            {
                _Appearance = value;
                _Appearance!.ParameterChanged += Refresh;
            }
        }

        /// <summary>
        /// Adapter with the EventHandler signature so it can be attached to ParameterChanged; it
        /// forwards to Control.Refresh.
        /// </summary>
        private void Refresh(object? sender, EventArgs e)
        {
            this.Refresh();
        }

        /// <summary>
        /// FlatAppearance and FlatStyle are redeclared only to hide them from the property grid;
        /// both still forward to the base members.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public new FlatButtonAppearance FlatAppearance => base.FlatAppearance;

        [System.ComponentModel.Browsable(false)]
        public new FlatStyle FlatStyle
        {
            get { return base.FlatStyle; }
            set { base.FlatStyle = value; }
        }


        public CustomButton()
        {
            this.DoubleBuffered = true;
            this.TextAlign = ContentAlignment.TopLeft;
            // SupportsTransparentBackColor must be on before BackColor is set to Transparent
            // below, which WinForms otherwise rejects; UserPaint leaves all drawing to OnPaint.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.BackColor = Color.Transparent;

            this._Appearance = new CustomButtonAppearance();
            this.State = States.Idle;
            this.StateTimer = new Timer();
            this.StateTimer.Interval = 100;
            this.StateTimer.Tick += State_Update;
            this.Disposed += State_Disposed;
            this.StateTimer.Start();

            // Reuses State_Update so Blocked shows as soon as Enabled changes, without waiting for
            // a tick.
            this.EnabledChanged += State_Update;
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle textRect = ClientRectangle;
            textRect.Width -= 1;
            textRect.Height -= 1;

            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.HighQuality;

            //Фон
            {
                //Search non transparent parent background
                Control parent = this;
                Color BackColor = this.BackColor;
                // Walks up to the first ancestor whose BackColor is not transparent and clears
                // with that colour, so the area outside the shape matches the surroundings; if
                // every ancestor is transparent, it clears with Transparent.
                while (BackColor == Color.Transparent && parent.Parent != null)
                {
                    parent = parent.Parent;
                    BackColor = parent.BackColor;
                }
                g.Clear(BackColor);
            }

            //GraphicPath
            GraphicsPath graphicsPath = GetGraphicsPath(this.ClientRectangle);


            //FON
            Brush backBrush = Appearance!.GetBackBrush(State);
            g.FillPath(backBrush, graphicsPath);



            //BORDER
            int borderWidth = Appearance!.BorderWidth;
            Pen borderPen = Appearance.GetBorderPen(State);
            g.DrawPath(borderPen, graphicsPath);



            //IMAGE
            Image? thisImage = this.Image;
            if (thisImage != null)
            {
                // The image is inset by BorderWidth plus ImageCrop on the top and left. For
                // example, a 100x40 client with border 1 and crop 3 gives (4, 4, 93, 33).
                Rectangle res = new Rectangle(
                    this.ClientRectangle.X + borderWidth + Appearance!.ImageCrop,
                    this.ClientRectangle.Y + borderWidth + Appearance!.ImageCrop,
                    this.ClientRectangle.Width - borderWidth - Appearance!.ImageCrop * 2,
                    this.ClientRectangle.Height - borderWidth - Appearance!.ImageCrop * 2
                );
                g.DrawImage(thisImage, res);
            }



            //TEXT
            Brush myBrush = new SolidBrush(ForeColor);
            StringFormat stringFmt = new StringFormat();

            // ContentAlignment values are powers of two, so log2 gives a 0 to 10 index whose
            // quotient by 4 is the row and whose remainder is the column. For example, MiddleRight
            // = 64 gives 6, so LineAlignment is 6/4 = 1 (Center) and Alignment is 6%4 = 2 (Far).
            int align = (int)(Math.Log((int)this.TextAlign) / Math.Log(2));
            stringFmt.LineAlignment = (StringAlignment)(align / 4);
            stringFmt.Alignment = (StringAlignment)(align % 4);

            if (TextVertical)
                stringFmt.FormatFlags |= StringFormatFlags.DirectionVertical;

            g.DrawString(this.Text, this.Font, myBrush, textRect, stringFmt);





            //REGION
            RectangleF RectFixedBounds = this.ClientRectangle;
            RectFixedBounds.X -= borderWidth;
            RectFixedBounds.Y -= borderWidth;
            RectFixedBounds.Width += borderWidth * 2;
            RectFixedBounds.Height += borderWidth * 2;
            GraphicsPath graphicsPath2 = GetGraphicsPath(RectFixedBounds);
            Region r = new Region(graphicsPath2);
            this.Region = r;
        }


        /// <summary>
        /// Insets the rectangle by 1 px per side and adds the appearance's shape through
        /// ViewUtils.AddShape with its Smoothing and SmoothingDirection. It then rotates the whole
        /// path by Rotation degrees about the top-left corner of the path's bounds. Both the
        /// painted shape and the Region come from here, so they share shape and rotation.
        /// </summary>
        protected virtual GraphicsPath GetGraphicsPath(RectangleF origRect)
        {
            RectangleF drawRect = origRect;
            drawRect.X += 1f;
            drawRect.Y += 1f;
            drawRect.Width -= 2f;
            drawRect.Height -= 2f;

            GraphicsPath path = new GraphicsPath();
            ViewUtils.AddShape(path, this.Appearance!.Shape, drawRect, this.Appearance!.Smoothing, this.Appearance!.SmoothingDirection);

            RectangleF bounds = path.GetBounds();
            Matrix matrix = new Matrix();
            PointF pt = new PointF(bounds.X, bounds.Y);

            matrix.RotateAt(this.Appearance!.Rotation, pt, MatrixOrder.Append);
            path.Transform(matrix);
            return path;
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommClassLib.UserControls
{
    /// <summary>
    /// Collapsible panel: a header (pan_Hider) that opens and closes the body (panControls) on click.
    /// Closed, the control is as high as the header; open, it is MaxHeight high.
    /// Both panels sit in one main panel (Controls[0]), the header first.
    /// </summary>
    public class ShowHideControl : UserControl
    {
        public enum enumOpenCloseState
        {
            Open,
            Close,
            AlwaysOpen
        }

        const int HEADER_HEIGHT = 24;
        const string TXT_OPENED = "Скрыть";
        const string TXT_CLOSED = "Показать";

        private Panel pnlMain;
        protected Panel pan_Hider;
        protected Panel panControls;

        private enumOpenCloseState openCloseState = enumOpenCloseState.Close;
        private int maxHeight = 100;

        /// <summary>
        /// Header clicks change the state only while this is true.
        /// </summary>
        public bool CanChangeState { get; set; } = true;

        /// <summary>
        /// Height of the open control, header included.
        /// </summary>
        public int MaxHeight
        {
            get { return maxHeight; }
            // Values below the header height are raised to it, so the open control is never
            // shorter than the closed one. Setting this does not resize the control; the new
            // height shows at the next OpenCloseState assignment.
            set { maxHeight = value < pan_Hider.Height ? pan_Hider.Height : value; }
        }

        public enumOpenCloseState OpenCloseState
        {
            get { return openCloseState; }
            set
            {
                openCloseState = value;
                ApplyState();
            }
        }

        public ShowHideControl()
        {
            InitializeComponent();
            ApplyState();
        }

        private void InitializeComponent()
        {
            this.pnlMain = new Panel();
            this.pan_Hider = new Panel();
            this.panControls = new Panel();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pan_Hider
            // 
            this.pan_Hider.Location = new Point(0, 0);
            this.pan_Hider.Name = "pan_Hider";
            this.pan_Hider.Size = new Size(300, HEADER_HEIGHT);
            this.pan_Hider.BackColor = SystemColors.ControlLight;
            this.pan_Hider.Cursor = Cursors.Hand;
            this.pan_Hider.Click += new EventHandler(this.pan_Hider_Click);
            this.pan_Hider.Paint += new PaintEventHandler(this.pan_Hider_Paint);
            // 
            // panControls
            // 
            this.panControls.Location = new Point(0, HEADER_HEIGHT);
            this.panControls.Name = "panControls";
            this.panControls.Size = new Size(300, 0);
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.pan_Hider);
            this.pnlMain.Controls.Add(this.panControls);
            this.pnlMain.Dock = DockStyle.Fill;
            this.pnlMain.Name = "pnlMain";
            // 
            // ShowHideControl
            // 
            this.Controls.Add(this.pnlMain);
            this.Name = "ShowHideControl";
            this.Size = new Size(300, HEADER_HEIGHT);
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void ApplyState()
        {
            // AlwaysOpen is treated as open here.
            bool open = openCloseState != enumOpenCloseState.Close;
            panControls.Visible = open;
            // The body is sized even while closed, so it appears at full size on opening; with
            // MaxHeight 100 and a 24 px header it is 76 high, and never negative.
            panControls.Height = Math.Max(0, maxHeight - pan_Hider.Height);
            this.Height = open ? maxHeight : pan_Hider.Height;
            // Repaint the header so the arrow and text match the new state.
            pan_Hider.Invalidate();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Also runs while InitializeComponent sets Size and when ApplyState sets Height, so
            // the panels must exist before either.
            pan_Hider.Width = this.Width;
            panControls.Width = this.Width;
            panControls.Height = Math.Max(0, maxHeight - pan_Hider.Height);
            base.OnSizeChanged(e);
        }

        private void pan_Hider_Click(object sender, EventArgs e)
        {
            if (!CanChangeState)
                return;
            // AlwaysOpen matches neither branch, so a click leaves it unchanged.
            if (openCloseState == enumOpenCloseState.Close)
                OpenCloseState = enumOpenCloseState.Open;
            else if (openCloseState == enumOpenCloseState.Open)
                OpenCloseState = enumOpenCloseState.Close;
        }

        /// <summary>
        /// Draws an arrow and "Скрыть"/"Показать" at the left of the header; AlwaysOpen draws nothing.
        /// </summary>
        private void pan_Hider_Paint(object sender, PaintEventArgs e)
        {
            if (openCloseState == enumOpenCloseState.AlwaysOpen)
                return;
            Graphics g = e.Graphics;
            int h = pan_Hider.Height;
            Brush br = CanChangeState ? SystemBrushes.ControlText : SystemBrushes.GrayText;
            PointF[] arrow = openCloseState == enumOpenCloseState.Open
                ? new PointF[] { new PointF(6, h / 2 - 3), new PointF(16, h / 2 - 3), new PointF(11, h / 2 + 3) }
                : new PointF[] { new PointF(8, h / 2 - 5), new PointF(14, h / 2), new PointF(8, h / 2 + 5) };
            g.FillPolygon(br, arrow);
            string txt = openCloseState == enumOpenCloseState.Open ? TXT_OPENED : TXT_CLOSED;
            SizeF sz = g.MeasureString(txt, this.Font);
            // x 20 clears the arrow, which ends at x 16; the text is centred vertically.
            g.DrawString(txt, this.Font, br, 20, (h - sz.Height) / 2);
        }
    }
}

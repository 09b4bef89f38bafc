using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommClassLib.UserControls
{
    /// <summary>
    /// Drop-out group with a radio header: the header holds a radio mark with the group's title and
    /// an open/close button; the body below holds the controls given to AddControl. Closed, the
    /// control is as high as the header; open, it is the size given to SetMaxSize plus the header.
    /// A click on the header is reported through OnMouseClickDelegate; SetRadioCheck changes the
    /// radio mark, which raises OnCheckedChangeDelegate.
    /// </summary>
    public class DropOutGroupRadioBox : UserControl
    {
        public delegate void OnOpenClose(object sender, bool imclosed);
        public delegate void OnMouseClick(object sender, MouseEventArgs e);
        public delegate void OnCheckedChange(object sender, EventArgs e);

        public OnOpenClose OnOpenCloseDelegate;
        public OnMouseClick OnMouseClickDelegate;
        public OnCheckedChange OnCheckedChangeDelegate;

        const int HEADER_HEIGHT = 20;
        const int BTN_WIDTH = 20;

        private Panel pnlHeader;
        private RadioButton rbTitle;
        private Panel btnOpenClose;
        private Panel pnlBody;
        private bool closed = true;
        private int maxBodyHeight = 0;

        public DropOutGroupRadioBox()
        {
            pnlHeader = new Panel();
            pnlHeader.SetBounds(0, 0, 200, HEADER_HEIGHT);
            pnlHeader.BackColor = SystemColors.ControlLight;

            rbTitle = new RadioButton();
            rbTitle.AutoCheck = false;
            rbTitle.AutoEllipsis = true;
            rbTitle.SetBounds(2, 0, 200 - BTN_WIDTH - 4, HEADER_HEIGHT);
            rbTitle.CheckedChanged += rbTitle_CheckedChanged;
            rbTitle.MouseClick += Header_MouseClick;
            pnlHeader.MouseClick += Header_MouseClick;

            btnOpenClose = new Panel();
            btnOpenClose.Cursor = Cursors.Hand;
            btnOpenClose.SetBounds(200 - BTN_WIDTH, 0, BTN_WIDTH, HEADER_HEIGHT);
            btnOpenClose.Click += btnOpenClose_Click;
            btnOpenClose.Paint += btnOpenClose_Paint;

            pnlHeader.Controls.Add(rbTitle);
            pnlHeader.Controls.Add(btnOpenClose);

            pnlBody = new Panel();
            pnlBody.SetBounds(0, HEADER_HEIGHT, 200, 0);
            pnlBody.Visible = false;

            Controls.Add(pnlHeader);
            Controls.Add(pnlBody);
            Size = new Size(200, HEADER_HEIGHT);
            ShowState();
        }

        /// <summary>
        /// Width available to the body's controls.
        /// </summary>
        public int MyWidth
        {
            get { return this.Width; }
        }

        public void SetText(string text)
        {
            rbTitle.Text = text;
        }

        /// <summary>
        /// Width of the whole group and height of the body when open.
        /// </summary>
        public void SetMaxSize(int w, int h)
        {
            maxBodyHeight = h < 0 ? 0 : h;
            if (this.Width != w)
                this.Width = w;
            ShowState();
        }

        public void AddControl(Control ctl)
        {
            pnlBody.Controls.Add(ctl);
        }

        /// <summary>
        /// Shows the group closed, as high as its header.
        /// </summary>
        public void ShowMe()
        {
            closed = true;
            ShowState();
            Visible = true;
        }

        public void SetRadioCheck(bool check)
        {
            rbTitle.Checked = check;
        }

        public bool IsChecked()
        {
            return rbTitle.Checked;
        }

        private void ShowState()
        {
            pnlBody.Visible = !closed;
            pnlBody.Height = maxBodyHeight;
            btnOpenClose.Invalidate();
            int h = closed ? HEADER_HEIGHT : HEADER_HEIGHT + maxBodyHeight;
            if (this.Height != h)
                this.Height = h;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            pnlHeader.Width = this.Width;
            pnlBody.Width = this.Width;
            rbTitle.Width = Math.Max(0, this.Width - BTN_WIDTH - 4);
            btnOpenClose.Left = Math.Max(0, this.Width - BTN_WIDTH);
            base.OnSizeChanged(e);
        }

        private void btnOpenClose_Click(object sender, EventArgs e)
        {
            closed = !closed;
            ShowState();
            OnOpenCloseDelegate?.Invoke(this, closed);
        }

        /// <summary>
        /// Arrow down while closed (opens), up while open (closes).
        /// </summary>
        private void btnOpenClose_Paint(object sender, PaintEventArgs e)
        {
            int cx = btnOpenClose.Width / 2;
            int cy = btnOpenClose.Height / 2;
            Point[] arrow = closed
                ? new Point[] { new Point(cx - 5, cy - 3), new Point(cx + 5, cy - 3), new Point(cx, cy + 3) }
                : new Point[] { new Point(cx - 5, cy + 3), new Point(cx + 5, cy + 3), new Point(cx, cy - 3) };
            e.Graphics.FillPolygon(Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText, arrow);
        }

        private void Header_MouseClick(object sender, MouseEventArgs e)
        {
            OnMouseClickDelegate?.Invoke(this, e);
        }

        private void rbTitle_CheckedChanged(object sender, EventArgs e)
        {
            OnCheckedChangeDelegate?.Invoke(this, e);
        }
    }
}

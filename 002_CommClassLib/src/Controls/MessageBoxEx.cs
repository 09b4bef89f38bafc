/*
 * Modal two-button dialog that shows a message with an optional system icon, where a "|b" marker
 * switches the text in and out of bold. The constructor builds the layout, then sets the title,
 * the formatted message and the icon. Handlers on the text box keep its selection collapsed and
 * send focus to the first button, so the text behaves like a label. The static Show opens the
 * dialog modally over the active form and returns Yes or No, depending on which button closed it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommClassLib.Controls
{

    public class MessageBoxEx : Form
    {
        private MessageBoxIcon _MBIcon;
        private RichTextBox rtb;
        private PictureBox pb;
        private Panel pnl;
        private Button btnYes;
        private Button btnNo;
        private System.ComponentModel.IContainer components = null;

        public string Title
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        public string Message
        {
            get { return rtb.Text; }
            set
            {
                string text = value;
                int i = 0;
                FontStyle fs = FontStyle.Regular;
                // Splits the text at each "|b" marker and toggles bold between segments. For
                // example, "a|bb|bc" appends "a" regular, "b" bold and "c" regular. A marker at
                // the very start appends an empty segment first, and one at the end only toggles,
                // with nothing following.
                while (i < text.Length)
                {
                    int tn = i;
                    i = text.IndexOf("|b", i);
                    bool fm = i > -1;
                    if (!fm)
                    {
                        i = text.Length;
                    }
                    var str = text.Substring(tn, i - tn);
                    rtb.SelectionFont = new Font(rtb.Font, fs);
                    rtb.AppendText(str);
                    if (fm)
                    {
                        i = i + 2;
                    }
                    if (fm)
                    {
                        if ((fs & FontStyle.Bold) == 0)
                        {
                            // Bold has the value 1 in FontStyle, so adding or subtracting one sets
                            // or clears it while the bold bit is known to be clear or set.
                            fs = fs + 1;
                        }
                        else
                        {
                            fs = fs - 1;
                        }
                    }
                }
                var g = rtb.CreateGraphics();
                // Sizes the text box to the wrapped height of the whole text at its current width
                // and centres it vertically in the panel.
                rtb.Height = (int)g.MeasureString(rtb.Text, rtb.Font, rtb.Width).Height;
                rtb.Top = (pnl.Height - rtb.Height) / 2;
                // Collapses the selection and focuses the first button so the text does not show
                // as selected.
                rtb.Select(0, 0);
                btnYes.Focus();
            }
        }
        public System.Windows.Forms.MessageBoxIcon MBIcon
        {
            get { return _MBIcon; }
            set
            {
                _MBIcon = value;
                var i = default(Icon);
                // Aliases such as Information, Warning, Hand and Stop share these enum values and
                // map the same way; None or any other value clears the picture.
                switch (value)
                {
                    case MessageBoxIcon.Asterisk:
                        i = SystemIcons.Asterisk;
                        break;
                    case MessageBoxIcon.Error:
                        i = SystemIcons.Error;
                        break;
                    case MessageBoxIcon.Exclamation:
                        i = SystemIcons.Exclamation;
                        break;
                    case MessageBoxIcon.Question:
                        i = SystemIcons.Question;
                        break;
                }
                pb.Image = i?.ToBitmap();
            }
        }

        public MessageBoxEx(string title, string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            InitializeComponent();
            Title = title;
            Message = text;
            MBIcon = icon;
            rtb.SelectionChanged += rtb_SelectionChanged;
            rtb.GotFocus += rtb_GotFocus;
        }

        /// <summary>
        /// Any selection the user makes is collapsed at once, and focus on the text is passed to
        /// the first button, so the text box acts as a label.
        /// </summary>
        private void rtb_SelectionChanged(object sender, EventArgs e)
        {
            rtb.Select(0, 0);
        }
        private void rtb_GotFocus(object sender, EventArgs e)
        {
            btnYes.Focus();
        }

        private void btnYes_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Yes;
            Close();
        }

        private void btnNo_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.No;
            Close();
        }

        /// <summary>
        /// Shows the box modally with the active form as owner and returns Yes or No, according to
        /// the button that closed it.
        /// </summary>
        public static DialogResult Show(string title, string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            var m = new MessageBoxEx(title, text, buttons, icon);
            m.ShowDialog(ActiveForm);
            m.Dispose();
            return m.DialogResult;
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
            this.rtb = new RichTextBox();
            this.pb = new PictureBox();
            this.pnl = new Panel();
            this.btnYes = new Button();
            this.btnNo = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.pb)).BeginInit();
            this.pnl.SuspendLayout();
            this.SuspendLayout();
            // 
            // rtb
            // 
            this.rtb.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.rtb.BackColor = SystemColors.Window;
            this.rtb.BorderStyle = BorderStyle.None;
            this.rtb.Cursor = Cursors.Default;
            this.rtb.Location = new Point(50, 3);
            this.rtb.Name = "rtb";
            this.rtb.ReadOnly = true;
            this.rtb.ScrollBars = RichTextBoxScrollBars.None;
            this.rtb.ShortcutsEnabled = false;
            this.rtb.ShowSelectionMargin = true;
            this.rtb.Size = new Size(335, 93);
            this.rtb.TabIndex = 0;
            this.rtb.Text = "";
            // 
            // pb
            // 
            this.pb.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.pb.BackColor = SystemColors.Window;
            this.pb.Location = new Point(3, 1);
            this.pb.Name = "pb";
            this.pb.Size = new Size(45, 97);
            this.pb.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pb.TabIndex = 1;
            this.pb.TabStop = false;
            // 
            // pnl
            // 
            this.pnl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pnl.BackColor = SystemColors.Window;
            this.pnl.Controls.Add(this.pb);
            this.pnl.Controls.Add(this.rtb);
            this.pnl.Location = new Point(3, 0);
            this.pnl.Name = "pnl";
            this.pnl.Size = new Size(396, 98);
            this.pnl.TabIndex = 2;
            // 
            // btnYes
            // 
            this.btnYes.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnYes.Location = new Point(218, 104);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new Size(82, 23);
            this.btnYes.TabIndex = 3;
            this.btnYes.Text = "Продолжить";
            this.btnYes.UseVisualStyleBackColor = true;
            this.btnYes.Click += new EventHandler(this.btnYes_Click);
            // 
            // btnNo
            // 
            this.btnNo.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnNo.Location = new Point(306, 104);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new Size(82, 23);
            this.btnNo.TabIndex = 4;
            this.btnNo.Text = "Отмена";
            this.btnNo.UseVisualStyleBackColor = true;
            this.btnNo.Click += new EventHandler(this.btnNo_Click);
            // 
            // MessageBoxEx
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(400, 130);
            this.ControlBox = false;
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.pnl);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageBoxEx";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "MessageBoxEx";
            ((System.ComponentModel.ISupportInitialize)(this.pb)).EndInit();
            this.pnl.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

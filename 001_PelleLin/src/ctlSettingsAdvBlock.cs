/*
 * Draws one selectable entry of the block list as a CustomButton that fills the control, for the
 * block at Addr. A click on the inner button is raised again as this control's own Click, so the
 * owning list receives the block itself as sender. Highlight controls the look: its setter raises
 * HighlightChanged only on a real change, and the constructor subscribes this control's Refresh to
 * that event, so setting Highlight recolours the button. BlockGroup is set and cleared by
 * ctlSettingsAdvBlocks as the block enters and leaves a group.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CommClassLib.Controls;
using CommClassLib.Utils;
using CommClassLib.Device;

namespace PelleLin
{
    [Browsable(false)]
    public class ctlSettingsAdvBlock : UserControl
    {
        private static Device_t Device = Device_t.Instance;
        /// <summary>
        /// Set once by the constructor. It is the key that matches a panel in ctlSettingsAdvPanels,
        /// and 0 marks the common entry.
        /// </summary>
        public byte Addr;
        /// <summary>
        /// Reads and writes the button text directly; ctlSettingsAdvBlockGrp.Repos writes it.
        /// </summary>
        public string Title { get { return btn.Text; } set { btn.Text = value; } }

        private IContainer components;
        private CustomButton btn;

        public new ctlSettingsAdvBlocks Parent
        {
            get { return (ctlSettingsAdvBlocks)base.Parent; }
            set { base.Parent = value; }
        }

        public ctlSettingsAdvBlockGrp BlockGroup
        {
            get;
            set;
        }

        private bool _Highlight;
        public bool Highlight
        {
            get { return _Highlight; }
            set 
            {
                // Setting the current value again changes nothing and raises no event.
                bool old = Highlight;
                bool n = value;
                if (old != n)
                {
                    _Highlight = value;
                    OnHighlightChanged(old, n);
                }
            }
        }

        public event ChangedEventHandler<bool> HighlightChanged;
        protected virtual void OnHighlightChanged(bool o, bool n)
        {
            // The arguments carry the old and new values, for example (false, true) when the block
            // becomes selected.
            ChangedEventArgs<bool> eventArgs = new ChangedEventArgs<bool>(o, n);
            if (HighlightChanged != null)
            {
                HighlightChanged(this, eventArgs);
            }
        }


        public ctlSettingsAdvBlock(byte addr)
        {
            this.Addr = addr;
            InitializeComponent();

            // Without this forwarding, clicks would land on the button, which fills the whole
            // control, and never reach this control's Click.
            btn.Click += new EventHandler(Child_Click);

            // Ties the colours to Highlight. The direct call after it applies the unhighlighted
            // colours, since Highlight starts false.
            HighlightChanged += new ChangedEventHandler<bool>(Refresh);            
            
            Refresh();
        }

        private void Child_Click(object sender, EventArgs e)
        {
            // Raises this control's Click with the block as sender.
            // ctlSettingsAdvBlocks.Block_OnClick casts that sender to ctlSettingsAdvBlock.
            this.InvokeOnClick(this, e);
        }

        /// <summary>
        /// Matches the event handler signature and ignores its arguments.
        /// </summary>
        private void Refresh(object sender, EventArgs e)
        {
            Refresh();
        }

        public void Refresh()
        {
            // Unhighlighted uses a transparent idle background and the control colour on focus and
            // press. Highlighted uses AliceBlue in all three states. The border colours are the
            // same in both branches.
            if (!Highlight)
            {
                btn.Appearance.BackColorIdle = Color.Transparent;
                btn.Appearance.BackColorFocus = SystemColors.Control;
                btn.Appearance.BackColorPushed = SystemColors.Control;
                btn.Appearance.BorderColorIdle = Color.Transparent;
                btn.Appearance.BorderColorFocus = Color.Transparent;
                btn.Appearance.BorderColorPushed = SystemColors.InactiveBorder;
            }
            else
            {
                btn.Appearance.BackColorIdle = Color.AliceBlue;
                btn.Appearance.BackColorFocus = Color.AliceBlue;
                btn.Appearance.BackColorPushed = Color.AliceBlue;
                btn.Appearance.BorderColorIdle = Color.Transparent;
                btn.Appearance.BorderColorFocus = Color.Transparent;
                btn.Appearance.BorderColorPushed = SystemColors.InactiveBorder;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btn = new CustomButton();
            this.SuspendLayout();
            this.btn.Appearance.BackColorBlocked = SystemColors.Control;
            this.btn.Appearance.BackColorIdle = Color.Transparent;
            this.btn.Appearance.BackColorPushed = SystemColors.Control;
            this.btn.Appearance.BorderColorBlocked = Color.Transparent;
            this.btn.Appearance.BorderColorFocus = Color.Transparent;
            this.btn.Appearance.BorderColorIdle = Color.Transparent;
            this.btn.Appearance.BorderColorPushed = SystemColors.InactiveBorder;
            this.btn.Appearance.Rotation = 0F;
            this.btn.Appearance.Smoothing = 0.2F;
            this.btn.BackColor = Color.Transparent;
            this.btn.Dock = DockStyle.Fill;
            this.btn.Location = new Point(0, 0);
            this.btn.Name = "btn";
            this.btn.Size = new Size(154, 28);
            this.btn.State = CustomButton.States.Idle;
            this.btn.TabIndex = 2;
            this.btn.Text = "Блок №n";
            this.btn.TextAlign = ContentAlignment.MiddleLeft;
            this.btn.UseVisualStyleBackColor = false;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.btn);
            this.Name = "ctlSettingsAdvBlock";
            this.Size = new Size(154, 28);
            this.ResumeLayout(false);
        }
        
    }
}

/*
 * Shows a collapsible group of blocks under one type title. A 28-pixel header button sits at the
 * top. Repos stacks the member blocks under it and sets the group's Height to the bottom of the
 * last block, so a folded group shrinks to its header. Blocks is an observable list whose changes
 * add or remove the block controls as children. With TitleHided, the header is hidden, blocks
 * start at 0 and are shown whether or not the group is Folded. Header clicks are raised again as
 * this control's Click.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CommClassLib.Controls;
using CommClassLib.Utils;
using CommClassLib.Utils.Observable;
using CommClassLib.Device;


namespace PelleLin
{
    [Browsable(false)]
    public class ctlSettingsAdvBlockGrp : UserControl
    {
        private static Device_t Device = Device_t.Instance;
        protected bool _TitleHided;
        /// <summary>
        /// ctlSettingsAdvBlocks finds an existing group by this text, so the title acts as the
        /// group's identity.
        /// </summary>
        public string Title { get { return btn.Text; } }

        public bool TitleHided 
        {
            get { return _TitleHided; }
            // This setter and the Folded setter lay out again only when the value actually
            // changes.
            set { if (_TitleHided != value) { _TitleHided = value; Repos(); } }
        }

        public ObservableList<ctlSettingsAdvBlock> Blocks;

        /// <summary>
        /// Keeps Controls in step with the list. A replacement carries both Old and New, so it
        /// removes one control and adds the other.
        /// </summary>
        private void Blocks_OnChanged(object sender, ObservableArgs<int, ctlSettingsAdvBlock> e)
        {
            if (e.Old != null)
            {
                this.Controls.Remove(e.Old);
            }
            if (e.New != null)
            {
                this.Controls.Add(e.New);
            }
        }

        private bool _Folded;
        public bool Folded
        {
            get { return _Folded; }
            set { if (_Folded != value) { _Folded = value; Repos(); } }
        }

        private IContainer components;
        private CustomButton btn;

        public ctlSettingsAdvBlockGrp(string title)
        {
            this.Blocks = new ObservableList<ctlSettingsAdvBlock>();
            this.Blocks.Changed += new ObservableHandler<int, ctlSettingsAdvBlock>(Blocks_OnChanged);

            InitializeComponent();
            this.btn.Click += new EventHandler(Child_Click);
            this.btn.Text = title;
            this.ClientSizeChanged += new EventHandler(Repos);
            // Folded defaults to false, so setting it here is a real change and runs Repos, which
            // leaves the group at its 28-pixel header height.
            this.Folded = true;
        }

        private void Child_Click(object sender, EventArgs e)
        {
            this.InvokeOnClick(this, e);
        }

        private void Repos(object sender, EventArgs e)
        {
            Repos();
        }

        public void Repos()
        {
            // Example with three 28-pixel blocks: folded gives Height 28, unfolded gives 28 + 84 =
            // 112, and a hidden title gives 84.
            int top = 28;
            btn.Visible = !TitleHided;
            if (!Folded || TitleHided)
            {
                if (TitleHided)
                    top = 0;
                foreach (ctlSettingsAdvBlock block in Blocks)
                {
                    // Nonzero addresses are labelled with Addr2String and address 0 with "Общие".
                    // With the header visible, labels are indented by four spaces so they read as
                    // members of the group.
                    string blockTitle = "";
                    if (block.Addr > 0)
                    {
                        blockTitle = DevUtils.Addr2String(block.Addr);
                    }
                    else
                    {
                        blockTitle = "Общие";
                    }

                    if (!TitleHided)
                        blockTitle = "    " + blockTitle;

                    block.Title = blockTitle;
                    block.Location = new Point(0, top);
                    // Every block takes the group's full width and keeps its own height.
                    block.Size = new Size(this.Width, block.Height);
                    top = block.Bottom;
                }
            }
            // Height is written only when it differs. ctlSettingsAdvBlocks listens to SizeChanged
            // and lays out all groups again.
            if (Height != top)
            {
                Height = top;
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
            this.btn.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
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
            this.btn.Location = new Point(0, 0);
            this.btn.Name = "btn";
            this.btn.Size = new Size(154, 28);
            this.btn.State = CustomButton.States.Idle;
            this.btn.TabIndex = 3;
            this.btn.Text = "Блок №n";
            this.btn.TextAlign = ContentAlignment.MiddleLeft;
            this.btn.UseVisualStyleBackColor = false;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.btn);
            this.Name = "ctlSettingsAdvBlockGrp";
            this.Size = new Size(154, 28);
            this.ResumeLayout(false);
        }
    }
}

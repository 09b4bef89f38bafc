namespace CommClassLib.Controls.LogicSch.Routing
{
    partial class ctlLgRoutingInput
    {
        private System.ComponentModel.IContainer components = null;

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
            this.nudNum = new System.Windows.Forms.NumericUpDown();
            this.pnlMasks = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnFold = new CustomButton();
            this.btnDelete = new CustomButton();
            this.line1 = new Line();
            ((System.ComponentModel.ISupportInitialize)(this.nudNum)).BeginInit();
            this.SuspendLayout();
            // 
            // nudNum
            // 
            this.nudNum.Location = new System.Drawing.Point(114, 6);
            this.nudNum.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudNum.Name = "nudNum";
            this.nudNum.Size = new System.Drawing.Size(62, 20);
            this.nudNum.TabIndex = 18;
            // 
            // pnlMasks
            // 
            this.pnlMasks.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMasks.Location = new System.Drawing.Point(-1, 33);
            this.pnlMasks.Margin = new System.Windows.Forms.Padding(0);
            this.pnlMasks.Name = "pnlMasks";
            this.pnlMasks.Size = new System.Drawing.Size(350, 133);
            this.pnlMasks.TabIndex = 19;
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(59, 6);
            this.lblTitle.Margin = new System.Windows.Forms.Padding(12);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(54, 21);
            this.lblTitle.TabIndex = 20;
            this.lblTitle.Text = "Вход №";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnFold
            // 
            this.btnFold.Appearance.BackColorFocus = System.Drawing.Color.MintCream;
            this.btnFold.Appearance.BackColorPushed = System.Drawing.Color.PaleTurquoise;
            this.btnFold.Appearance.BorderColorBlocked = System.Drawing.SystemColors.ActiveBorder;
            this.btnFold.Appearance.BorderColorFocus = System.Drawing.Color.DarkTurquoise;
            this.btnFold.Appearance.BorderColorIdle = System.Drawing.SystemColors.ActiveBorder;
            this.btnFold.Appearance.BorderColorPushed = System.Drawing.Color.DarkTurquoise;
            this.btnFold.Appearance.Rotation = 0F;
            this.btnFold.Appearance.Smoothing = 0F;
            this.btnFold.BackColor = System.Drawing.Color.Transparent;
            this.btnFold.Location = new System.Drawing.Point(33, 5);
            this.btnFold.Name = "btnFold";
            this.btnFold.Size = new System.Drawing.Size(21, 21);
            this.btnFold.State = CustomButton.States.Idle;
            this.btnFold.TabIndex = 22;
            this.btnFold.Text = "˄";
            this.btnFold.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnFold.UseVisualStyleBackColor = false;
            // 
            // btnDelete
            // 
            this.btnDelete.Appearance.BackColorFocus = System.Drawing.Color.MistyRose;
            this.btnDelete.Appearance.BackColorPushed = System.Drawing.Color.Salmon;
            this.btnDelete.Appearance.BorderColorBlocked = System.Drawing.SystemColors.ActiveBorder;
            this.btnDelete.Appearance.BorderColorFocus = System.Drawing.Color.DarkRed;
            this.btnDelete.Appearance.BorderColorIdle = System.Drawing.SystemColors.ActiveBorder;
            this.btnDelete.Appearance.BorderColorPushed = System.Drawing.Color.DarkRed;
            this.btnDelete.Appearance.Rotation = 0F;
            this.btnDelete.Appearance.Smoothing = 0F;
            this.btnDelete.BackColor = System.Drawing.Color.Transparent;
            this.btnDelete.Location = new System.Drawing.Point(6, 5);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(21, 21);
            this.btnDelete.State = CustomButton.States.Idle;
            this.btnDelete.TabIndex = 14;
            this.btnDelete.Text = "x";
            this.btnDelete.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnDelete.UseVisualStyleBackColor = false;
            // 
            // line1
            // 
            this.line1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.line1.Location = new System.Drawing.Point(-3, 26);
            this.line1.Name = "line1";
            this.line1.Size = new System.Drawing.Size(359, 10);
            this.line1.TabIndex = 21;
            this.line1.Text = "line1";
            // 
            // ctlLgRoutingInput
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.btnFold);
            this.Controls.Add(this.pnlMasks);
            this.Controls.Add(this.nudNum);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.line1);
            this.Name = "ctlLgRoutingInput";
            this.Size = new System.Drawing.Size(348, 166);
            ((System.ComponentModel.ISupportInitialize)(this.nudNum)).EndInit();
            this.ResumeLayout(false);
        }

        private CustomButton btnDelete;
        private System.Windows.Forms.NumericUpDown nudNum;
        private System.Windows.Forms.Panel pnlMasks;
        private System.Windows.Forms.Label lblTitle;
        private Line line1;
        private CustomButton btnFold;
    }
}

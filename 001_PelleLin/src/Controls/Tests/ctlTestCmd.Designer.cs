namespace PelleLin.Controls.Tests
{
    partial class ctlTestCmd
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.lline = new CommClassLib.Controls.Line();
            this.btnExpand = new CommClassLib.Controls.CustomButton();
            this.ctlTestMod1 = new PelleLin.Controls.Tests.ctlTestMod();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(40, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 23);
            this.label1.TabIndex = 1;
            this.label1.Text = "КМД1";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lline
            // 
            this.lline.ForeColor = System.Drawing.Color.Orange;
            this.lline.LineAngle = 90;
            this.lline.LineWidth = 6;
            this.lline.Location = new System.Drawing.Point(16, 38);
            this.lline.Name = "lline";
            this.lline.Size = new System.Drawing.Size(18, 304);
            this.lline.TabIndex = 9;
            this.lline.Text = "lline";
            // 
            // btnExpand
            // 
            this.btnExpand.Appearance.BackColorBlocked = System.Drawing.Color.White;
            this.btnExpand.Appearance.BackColorFocus = System.Drawing.Color.White;
            this.btnExpand.Appearance.BackColorIdle = System.Drawing.Color.White;
            this.btnExpand.Appearance.BorderColorBlocked = System.Drawing.Color.Gray;
            this.btnExpand.Appearance.BorderColorIdle = System.Drawing.Color.Gray;
            this.btnExpand.Appearance.Rotation = 0F;
            this.btnExpand.Appearance.Smoothing = 0F;
            this.btnExpand.BackColor = System.Drawing.Color.Transparent;
            this.btnExpand.Location = new System.Drawing.Point(16, 14);
            this.btnExpand.Name = "btnExpand";
            this.btnExpand.Size = new System.Drawing.Size(18, 18);
            this.btnExpand.State = CommClassLib.Controls.CustomButton.States.Idle;
            this.btnExpand.TabIndex = 0;
            this.btnExpand.Text = "-";
            this.btnExpand.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnExpand.UseVisualStyleBackColor = false;
            // 
            // ctlTestMod1
            // 
            this.ctlTestMod1.Location = new System.Drawing.Point(72, 89);
            this.ctlTestMod1.Name = "ctlTestMod1";
            this.ctlTestMod1.Size = new System.Drawing.Size(310, 190);
            this.ctlTestMod1.TabIndex = 10;
            // 
            // ctlTestCmd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ctlTestMod1);
            this.Controls.Add(this.lline);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnExpand);
            this.Name = "ctlTestCmd";
            this.Size = new System.Drawing.Size(558, 342);
            this.ResumeLayout(false);

        }

        #endregion

        private CommClassLib.Controls.CustomButton btnExpand;
        private System.Windows.Forms.Label label1;
        private CommClassLib.Controls.Line lline;
        private ctlTestMod ctlTestMod1;
    }
}

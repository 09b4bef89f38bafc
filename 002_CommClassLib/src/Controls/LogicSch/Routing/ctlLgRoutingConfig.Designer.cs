namespace CommClassLib.Controls.LogicSch.Routing
{
    partial class ctlLgRoutingConfig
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
            this.btnConf256 = new System.Windows.Forms.RadioButton();
            this.btnConf128 = new System.Windows.Forms.RadioButton();
            this.panel = new System.Windows.Forms.Panel();
            this.autoScaler = new CommClassLib.Controls.Decorators.AutoScaler();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnConf256
            // 
            this.btnConf256.Location = new System.Drawing.Point(9, 63);
            this.btnConf256.Margin = new System.Windows.Forms.Padding(9);
            this.btnConf256.Name = "btnConf256";
            this.btnConf256.Size = new System.Drawing.Size(288, 50);
            this.btnConf256.TabIndex = 5;
            this.btnConf256.TabStop = true;
            this.btnConf256.Text = "Максимальное число входов - 256 (16 групп)\r\nКаждый вход имеет максимум 2 группы выходов";
            this.btnConf256.UseVisualStyleBackColor = true;
            // 
            // btnConf128
            // 
            this.btnConf128.Location = new System.Drawing.Point(9, 9);
            this.btnConf128.Margin = new System.Windows.Forms.Padding(9);
            this.btnConf128.Name = "btnConf128";
            this.btnConf128.Size = new System.Drawing.Size(288, 50);
            this.btnConf128.TabIndex = 4;
            this.btnConf128.TabStop = true;
            this.btnConf128.Text = "Максимальное число входов - 128 (8 групп)\r\nКаждый вход имеет максимум 4 группы выходов";
            this.btnConf128.UseVisualStyleBackColor = true;
            // 
            // panel
            // 
            this.panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel.Controls.Add(this.btnConf256);
            this.panel.Controls.Add(this.btnConf128);
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Location = new System.Drawing.Point(0, 0);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(308, 122);
            this.panel.TabIndex = 6;
            // 
            // autoScaler
            // 
            this.autoScaler.Control = this.panel;
            // 
            // ctlLgRoutingConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel);
            this.Name = "ctlLgRoutingConfig";
            this.Size = new System.Drawing.Size(308, 122);
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.RadioButton btnConf256;
        private System.Windows.Forms.RadioButton btnConf128;
        private System.Windows.Forms.Panel panel;
        private CommClassLib.Controls.Decorators.AutoScaler autoScaler;
    }
}

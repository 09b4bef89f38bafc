namespace PelleLin
{
    partial class FPAinfoForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FPAinfoForm));
            this.button1 = new System.Windows.Forms.Button();
            this.panelMenu = new System.Windows.Forms.Panel();
            this.cbAutoUpdate = new System.Windows.Forms.CheckBox();
            this.lblScreen = new System.Windows.Forms.Label();
            this.panelScreen = new System.Windows.Forms.Panel();
            this.panelForm = new System.Windows.Forms.Panel();
            this.panelMenu.SuspendLayout();
            this.panelScreen.SuspendLayout();
            this.panelForm.SuspendLayout();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.button1.Location = new System.Drawing.Point(8, 10);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(250, 40);
            this.button1.TabIndex = 39;
            this.button1.Text = "Получить данные";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.FPAScreenRead);
            // 
            // panelMenu
            // 
            this.panelMenu.BackColor = System.Drawing.Color.White;
            this.panelMenu.Controls.Add(this.cbAutoUpdate);
            this.panelMenu.Controls.Add(this.button1);
            this.panelMenu.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelMenu.Location = new System.Drawing.Point(0, 0);
            this.panelMenu.Name = "panelMenu";
            this.panelMenu.Size = new System.Drawing.Size(264, 77);
            this.panelMenu.TabIndex = 40;
            // 
            // cbAutoUpdate
            // 
            this.cbAutoUpdate.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.cbAutoUpdate.AutoSize = true;
            this.cbAutoUpdate.Location = new System.Drawing.Point(30, 54);
            this.cbAutoUpdate.Name = "cbAutoUpdate";
            this.cbAutoUpdate.Size = new System.Drawing.Size(204, 17);
            this.cbAutoUpdate.TabIndex = 40;
            this.cbAutoUpdate.Text = "Обновлять данные раз в 1 секунду";
            this.cbAutoUpdate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbAutoUpdate.UseVisualStyleBackColor = true;
            this.cbAutoUpdate.CheckedChanged += new System.EventHandler(this.cbAutoUpdate_CheckedChanged);
            // 
            // lblScreen
            // 
            this.lblScreen.AutoSize = true;
            this.lblScreen.BackColor = System.Drawing.Color.Transparent;
            this.lblScreen.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblScreen.ForeColor = System.Drawing.Color.White;
            this.lblScreen.Location = new System.Drawing.Point(8, 10);
            this.lblScreen.Margin = new System.Windows.Forms.Padding(0);
            this.lblScreen.Name = "lblScreen";
            this.lblScreen.Padding = new System.Windows.Forms.Padding(20);
            this.lblScreen.Size = new System.Drawing.Size(57, 56);
            this.lblScreen.TabIndex = 21;
            this.lblScreen.Text = "...";
            // 
            // panelScreen
            // 
            this.panelScreen.AutoScroll = true;
            this.panelScreen.BackColor = System.Drawing.Color.Black;
            this.panelScreen.Controls.Add(this.lblScreen);
            this.panelScreen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelScreen.Location = new System.Drawing.Point(0, 77);
            this.panelScreen.Margin = new System.Windows.Forms.Padding(10);
            this.panelScreen.MinimumSize = new System.Drawing.Size(250, 300);
            this.panelScreen.Name = "panelScreen";
            this.panelScreen.Size = new System.Drawing.Size(264, 384);
            this.panelScreen.TabIndex = 41;
            // 
            // panelForm
            // 
            this.panelForm.Controls.Add(this.panelScreen);
            this.panelForm.Controls.Add(this.panelMenu);
            this.panelForm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelForm.Location = new System.Drawing.Point(0, 0);
            this.panelForm.Name = "panelForm";
            this.panelForm.Size = new System.Drawing.Size(264, 461);
            this.panelForm.TabIndex = 42;
            // 
            // FPAinfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(264, 461);
            this.Controls.Add(this.panelForm);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(280, 500);
            this.Name = "FPAinfoForm";
            this.Text = "Данные с ФПА";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FPAinfoForm_FormClosing);
            this.panelMenu.ResumeLayout(false);
            this.panelMenu.PerformLayout();
            this.panelScreen.ResumeLayout(false);
            this.panelScreen.PerformLayout();
            this.panelForm.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Panel panelMenu;
        private System.Windows.Forms.Label lblScreen;
        private System.Windows.Forms.CheckBox cbAutoUpdate;
        private System.Windows.Forms.Panel panelScreen;
        private System.Windows.Forms.Panel panelForm;
    }
}

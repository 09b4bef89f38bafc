namespace CommClassLib.Controls.LogicSch.Routing {
    public partial class ctlLgRoutingSets {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent() {
            this.panel = new System.Windows.Forms.Panel();
            this.pnlCheckboxes = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.line = new CommClassLib.Controls.Line();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel.Controls.Add(this.pnlCheckboxes);
            this.panel.Controls.Add(this.lblTitle);
            this.panel.Controls.Add(this.line);
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.Location = new System.Drawing.Point(0, 0);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(350, 278);
            this.panel.TabIndex = 1;
            // 
            // pnlCheckboxes
            // 
            this.pnlCheckboxes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlCheckboxes.AutoScroll = true;
            this.pnlCheckboxes.Location = new System.Drawing.Point(-1, 26);
            this.pnlCheckboxes.Name = "pnlCheckboxes";
            this.pnlCheckboxes.Size = new System.Drawing.Size(350, 251);
            this.pnlCheckboxes.TabIndex = 3;
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.Location = new System.Drawing.Point(3, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(342, 23);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.Text = "Входные группы";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // line
            // 
            this.line.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.line.ArcHeightPrc = 0F;
            this.line.ArcWidthPrc = 0F;
            this.line.BackColor = System.Drawing.Color.Transparent;
            this.line.Location = new System.Drawing.Point(-1, 18);
            this.line.Name = "line";
            this.line.Size = new System.Drawing.Size(350, 10);
            this.line.TabIndex = 2;
            this.line.Text = "line";
            this.line.Visible = false;
            // 
            // ctlLgRoutingSets
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel);
            this.Name = "ctlLgRoutingSets";
            this.Size = new System.Drawing.Size(350, 278);
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel;
        private System.Windows.Forms.Label lblTitle;

        private Line line;
        private System.Windows.Forms.Panel pnlCheckboxes;
    }
}

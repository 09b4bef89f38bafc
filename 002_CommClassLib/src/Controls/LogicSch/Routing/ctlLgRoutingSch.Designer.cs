namespace CommClassLib.Controls.LogicSch.Routing {
    public partial class ctlLgRoutingSch {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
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
            this.pnlSch = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.line = new CommClassLib.Controls.Line();
            this.SuspendLayout();
            // 
            // pnlSch
            // 
            this.pnlSch.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSch.AutoScroll = true;
            this.pnlSch.BackColor = System.Drawing.SystemColors.ControlLight;
            this.pnlSch.Location = new System.Drawing.Point(0, 26);
            this.pnlSch.Name = "pnlSch";
            this.pnlSch.Size = new System.Drawing.Size(506, 352);
            this.pnlSch.TabIndex = 5;
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.BackColor = System.Drawing.SystemColors.Window;
            this.lblTitle.Location = new System.Drawing.Point(3, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(500, 23);
            this.lblTitle.TabIndex = 4;
            this.lblTitle.Text = "Схема маршрутизации";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // line
            // 
            this.line.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.line.BackColor = System.Drawing.SystemColors.Window;
            this.line.Location = new System.Drawing.Point(0, 17);
            this.line.Name = "line";
            this.line.Size = new System.Drawing.Size(506, 10);
            this.line.TabIndex = 6;
            this.line.Text = "line";
            // 
            // ctlLgRoutingSch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlSch);
            this.Controls.Add(this.line);
            this.Controls.Add(this.lblTitle);
            this.Name = "ctlLgRoutingSch";
            this.Size = new System.Drawing.Size(506, 378);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlSch;
        private System.Windows.Forms.Label lblTitle;
        private Line line;
    }
}

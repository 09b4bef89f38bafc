namespace CommClassLib.Controls.LogicSch.Routing {
    public partial class ctlLgRoutingSet {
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
            this.btnInputsCreate = new CommClassLib.Controls.CustomButton();
            this.ctlSet = new CommClassLib.Controls.CustomButton();
            this.SuspendLayout();
            // 
            // btnInputsCreate
            // 
            this.btnInputsCreate.Appearance.BorderColorBlocked = System.Drawing.SystemColors.ActiveBorder;
            this.btnInputsCreate.Appearance.BorderColorIdle = System.Drawing.SystemColors.ActiveBorder;
            this.btnInputsCreate.Appearance.Rotation = 0F;
            this.btnInputsCreate.Appearance.Smoothing = 0F;
            this.btnInputsCreate.BackColor = System.Drawing.Color.Transparent;
            this.btnInputsCreate.Location = new System.Drawing.Point(158, 197);
            this.btnInputsCreate.Name = "btnInputsCreate";
            this.btnInputsCreate.Size = new System.Drawing.Size(32, 32);
            this.btnInputsCreate.State = CommClassLib.Controls.CustomButton.States.Idle;
            this.btnInputsCreate.TabIndex = 1;
            this.btnInputsCreate.Text = "+";
            this.btnInputsCreate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnInputsCreate.UseVisualStyleBackColor = false;
            // 
            // ctlSet
            // 
            this.ctlSet.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlSet.Appearance.BackColorBlocked = System.Drawing.Color.LightCyan;
            this.ctlSet.Appearance.BackColorFocus = System.Drawing.Color.LightCyan;
            this.ctlSet.Appearance.BackColorIdle = System.Drawing.Color.LightCyan;
            this.ctlSet.Appearance.BackColorPushed = System.Drawing.Color.LightCyan;
            this.ctlSet.Appearance.BorderColorBlocked = System.Drawing.SystemColors.ActiveBorder;
            this.ctlSet.Appearance.BorderColorFocus = System.Drawing.SystemColors.ActiveBorder;
            this.ctlSet.Appearance.BorderColorIdle = System.Drawing.SystemColors.ActiveBorder;
            this.ctlSet.Appearance.BorderColorPushed = System.Drawing.SystemColors.ActiveBorder;
            this.ctlSet.Appearance.Rotation = 0F;
            this.ctlSet.Appearance.Smoothing = 0.4F;
            this.ctlSet.BackColor = System.Drawing.Color.Transparent;
            this.ctlSet.Location = new System.Drawing.Point(0, 0);
            this.ctlSet.Name = "ctlSet";
            this.ctlSet.Size = new System.Drawing.Size(348, 168);
            this.ctlSet.State = CommClassLib.Controls.CustomButton.States.Pushed;
            this.ctlSet.TabIndex = 2;
            this.ctlSet.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ctlSet.UseVisualStyleBackColor = false;
            // 
            // ctlLgRoutingSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.Controls.Add(this.btnInputsCreate);
            this.Controls.Add(this.ctlSet);
            this.Name = "ctlLgRoutingSet";
            this.Size = new System.Drawing.Size(348, 232);
            this.ResumeLayout(false);

        }

        #endregion

        private CustomButton btnInputsCreate;
        private CustomButton ctlSet;




    }
}

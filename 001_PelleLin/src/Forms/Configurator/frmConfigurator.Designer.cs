using CommClassLib.Controls;

namespace PelleLin.Forms.Configurator
{
    partial class frmConfigurator
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private CustomButton btnOK;
        private CustomButton btnCancel;
        private ctlCnfEditor ctlCnfEditor;
        private ctlCnfGenerator ctlCnfGenerator;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new CommClassLib.Controls.CustomButton();
            this.btnCancel = new CommClassLib.Controls.CustomButton();
            this.ctlCnfEditor = new PelleLin.Forms.Configurator.ctlCnfEditor();
            this.ctlCnfGenerator = new PelleLin.Forms.Configurator.ctlCnfGenerator();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Appearance.BorderColorBlocked = System.Drawing.SystemColors.ActiveBorder;
            this.btnOK.Appearance.BorderColorIdle = System.Drawing.SystemColors.ActiveBorder;
            this.btnOK.Appearance.Rotation = 0F;
            this.btnOK.Appearance.Smoothing = 0F;
            this.btnOK.BackColor = System.Drawing.Color.Transparent;
            this.btnOK.Location = new System.Drawing.Point(309, 271);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.State = CommClassLib.Controls.CustomButton.States.Idle;
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "ОК";
            this.btnOK.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.Appearance.BorderColorBlocked = System.Drawing.SystemColors.ActiveBorder;
            this.btnCancel.Appearance.BorderColorIdle = System.Drawing.SystemColors.ActiveBorder;
            this.btnCancel.Appearance.Rotation = 0F;
            this.btnCancel.Appearance.Smoothing = 0F;
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.Location = new System.Drawing.Point(12, 271);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.State = CommClassLib.Controls.CustomButton.States.Idle;
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Отмена";
            this.btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ctlCnfEditor
            // 
            this.ctlCnfEditor.Location = new System.Drawing.Point(12, 12);
            this.ctlCnfEditor.Name = "ctlCnfEditor";
            this.ctlCnfEditor.Size = new System.Drawing.Size(372, 253);
            this.ctlCnfEditor.TabIndex = 0;
            this.ctlCnfEditor.Visible = false;
            // 
            // ctlCnfGenerator
            // 
            this.ctlCnfGenerator.Location = new System.Drawing.Point(12, 12);
            this.ctlCnfGenerator.Name = "ctlCnfGenerator";
            this.ctlCnfGenerator.Size = new System.Drawing.Size(372, 253);
            this.ctlCnfGenerator.TabIndex = 2;
            // 
            // frmConfigurator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6.00F, 13.00F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(396, 306);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.ctlCnfGenerator);
            this.Controls.Add(this.ctlCnfEditor);
            this.Icon = global::PelleLin.Properties.Resources.Icon;
            this.Name = "frmConfigurator";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Конфигуратор";
            this.ResumeLayout(false);

        }

        #endregion
    }
}

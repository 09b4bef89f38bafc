namespace CommClassLib.Controls.LogicSch.Routing
{
    partial class ctlLgRoutingKey
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbGrp = new System.Windows.Forms.ComboBox();
            this.lblGrp = new System.Windows.Forms.Label();
            this.lblNum = new System.Windows.Forms.Label();
            this.nudNum = new System.Windows.Forms.NumericUpDown();
            this.lblInv = new System.Windows.Forms.Label();
            this.cbInv = new System.Windows.Forms.CheckBox();
            this.cbGrouped = new System.Windows.Forms.CheckBox();
            this.lblGrouped = new System.Windows.Forms.Label();
            this.lblValue = new System.Windows.Forms.Label();
            this.nudValue = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.nudNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudValue)).BeginInit();
            this.SuspendLayout();
            // 
            // cbGrp
            // 
            this.cbGrp.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cbGrp.FormattingEnabled = true;
            this.cbGrp.Location = new System.Drawing.Point(86, 3);
            this.cbGrp.Name = "cbGrp";
            this.cbGrp.Size = new System.Drawing.Size(83, 21);
            this.cbGrp.TabIndex = 0;
            // 
            // lblGrp
            // 
            this.lblGrp.Location = new System.Drawing.Point(3, 3);
            this.lblGrp.Name = "lblGrp";
            this.lblGrp.Size = new System.Drawing.Size(77, 21);
            this.lblGrp.TabIndex = 1;
            this.lblGrp.Text = "Группа";
            this.lblGrp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblNum
            // 
            this.lblNum.Location = new System.Drawing.Point(3, 30);
            this.lblNum.Name = "lblNum";
            this.lblNum.Size = new System.Drawing.Size(77, 21);
            this.lblNum.TabIndex = 3;
            this.lblNum.Text = "Номер";
            this.lblNum.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudNum
            // 
            this.nudNum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.nudNum.Location = new System.Drawing.Point(86, 30);
            this.nudNum.Name = "nudNum";
            this.nudNum.Size = new System.Drawing.Size(83, 20);
            this.nudNum.TabIndex = 4;
            // 
            // lblInv
            // 
            this.lblInv.Location = new System.Drawing.Point(3, 55);
            this.lblInv.Name = "lblInv";
            this.lblInv.Size = new System.Drawing.Size(77, 21);
            this.lblInv.TabIndex = 5;
            this.lblInv.Text = "Инверсия";
            this.lblInv.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbInv
            // 
            this.cbInv.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbInv.Location = new System.Drawing.Point(149, 56);
            this.cbInv.Name = "cbInv";
            this.cbInv.Size = new System.Drawing.Size(20, 20);
            this.cbInv.TabIndex = 6;
            this.cbInv.UseVisualStyleBackColor = true;
            // 
            // cbGrouped
            // 
            this.cbGrouped.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbGrouped.Location = new System.Drawing.Point(149, 82);
            this.cbGrouped.Name = "cbGrouped";
            this.cbGrouped.Size = new System.Drawing.Size(20, 20);
            this.cbGrouped.TabIndex = 8;
            this.cbGrouped.UseVisualStyleBackColor = true;
            // 
            // lblGrouped
            // 
            this.lblGrouped.Location = new System.Drawing.Point(3, 81);
            this.lblGrouped.Name = "lblGrouped";
            this.lblGrouped.Size = new System.Drawing.Size(77, 21);
            this.lblGrouped.TabIndex = 7;
            this.lblGrouped.Text = "Групповой";
            this.lblGrouped.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblValue
            // 
            this.lblValue.Location = new System.Drawing.Point(3, 108);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(77, 21);
            this.lblValue.TabIndex = 9;
            this.lblValue.Text = "Значение";
            this.lblValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudValue
            // 
            this.nudValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.nudValue.Location = new System.Drawing.Point(86, 108);
            this.nudValue.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudValue.Name = "nudValue";
            this.nudValue.Size = new System.Drawing.Size(83, 20);
            this.nudValue.TabIndex = 10;
            // 
            // ctlLgRoutingKey
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.nudValue);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.cbGrouped);
            this.Controls.Add(this.lblGrouped);
            this.Controls.Add(this.cbInv);
            this.Controls.Add(this.lblInv);
            this.Controls.Add(this.nudNum);
            this.Controls.Add(this.lblNum);
            this.Controls.Add(this.lblGrp);
            this.Controls.Add(this.cbGrp);
            this.Name = "ctlLgRoutingKey";
            this.Size = new System.Drawing.Size(172, 132);
            ((System.ComponentModel.ISupportInitialize)(this.nudNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudValue)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox cbGrp;
        private System.Windows.Forms.Label lblGrp;
        private System.Windows.Forms.Label lblNum;
        private System.Windows.Forms.NumericUpDown nudNum;
        private System.Windows.Forms.Label lblInv;
        private System.Windows.Forms.CheckBox cbInv;
        private System.Windows.Forms.CheckBox cbGrouped;
        private System.Windows.Forms.Label lblGrouped;
        private System.Windows.Forms.Label lblValue;
        private System.Windows.Forms.NumericUpDown nudValue;
    }
}

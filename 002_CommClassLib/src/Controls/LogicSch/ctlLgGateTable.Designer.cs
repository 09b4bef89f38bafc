namespace CommClassLib.Controls.LogicSch
{
    partial class ctlLgGateTable
    {
        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Обязательный метод для поддержки конструктора - не изменяйте 
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblGates = new System.Windows.Forms.Label();
            this.btnGatesDelete = new CommClassLib.Controls.CustomButton();
            this.btnGatesCreate = new CommClassLib.Controls.CustomButton();
            this.dgvGates = new System.Windows.Forms.DataGridView();
            this.clmGatesNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmGatesLogic = new System.Windows.Forms.DataGridViewButtonColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgvGates)).BeginInit();
            this.SuspendLayout();
            // 
            // lblGates
            // 
            this.lblGates.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblGates.Location = new System.Drawing.Point(6, 5);
            this.lblGates.Name = "lblGates";
            this.lblGates.Size = new System.Drawing.Size(123, 23);
            this.lblGates.TabIndex = 6;
            this.lblGates.Text = "Логические вентили";
            this.lblGates.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnGatesDelete
            // 
            this.btnGatesDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGatesDelete.Appearance.BorderColorBlocked = System.Drawing.SystemColors.ActiveBorder;
            this.btnGatesDelete.Appearance.BorderColorIdle = System.Drawing.SystemColors.ActiveBorder;
            this.btnGatesDelete.Appearance.Rotation = 0F;
            this.btnGatesDelete.Appearance.Smoothing = 1F;
            this.btnGatesDelete.BackColor = System.Drawing.Color.Transparent;
            this.btnGatesDelete.Location = new System.Drawing.Point(163, 4);
            this.btnGatesDelete.Name = "btnGatesDelete";
            this.btnGatesDelete.Size = new System.Drawing.Size(24, 24);
            this.btnGatesDelete.State = CommClassLib.Controls.CustomButton.States.Idle;
            this.btnGatesDelete.TabIndex = 5;
            this.btnGatesDelete.Text = "-";
            this.btnGatesDelete.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnGatesDelete.UseVisualStyleBackColor = false;
            // 
            // btnGatesCreate
            // 
            this.btnGatesCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGatesCreate.Appearance.BorderColorBlocked = System.Drawing.SystemColors.ActiveBorder;
            this.btnGatesCreate.Appearance.BorderColorIdle = System.Drawing.SystemColors.ActiveBorder;
            this.btnGatesCreate.Appearance.Rotation = 0F;
            this.btnGatesCreate.Appearance.Smoothing = 1F;
            this.btnGatesCreate.BackColor = System.Drawing.Color.Transparent;
            this.btnGatesCreate.Location = new System.Drawing.Point(135, 4);
            this.btnGatesCreate.Name = "btnGatesCreate";
            this.btnGatesCreate.Size = new System.Drawing.Size(24, 24);
            this.btnGatesCreate.State = CommClassLib.Controls.CustomButton.States.Idle;
            this.btnGatesCreate.TabIndex = 3;
            this.btnGatesCreate.Text = "+";
            this.btnGatesCreate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnGatesCreate.UseVisualStyleBackColor = false;
            // 
            // dgvGates
            // 
            this.dgvGates.AllowUserToAddRows = false;
            this.dgvGates.AllowUserToDeleteRows = false;
            this.dgvGates.AllowUserToResizeRows = false;
            this.dgvGates.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvGates.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.dgvGates.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvGates.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmGatesNum,
            this.clmGatesLogic});
            this.dgvGates.Location = new System.Drawing.Point(3, 31);
            this.dgvGates.MultiSelect = false;
            this.dgvGates.Name = "dgvGates";
            this.dgvGates.RowHeadersVisible = false;
            this.dgvGates.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvGates.Size = new System.Drawing.Size(187, 402);
            this.dgvGates.TabIndex = 4;
            // 
            // clmGatesNum
            // 
            this.clmGatesNum.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmGatesNum.FillWeight = 35F;
            this.clmGatesNum.HeaderText = "Индекс";
            this.clmGatesNum.Name = "clmGatesNum";
            this.clmGatesNum.ReadOnly = true;
            // 
            // clmGatesLogic
            // 
            this.clmGatesLogic.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmGatesLogic.FillWeight = 70F;
            this.clmGatesLogic.HeaderText = "Логика";
            this.clmGatesLogic.Name = "clmGatesLogic";
            this.clmGatesLogic.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.clmGatesLogic.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // ctlLgGateTable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblGates);
            this.Controls.Add(this.btnGatesDelete);
            this.Controls.Add(this.btnGatesCreate);
            this.Controls.Add(this.dgvGates);
            this.Name = "ctlLgGateTable";
            this.Size = new System.Drawing.Size(190, 436);
            ((System.ComponentModel.ISupportInitialize)(this.dgvGates)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblGates;
        private CustomButton btnGatesDelete;
        private CustomButton btnGatesCreate;
        private System.Windows.Forms.DataGridView dgvGates;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmGatesNum;
        private System.Windows.Forms.DataGridViewButtonColumn clmGatesLogic;
    }
}

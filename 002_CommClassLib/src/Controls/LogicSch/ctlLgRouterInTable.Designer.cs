namespace CommClassLib.Controls.LogicSch
{
    partial class ctlLgRouterInTable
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
            this.lblTitle = new System.Windows.Forms.Label();
            this.dgvTable = new System.Windows.Forms.DataGridView();
            this.clmInx = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.clmShift = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnDelete = new CommClassLib.Controls.CustomButton();
            this.btnCreate = new CommClassLib.Controls.CustomButton();
            this.dcDgvClickEdit = new CommClassLib.Controls.Decorators.dcDgvClickEdit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTable)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.Location = new System.Drawing.Point(4, 5);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(414, 23);
            this.lblTitle.TabIndex = 14;
            this.lblTitle.Text = "Таблица маршрутизации входов";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dgvTable
            // 
            this.dgvTable.AllowUserToAddRows = false;
            this.dgvTable.AllowUserToDeleteRows = false;
            this.dgvTable.AllowUserToResizeRows = false;
            this.dgvTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvTable.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.dgvTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmInx,
            this.clmShift,
            this.clmSize});
            this.dgvTable.Location = new System.Drawing.Point(3, 32);
            this.dgvTable.MultiSelect = false;
            this.dgvTable.Name = "dgvTable";
            this.dgvTable.RowHeadersVisible = false;
            this.dgvTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvTable.Size = new System.Drawing.Size(474, 184);
            this.dgvTable.TabIndex = 12;
            // 
            // clmInx
            // 
            this.clmInx.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmInx.FillWeight = 50F;
            this.clmInx.HeaderText = "Привязка";
            this.clmInx.Name = "clmInx";
            this.clmInx.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.clmInx.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // clmShift
            // 
            this.clmShift.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmShift.FillWeight = 25F;
            this.clmShift.HeaderText = "Сдвиг";
            this.clmShift.Name = "clmShift";
            // 
            // clmSize
            // 
            this.clmSize.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmSize.FillWeight = 25F;
            this.clmSize.HeaderText = "Количество";
            this.clmSize.Name = "clmSize";
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.Appearance.BorderColorBlocked = System.Drawing.SystemColors.ActiveBorder;
            this.btnDelete.Appearance.BorderColorIdle = System.Drawing.SystemColors.ActiveBorder;
            this.btnDelete.Appearance.Rotation = 0F;
            this.btnDelete.Appearance.Smoothing = 1F;
            this.btnDelete.BackColor = System.Drawing.Color.Transparent;
            this.btnDelete.Location = new System.Drawing.Point(452, 3);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(24, 24);
            this.btnDelete.State = CommClassLib.Controls.CustomButton.States.Idle;
            this.btnDelete.TabIndex = 13;
            this.btnDelete.Text = "-";
            this.btnDelete.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnDelete.UseVisualStyleBackColor = false;
            // 
            // btnCreate
            // 
            this.btnCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCreate.Appearance.BorderColorBlocked = System.Drawing.SystemColors.ActiveBorder;
            this.btnCreate.Appearance.BorderColorIdle = System.Drawing.SystemColors.ActiveBorder;
            this.btnCreate.Appearance.Rotation = 0F;
            this.btnCreate.Appearance.Smoothing = 1F;
            this.btnCreate.BackColor = System.Drawing.Color.Transparent;
            this.btnCreate.Location = new System.Drawing.Point(424, 3);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(24, 24);
            this.btnCreate.State = CommClassLib.Controls.CustomButton.States.Idle;
            this.btnCreate.TabIndex = 11;
            this.btnCreate.Text = "+";
            this.btnCreate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCreate.UseVisualStyleBackColor = false;
            // 
            // dcDgvClickEdit
            // 
            this.dcDgvClickEdit.Control = this.dgvTable;
            // 
            // ctlLgRouterInTable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnCreate);
            this.Controls.Add(this.dgvTable);
            this.Name = "ctlLgRouterInTable";
            this.Size = new System.Drawing.Size(480, 218);
            ((System.ComponentModel.ISupportInitialize)(this.dgvTable)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblTitle;
        private CommClassLib.Controls.CustomButton btnDelete;
        private CommClassLib.Controls.CustomButton btnCreate;
        private System.Windows.Forms.DataGridView dgvTable;
        private System.Windows.Forms.DataGridViewComboBoxColumn clmInx;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmShift;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmSize;
        private CommClassLib.Controls.Decorators.dcDgvClickEdit dcDgvClickEdit;
    }
}

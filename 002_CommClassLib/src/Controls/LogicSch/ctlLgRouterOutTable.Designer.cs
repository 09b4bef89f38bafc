namespace CommClassLib.Controls.LogicSch
{
    partial class ctlLgRouterOutTable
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
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnDelete = new CustomButton();
            this.btnCreate = new CustomButton();
            this.dgvTable = new System.Windows.Forms.DataGridView();
            this.clmSrc = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.clmShift = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ctlLgRouterOutDistTable = new ctlLgRouterOutDistTable();
            this.scBody = new System.Windows.Forms.SplitContainer();
            this.dcDgvClickEdit = new CommClassLib.Controls.Decorators.dcDgvClickEdit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTable)).BeginInit();
            this.scBody.Panel1.SuspendLayout();
            this.scBody.Panel2.SuspendLayout();
            this.scBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.Location = new System.Drawing.Point(62, 5);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(415, 23);
            this.lblTitle.TabIndex = 18;
            this.lblTitle.Text = "Таблица маршрутизации выходов";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnDelete
            // 
            this.btnDelete.Appearance.BorderColorBlocked = System.Drawing.SystemColors.ActiveBorder;
            this.btnDelete.Appearance.BorderColorIdle = System.Drawing.SystemColors.ActiveBorder;
            this.btnDelete.Appearance.Rotation = 0F;
            this.btnDelete.Appearance.Smoothing = 1F;
            this.btnDelete.BackColor = System.Drawing.Color.Transparent;
            this.btnDelete.Location = new System.Drawing.Point(32, 3);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(24, 24);
            this.btnDelete.State = CustomButton.States.Idle;
            this.btnDelete.TabIndex = 17;
            this.btnDelete.Text = "-";
            this.btnDelete.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnDelete.UseVisualStyleBackColor = false;
            // 
            // btnCreate
            // 
            this.btnCreate.Appearance.BorderColorBlocked = System.Drawing.SystemColors.ActiveBorder;
            this.btnCreate.Appearance.BorderColorIdle = System.Drawing.SystemColors.ActiveBorder;
            this.btnCreate.Appearance.Rotation = 0F;
            this.btnCreate.Appearance.Smoothing = 1F;
            this.btnCreate.BackColor = System.Drawing.Color.Transparent;
            this.btnCreate.Location = new System.Drawing.Point(4, 3);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(24, 24);
            this.btnCreate.State = CustomButton.States.Idle;
            this.btnCreate.TabIndex = 15;
            this.btnCreate.Text = "+";
            this.btnCreate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCreate.UseVisualStyleBackColor = false;
            // 
            // dgvTable
            // 
            this.dgvTable.AllowUserToAddRows = false;
            this.dgvTable.AllowUserToDeleteRows = false;
            this.dgvTable.AllowUserToResizeRows = false;
            this.dgvTable.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.dgvTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmSrc,
            this.clmShift,
            this.clmSize});
            this.dgvTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvTable.Location = new System.Drawing.Point(0, 0);
            this.dgvTable.MultiSelect = false;
            this.dgvTable.Name = "dgvTable";
            this.dgvTable.RowHeadersVisible = false;
            this.dgvTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvTable.Size = new System.Drawing.Size(230, 185);
            this.dgvTable.TabIndex = 16;
            // 
            // clmSrc
            // 
            this.clmSrc.HeaderText = "Привязки";
            this.clmSrc.Name = "clmSrc";
            this.clmSrc.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.clmSrc.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // clmShift
            // 
            this.clmShift.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmShift.FillWeight = 30F;
            this.clmShift.HeaderText = "Сдвиг";
            this.clmShift.Name = "clmShift";
            // 
            // clmSize
            // 
            this.clmSize.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmSize.FillWeight = 30F;
            this.clmSize.HeaderText = "Количество";
            this.clmSize.Name = "clmSize";
            // 
            // ctlLgRouterOutDistTable
            // 
            this.ctlLgRouterOutDistTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlLgRouterOutDistTable.Location = new System.Drawing.Point(0, 0);
            this.ctlLgRouterOutDistTable.Name = "ctlLgRouterOutDistTable";
            this.ctlLgRouterOutDistTable.SelectedDist = null;
            this.ctlLgRouterOutDistTable.Size = new System.Drawing.Size(243, 185);
            this.ctlLgRouterOutDistTable.Source = null;
            this.ctlLgRouterOutDistTable.TabIndex = 19;
            // 
            // scBody
            // 
            this.scBody.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.scBody.Location = new System.Drawing.Point(3, 33);
            this.scBody.Name = "scBody";
            // 
            // scBody.Panel1
            // 
            this.scBody.Panel1.Controls.Add(this.dgvTable);
            // 
            // scBody.Panel2
            // 
            this.scBody.Panel2.Controls.Add(this.ctlLgRouterOutDistTable);
            this.scBody.Size = new System.Drawing.Size(477, 185);
            this.scBody.SplitterDistance = 230;
            this.scBody.TabIndex = 20;
            // 
            // dcDgvClickEdit
            // 
            this.dcDgvClickEdit.Control = this.dgvTable;
            // 
            // ctlLgRouterOutTable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnCreate);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.scBody);
            this.Name = "ctlLgRouterOutTable";
            this.Size = new System.Drawing.Size(480, 218);
            ((System.ComponentModel.ISupportInitialize)(this.dgvTable)).EndInit();
            this.scBody.Panel1.ResumeLayout(false);
            this.scBody.Panel2.ResumeLayout(false);
            this.scBody.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Label lblTitle;
        private CustomButton btnDelete;
        private CustomButton btnCreate;
        private System.Windows.Forms.DataGridView dgvTable;
        private ctlLgRouterOutDistTable ctlLgRouterOutDistTable;
        private System.Windows.Forms.SplitContainer scBody;
        private System.Windows.Forms.DataGridViewComboBoxColumn clmSrc;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmShift;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmSize;
        private Controls.Decorators.dcDgvClickEdit dcDgvClickEdit;
    }
}

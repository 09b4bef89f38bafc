namespace PelleLin
{
    partial class frmComparator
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
            this.btnPath1 = new System.Windows.Forms.Button();
            this.tbPath1 = new System.Windows.Forms.TextBox();
            this.tbPath2 = new System.Windows.Forms.TextBox();
            this.btnPath2 = new System.Windows.Forms.Button();
            this.dgvCompareTable = new System.Windows.Forms.DataGridView();
            this.clmName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmValue1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmValue2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnCompare = new System.Windows.Forms.Button();
            this.tcCompare = new System.Windows.Forms.TabControl();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCompareTable)).BeginInit();
            this.SuspendLayout();
            // 
            // btnPath1
            // 
            this.btnPath1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPath1.Location = new System.Drawing.Point(565, 14);
            this.btnPath1.Name = "btnPath1";
            this.btnPath1.Size = new System.Drawing.Size(29, 22);
            this.btnPath1.TabIndex = 0;
            this.btnPath1.Text = "...";
            this.btnPath1.UseVisualStyleBackColor = true;
            this.btnPath1.Click += new System.EventHandler(this.btnPath_Click);
            // 
            // tbPath1
            // 
            this.tbPath1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbPath1.Location = new System.Drawing.Point(12, 15);
            this.tbPath1.Name = "tbPath1";
            this.tbPath1.Size = new System.Drawing.Size(555, 20);
            this.tbPath1.TabIndex = 1;
            this.tbPath1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tbPath2
            // 
            this.tbPath2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbPath2.Location = new System.Drawing.Point(12, 42);
            this.tbPath2.Name = "tbPath2";
            this.tbPath2.Size = new System.Drawing.Size(555, 20);
            this.tbPath2.TabIndex = 3;
            this.tbPath2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnPath2
            // 
            this.btnPath2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPath2.Location = new System.Drawing.Point(565, 41);
            this.btnPath2.Name = "btnPath2";
            this.btnPath2.Size = new System.Drawing.Size(29, 22);
            this.btnPath2.TabIndex = 2;
            this.btnPath2.Text = "...";
            this.btnPath2.UseVisualStyleBackColor = true;
            this.btnPath2.Click += new System.EventHandler(this.btnPath_Click);
            // 
            // dgvCompareTable
            // 
            this.dgvCompareTable.AllowUserToAddRows = false;
            this.dgvCompareTable.AllowUserToDeleteRows = false;
            this.dgvCompareTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvCompareTable.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvCompareTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCompareTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmName,
            this.clmValue1,
            this.clmValue2});
            this.dgvCompareTable.Location = new System.Drawing.Point(12, 378);
            this.dgvCompareTable.Name = "dgvCompareTable";
            this.dgvCompareTable.RowHeadersVisible = false;
            this.dgvCompareTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvCompareTable.Size = new System.Drawing.Size(660, 156);
            this.dgvCompareTable.TabIndex = 4;
            // 
            // clmName
            // 
            this.clmName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmName.HeaderText = "Поле";
            this.clmName.Name = "clmName";
            this.clmName.ReadOnly = true;
            // 
            // clmValue1
            // 
            this.clmValue1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmValue1.HeaderText = "Значение 1";
            this.clmValue1.Name = "clmValue1";
            this.clmValue1.ReadOnly = true;
            // 
            // clmValue2
            // 
            this.clmValue2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmValue2.HeaderText = "Значение 2";
            this.clmValue2.Name = "clmValue2";
            this.clmValue2.ReadOnly = true;
            // 
            // btnCompare
            // 
            this.btnCompare.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCompare.Location = new System.Drawing.Point(602, 15);
            this.btnCompare.Name = "btnCompare";
            this.btnCompare.Size = new System.Drawing.Size(70, 47);
            this.btnCompare.TabIndex = 5;
            this.btnCompare.Text = "Сравнить";
            this.btnCompare.UseVisualStyleBackColor = true;
            this.btnCompare.Click += new System.EventHandler(this.btnCompare_Click);
            // 
            // tcCompare
            // 
            this.tcCompare.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tcCompare.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tcCompare.Location = new System.Drawing.Point(12, 68);
            this.tcCompare.Name = "tcCompare";
            this.tcCompare.SelectedIndex = 0;
            this.tcCompare.Size = new System.Drawing.Size(660, 466);
            this.tcCompare.TabIndex = 6;
            // 
            // frmComparator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 546);
            this.Controls.Add(this.tcCompare);
            this.Controls.Add(this.btnCompare);
            this.Controls.Add(this.dgvCompareTable);
            this.Controls.Add(this.tbPath2);
            this.Controls.Add(this.btnPath2);
            this.Controls.Add(this.tbPath1);
            this.Controls.Add(this.btnPath1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmComparator";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Сравнение";
            ((System.ComponentModel.ISupportInitialize)(this.dgvCompareTable)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnPath1;
        private System.Windows.Forms.TextBox tbPath1;
        private System.Windows.Forms.TextBox tbPath2;
        private System.Windows.Forms.Button btnPath2;
        private System.Windows.Forms.DataGridView dgvCompareTable;
        private System.Windows.Forms.Button btnCompare;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmName;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmValue1;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmValue2;
        private System.Windows.Forms.TabControl tcCompare;
    }
}

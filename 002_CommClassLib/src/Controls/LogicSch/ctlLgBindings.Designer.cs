namespace CommClassLib.Controls.LogicSch
{
    partial class ctlLgBindings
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
            this.ctlLgRouterInTable = new ctlLgRouterInTable();
            this.ctlLgRouterOutTable = new ctlLgRouterOutTable();
            this.scBody = new System.Windows.Forms.SplitContainer();
            this.scBody.Panel1.SuspendLayout();
            this.scBody.Panel2.SuspendLayout();
            this.scBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctlLgRouterInTable
            // 
            this.ctlLgRouterInTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlLgRouterInTable.Location = new System.Drawing.Point(0, 0);
            this.ctlLgRouterInTable.Name = "ctlLgRouterInTable";
            this.ctlLgRouterInTable.SelectedRouter = null;
            this.ctlLgRouterInTable.Size = new System.Drawing.Size(409, 302);
            this.ctlLgRouterInTable.Source = null;
            this.ctlLgRouterInTable.TabIndex = 0;
            // 
            // ctlLgRouterOutTable
            // 
            this.ctlLgRouterOutTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlLgRouterOutTable.Location = new System.Drawing.Point(0, 0);
            this.ctlLgRouterOutTable.Name = "ctlLgRouterOutTable";
            this.ctlLgRouterOutTable.SelectedRouter = null;
            this.ctlLgRouterOutTable.Size = new System.Drawing.Size(409, 302);
            this.ctlLgRouterOutTable.Source = null;
            this.ctlLgRouterOutTable.TabIndex = 1;
            // 
            // scBody
            // 
            this.scBody.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scBody.Location = new System.Drawing.Point(0, 0);
            this.scBody.Name = "scBody";
            // 
            // scBody.Panel1
            // 
            this.scBody.Panel1.Controls.Add(this.ctlLgRouterInTable);
            // 
            // scBody.Panel2
            // 
            this.scBody.Panel2.Controls.Add(this.ctlLgRouterOutTable);
            this.scBody.Size = new System.Drawing.Size(830, 306);
            this.scBody.SplitterDistance = 413;
            this.scBody.TabIndex = 2;
            // 
            // ctlLgBindings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.scBody);
            this.Name = "ctlLgRouter";
            this.Size = new System.Drawing.Size(830, 306);
            this.scBody.Panel1.ResumeLayout(false);
            this.scBody.Panel2.ResumeLayout(false);
            this.scBody.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private ctlLgRouterInTable ctlLgRouterInTable;
        private ctlLgRouterOutTable ctlLgRouterOutTable;
        private System.Windows.Forms.SplitContainer scBody;
    }
}

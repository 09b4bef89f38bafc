namespace CommClassLib.Controls.LogicSch
{
    partial class ctlLgSchEditor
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
            CommClassLib.Device.LgSch lgSch1 = new CommClassLib.Device.LgSch();
            this.scBody = new System.Windows.Forms.SplitContainer();
            this.scElements = new System.Windows.Forms.SplitContainer();
            this.ctlLgGateTable = new CommClassLib.Controls.LogicSch.ctlLgGateTable();
            this.ctlLgInput = new CommClassLib.Controls.LogicSch.ctlLgElementsTable();
            this.ctlLgOutput = new CommClassLib.Controls.LogicSch.ctlLgElementsTable();
            this.scBody.Panel1.SuspendLayout();
            this.scBody.Panel2.SuspendLayout();
            this.scBody.SuspendLayout();
            this.scElements.Panel1.SuspendLayout();
            this.scElements.Panel2.SuspendLayout();
            this.scElements.SuspendLayout();
            this.SuspendLayout();
            // 
            // scBody
            // 
            this.scBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scBody.Location = new System.Drawing.Point(0, 0);
            this.scBody.Name = "scBody";
            // 
            // scBody.Panel1
            // 
            this.scBody.Panel1.Controls.Add(this.ctlLgGateTable);
            // 
            // scBody.Panel2
            // 
            this.scBody.Panel2.Controls.Add(this.scElements);
            this.scBody.Size = new System.Drawing.Size(692, 450);
            this.scBody.SplitterDistance = 260;
            this.scBody.SplitterWidth = 8;
            this.scBody.TabIndex = 1;
            // 
            // scElements
            // 
            this.scElements.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scElements.Location = new System.Drawing.Point(0, 0);
            this.scElements.Name = "scElements";
            this.scElements.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // scElements.Panel1
            // 
            this.scElements.Panel1.Controls.Add(this.ctlLgInput);
            // 
            // scElements.Panel2
            // 
            this.scElements.Panel2.Controls.Add(this.ctlLgOutput);
            this.scElements.Size = new System.Drawing.Size(424, 450);
            this.scElements.SplitterDistance = 218;
            this.scElements.SplitterWidth = 6;
            this.scElements.TabIndex = 0;
            // 
            // ctlLgGateTable
            // 
            this.ctlLgGateTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlLgGateTable.Location = new System.Drawing.Point(0, 0);
            this.ctlLgGateTable.Name = "ctlLgGateTable";
            this.ctlLgGateTable.SelectedGate = null;
            this.ctlLgGateTable.Size = new System.Drawing.Size(260, 450);
            this.ctlLgGateTable.Source = lgSch1;
            this.ctlLgGateTable.TabIndex = 0;
            // 
            // ctlLgInput
            // 
            this.ctlLgInput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlLgInput.Location = new System.Drawing.Point(0, 0);
            this.ctlLgInput.Name = "ctlLgInput";
            this.ctlLgInput.SelectedElement = null;
            this.ctlLgInput.Size = new System.Drawing.Size(424, 218);
            this.ctlLgInput.Source = null;
            this.ctlLgInput.TabIndex = 0;
            // 
            // ctlLgOutput
            // 
            this.ctlLgOutput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlLgOutput.Location = new System.Drawing.Point(0, 0);
            this.ctlLgOutput.Name = "ctlLgOutput";
            this.ctlLgOutput.SelectedElement = null;
            this.ctlLgOutput.Size = new System.Drawing.Size(424, 226);
            this.ctlLgOutput.Source = null;
            this.ctlLgOutput.TabIndex = 1;
            // 
            // ctlLgSchEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.scBody);
            this.Name = "ctlLgSchEditor";
            this.Size = new System.Drawing.Size(692, 450);
            this.scBody.Panel1.ResumeLayout(false);
            this.scBody.Panel2.ResumeLayout(false);
            this.scBody.ResumeLayout(false);
            this.scElements.Panel1.ResumeLayout(false);
            this.scElements.Panel2.ResumeLayout(false);
            this.scElements.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer scBody;
        private System.Windows.Forms.SplitContainer scElements;
        private ctlLgGateTable ctlLgGateTable;
        private ctlLgElementsTable ctlLgInput;
        private ctlLgElementsTable ctlLgOutput;
    }
}

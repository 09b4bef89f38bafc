namespace CommClassLib.Controls.LogicSch.Routing
{
    partial class ctlLgRouting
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
            this.ctlLgRoutingButtons = new CommClassLib.Controls.LogicSch.Routing.ctlLgRoutingButtons();
            this.ctlLgRoutingSets = new CommClassLib.Controls.LogicSch.Routing.ctlLgRoutingSets();
            this.ctlLgRoutingTable = new CommClassLib.Controls.LogicSch.Routing.ctlLgRoutingTable();
            this.ctlLgRoutingConfig = new CommClassLib.Controls.LogicSch.Routing.ctlLgRoutingConfig();
            this.lblHint = new System.Windows.Forms.Label();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctlLgRoutingSets
            // 
            this.ctlLgRoutingSets.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlLgRoutingSets.Location = new System.Drawing.Point(3, 167);
            this.ctlLgRoutingSets.Name = "ctlLgRoutingSets";
            this.ctlLgRoutingSets.Size = new System.Drawing.Size(271, 315);
            this.ctlLgRoutingSets.TabIndex = 1;
            // 
            // ctlLgRoutingButtons
            // 
            this.ctlLgRoutingButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlLgRoutingButtons.Location = new System.Drawing.Point(3, 3);
            this.ctlLgRoutingButtons.Name = "ctlLgRoutingButtons";
            this.ctlLgRoutingButtons.Size = new System.Drawing.Size(271, 66);
            this.ctlLgRoutingButtons.TabIndex = 0;
            // 
            // ctlLgRoutingTable
            // 
            this.ctlLgRoutingTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlLgRoutingTable.Location = new System.Drawing.Point(3, 3);
            this.ctlLgRoutingTable.Name = "ctlLgRoutingTable";
            this.ctlLgRoutingTable.Size = new System.Drawing.Size(413, 540);
            this.ctlLgRoutingTable.TabIndex = 4;
            // 
            // ctlLgRoutingConfig
            // 
            this.ctlLgRoutingConfig.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlLgRoutingConfig.Location = new System.Drawing.Point(3, 75);
            this.ctlLgRoutingConfig.Name = "ctlLgRoutingConfig";
            this.ctlLgRoutingConfig.Size = new System.Drawing.Size(271, 86);
            this.ctlLgRoutingConfig.TabIndex = 2;
            // 
            // lblHint
            // 
            this.lblHint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHint.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblHint.Location = new System.Drawing.Point(3, 488);
            this.lblHint.Margin = new System.Windows.Forms.Padding(3);
            this.lblHint.Name = "lblHint";
            this.lblHint.Size = new System.Drawing.Size(271, 55);
            this.lblHint.TabIndex = 5;
            this.lblHint.Text = "Для работы маршрутизации, выберите сценарий отработки команд \'\'Маршрутизация\'\' в " +
    "общих настройках.";
            this.lblHint.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.lblHint);
            this.splitContainer.Panel1.Controls.Add(this.ctlLgRoutingButtons);
            this.splitContainer.Panel1.Controls.Add(this.ctlLgRoutingSets);
            this.splitContainer.Panel1.Controls.Add(this.ctlLgRoutingConfig);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.ctlLgRoutingTable);
            this.splitContainer.Size = new System.Drawing.Size(700, 546);
            this.splitContainer.SplitterDistance = 277;
            this.splitContainer.TabIndex = 6;
            // 
            // ctlLgRouting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Name = "ctlLgRouting";
            this.Size = new System.Drawing.Size(700, 546);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private ctlLgRoutingButtons ctlLgRoutingButtons;
        private ctlLgRoutingSets ctlLgRoutingSets;
        private ctlLgRoutingConfig ctlLgRoutingConfig;
        private ctlLgRoutingTable ctlLgRoutingTable;
        private System.Windows.Forms.Label lblHint;
        private System.Windows.Forms.SplitContainer splitContainer;
    }
}

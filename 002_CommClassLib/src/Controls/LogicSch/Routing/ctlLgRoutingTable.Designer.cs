namespace CommClassLib.Controls.LogicSch.Routing
{
    partial class ctlLgRoutingTable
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
            dataGridView = new System.Windows.Forms.DataGridView();
            clmOn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            clmIn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmRelayKey = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmRelayOut = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmGooseKey = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmGooseOut = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmErmKey = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmErmOut = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmOk11Key = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmOk11Out = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmOk12Key = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmOk12Out = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmOk21Key = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmOk21Out = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmOk22Key = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmOk22Out = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmSFS1Key = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmSFS1Out = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmSFS2Key = new System.Windows.Forms.DataGridViewTextBoxColumn();
            clmSFS2Out = new System.Windows.Forms.DataGridViewTextBoxColumn();
            splitContainer = new System.Windows.Forms.SplitContainer();
            ctlLgRoutingMasks = new Routing.ctlLgRoutingMasks();
            ((System.ComponentModel.ISupportInitialize)dataGridView).BeginInit();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            SuspendLayout();
            // 
            // dataGridView
            // 
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AllowUserToResizeRows = false;
            dataGridView.BackgroundColor = System.Drawing.Color.White;
            dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { clmOn, clmIn, clmRelayKey, clmRelayOut, clmGooseKey, clmGooseOut, clmErmKey, clmErmOut, clmOk11Key, clmOk11Out, clmOk12Key, clmOk12Out, clmOk21Key, clmOk21Out, clmOk22Key, clmOk22Out, clmSFS1Key, clmSFS1Out, clmSFS2Key, clmSFS2Out });
            dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            dataGridView.Location = new System.Drawing.Point(0, 0);
            dataGridView.MultiSelect = false;
            dataGridView.Name = "dataGridView";
            dataGridView.RowHeadersVisible = false;
            dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            dataGridView.Size = new System.Drawing.Size(546, 302);
            dataGridView.TabIndex = 0;
            // 
            // clmOn
            // 
            clmOn.HeaderText = "Вкл";
            clmOn.Name = "clmOn";
            // 
            // clmIn
            // 
            clmIn.HeaderText = "Вход";
            clmIn.Name = "clmIn";
            clmIn.ReadOnly = true;
            // 
            // clmRelayKey
            // 
            clmRelayKey.HeaderText = "Ключ";
            clmRelayKey.Name = "clmRelayKey";
            clmRelayKey.ReadOnly = true;
            // 
            // clmRelayOut
            // 
            clmRelayOut.HeaderText = "Вых.Реле (ВЫХ)";
            clmRelayOut.Name = "clmRelayOut";
            clmRelayOut.ReadOnly = true;
            // 
            // clmGooseKey
            // 
            clmGooseKey.HeaderText = "Ключ";
            clmGooseKey.Name = "clmGooseKey";
            clmGooseKey.ReadOnly = true;
            // 
            // clmGooseOut
            // 
            clmGooseOut.HeaderText = "Вых.Вирт (GOOSE)";
            clmGooseOut.Name = "clmGooseOut";
            clmGooseOut.ReadOnly = true;
            // 
            // clmErmKey
            // 
            clmErmKey.HeaderText = "Ключ";
            clmErmKey.Name = "clmErmKey";
            clmErmKey.ReadOnly = true;
            // 
            // clmErmOut
            // 
            clmErmOut.HeaderText = "ИспСх (МИР)";
            clmErmOut.Name = "clmErmOut";
            clmErmOut.ReadOnly = true;
            // 
            // clmOk11Key
            // 
            clmOk11Key.HeaderText = "Ключ";
            clmOk11Key.Name = "clmOk11Key";
            clmOk11Key.ReadOnly = true;
            // 
            // clmOk11Out
            // 
            clmOk11Out.HeaderText = "Прд.ЦКС1.ОК1";
            clmOk11Out.Name = "clmOk11Out";
            clmOk11Out.ReadOnly = true;
            // 
            // clmOk12Key
            // 
            clmOk12Key.HeaderText = "Ключ";
            clmOk12Key.Name = "clmOk12Key";
            clmOk12Key.ReadOnly = true;
            // 
            // clmOk12Out
            // 
            clmOk12Out.HeaderText = "Прд.ЦКС1.ОК2";
            clmOk12Out.Name = "clmOk12Out";
            clmOk12Out.ReadOnly = true;
            // 
            // clmOk21Key
            // 
            clmOk21Key.HeaderText = "Ключ";
            clmOk21Key.Name = "clmOk21Key";
            clmOk21Key.ReadOnly = true;
            // 
            // clmOk21Out
            // 
            clmOk21Out.HeaderText = "Прд.ЦКС2.ОК1";
            clmOk21Out.Name = "clmOk21Out";
            clmOk21Out.ReadOnly = true;
            // 
            // clmOk22Key
            // 
            clmOk22Key.HeaderText = "Ключ";
            clmOk22Key.Name = "clmOk22Key";
            clmOk22Key.ReadOnly = true;
            // 
            // clmOk22Out
            // 
            clmOk22Out.HeaderText = "Прд.ЦКС2.ОК2";
            clmOk22Out.Name = "clmOk22Out";
            clmOk22Out.ReadOnly = true;
            // 
            // clmSFS1Key
            // 
            clmSFS1Key.HeaderText = "Ключ";
            clmSFS1Key.Name = "clmSFS1Key";
            clmSFS1Key.ReadOnly = true;
            // 
            // clmSFS1Out
            // 
            clmSFS1Out.HeaderText = "Прд.СФС1";
            clmSFS1Out.Name = "clmSFS1Out";
            clmSFS1Out.ReadOnly = true;
            // 
            // clmSFS2Key
            // 
            clmSFS2Key.HeaderText = "Ключ";
            clmSFS2Key.Name = "clmSFS2Key";
            clmSFS2Key.ReadOnly = true;
            // 
            // clmSFS2Out
            // 
            clmSFS2Out.HeaderText = "Прд.СФС2";
            clmSFS2Out.Name = "clmSFS2Out";
            clmSFS2Out.ReadOnly = true;
            // 
            // splitContainer
            // 
            splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer.Location = new System.Drawing.Point(0, 0);
            splitContainer.Name = "splitContainer";
            splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            splitContainer.Panel1.Controls.Add(ctlLgRoutingMasks);
            // 
            // splitContainer.Panel2
            // 
            splitContainer.Panel2.Controls.Add(dataGridView);
            splitContainer.Size = new System.Drawing.Size(546, 470);
            splitContainer.SplitterDistance = 164;
            splitContainer.TabIndex = 2;
            // 
            // ctlLgRoutingMasks
            // 
            ctlLgRoutingMasks.Dock = System.Windows.Forms.DockStyle.Fill;
            ctlLgRoutingMasks.Location = new System.Drawing.Point(0, 0);
            ctlLgRoutingMasks.Name = "ctlLgRoutingMasks";
            ctlLgRoutingMasks.Size = new System.Drawing.Size(546, 164);
            ctlLgRoutingMasks.Source = null;
            ctlLgRoutingMasks.TabIndex = 1;
            // 
            // ctlLgRoutingTable
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(splitContainer);
            Name = "ctlLgRoutingTable";
            Size = new System.Drawing.Size(546, 470);
            ((System.ComponentModel.ISupportInitialize)dataGridView).EndInit();
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            splitContainer.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridView;
        private ctlLgRoutingMasks ctlLgRoutingMasks;
        private System.Windows.Forms.DataGridViewCheckBoxColumn clmOn;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmIn;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmRelayKey;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmRelayOut;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmGooseKey;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmGooseOut;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmErmKey;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmErmOut;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmOk11Key;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmOk11Out;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmOk12Key;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmOk12Out;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmOk21Key;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmOk21Out;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmOk22Key;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmOk22Out;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmSFS1Key;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmSFS1Out;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmSFS2Key;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmSFS2Out;
        private System.Windows.Forms.SplitContainer splitContainer;
    }
}

namespace CommClassLib.Controls.LogicSch.Routing
{
    partial class ctlLgRoutingButtons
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
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.btnOpen = new CustomButton();
            this.btnRead = new CustomButton();
            this.btnSave = new CustomButton();
            this.btnWrite = new CustomButton();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.IsSplitterFixed = true;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Panel1.Controls.Add(this.btnOpen);
            this.splitContainer.Panel1.Controls.Add(this.btnRead);
            this.splitContainer.Panel2.Controls.Add(this.btnSave);
            this.splitContainer.Panel2.Controls.Add(this.btnWrite);
            this.splitContainer.Size = new System.Drawing.Size(234, 66);
            this.splitContainer.SplitterDistance = 117;
            this.splitContainer.TabIndex = 5;
            // 
            // btnOpen
            // 
            this.btnOpen.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpen.Appearance.BorderColorBlocked = System.Drawing.SystemColors.ActiveBorder;
            this.btnOpen.Appearance.BorderColorIdle = System.Drawing.SystemColors.ActiveBorder;
            this.btnOpen.Appearance.Rotation = 0F;
            this.btnOpen.Appearance.Smoothing = 0F;
            this.btnOpen.BackColor = System.Drawing.Color.Transparent;
            this.btnOpen.Location = new System.Drawing.Point(3, 3);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(110, 28);
            this.btnOpen.State = CustomButton.States.Idle;
            this.btnOpen.TabIndex = 2;
            this.btnOpen.Text = "Открыть";
            this.btnOpen.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnOpen.UseVisualStyleBackColor = false;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // btnRead
            // 
            this.btnRead.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRead.Appearance.BorderColorBlocked = System.Drawing.SystemColors.ActiveBorder;
            this.btnRead.Appearance.BorderColorIdle = System.Drawing.SystemColors.ActiveBorder;
            this.btnRead.Appearance.Rotation = 0F;
            this.btnRead.Appearance.Smoothing = 0F;
            this.btnRead.BackColor = System.Drawing.Color.Transparent;
            this.btnRead.Location = new System.Drawing.Point(3, 35);
            this.btnRead.Name = "btnRead";
            this.btnRead.Size = new System.Drawing.Size(110, 28);
            this.btnRead.State = CustomButton.States.Idle;
            this.btnRead.TabIndex = 0;
            this.btnRead.Text = "Чтение";
            this.btnRead.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnRead.UseVisualStyleBackColor = false;
            this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Appearance.BorderColorBlocked = System.Drawing.SystemColors.ActiveBorder;
            this.btnSave.Appearance.BorderColorIdle = System.Drawing.SystemColors.ActiveBorder;
            this.btnSave.Appearance.Rotation = 0F;
            this.btnSave.Appearance.Smoothing = 0F;
            this.btnSave.BackColor = System.Drawing.Color.Transparent;
            this.btnSave.Location = new System.Drawing.Point(3, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(107, 28);
            this.btnSave.State = CustomButton.States.Idle;
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "Сохранить";
            this.btnSave.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnWrite
            // 
            this.btnWrite.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnWrite.Appearance.BorderColorBlocked = System.Drawing.SystemColors.ActiveBorder;
            this.btnWrite.Appearance.BorderColorIdle = System.Drawing.SystemColors.ActiveBorder;
            this.btnWrite.Appearance.Rotation = 0F;
            this.btnWrite.Appearance.Smoothing = 0F;
            this.btnWrite.BackColor = System.Drawing.Color.Transparent;
            this.btnWrite.Location = new System.Drawing.Point(3, 35);
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.Size = new System.Drawing.Size(107, 28);
            this.btnWrite.State = CustomButton.States.Idle;
            this.btnWrite.TabIndex = 1;
            this.btnWrite.Text = "Запись";
            this.btnWrite.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnWrite.UseVisualStyleBackColor = false;
            this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
            // 
            // ctlLgRoutingButtons
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Name = "ctlLgRoutingButtons";
            this.Size = new System.Drawing.Size(234, 66);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.SplitContainer splitContainer;
        private CustomButton btnOpen;
        private CustomButton btnRead;
        private CustomButton btnSave;
        private CustomButton btnWrite;
    }
}

namespace PelleLin
{
    partial class CtlTest
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">true, если управляемые ресурсы должны быть удалены.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblModules = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.tbLog = new System.Windows.Forms.RichTextBox();
            this.btnStartStop = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.cbModule = new System.Windows.Forms.ComboBox();
            this.nudDuration = new System.Windows.Forms.NumericUpDown();
            this.lblCmd = new System.Windows.Forms.Label();
            this.cbDuration = new System.Windows.Forms.CheckBox();
            this.dudCmd = new System.Windows.Forms.DomainUpDown();
            this.scUpLeft = new System.Windows.Forms.SplitContainer();
            this.dudCmdNumeric = new System.Windows.Forms.NumericUpDown();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.TextBoxRUI = new System.Windows.Forms.RichTextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnClearTestDisplay = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudDuration)).BeginInit();
            this.scUpLeft.Panel1.SuspendLayout();
            this.scUpLeft.Panel2.SuspendLayout();
            this.scUpLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dudCmdNumeric)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblModules
            // 
            this.lblModules.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblModules.Location = new System.Drawing.Point(10, 51);
            this.lblModules.Name = "lblModules";
            this.lblModules.Size = new System.Drawing.Size(711, 20);
            this.lblModules.TabIndex = 25;
            this.lblModules.Text = "Будут протестированы МИР1, МИР2, МИР3, МИР4, МИР5, МИР6, МИР7, МИР8";
            this.lblModules.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(564, 7);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(67, 23);
            this.progressBar1.TabIndex = 24;
            this.progressBar1.Visible = false;
            // 
            // tbLog
            // 
            this.tbLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbLog.Location = new System.Drawing.Point(0, 0);
            this.tbLog.Margin = new System.Windows.Forms.Padding(9);
            this.tbLog.Name = "tbLog";
            this.tbLog.ReadOnly = true;
            this.tbLog.Size = new System.Drawing.Size(480, 259);
            this.tbLog.TabIndex = 21;
            this.tbLog.Text = "";
            // 
            // btnStartStop
            // 
            this.btnStartStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStartStop.Location = new System.Drawing.Point(637, 7);
            this.btnStartStop.Name = "btnStartStop";
            this.btnStartStop.Size = new System.Drawing.Size(84, 23);
            this.btnStartStop.TabIndex = 19;
            this.btnStartStop.Text = "Старт";
            this.btnStartStop.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(3, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(51, 17);
            this.label2.TabIndex = 18;
            this.label2.Text = "Модуль";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbModule
            // 
            this.cbModule.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbModule.FormattingEnabled = true;
            this.cbModule.Location = new System.Drawing.Point(60, 3);
            this.cbModule.Name = "cbModule";
            this.cbModule.Size = new System.Drawing.Size(157, 21);
            this.cbModule.TabIndex = 17;
            this.cbModule.SelectedIndexChanged += new System.EventHandler(this.cbModule_SelectedIndexChanged);
            // 
            // nudDuration
            // 
            this.nudDuration.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.nudDuration.Enabled = false;
            this.nudDuration.Location = new System.Drawing.Point(571, 8);
            this.nudDuration.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.nudDuration.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.nudDuration.Name = "nudDuration";
            this.nudDuration.Size = new System.Drawing.Size(58, 20);
            this.nudDuration.TabIndex = 16;
            this.nudDuration.ThousandsSeparator = true;
            this.nudDuration.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            // 
            // lblCmd
            // 
            this.lblCmd.Location = new System.Drawing.Point(5, 5);
            this.lblCmd.Margin = new System.Windows.Forms.Padding(9);
            this.lblCmd.Name = "lblCmd";
            this.lblCmd.Size = new System.Drawing.Size(66, 19);
            this.lblCmd.TabIndex = 15;
            this.lblCmd.Text = "Номер КПА";
            this.lblCmd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbDuration
            // 
            this.cbDuration.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbDuration.Location = new System.Drawing.Point(438, 8);
            this.cbDuration.Name = "cbDuration";
            this.cbDuration.Size = new System.Drawing.Size(127, 21);
            this.cbDuration.TabIndex = 14;
            this.cbDuration.Text = "Длительность, сек";
            this.cbDuration.UseVisualStyleBackColor = true;
            // 
            // dudCmd
            // 
            this.dudCmd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dudCmd.BackColor = System.Drawing.SystemColors.Window;
            this.dudCmd.Location = new System.Drawing.Point(76, 4);
            this.dudCmd.Name = "dudCmd";
            this.dudCmd.ReadOnly = true;
            this.dudCmd.Size = new System.Drawing.Size(124, 20);
            this.dudCmd.TabIndex = 26;
            // 
            // scUpLeft
            // 
            this.scUpLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.scUpLeft.Location = new System.Drawing.Point(9, 5);
            this.scUpLeft.Name = "scUpLeft";
            // 
            // scUpLeft.Panel1
            // 
            this.scUpLeft.Panel1.Controls.Add(this.dudCmdNumeric);
            this.scUpLeft.Panel1.Controls.Add(this.lblCmd);
            this.scUpLeft.Panel1.Controls.Add(this.dudCmd);
            // 
            // scUpLeft.Panel2
            // 
            this.scUpLeft.Panel2.Controls.Add(this.label2);
            this.scUpLeft.Panel2.Controls.Add(this.cbModule);
            this.scUpLeft.Size = new System.Drawing.Size(423, 28);
            this.scUpLeft.SplitterDistance = 199;
            this.scUpLeft.TabIndex = 27;
            // 
            // dudCmdNumeric
            // 
            this.dudCmdNumeric.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dudCmdNumeric.Location = new System.Drawing.Point(76, 4);
            this.dudCmdNumeric.Maximum = new decimal(new int[] {
            64,
            0,
            0,
            0});
            this.dudCmdNumeric.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.dudCmdNumeric.Name = "dudCmdNumeric";
            this.dudCmdNumeric.Size = new System.Drawing.Size(108, 20);
            this.dudCmdNumeric.TabIndex = 28;
            this.dudCmdNumeric.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.dudCmdNumeric.ValueChanged += new System.EventHandler(this.dudCmdNumeric_ValueChanged);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // TextBoxRUI
            // 
            this.TextBoxRUI.Dock = System.Windows.Forms.DockStyle.Right;
            this.TextBoxRUI.Location = new System.Drawing.Point(480, 0);
            this.TextBoxRUI.Margin = new System.Windows.Forms.Padding(9);
            this.TextBoxRUI.Name = "TextBoxRUI";
            this.TextBoxRUI.ReadOnly = true;
            this.TextBoxRUI.Size = new System.Drawing.Size(232, 259);
            this.TextBoxRUI.TabIndex = 28;
            this.TextBoxRUI.Text = "";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.tbLog);
            this.panel1.Controls.Add(this.TextBoxRUI);
            this.panel1.Location = new System.Drawing.Point(9, 74);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(712, 259);
            this.panel1.TabIndex = 29;
            // 
            // btnClearTestDisplay
            // 
            this.btnClearTestDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClearTestDisplay.Location = new System.Drawing.Point(637, 338);
            this.btnClearTestDisplay.Name = "btnClearTestDisplay";
            this.btnClearTestDisplay.Size = new System.Drawing.Size(84, 23);
            this.btnClearTestDisplay.TabIndex = 30;
            this.btnClearTestDisplay.Text = "Очистить";
            this.btnClearTestDisplay.UseVisualStyleBackColor = true;
            this.btnClearTestDisplay.Click += new System.EventHandler(this.btnClearTestDisplay_Click);
            // 
            // CtlTest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.btnClearTestDisplay);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.scUpLeft);
            this.Controls.Add(this.nudDuration);
            this.Controls.Add(this.cbDuration);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.btnStartStop);
            this.Controls.Add(this.lblModules);
            this.Name = "CtlTest";
            this.Size = new System.Drawing.Size(730, 367);
            ((System.ComponentModel.ISupportInitialize)(this.nudDuration)).EndInit();
            this.scUpLeft.Panel1.ResumeLayout(false);
            this.scUpLeft.Panel2.ResumeLayout(false);
            this.scUpLeft.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dudCmdNumeric)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblModules;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.RichTextBox tbLog;
        private System.Windows.Forms.Button btnStartStop;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbModule;
        private System.Windows.Forms.NumericUpDown nudDuration;
        private System.Windows.Forms.Label lblCmd;
        private System.Windows.Forms.CheckBox cbDuration;
        private System.Windows.Forms.DomainUpDown dudCmd;
        private System.Windows.Forms.SplitContainer scUpLeft;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.NumericUpDown dudCmdNumeric;
        private System.Windows.Forms.RichTextBox TextBoxRUI;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnClearTestDisplay;
    }
}

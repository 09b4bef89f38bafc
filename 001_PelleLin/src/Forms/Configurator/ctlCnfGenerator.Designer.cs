namespace PelleLin.Forms.Configurator
{
    partial class ctlCnfGenerator
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lblChannelsCount;
        private System.Windows.Forms.Label lblChannelType1;
        private System.Windows.Forms.Label lblChannelType2;
        private System.Windows.Forms.Label lblChannelType3;
        private System.Windows.Forms.Label lblChannelType4;
        private System.Windows.Forms.Label lblInputCount;
        private System.Windows.Forms.Label lblInputType;
        private System.Windows.Forms.Label lblOutputCount;
        private System.Windows.Forms.Label lblOutputType;
        private System.Windows.Forms.NumericUpDown nudChannelsCount;
        private System.Windows.Forms.ComboBox cbChannelType1;
        private System.Windows.Forms.ComboBox cbChannelType2;
        private System.Windows.Forms.ComboBox cbChannelType3;
        private System.Windows.Forms.ComboBox cbChannelType4;
        private System.Windows.Forms.ComboBox cbInputCount;
        private System.Windows.Forms.ComboBox cbInputType;
        private System.Windows.Forms.ComboBox cbOutputCount;
        private System.Windows.Forms.ComboBox cbOutputType;
        private System.Windows.Forms.SplitContainer sc;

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
            this.lblChannelsCount = new System.Windows.Forms.Label();
            this.nudChannelsCount = new System.Windows.Forms.NumericUpDown();
            this.lblChannelType1 = new System.Windows.Forms.Label();
            this.cbChannelType1 = new System.Windows.Forms.ComboBox();
            this.cbChannelType2 = new System.Windows.Forms.ComboBox();
            this.lblChannelType2 = new System.Windows.Forms.Label();
            this.cbChannelType3 = new System.Windows.Forms.ComboBox();
            this.lblChannelType3 = new System.Windows.Forms.Label();
            this.cbChannelType4 = new System.Windows.Forms.ComboBox();
            this.lblChannelType4 = new System.Windows.Forms.Label();
            this.lblInputCount = new System.Windows.Forms.Label();
            this.cbInputCount = new System.Windows.Forms.ComboBox();
            this.lblInputType = new System.Windows.Forms.Label();
            this.cbInputType = new System.Windows.Forms.ComboBox();
            this.lblOutputCount = new System.Windows.Forms.Label();
            this.cbOutputCount = new System.Windows.Forms.ComboBox();
            this.lblOutputType = new System.Windows.Forms.Label();
            this.cbOutputType = new System.Windows.Forms.ComboBox();
            this.sc = new System.Windows.Forms.SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(this.nudChannelsCount)).BeginInit();
            this.sc.Panel1.SuspendLayout();
            this.sc.Panel2.SuspendLayout();
            this.sc.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblChannelsCount
            // 
            this.lblChannelsCount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblChannelsCount.Location = new System.Drawing.Point(6, 6);
            this.lblChannelsCount.Margin = new System.Windows.Forms.Padding(0);
            this.lblChannelsCount.Name = "lblChannelsCount";
            this.lblChannelsCount.Size = new System.Drawing.Size(251, 21);
            this.lblChannelsCount.TabIndex = 0;
            this.lblChannelsCount.Text = "Кол-во каналов";
            this.lblChannelsCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudChannelsCount
            // 
            this.nudChannelsCount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nudChannelsCount.Location = new System.Drawing.Point(6, 6);
            this.nudChannelsCount.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudChannelsCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudChannelsCount.Name = "nudChannelsCount";
            this.nudChannelsCount.Size = new System.Drawing.Size(108, 20);
            this.nudChannelsCount.TabIndex = 0;
            this.nudChannelsCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblChannelType1
            // 
            this.lblChannelType1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblChannelType1.Location = new System.Drawing.Point(6, 27);
            this.lblChannelType1.Margin = new System.Windows.Forms.Padding(0);
            this.lblChannelType1.Name = "lblChannelType1";
            this.lblChannelType1.Size = new System.Drawing.Size(251, 21);
            this.lblChannelType1.TabIndex = 0;
            this.lblChannelType1.Text = "Тип канала №1";
            this.lblChannelType1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbChannelType1
            // 
            this.cbChannelType1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbChannelType1.FormattingEnabled = true;
            this.cbChannelType1.Items.AddRange(new object[] {
            "ВЧ ПРМ",
            "ВЧ ПРД",
            "ВЧ ПРМ/ПРД",
            "ОВ/ЦС ПРМ",
            "ОВ/ЦС ПРД",
            "ОВ/ЦС ПРМ/ПРД"});
            this.cbChannelType1.Location = new System.Drawing.Point(6, 26);
            this.cbChannelType1.Name = "cbChannelType1";
            this.cbChannelType1.Size = new System.Drawing.Size(108, 21);
            this.cbChannelType1.TabIndex = 0;
            // 
            // cbChannelType2
            // 
            this.cbChannelType2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbChannelType2.FormattingEnabled = true;
            this.cbChannelType2.Items.AddRange(new object[] {
            "ВЧ ПРМ",
            "ВЧ ПРД",
            "ВЧ ПРМ/ПРД",
            "ОВ/ЦС ПРМ",
            "ОВ/ЦС ПРД",
            "ОВ/ЦС ПРМ/ПРД"});
            this.cbChannelType2.Location = new System.Drawing.Point(6, 47);
            this.cbChannelType2.Name = "cbChannelType2";
            this.cbChannelType2.Size = new System.Drawing.Size(108, 21);
            this.cbChannelType2.TabIndex = 0;
            // 
            // lblChannelType2
            // 
            this.lblChannelType2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblChannelType2.Location = new System.Drawing.Point(6, 48);
            this.lblChannelType2.Margin = new System.Windows.Forms.Padding(0);
            this.lblChannelType2.Name = "lblChannelType2";
            this.lblChannelType2.Size = new System.Drawing.Size(251, 21);
            this.lblChannelType2.TabIndex = 0;
            this.lblChannelType2.Text = "Тип канала №2";
            this.lblChannelType2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbChannelType3
            // 
            this.cbChannelType3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbChannelType3.FormattingEnabled = true;
            this.cbChannelType3.Items.AddRange(new object[] {
            "ВЧ ПРМ",
            "ВЧ ПРД",
            "ВЧ ПРМ/ПРД",
            "ОВ/ЦС ПРМ",
            "ОВ/ЦС ПРД",
            "ОВ/ЦС ПРМ/ПРД"});
            this.cbChannelType3.Location = new System.Drawing.Point(6, 68);
            this.cbChannelType3.Name = "cbChannelType3";
            this.cbChannelType3.Size = new System.Drawing.Size(108, 21);
            this.cbChannelType3.TabIndex = 0;
            // 
            // lblChannelType3
            // 
            this.lblChannelType3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblChannelType3.Location = new System.Drawing.Point(6, 69);
            this.lblChannelType3.Margin = new System.Windows.Forms.Padding(0);
            this.lblChannelType3.Name = "lblChannelType3";
            this.lblChannelType3.Size = new System.Drawing.Size(251, 21);
            this.lblChannelType3.TabIndex = 0;
            this.lblChannelType3.Text = "Тип канала №3";
            this.lblChannelType3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbChannelType4
            // 
            this.cbChannelType4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbChannelType4.FormattingEnabled = true;
            this.cbChannelType4.Items.AddRange(new object[] {
            "ВЧ ПРМ",
            "ВЧ ПРД",
            "ВЧ ПРМ/ПРД",
            "ОВ/ЦС ПРМ",
            "ОВ/ЦС ПРД",
            "ОВ/ЦС ПРМ/ПРД"});
            this.cbChannelType4.Location = new System.Drawing.Point(6, 89);
            this.cbChannelType4.Name = "cbChannelType4";
            this.cbChannelType4.Size = new System.Drawing.Size(108, 21);
            this.cbChannelType4.TabIndex = 0;
            // 
            // lblChannelType4
            // 
            this.lblChannelType4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblChannelType4.Location = new System.Drawing.Point(6, 90);
            this.lblChannelType4.Margin = new System.Windows.Forms.Padding(0);
            this.lblChannelType4.Name = "lblChannelType4";
            this.lblChannelType4.Size = new System.Drawing.Size(251, 21);
            this.lblChannelType4.TabIndex = 0;
            this.lblChannelType4.Text = "Тип канала №4";
            this.lblChannelType4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblInputCount
            // 
            this.lblInputCount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInputCount.Location = new System.Drawing.Point(6, 111);
            this.lblInputCount.Margin = new System.Windows.Forms.Padding(0);
            this.lblInputCount.Name = "lblInputCount";
            this.lblInputCount.Size = new System.Drawing.Size(251, 21);
            this.lblInputCount.TabIndex = 0;
            this.lblInputCount.Text = "Количество передаваемых команд";
            this.lblInputCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbInputCount
            // 
            this.cbInputCount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbInputCount.FormattingEnabled = true;
            this.cbInputCount.Items.AddRange(new object[] {
            "16",
            "32",
            "64"});
            this.cbInputCount.Location = new System.Drawing.Point(6, 110);
            this.cbInputCount.Name = "cbInputCount";
            this.cbInputCount.Size = new System.Drawing.Size(108, 21);
            this.cbInputCount.TabIndex = 0;
            // 
            // lblInputType
            // 
            this.lblInputType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInputType.Location = new System.Drawing.Point(6, 132);
            this.lblInputType.Margin = new System.Windows.Forms.Padding(0);
            this.lblInputType.Name = "lblInputType";
            this.lblInputType.Size = new System.Drawing.Size(251, 21);
            this.lblInputType.TabIndex = 0;
            this.lblInputType.Text = "Тип входов";
            this.lblInputType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbInputType
            // 
            this.cbInputType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbInputType.FormattingEnabled = true;
            this.cbInputType.Items.AddRange(new object[] {
            "Дискретные",
            "Виртуальные (GOOSE)"});
            this.cbInputType.Location = new System.Drawing.Point(6, 131);
            this.cbInputType.Name = "cbInputType";
            this.cbInputType.Size = new System.Drawing.Size(108, 21);
            this.cbInputType.TabIndex = 0;
            // 
            // lblOutputCount
            // 
            this.lblOutputCount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblOutputCount.Location = new System.Drawing.Point(6, 153);
            this.lblOutputCount.Margin = new System.Windows.Forms.Padding(0);
            this.lblOutputCount.Name = "lblOutputCount";
            this.lblOutputCount.Size = new System.Drawing.Size(251, 21);
            this.lblOutputCount.TabIndex = 0;
            this.lblOutputCount.Text = "Количество принимаемых команд";
            this.lblOutputCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbOutputCount
            // 
            this.cbOutputCount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbOutputCount.FormattingEnabled = true;
            this.cbOutputCount.Items.AddRange(new object[] {
            "16",
            "32",
            "64"});
            this.cbOutputCount.Location = new System.Drawing.Point(6, 152);
            this.cbOutputCount.Name = "cbOutputCount";
            this.cbOutputCount.Size = new System.Drawing.Size(108, 21);
            this.cbOutputCount.TabIndex = 0;
            // 
            // lblOutputType
            // 
            this.lblOutputType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblOutputType.Location = new System.Drawing.Point(6, 174);
            this.lblOutputType.Margin = new System.Windows.Forms.Padding(0);
            this.lblOutputType.Name = "lblOutputType";
            this.lblOutputType.Size = new System.Drawing.Size(251, 21);
            this.lblOutputType.TabIndex = 0;
            this.lblOutputType.Text = "Тип выходов";
            this.lblOutputType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbOutputType
            // 
            this.cbOutputType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbOutputType.FormattingEnabled = true;
            this.cbOutputType.Items.AddRange(new object[] {
            "Дискретные",
            "Виртуальные (GOOSE)"});
            this.cbOutputType.Location = new System.Drawing.Point(6, 173);
            this.cbOutputType.Name = "cbOutputType";
            this.cbOutputType.Size = new System.Drawing.Size(108, 21);
            this.cbOutputType.TabIndex = 0;
            // 
            // sc
            // 
            this.sc.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sc.Location = new System.Drawing.Point(3, 3);
            this.sc.Name = "sc";
            // 
            // sc.Panel1
            // 
            this.sc.Panel1.AutoScroll = true;
            this.sc.Panel1.Controls.Add(this.lblChannelsCount);
            this.sc.Panel1.Controls.Add(this.lblChannelType1);
            this.sc.Panel1.Controls.Add(this.lblChannelType2);
            this.sc.Panel1.Controls.Add(this.lblChannelType3);
            this.sc.Panel1.Controls.Add(this.lblChannelType4);
            this.sc.Panel1.Controls.Add(this.lblInputCount);
            this.sc.Panel1.Controls.Add(this.lblInputType);
            this.sc.Panel1.Controls.Add(this.lblOutputCount);
            this.sc.Panel1.Controls.Add(this.lblOutputType);
            // 
            // sc.Panel2
            // 
            this.sc.Panel2.AutoScroll = true;
            this.sc.Panel2.Controls.Add(this.nudChannelsCount);
            this.sc.Panel2.Controls.Add(this.cbChannelType1);
            this.sc.Panel2.Controls.Add(this.cbChannelType2);
            this.sc.Panel2.Controls.Add(this.cbChannelType3);
            this.sc.Panel2.Controls.Add(this.cbChannelType4);
            this.sc.Panel2.Controls.Add(this.cbInputCount);
            this.sc.Panel2.Controls.Add(this.cbInputType);
            this.sc.Panel2.Controls.Add(this.cbOutputCount);
            this.sc.Panel2.Controls.Add(this.cbOutputType);
            this.sc.Size = new System.Drawing.Size(390, 200);
            this.sc.SplitterDistance = 263;
            this.sc.TabIndex = 0;
            // 
            // ctlCnfGenerator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sc);
            this.Name = "ctlCnfGenerator";
            this.Size = new System.Drawing.Size(396, 206);
            ((System.ComponentModel.ISupportInitialize)(this.nudChannelsCount)).EndInit();
            this.sc.Panel1.ResumeLayout(false);
            this.sc.Panel2.ResumeLayout(false);
            this.sc.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}

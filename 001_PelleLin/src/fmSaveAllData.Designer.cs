namespace PelleLin
{
    partial class fmSaveAllData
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
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.process1 = new System.Diagnostics.Process();
            this.label1 = new System.Windows.Forms.Label();
            this.lbProgress1 = new System.Windows.Forms.Label();
            this.lbProgress2 = new System.Windows.Forms.Label();
            this.lbProgress5 = new System.Windows.Forms.Label();
            this.btSaveToFile = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbWrkngDraftNumber = new System.Windows.Forms.TextBox();
            this.tbOHL_Name = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tbSUBSTATION_Name = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tbFirmwareVersion = new System.Windows.Forms.TextBox();
            this.tbReceptionBandwith = new System.Windows.Forms.TextBox();
            this.tbTransmissionBandwith = new System.Windows.Forms.TextBox();
            this.tbTransmissionMedium = new System.Windows.Forms.TextBox();
            this.tbDateOfIssue = new System.Windows.Forms.TextBox();
            this.tbFactoryNumber = new System.Windows.Forms.TextBox();
            this.tbEquipmentType_Name = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.tbChiefDate = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.tbChiefFullNаme = new System.Windows.Forms.TextBox();
            this.tbCuratorDate = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.tbCuratorFullNаme_Position = new System.Windows.Forms.TextBox();
            this.tbPerformerDate = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.tbPerformerFullNаme_Position = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.ckBoxList = new System.Windows.Forms.CheckedListBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(498, 45);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(295, 23);
            this.progressBar1.TabIndex = 0;
            // 
            // process1
            // 
            this.process1.StartInfo.Domain = "";
            this.process1.StartInfo.LoadUserProfile = false;
            this.process1.StartInfo.Password = null;
            this.process1.StartInfo.StandardErrorEncoding = null;
            this.process1.StartInfo.StandardOutputEncoding = null;
            this.process1.StartInfo.UserName = "";
            this.process1.SynchronizingObject = this;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(498, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Считывание";
            // 
            // lbProgress1
            // 
            this.lbProgress1.AutoSize = true;
            this.lbProgress1.ForeColor = System.Drawing.Color.Gray;
            this.lbProgress1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbProgress1.Location = new System.Drawing.Point(495, 87);
            this.lbProgress1.Name = "lbProgress1";
            this.lbProgress1.Size = new System.Drawing.Size(152, 13);
            this.lbProgress1.TabIndex = 2;
            this.lbProgress1.Text = "Настройки блоков КЕДР-2.0";
            // 
            // lbProgress2
            // 
            this.lbProgress2.AutoSize = true;
            this.lbProgress2.ForeColor = System.Drawing.Color.Gray;
            this.lbProgress2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbProgress2.Location = new System.Drawing.Point(495, 108);
            this.lbProgress2.Name = "lbProgress2";
            this.lbProgress2.Size = new System.Drawing.Size(152, 13);
            this.lbProgress2.TabIndex = 3;
            this.lbProgress2.Text = "Журналы событий КЕДР-2.0";
            // 
            // lbProgress5
            // 
            this.lbProgress5.AutoSize = true;
            this.lbProgress5.ForeColor = System.Drawing.Color.Gray;
            this.lbProgress5.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbProgress5.Location = new System.Drawing.Point(495, 130);
            this.lbProgress5.Name = "lbProgress5";
            this.lbProgress5.Size = new System.Drawing.Size(196, 13);
            this.lbProgress5.TabIndex = 4;
            this.lbProgress5.Text = "Исполнительные схемы блоков МИР";
            // 
            // btSaveToFile
            // 
            this.btSaveToFile.Location = new System.Drawing.Point(498, 332);
            this.btSaveToFile.Name = "btSaveToFile";
            this.btSaveToFile.Size = new System.Drawing.Size(295, 36);
            this.btSaveToFile.TabIndex = 5;
            this.btSaveToFile.Text = "Сохранить";
            this.btSaveToFile.UseVisualStyleBackColor = true;
            this.btSaveToFile.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(501, 155);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(292, 25);
            this.button2.TabIndex = 6;
            this.button2.Text = "Считать";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.tbWrkngDraftNumber);
            this.groupBox1.Controls.Add(this.tbOHL_Name);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.tbSUBSTATION_Name);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.groupBox1.Location = new System.Drawing.Point(13, 23);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox1.Size = new System.Drawing.Size(463, 157);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Идентификационные данные объекта - места эксплуатации оборудования";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 105);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(153, 15);
            this.label3.TabIndex = 5;
            this.label3.Text = "Номер рабочего проекта";
            // 
            // tbWrkngDraftNumber
            // 
            this.tbWrkngDraftNumber.Location = new System.Drawing.Point(8, 123);
            this.tbWrkngDraftNumber.Name = "tbWrkngDraftNumber";
            this.tbWrkngDraftNumber.Size = new System.Drawing.Size(422, 21);
            this.tbWrkngDraftNumber.TabIndex = 4;
            // 
            // tbOHL_Name
            // 
            this.tbOHL_Name.Location = new System.Drawing.Point(8, 80);
            this.tbOHL_Name.Name = "tbOHL_Name";
            this.tbOHL_Name.Size = new System.Drawing.Size(422, 21);
            this.tbOHL_Name.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 62);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(114, 15);
            this.label2.TabIndex = 2;
            this.label2.Text = "Наименование ВЛ";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 19);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(107, 15);
            this.label4.TabIndex = 1;
            this.label4.Text = "Место установки";
            // 
            // tbSUBSTATION_Name
            // 
            this.tbSUBSTATION_Name.Location = new System.Drawing.Point(8, 39);
            this.tbSUBSTATION_Name.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tbSUBSTATION_Name.Name = "tbSUBSTATION_Name";
            this.tbSUBSTATION_Name.Size = new System.Drawing.Size(422, 21);
            this.tbSUBSTATION_Name.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tbFirmwareVersion);
            this.groupBox2.Controls.Add(this.tbReceptionBandwith);
            this.groupBox2.Controls.Add(this.tbTransmissionBandwith);
            this.groupBox2.Controls.Add(this.tbTransmissionMedium);
            this.groupBox2.Controls.Add(this.tbDateOfIssue);
            this.groupBox2.Controls.Add(this.tbFactoryNumber);
            this.groupBox2.Controls.Add(this.tbEquipmentType_Name);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Location = new System.Drawing.Point(12, 188);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(463, 180);
            this.groupBox2.TabIndex = 10;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Идентификационные данные оборудования";
            // 
            // tbFirmwareVersion
            // 
            this.tbFirmwareVersion.Location = new System.Drawing.Point(11, 149);
            this.tbFirmwareVersion.Name = "tbFirmwareVersion";
            this.tbFirmwareVersion.Size = new System.Drawing.Size(167, 20);
            this.tbFirmwareVersion.TabIndex = 13;
            // 
            // tbReceptionBandwith
            // 
            this.tbReceptionBandwith.Location = new System.Drawing.Point(317, 101);
            this.tbReceptionBandwith.Name = "tbReceptionBandwith";
            this.tbReceptionBandwith.Size = new System.Drawing.Size(113, 20);
            this.tbReceptionBandwith.TabIndex = 12;
            // 
            // tbTransmissionBandwith
            // 
            this.tbTransmissionBandwith.Location = new System.Drawing.Point(190, 101);
            this.tbTransmissionBandwith.Name = "tbTransmissionBandwith";
            this.tbTransmissionBandwith.Size = new System.Drawing.Size(115, 20);
            this.tbTransmissionBandwith.TabIndex = 11;
            // 
            // tbTransmissionMedium
            // 
            this.tbTransmissionMedium.Location = new System.Drawing.Point(11, 101);
            this.tbTransmissionMedium.Name = "tbTransmissionMedium";
            this.tbTransmissionMedium.Size = new System.Drawing.Size(167, 20);
            this.tbTransmissionMedium.TabIndex = 10;
            // 
            // tbDateOfIssue
            // 
            this.tbDateOfIssue.Location = new System.Drawing.Point(317, 52);
            this.tbDateOfIssue.Name = "tbDateOfIssue";
            this.tbDateOfIssue.Size = new System.Drawing.Size(113, 20);
            this.tbDateOfIssue.TabIndex = 9;
            // 
            // tbFactoryNumber
            // 
            this.tbFactoryNumber.Location = new System.Drawing.Point(190, 52);
            this.tbFactoryNumber.Name = "tbFactoryNumber";
            this.tbFactoryNumber.Size = new System.Drawing.Size(115, 20);
            this.tbFactoryNumber.TabIndex = 8;
            // 
            // tbEquipmentType_Name
            // 
            this.tbEquipmentType_Name.Location = new System.Drawing.Point(11, 52);
            this.tbEquipmentType_Name.Name = "tbEquipmentType_Name";
            this.tbEquipmentType_Name.Size = new System.Drawing.Size(167, 20);
            this.tbEquipmentType_Name.TabIndex = 7;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(8, 128);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(141, 13);
            this.label10.TabIndex = 6;
            this.label10.Text = "Версия ИПО \"Кедр2Линк\"";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(316, 79);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(96, 13);
            this.label9.TabIndex = 5;
            this.label9.Text = "Полоса ПРМ, кГц";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(187, 79);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(96, 13);
            this.label8.TabIndex = 4;
            this.label8.Text = "Полоса ПРД, кГц";
            this.label8.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 79);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(88, 13);
            this.label7.TabIndex = 3;
            this.label7.Text = "Среда передачи";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(316, 30);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(79, 13);
            this.label6.TabIndex = 2;
            this.label6.Text = "Дата выпуска";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(186, 30);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(97, 13);
            this.label5.TabIndex = 1;
            this.label5.Text = "Заводской номер";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(8, 30);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(109, 13);
            this.label11.TabIndex = 0;
            this.label11.Text = "Наименование типа";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.tbChiefDate);
            this.groupBox3.Controls.Add(this.label20);
            this.groupBox3.Controls.Add(this.label19);
            this.groupBox3.Controls.Add(this.tbChiefFullNаme);
            this.groupBox3.Controls.Add(this.tbCuratorDate);
            this.groupBox3.Controls.Add(this.label18);
            this.groupBox3.Controls.Add(this.label17);
            this.groupBox3.Controls.Add(this.tbCuratorFullNаme_Position);
            this.groupBox3.Controls.Add(this.tbPerformerDate);
            this.groupBox3.Controls.Add(this.label16);
            this.groupBox3.Controls.Add(this.tbPerformerFullNаme_Position);
            this.groupBox3.Controls.Add(this.label15);
            this.groupBox3.Location = new System.Drawing.Point(13, 374);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(463, 145);
            this.groupBox3.TabIndex = 11;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Дополнительная информация";
            // 
            // tbChiefDate
            // 
            this.tbChiefDate.Location = new System.Drawing.Point(330, 123);
            this.tbChiefDate.Name = "tbChiefDate";
            this.tbChiefDate.Size = new System.Drawing.Size(113, 20);
            this.tbChiefDate.TabIndex = 13;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(329, 109);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(33, 13);
            this.label20.TabIndex = 12;
            this.label20.Text = "Дата";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(4, 107);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(134, 13);
            this.label19.TabIndex = 11;
            this.label19.Text = "Начальник ЦСРЗА, ФИО";
            // 
            // tbChiefFullNаme
            // 
            this.tbChiefFullNаme.Location = new System.Drawing.Point(6, 123);
            this.tbChiefFullNаme.Name = "tbChiefFullNаme";
            this.tbChiefFullNаme.Size = new System.Drawing.Size(312, 20);
            this.tbChiefFullNаme.TabIndex = 10;
            // 
            // tbCuratorDate
            // 
            this.tbCuratorDate.Location = new System.Drawing.Point(330, 82);
            this.tbCuratorDate.Name = "tbCuratorDate";
            this.tbCuratorDate.Size = new System.Drawing.Size(113, 20);
            this.tbCuratorDate.TabIndex = 9;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(330, 67);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(33, 13);
            this.label18.TabIndex = 8;
            this.label18.Text = "Дата";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(4, 66);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(145, 13);
            this.label17.TabIndex = 7;
            this.label17.Text = "Куратор, ФИО, должность.";
            // 
            // tbCuratorFullNаme_Position
            // 
            this.tbCuratorFullNаme_Position.Location = new System.Drawing.Point(6, 82);
            this.tbCuratorFullNаme_Position.Name = "tbCuratorFullNаme_Position";
            this.tbCuratorFullNаme_Position.Size = new System.Drawing.Size(312, 20);
            this.tbCuratorFullNаme_Position.TabIndex = 6;
            // 
            // tbPerformerDate
            // 
            this.tbPerformerDate.Location = new System.Drawing.Point(330, 38);
            this.tbPerformerDate.Name = "tbPerformerDate";
            this.tbPerformerDate.Size = new System.Drawing.Size(113, 20);
            this.tbPerformerDate.TabIndex = 5;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(330, 22);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(96, 13);
            this.label16.TabIndex = 4;
            this.label16.Text = "Дата заполнения";
            // 
            // tbPerformerFullNаme_Position
            // 
            this.tbPerformerFullNаme_Position.Location = new System.Drawing.Point(6, 38);
            this.tbPerformerFullNаme_Position.Name = "tbPerformerFullNаme_Position";
            this.tbPerformerFullNаme_Position.Size = new System.Drawing.Size(312, 20);
            this.tbPerformerFullNаme_Position.TabIndex = 3;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(4, 22);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(196, 13);
            this.label15.TabIndex = 2;
            this.label15.Text = "Бланк заполнил: ФИО, организация.";
            // 
            // ckBoxList
            // 
            this.ckBoxList.BackColor = System.Drawing.SystemColors.Control;
            this.ckBoxList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ckBoxList.CheckOnClick = true;
            this.ckBoxList.FormattingEnabled = true;
            this.ckBoxList.Items.AddRange(new object[] {
            "Все",
            "Настройки (.kedr2conf)",
            "Настройки (.pdf)",
            "Журналы событий (.kedr2evnt)",
            "Журналы событий (.pdf)",
            "Исполнительная схема (.kedr2sch)",
            "Исполнительная схема (.pdf)",
            "Исполнительная схема (.bmp)"});
            this.ckBoxList.Location = new System.Drawing.Point(499, 198);
            this.ckBoxList.Name = "ckBoxList";
            this.ckBoxList.Size = new System.Drawing.Size(293, 137);
            this.ckBoxList.TabIndex = 12;
            this.ckBoxList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.ckBox_ItemCheck);
            // 
            // fmSaveAllData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(845, 545);
            this.Controls.Add(this.ckBoxList);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.btSaveToFile);
            this.Controls.Add(this.lbProgress5);
            this.Controls.Add(this.lbProgress2);
            this.Controls.Add(this.lbProgress1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.progressBar1);
            this.Name = "fmSaveAllData";
            this.Text = "Считать и сохранить информацию";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.fmSaveAllData_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Diagnostics.Process process1;
        private System.Windows.Forms.Label lbProgress1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lbProgress2;
        private System.Windows.Forms.Label lbProgress5;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button btSaveToFile;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbWrkngDraftNumber;
        private System.Windows.Forms.TextBox tbOHL_Name;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbSUBSTATION_Name;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox tbFirmwareVersion;
        private System.Windows.Forms.TextBox tbReceptionBandwith;
        private System.Windows.Forms.TextBox tbTransmissionBandwith;
        private System.Windows.Forms.TextBox tbTransmissionMedium;
        private System.Windows.Forms.TextBox tbDateOfIssue;
        private System.Windows.Forms.TextBox tbFactoryNumber;
        private System.Windows.Forms.TextBox tbEquipmentType_Name;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox tbChiefDate;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox tbChiefFullNаme;
        private System.Windows.Forms.TextBox tbCuratorDate;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox tbCuratorFullNаme_Position;
        private System.Windows.Forms.TextBox tbPerformerDate;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox tbPerformerFullNаme_Position;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.CheckedListBox ckBoxList;
    }
}

namespace PelleLin
{
    partial class RegForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbConnection = new System.Windows.Forms.GroupBox();
            this.rbEthernet = new System.Windows.Forms.RadioButton();
            this.rbComPort = new System.Windows.Forms.RadioButton();
            this.rbUsbHid = new System.Windows.Forms.RadioButton();
            this.lbIpAddr = new System.Windows.Forms.Label();
            this.tbIpAddr = new System.Windows.Forms.TextBox();
            this.lbPort = new System.Windows.Forms.Label();
            this.nudPort = new System.Windows.Forms.NumericUpDown();
            this.cbComPort = new System.Windows.Forms.ComboBox();
            this.gbWorker = new System.Windows.Forms.GroupBox();
            this.lbSurname = new System.Windows.Forms.Label();
            this.tbSurname = new System.Windows.Forms.TextBox();
            this.lbName = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.lbPatronym = new System.Windows.Forms.Label();
            this.tbPatronym = new System.Windows.Forms.TextBox();
            this.lbCompany = new System.Windows.Forms.Label();
            this.tbCompany = new System.Windows.Forms.TextBox();
            this.lbPassword = new System.Windows.Forms.Label();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.btConnect = new System.Windows.Forms.Button();
            this.btNoDevice = new System.Windows.Forms.Button();
            this.btExit = new System.Windows.Forms.Button();
            this.lbStatus = new System.Windows.Forms.Label();
            this.gbConnection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPort)).BeginInit();
            this.gbWorker.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbConnection
            // 
            this.gbConnection.Controls.Add(this.rbEthernet);
            this.gbConnection.Controls.Add(this.rbComPort);
            this.gbConnection.Controls.Add(this.lbIpAddr);
            this.gbConnection.Controls.Add(this.tbIpAddr);
            this.gbConnection.Controls.Add(this.lbPort);
            this.gbConnection.Controls.Add(this.nudPort);
            this.gbConnection.Controls.Add(this.cbComPort);
            this.gbConnection.Controls.Add(this.rbUsbHid);
            this.gbConnection.Location = new System.Drawing.Point(12, 12);
            this.gbConnection.Name = "gbConnection";
            this.gbConnection.Size = new System.Drawing.Size(360, 130);
            this.gbConnection.TabIndex = 0;
            this.gbConnection.TabStop = false;
            this.gbConnection.Text = "Подключение";
            // 
            // rbEthernet
            // 
            this.rbEthernet.AutoSize = true;
            this.rbEthernet.Checked = true;
            this.rbEthernet.Location = new System.Drawing.Point(10, 20);
            this.rbEthernet.Name = "rbEthernet";
            this.rbEthernet.Size = new System.Drawing.Size(90, 20);
            this.rbEthernet.TabIndex = 0;
            this.rbEthernet.Text = "Ethernet";
            this.rbEthernet.CheckedChanged += new System.EventHandler(this.rbEthernet_CheckedChanged);
            // 
            // rbComPort
            // 
            this.rbComPort.AutoSize = true;
            this.rbComPort.Location = new System.Drawing.Point(10, 75);
            this.rbComPort.Name = "rbComPort";
            this.rbComPort.Size = new System.Drawing.Size(90, 20);
            this.rbComPort.TabIndex = 4;
            this.rbComPort.Text = "COM-порт";
            this.rbComPort.CheckedChanged += new System.EventHandler(this.rbEthernet_CheckedChanged);
            // 
            // rbUsbHid
            // 
            this.rbUsbHid.AutoSize = true;
            this.rbUsbHid.Location = new System.Drawing.Point(10, 100);
            this.rbUsbHid.Name = "rbUsbHid";
            this.rbUsbHid.Size = new System.Drawing.Size(90, 20);
            this.rbUsbHid.TabIndex = 6;
            this.rbUsbHid.Text = "USB (HID)";
            this.rbUsbHid.CheckedChanged += new System.EventHandler(this.rbEthernet_CheckedChanged);
            // 
            // lbIpAddr
            // 
            this.lbIpAddr.AutoSize = true;
            this.lbIpAddr.Location = new System.Drawing.Point(110, 22);
            this.lbIpAddr.Name = "lbIpAddr";
            this.lbIpAddr.Size = new System.Drawing.Size(60, 15);
            this.lbIpAddr.TabIndex = 1;
            this.lbIpAddr.Text = "IP-адрес:";
            // 
            // tbIpAddr
            // 
            this.tbIpAddr.Location = new System.Drawing.Point(175, 19);
            this.tbIpAddr.Name = "tbIpAddr";
            this.tbIpAddr.Size = new System.Drawing.Size(170, 20);
            this.tbIpAddr.TabIndex = 1;
            // 
            // lbPort
            // 
            this.lbPort.AutoSize = true;
            this.lbPort.Location = new System.Drawing.Point(110, 48);
            this.lbPort.Name = "lbPort";
            this.lbPort.Size = new System.Drawing.Size(60, 15);
            this.lbPort.TabIndex = 2;
            this.lbPort.Text = "Порт:";
            // 
            // nudPort
            // 
            this.nudPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nudPort.Location = new System.Drawing.Point(175, 45);
            this.nudPort.Name = "nudPort";
            this.nudPort.Size = new System.Drawing.Size(90, 20);
            this.nudPort.TabIndex = 3;
            // 
            // cbComPort
            // 
            this.cbComPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbComPort.FormattingEnabled = true;
            this.cbComPort.Location = new System.Drawing.Point(175, 74);
            this.cbComPort.Name = "cbComPort";
            this.cbComPort.Size = new System.Drawing.Size(170, 21);
            this.cbComPort.TabIndex = 5;
            // 
            // gbWorker
            // 
            this.gbWorker.Controls.Add(this.lbSurname);
            this.gbWorker.Controls.Add(this.tbSurname);
            this.gbWorker.Controls.Add(this.lbName);
            this.gbWorker.Controls.Add(this.tbName);
            this.gbWorker.Controls.Add(this.lbPatronym);
            this.gbWorker.Controls.Add(this.tbPatronym);
            this.gbWorker.Controls.Add(this.lbCompany);
            this.gbWorker.Controls.Add(this.tbCompany);
            this.gbWorker.Controls.Add(this.lbPassword);
            this.gbWorker.Controls.Add(this.tbPassword);
            this.gbWorker.Location = new System.Drawing.Point(12, 148);
            this.gbWorker.Name = "gbWorker";
            this.gbWorker.Size = new System.Drawing.Size(360, 160);
            this.gbWorker.TabIndex = 1;
            this.gbWorker.TabStop = false;
            this.gbWorker.Text = "Работник";
            // 
            // lbSurname
            // 
            this.lbSurname.AutoSize = true;
            this.lbSurname.Location = new System.Drawing.Point(10, 25);
            this.lbSurname.Name = "lbSurname";
            this.lbSurname.Size = new System.Drawing.Size(90, 15);
            this.lbSurname.TabIndex = 0;
            this.lbSurname.Text = "Фамилия:";
            // 
            // tbSurname
            // 
            this.tbSurname.MaxLength = 16;
            this.tbSurname.Location = new System.Drawing.Point(110, 22);
            this.tbSurname.Name = "tbSurname";
            this.tbSurname.Size = new System.Drawing.Size(235, 20);
            this.tbSurname.TabIndex = 1;
            // 
            // lbName
            // 
            this.lbName.AutoSize = true;
            this.lbName.Location = new System.Drawing.Point(10, 52);
            this.lbName.Name = "lbName";
            this.lbName.Size = new System.Drawing.Size(90, 15);
            this.lbName.TabIndex = 2;
            this.lbName.Text = "Имя:";
            // 
            // tbName
            // 
            this.tbName.MaxLength = 16;
            this.tbName.Location = new System.Drawing.Point(110, 49);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(235, 20);
            this.tbName.TabIndex = 3;
            // 
            // lbPatronym
            // 
            this.lbPatronym.AutoSize = true;
            this.lbPatronym.Location = new System.Drawing.Point(10, 79);
            this.lbPatronym.Name = "lbPatronym";
            this.lbPatronym.Size = new System.Drawing.Size(90, 15);
            this.lbPatronym.TabIndex = 4;
            this.lbPatronym.Text = "Отчество:";
            // 
            // tbPatronym
            // 
            this.tbPatronym.MaxLength = 16;
            this.tbPatronym.Location = new System.Drawing.Point(110, 76);
            this.tbPatronym.Name = "tbPatronym";
            this.tbPatronym.Size = new System.Drawing.Size(235, 20);
            this.tbPatronym.TabIndex = 5;
            // 
            // lbCompany
            // 
            this.lbCompany.AutoSize = true;
            this.lbCompany.Location = new System.Drawing.Point(10, 106);
            this.lbCompany.Name = "lbCompany";
            this.lbCompany.Size = new System.Drawing.Size(90, 15);
            this.lbCompany.TabIndex = 6;
            this.lbCompany.Text = "Организация:";
            // 
            // tbCompany
            // 
            this.tbCompany.MaxLength = 16;
            this.tbCompany.Location = new System.Drawing.Point(110, 103);
            this.tbCompany.Name = "tbCompany";
            this.tbCompany.Size = new System.Drawing.Size(235, 20);
            this.tbCompany.TabIndex = 7;
            // 
            // lbPassword
            // 
            this.lbPassword.AutoSize = true;
            this.lbPassword.Location = new System.Drawing.Point(10, 133);
            this.lbPassword.Name = "lbPassword";
            this.lbPassword.Size = new System.Drawing.Size(90, 15);
            this.lbPassword.TabIndex = 8;
            this.lbPassword.Text = "Пароль:";
            // 
            // tbPassword
            // 
            this.tbPassword.MaxLength = 8;
            this.tbPassword.PasswordChar = '*';
            this.tbPassword.Location = new System.Drawing.Point(110, 130);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.Size = new System.Drawing.Size(235, 20);
            this.tbPassword.TabIndex = 9;
            // 
            // btConnect
            // 
            this.btConnect.Location = new System.Drawing.Point(12, 316);
            this.btConnect.Name = "btConnect";
            this.btConnect.Size = new System.Drawing.Size(110, 27);
            this.btConnect.TabIndex = 2;
            this.btConnect.Text = "Подключиться";
            this.btConnect.UseVisualStyleBackColor = true;
            this.btConnect.Click += new System.EventHandler(this.btConnect_Click);
            // 
            // btNoDevice
            // 
            this.btNoDevice.Location = new System.Drawing.Point(128, 316);
            this.btNoDevice.Name = "btNoDevice";
            this.btNoDevice.Size = new System.Drawing.Size(160, 27);
            this.btNoDevice.TabIndex = 3;
            this.btNoDevice.Text = "Работать без устройства";
            this.btNoDevice.UseVisualStyleBackColor = true;
            this.btNoDevice.Click += new System.EventHandler(this.btNoDevice_Click);
            // 
            // btExit
            // 
            this.btExit.Location = new System.Drawing.Point(294, 316);
            this.btExit.Name = "btExit";
            this.btExit.Size = new System.Drawing.Size(78, 27);
            this.btExit.TabIndex = 4;
            this.btExit.Text = "Выход";
            this.btExit.UseVisualStyleBackColor = true;
            this.btExit.Click += new System.EventHandler(this.btExit_Click);
            // 
            // lbStatus
            // 
            this.lbStatus.Location = new System.Drawing.Point(12, 350);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(360, 15);
            this.lbStatus.TabIndex = 5;
            this.lbStatus.Text = "";
            // 
            // RegForm
            // 
            this.AcceptButton = this.btConnect;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 372);
            this.Controls.Add(this.lbStatus);
            this.Controls.Add(this.btExit);
            this.Controls.Add(this.btNoDevice);
            this.Controls.Add(this.btConnect);
            this.Controls.Add(this.gbWorker);
            this.Controls.Add(this.gbConnection);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = global::PelleLin.Properties.Resources.Icon;
            this.MaximizeBox = false;
            this.Name = "RegForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Подключение к устройству";
            this.gbConnection.ResumeLayout(false);
            this.gbConnection.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPort)).EndInit();
            this.gbWorker.ResumeLayout(false);
            this.gbWorker.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox gbConnection;
        private System.Windows.Forms.RadioButton rbEthernet;
        private System.Windows.Forms.RadioButton rbComPort;
        private System.Windows.Forms.RadioButton rbUsbHid;
        private System.Windows.Forms.Label lbIpAddr;
        private System.Windows.Forms.TextBox tbIpAddr;
        private System.Windows.Forms.Label lbPort;
        private System.Windows.Forms.NumericUpDown nudPort;
        private System.Windows.Forms.ComboBox cbComPort;
        private System.Windows.Forms.GroupBox gbWorker;
        private System.Windows.Forms.Label lbSurname;
        private System.Windows.Forms.TextBox tbSurname;
        private System.Windows.Forms.Label lbName;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label lbPatronym;
        private System.Windows.Forms.TextBox tbPatronym;
        private System.Windows.Forms.Label lbCompany;
        private System.Windows.Forms.TextBox tbCompany;
        private System.Windows.Forms.Label lbPassword;
        private System.Windows.Forms.TextBox tbPassword;
        private System.Windows.Forms.Button btConnect;
        private System.Windows.Forms.Button btNoDevice;
        private System.Windows.Forms.Button btExit;
        private System.Windows.Forms.Label lbStatus;
    }
}

using PelleLin.Controls.Kedr2.Components;
namespace PelleLin.Controls.Kedr2
{
    partial class K2Control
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
            this.pnlMain = new System.Windows.Forms.Panel();
            this.btnPadCenter = new CommClassLib.Controls.CustomButton();
            this.ctlScreen = new K2ControlScreen();
            this.ctlState = new K2ControlStates();
            this.ctlCommands = new K2ControlCommands();
            this.btnPadRight = new CommClassLib.Controls.CustomButton();
            this.btnPadBottom = new CommClassLib.Controls.CustomButton();
            this.btnPadUp = new CommClassLib.Controls.CustomButton();
            this.btnPadLeft = new CommClassLib.Controls.CustomButton();
            this.pnlIndication = new CommClassLib.Controls.CustomPanel();
            this.btnTest = new CommClassLib.Controls.CustomButton();
            this.label1 = new System.Windows.Forms.Label();
            this.btnReset = new CommClassLib.Controls.CustomButton();
            this.lblTest = new System.Windows.Forms.Label();
            this.btnOnOff = new CommClassLib.Controls.CustomButton();
            this.lblOnOff = new System.Windows.Forms.Label();
            this.pnlLogo = new CommClassLib.Controls.CustomPanel();
            this.lblLogo = new System.Windows.Forms.Label();
            this.ctlLogo = new K2ControlLogo();
            this.ctlInfo = new K2ControlInfo();
            this.pnlMain_AutoScaler = new CommClassLib.Controls.Decorators.AutoScaler();
            this.pnlMain.SuspendLayout();
            this.pnlIndication.SuspendLayout();
            this.pnlLogo.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMain.BackColor = System.Drawing.SystemColors.Control;
            this.pnlMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlMain.Controls.Add(this.btnPadCenter);
            this.pnlMain.Controls.Add(this.ctlScreen);
            this.pnlMain.Controls.Add(this.ctlState);
            this.pnlMain.Controls.Add(this.ctlCommands);
            this.pnlMain.Controls.Add(this.btnPadRight);
            this.pnlMain.Controls.Add(this.btnPadBottom);
            this.pnlMain.Controls.Add(this.btnPadUp);
            this.pnlMain.Controls.Add(this.btnPadLeft);
            this.pnlMain.Controls.Add(this.pnlIndication);
            this.pnlMain.Controls.Add(this.btnOnOff);
            this.pnlMain.Controls.Add(this.lblOnOff);
            this.pnlMain.Controls.Add(this.pnlLogo);
            this.pnlMain.Controls.Add(this.ctlInfo);
            this.pnlMain.Location = new System.Drawing.Point(3, 3);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(949, 519);
            this.pnlMain.TabIndex = 0;
            // 
            // btnPadCenter
            // 
            this.btnPadCenter.Appearance.BackColorBlocked = System.Drawing.SystemColors.Control;
            this.btnPadCenter.Appearance.BackColorPushed = System.Drawing.SystemColors.ControlLight;
            this.btnPadCenter.Appearance.BorderColorBlocked = System.Drawing.Color.Black;
            this.btnPadCenter.Appearance.BorderColorIdle = System.Drawing.Color.Black;
            this.btnPadCenter.Appearance.Rotation = 0F;
            this.btnPadCenter.Appearance.Shape = CommClassLib.Utils.Shapes.Triangle;
            this.btnPadCenter.Appearance.Smoothing = 1F;
            this.btnPadCenter.Appearance.SmoothingDirection = CommClassLib.Utils.Direction8.None;
            this.btnPadCenter.BackColor = System.Drawing.Color.Transparent;
            this.btnPadCenter.Enabled = false;
            this.btnPadCenter.Location = new System.Drawing.Point(812, 194);
            this.btnPadCenter.Name = "btnPadCenter";
            this.btnPadCenter.Size = new System.Drawing.Size(34, 34);
            this.btnPadCenter.State = CommClassLib.Controls.CustomButton.States.Idle;
            this.btnPadCenter.TabIndex = 33;
            this.btnPadCenter.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnPadCenter.UseVisualStyleBackColor = false;
            // 
            // ctlScreen
            // 
            this.ctlScreen.Autoread = false;
            this.ctlScreen.Location = new System.Drawing.Point(732, 20);
            this.ctlScreen.Name = "ctlScreen";
            this.ctlScreen.PageNum = 0;
            this.ctlScreen.Pages = new string[0];
            this.ctlScreen.PagesFlipping = true;
            this.ctlScreen.Size = new System.Drawing.Size(195, 74);
            this.ctlScreen.Source = null;
            this.ctlScreen.TabIndex = 36;
            // 
            // ctlState
            // 
            this.ctlState.Location = new System.Drawing.Point(20, 20);
            this.ctlState.Name = "ctlState";
            this.ctlState.Size = new System.Drawing.Size(195, 104);
            this.ctlState.Source = null;
            this.ctlState.State = CommClassLib.Device.Device_t.FpaIndiState.Empty;
            this.ctlState.TabIndex = 35;
            // 
            // ctlCommands
            // 
            this.ctlCommands.Count = 32;
            this.ctlCommands.Direction = CommClassLib.Utils.Kedr2Direction.TxRx;
            this.ctlCommands.DisplayedCommands = new bool[64];
            this.ctlCommands.DisplayedCS = new bool[4];
            this.ctlCommands.DisplayedHeaders = new bool[2];
            this.ctlCommands.Location = new System.Drawing.Point(238, 20);
            this.ctlCommands.Name = "ctlCommands";
            this.ctlCommands.Size = new System.Drawing.Size(476, 477);
            this.ctlCommands.Source = null;
            this.ctlCommands.TabIndex = 34;
            // 
            // btnPadRight
            // 
            this.btnPadRight.Appearance.BackColorPushed = System.Drawing.SystemColors.ControlLight;
            this.btnPadRight.Appearance.BorderColorBlocked = System.Drawing.Color.Black;
            this.btnPadRight.Appearance.BorderColorIdle = System.Drawing.Color.Black;
            this.btnPadRight.Appearance.Rotation = 315F;
            this.btnPadRight.Appearance.Shape = CommClassLib.Utils.Shapes.Triangle;
            this.btnPadRight.Appearance.Smoothing = 0.25F;
            this.btnPadRight.Appearance.SmoothingDirection = CommClassLib.Utils.Direction8.None;
            this.btnPadRight.BackColor = System.Drawing.Color.Transparent;
            this.btnPadRight.Location = new System.Drawing.Point(777, 159);
            this.btnPadRight.Name = "btnPadRight";
            this.btnPadRight.Size = new System.Drawing.Size(104, 104);
            this.btnPadRight.State = CommClassLib.Controls.CustomButton.States.Idle;
            this.btnPadRight.TabIndex = 31;
            this.btnPadRight.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnPadRight.UseVisualStyleBackColor = false;
            this.btnPadRight.Click += new System.EventHandler(this.btnPadRight_Click);
            // 
            // btnPadBottom
            // 
            this.btnPadBottom.Appearance.BackColorPushed = System.Drawing.SystemColors.ControlLight;
            this.btnPadBottom.Appearance.BorderColorBlocked = System.Drawing.Color.Black;
            this.btnPadBottom.Appearance.BorderColorIdle = System.Drawing.Color.Black;
            this.btnPadBottom.Appearance.Rotation = 45F;
            this.btnPadBottom.Appearance.Shape = CommClassLib.Utils.Shapes.Triangle;
            this.btnPadBottom.Appearance.Smoothing = 0.25F;
            this.btnPadBottom.Appearance.SmoothingDirection = CommClassLib.Utils.Direction8.None;
            this.btnPadBottom.BackColor = System.Drawing.Color.Transparent;
            this.btnPadBottom.Location = new System.Drawing.Point(777, 159);
            this.btnPadBottom.Name = "btnPadBottom";
            this.btnPadBottom.Size = new System.Drawing.Size(104, 104);
            this.btnPadBottom.State = CommClassLib.Controls.CustomButton.States.Idle;
            this.btnPadBottom.TabIndex = 29;
            this.btnPadBottom.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnPadBottom.UseVisualStyleBackColor = false;
            this.btnPadBottom.Click += new System.EventHandler(this.btnPadBottom_Click);
            // 
            // btnPadUp
            // 
            this.btnPadUp.Appearance.BackColorPushed = System.Drawing.SystemColors.ControlLight;
            this.btnPadUp.Appearance.BorderColorBlocked = System.Drawing.Color.Black;
            this.btnPadUp.Appearance.BorderColorIdle = System.Drawing.Color.Black;
            this.btnPadUp.Appearance.Rotation = 225F;
            this.btnPadUp.Appearance.Shape = CommClassLib.Utils.Shapes.Triangle;
            this.btnPadUp.Appearance.Smoothing = 0.25F;
            this.btnPadUp.Appearance.SmoothingDirection = CommClassLib.Utils.Direction8.None;
            this.btnPadUp.BackColor = System.Drawing.Color.Transparent;
            this.btnPadUp.Location = new System.Drawing.Point(777, 159);
            this.btnPadUp.Name = "btnPadUp";
            this.btnPadUp.Size = new System.Drawing.Size(104, 104);
            this.btnPadUp.State = CommClassLib.Controls.CustomButton.States.Idle;
            this.btnPadUp.TabIndex = 32;
            this.btnPadUp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnPadUp.UseVisualStyleBackColor = false;
            this.btnPadUp.Click += new System.EventHandler(this.btnPadUp_Click);
            // 
            // btnPadLeft
            // 
            this.btnPadLeft.Appearance.BackColorPushed = System.Drawing.SystemColors.ControlLight;
            this.btnPadLeft.Appearance.BorderColorBlocked = System.Drawing.Color.Black;
            this.btnPadLeft.Appearance.BorderColorIdle = System.Drawing.Color.Black;
            this.btnPadLeft.Appearance.Rotation = 135F;
            this.btnPadLeft.Appearance.Shape = CommClassLib.Utils.Shapes.Triangle;
            this.btnPadLeft.Appearance.Smoothing = 0.25F;
            this.btnPadLeft.Appearance.SmoothingDirection = CommClassLib.Utils.Direction8.None;
            this.btnPadLeft.BackColor = System.Drawing.Color.Transparent;
            this.btnPadLeft.Location = new System.Drawing.Point(777, 159);
            this.btnPadLeft.Name = "btnPadLeft";
            this.btnPadLeft.Size = new System.Drawing.Size(104, 104);
            this.btnPadLeft.State = CommClassLib.Controls.CustomButton.States.Idle;
            this.btnPadLeft.TabIndex = 30;
            this.btnPadLeft.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnPadLeft.UseVisualStyleBackColor = false;
            this.btnPadLeft.Click += new System.EventHandler(this.btnPadLeft_Click);
            // 
            // pnlIndication
            // 
            this.pnlIndication.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlIndication.Controls.Add(this.btnTest);
            this.pnlIndication.Controls.Add(this.label1);
            this.pnlIndication.Controls.Add(this.btnReset);
            this.pnlIndication.Controls.Add(this.lblTest);
            this.pnlIndication.LineWidth = 1.5F;
            this.pnlIndication.Location = new System.Drawing.Point(20, 423);
            this.pnlIndication.Margin = new System.Windows.Forms.Padding(20, 9, 20, 20);
            this.pnlIndication.Name = "pnlIndication";
            this.pnlIndication.Size = new System.Drawing.Size(195, 74);
            this.pnlIndication.Smoothing = 0.25F;
            this.pnlIndication.TabIndex = 16;
            this.pnlIndication.Text = "rctIndi";
            // 
            // btnTest
            // 
            this.btnTest.Appearance.BackColorPushed = System.Drawing.SystemColors.ControlLight;
            this.btnTest.Appearance.BorderColorBlocked = System.Drawing.Color.Black;
            this.btnTest.Appearance.BorderColorIdle = System.Drawing.Color.Black;
            this.btnTest.Appearance.Rotation = 0F;
            this.btnTest.Appearance.Shape = CommClassLib.Utils.Shapes.Triangle;
            this.btnTest.Appearance.Smoothing = 1F;
            this.btnTest.BackColor = System.Drawing.SystemColors.Control;
            this.btnTest.Enabled = false;
            this.btnTest.Location = new System.Drawing.Point(35, 7);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(36, 36);
            this.btnTest.State = CommClassLib.Controls.CustomButton.States.Idle;
            this.btnTest.TabIndex = 9;
            this.btnTest.UseVisualStyleBackColor = false;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(120, 46);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 23);
            this.label1.TabIndex = 12;
            this.label1.Text = "СБРОС";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnReset
            // 
            this.btnReset.Appearance.BackColorPushed = System.Drawing.SystemColors.ControlLight;
            this.btnReset.Appearance.BorderColorBlocked = System.Drawing.Color.Black;
            this.btnReset.Appearance.BorderColorIdle = System.Drawing.Color.Black;
            this.btnReset.Appearance.Rotation = 0F;
            this.btnReset.Appearance.Shape = CommClassLib.Utils.Shapes.Triangle;
            this.btnReset.Appearance.Smoothing = 1F;
            this.btnReset.BackColor = System.Drawing.SystemColors.Control;
            this.btnReset.Enabled = false;
            this.btnReset.Location = new System.Drawing.Point(126, 7);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(36, 36);
            this.btnReset.State = CommClassLib.Controls.CustomButton.States.Idle;
            this.btnReset.TabIndex = 11;
            this.btnReset.UseVisualStyleBackColor = false;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // lblTest
            // 
            this.lblTest.Location = new System.Drawing.Point(29, 46);
            this.lblTest.Name = "lblTest";
            this.lblTest.Size = new System.Drawing.Size(49, 23);
            this.lblTest.TabIndex = 10;
            this.lblTest.Text = "ТЕСТ";
            this.lblTest.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnOnOff
            // 
            this.btnOnOff.Appearance.BackColorPushed = System.Drawing.SystemColors.ControlLight;
            this.btnOnOff.Appearance.BorderColorBlocked = System.Drawing.Color.Black;
            this.btnOnOff.Appearance.BorderColorIdle = System.Drawing.Color.Black;
            this.btnOnOff.Appearance.Rotation = 0F;
            this.btnOnOff.Appearance.Shape = CommClassLib.Utils.Shapes.Triangle;
            this.btnOnOff.Appearance.Smoothing = 1F;
            this.btnOnOff.BackColor = System.Drawing.Color.Transparent;
            this.btnOnOff.Enabled = false;
            this.btnOnOff.Location = new System.Drawing.Point(99, 375);
            this.btnOnOff.Name = "btnOnOff";
            this.btnOnOff.Size = new System.Drawing.Size(36, 36);
            this.btnOnOff.State = CommClassLib.Controls.CustomButton.States.Idle;
            this.btnOnOff.TabIndex = 3;
            this.btnOnOff.UseVisualStyleBackColor = false;
            this.btnOnOff.Visible = false;
            this.btnOnOff.Click += new System.EventHandler(this.btnOnOff_Click);
            // 
            // lblOnOff
            // 
            this.lblOnOff.Location = new System.Drawing.Point(73, 345);
            this.lblOnOff.Name = "lblOnOff";
            this.lblOnOff.Size = new System.Drawing.Size(88, 27);
            this.lblOnOff.TabIndex = 4;
            this.lblOnOff.Text = "ПРМ\r\nВВОД/ВЫВОД";
            this.lblOnOff.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblOnOff.Visible = false;
            // 
            // pnlLogo
            // 
            this.pnlLogo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlLogo.Controls.Add(this.lblLogo);
            this.pnlLogo.Controls.Add(this.ctlLogo);
            this.pnlLogo.LineWidth = 1.5F;
            this.pnlLogo.Location = new System.Drawing.Point(732, 423);
            this.pnlLogo.Margin = new System.Windows.Forms.Padding(20);
            this.pnlLogo.Name = "pnlLogo";
            this.pnlLogo.Size = new System.Drawing.Size(195, 74);
            this.pnlLogo.Smoothing = 0.25F;
            this.pnlLogo.TabIndex = 14;
            this.pnlLogo.Text = "rctIndi";
            // 
            // lblLogo
            // 
            this.lblLogo.Location = new System.Drawing.Point(48, 7);
            this.lblLogo.Name = "lblLogo";
            this.lblLogo.Size = new System.Drawing.Size(144, 62);
            this.lblLogo.TabIndex = 13;
            this.lblLogo.Text = "ПРИМЕР-КОМПАНИЯ\r\nГОРОД";
            this.lblLogo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ctlLogo
            // 
            this.ctlLogo.Location = new System.Drawing.Point(-12, 0);
            this.ctlLogo.Name = "ctlLogo";
            this.ctlLogo.Size = new System.Drawing.Size(74, 74);
            this.ctlLogo.TabIndex = 15;
            this.ctlLogo.Text = "kedr2Logo1";
            // 
            // ctlInfo
            // 
            this.ctlInfo.Location = new System.Drawing.Point(20, 159);
            this.ctlInfo.Name = "ctlInfo";
            this.ctlInfo.Size = new System.Drawing.Size(195, 104);
            this.ctlInfo.Source = null;
            this.ctlInfo.State = CommClassLib.Device.Device_t.FpaIndiState.Empty;
            this.ctlInfo.TabIndex = 29;
            // 
            // pnlMain_AutoScaler
            // 
            this.pnlMain_AutoScaler.Control = this.pnlMain;
            this.pnlMain_AutoScaler.Proportionally = true;
            this.pnlMain_AutoScaler.ScaleFont = true;
            // 
            // K2Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlMain);
            this.Name = "K2Control";
            this.Size = new System.Drawing.Size(955, 525);
            this.pnlMain.ResumeLayout(false);
            this.pnlIndication.ResumeLayout(false);
            this.pnlLogo.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Label lblOnOff;
        private System.Windows.Forms.Label lblTest;
        private CommClassLib.Controls.CustomButton btnTest;
        private System.Windows.Forms.Label label1;
        private CommClassLib.Controls.CustomButton btnReset;
        private CommClassLib.Controls.CustomPanel pnlLogo;
        private K2ControlLogo ctlLogo;
        private System.Windows.Forms.Label lblLogo;
        private CommClassLib.Controls.CustomPanel pnlIndication;
        private CommClassLib.Controls.CustomButton btnPadBottom;
        private CommClassLib.Controls.CustomButton btnPadLeft;
        private CommClassLib.Controls.CustomButton btnPadCenter;
        private CommClassLib.Controls.CustomButton btnPadUp;
        private CommClassLib.Controls.CustomButton btnPadRight;
        private CommClassLib.Controls.CustomButton btnOnOff;
        private K2ControlCommands ctlCommands;
        private K2ControlStates ctlState;
        private K2ControlInfo ctlInfo;
        private K2ControlScreen ctlScreen;
        private CommClassLib.Controls.Decorators.AutoScaler pnlMain_AutoScaler;
    }
}

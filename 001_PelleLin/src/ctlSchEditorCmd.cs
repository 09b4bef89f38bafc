/*
 * Shows a modal dialog that edits a command's number and module address in place. The constructor
 * fills the module list from the given addresses, then the *_Read helpers copy the command's
 * current values into the controls. Only the OK handler runs the *_Write helpers, so Cancel leaves
 * the command untouched. The combo box and nudCmdNum_Addrs are filled together and stay
 * index-aligned, which is how a selected text entry maps back to a byte address.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CommClassLib.Controls;
using CommClassLib.Device;

namespace PelleLin
{
    public class ctlSchEditorCmd : Form
    {
        /// <summary>
        /// Addresses in the same order as the combo items, so item i shows "C" + this[i].
        /// </summary>
        private List<byte> nudCmdNum_Addrs = new List<byte>();
        private ExCommand Source;

        private IContainer components;
        private CustomButton btnOk;
        private CustomButton btnCancel;
        private Label lblModNum;
        private NumericUpDown nudCmdNum;
        private ComboBox cbModNum;
        private Label lblCmdNum;

        public ctlSchEditorCmd(ExCommand cmd, byte[] ermAddrs)
        {
            this.InitializeComponent();
            // Default result, so closing through Cancel or the window frame reports Cancel.
            DialogResult = DialogResult.Cancel;
            // Поля формы
            nudCmdNum.Maximum = 64;
            nudCmdNum.Minimum = 1;
            nudCmdNum.Value = 1;

            Source = cmd;

            // Заполнение
            cbModNum_Refill(ermAddrs);
            nudCmdNum_Read();
        }


        private void nudCmdNum_Read()
        {
            // Source.Num must lie in 1..64, because NumericUpDown throws
            // ArgumentOutOfRangeException for a value outside Minimum..Maximum.
            nudCmdNum.Value = Source.Num;
        }
        private void nudCmdNum_Write()
        {
            Source.Num = (int)nudCmdNum.Value;
        }
        private void cbModNum_Read()
        {
            // IndexOf returns the first match, so with duplicate addresses the earliest entry is
            // selected. If the module is absent, the refill's selection of entry 0 stays.
            int addrind = nudCmdNum_Addrs.IndexOf((byte)Source.Module);
            if (addrind > -1 && addrind < cbModNum.Items.Count)
                cbModNum.SelectedIndex = addrind;
        }
        private void cbModNum_Write()
        {
            // With no selection the command keeps its old module.
            if (cbModNum.SelectedIndex < 0 || cbModNum.SelectedIndex >= nudCmdNum_Addrs.Count)
                return;
            int newaddr = nudCmdNum_Addrs[cbModNum.SelectedIndex];
            Source.Module = newaddr;
        }
        private void cbModNum_Refill(byte[] ermAddrs)
        {
            cbModNum.BeginUpdate();
            cbModNum.Items.Clear();
            for (int i = 0; i < ermAddrs.Length; i++)
                cbModNum.Items.Add("C" + ermAddrs[i]);
            nudCmdNum_Addrs.Clear();
            nudCmdNum_Addrs.AddRange(ermAddrs);
            if (cbModNum.Items.Count > 0)
                cbModNum.SelectedIndex = 0;
            cbModNum_Read();
            cbModNum.EndUpdate();
        }


        private void btnOk_Click(object sender, EventArgs e)
        {
            nudCmdNum_Write();
            cbModNum_Write();
            // Закрыть форму со статусом "ОК"
            DialogResult = DialogResult.OK;
            this.Close();
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnOk = new CustomButton();
            this.btnCancel = new CustomButton();
            this.lblModNum = new Label();
            this.lblCmdNum = new Label();
            this.cbModNum = new ComboBox();
            this.nudCmdNum = new NumericUpDown();
            ((ISupportInitialize)this.nudCmdNum).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOk.Appearance.BorderColorBlocked = SystemColors.ActiveBorder;
            this.btnOk.Appearance.BorderColorIdle = SystemColors.ActiveBorder;
            this.btnOk.Appearance.Rotation = 0F;
            this.btnOk.Appearance.Smoothing = 0F;
            this.btnOk.BackColor = Color.Transparent;
            this.btnOk.Location = new Point(162, 85);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(88, 24);
            this.btnOk.State = CustomButton.States.Idle;
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.TextAlign = ContentAlignment.MiddleCenter;
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnCancel.Appearance.BorderColorBlocked = SystemColors.ActiveBorder;
            this.btnCancel.Appearance.BorderColorIdle = SystemColors.ActiveBorder;
            this.btnCancel.Appearance.Rotation = 0F;
            this.btnCancel.Appearance.Smoothing = 0F;
            this.btnCancel.BackColor = Color.Transparent;
            this.btnCancel.Location = new Point(12, 85);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(88, 24);
            this.btnCancel.State = CustomButton.States.Idle;
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Отмена";
            this.btnCancel.TextAlign = ContentAlignment.MiddleCenter;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // lblModNum
            // 
            this.lblModNum.Location = new Point(12, 41);
            this.lblModNum.Name = "lblModNum";
            this.lblModNum.Size = new Size(125, 21);
            this.lblModNum.TabIndex = 7;
            this.lblModNum.Text = "Номер модуля реле";
            this.lblModNum.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblCmdNum
            // 
            this.lblCmdNum.Location = new Point(12, 14);
            this.lblCmdNum.Name = "lblCmdNum";
            this.lblCmdNum.Size = new Size(125, 21);
            this.lblCmdNum.TabIndex = 6;
            this.lblCmdNum.Text = "Номер команды";
            this.lblCmdNum.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cbModNum
            // 
            this.cbModNum.FormattingEnabled = true;
            this.cbModNum.Location = new Point(143, 41);
            this.cbModNum.Name = "cbModNum";
            this.cbModNum.Size = new Size(107, 21);
            this.cbModNum.TabIndex = 5;
            // 
            // nudCmdNum
            // 
            this.nudCmdNum.Location = new Point(143, 15);
            this.nudCmdNum.Name = "nudCmdNum";
            this.nudCmdNum.Size = new Size(107, 20);
            this.nudCmdNum.TabIndex = 4;
            // 
            // ctlSchEditorCmd
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(254, 113);
            this.Controls.Add(this.lblModNum);
            this.Controls.Add(this.lblCmdNum);
            this.Controls.Add(this.cbModNum);
            this.Controls.Add(this.nudCmdNum);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ctlSchEditorCmd";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            ((ISupportInitialize)this.nudCmdNum).EndInit();
            this.ResumeLayout(false);
        }
    }
}

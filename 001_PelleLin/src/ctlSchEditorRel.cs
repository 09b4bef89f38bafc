/*
 * Shows a modal dialog listing 24 relays, each labelled "KL" with its one-based number and the two
 * terminal numbers that Numeration.GetClemNumFromRelNum gives for it. RelayNum follows the combo
 * selection and stays -1 until the user picks an entry. OK and Cancel only set DialogResult, which
 * closes a dialog shown modally.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CommClassLib.Controls;
using CommClassLib.ValbelorComponents;

namespace PelleLin
{
    public class ctlSchEditorRel : Form
    {
        private IContainer components;
        private CustomButton btnCancel;
        private CustomButton btnOk;
        private ComboBox cbRel;
        private Label lblRel;

        /////////////////////////////////////////////////////////////
        public int RelayNum = -1;
        public ctlSchEditorRel()
        {
            this.InitializeComponent();
            cbRel_Refill();
        }

        /////////////////////////////////////////////////////////////
        // Управление
        /////////////////////////////////////////////////////////////
        private void cbRel_Refill()
        {
            for (int r = 0; r < 24; r++)
            {
                int clA = 0;
                int clB = 0;
                // The relay index is zero-based, so entry r shows as KL(r+1); clA and clB are
                // filled by reference.
                Numeration.GetClemNumFromRelNum(r, ref clA, ref clB);
                string field = "KL" + (r + 1);
                field += " (" + clA + ", " + clB + ")";
                cbRel.Items.Add(field);
            }
        }

        /////////////////////////////////////////////////////////////
        // ОК/Отмена
        /////////////////////////////////////////////////////////////
        private void cbRel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Items are added in relay order, so the index is the zero-based relay number.
            RelayNum = cbRel.SelectedIndex;
        }
        private void btnOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnCancel = new CustomButton();
            this.btnOk = new CustomButton();
            this.cbRel = new ComboBox();
            this.lblRel = new Label();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnCancel.Appearance.BorderColorBlocked = SystemColors.ActiveBorder;
            this.btnCancel.Appearance.BorderColorIdle = SystemColors.ActiveBorder;
            this.btnCancel.Appearance.Rotation = 0F;
            this.btnCancel.Appearance.Smoothing = 0F;
            this.btnCancel.BackColor = Color.Transparent;
            this.btnCancel.Location = new Point(8, 54);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(88, 24);
            this.btnCancel.State = CustomButton.States.Idle;
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Отмена";
            this.btnCancel.TextAlign = ContentAlignment.MiddleCenter;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOk.Appearance.BorderColorBlocked = SystemColors.ActiveBorder;
            this.btnOk.Appearance.BorderColorIdle = SystemColors.ActiveBorder;
            this.btnOk.Appearance.Rotation = 0F;
            this.btnOk.Appearance.Smoothing = 0F;
            this.btnOk.BackColor = Color.Transparent;
            this.btnOk.Location = new Point(158, 54);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(88, 24);
            this.btnOk.State = CustomButton.States.Idle;
            this.btnOk.TabIndex = 8;
            this.btnOk.Text = "OK";
            this.btnOk.TextAlign = ContentAlignment.MiddleCenter;
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // cbRel
            // 
            this.cbRel.Anchor = AnchorStyles.Bottom;
            this.cbRel.FormattingEnabled = true;
            this.cbRel.Location = new Point(139, 10);
            this.cbRel.Name = "cbRel";
            this.cbRel.Size = new Size(107, 21);
            this.cbRel.TabIndex = 11;
            this.cbRel.SelectedIndexChanged += new EventHandler(this.cbRel_SelectedIndexChanged);
            // 
            // lblRel
            // 
            this.lblRel.Anchor = AnchorStyles.Bottom;
            this.lblRel.Location = new Point(8, 10);
            this.lblRel.Name = "lblRel";
            this.lblRel.Size = new Size(125, 21);
            this.lblRel.TabIndex = 13;
            this.lblRel.Text = "Номер модуля реле";
            this.lblRel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // ctlSchEditorRel
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(254, 87);
            this.Controls.Add(this.lblRel);
            this.Controls.Add(this.cbRel);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ctlSchEditorRel";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}

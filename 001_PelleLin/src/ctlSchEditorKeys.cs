/*
 * Shows a modal dialog with a grid of toggle buttons, eight per row and one row per count given,
 * for choosing a set of key numbers. SelectedKeys starts as the Num of each passed key. Every
 * click adds or removes that button's number and recolors the button, so the list matches the
 * colors. The caller reads SelectedKeys after the dialog closes. Clicks change it even when the
 * user then cancels, so only a DialogResult of OK means the edit was accepted.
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
    public class ctlSchEditorKeys : Form
    {
        /// <summary>
        /// Zero-based key numbers, compared with each button's grid index.
        /// </summary>
        public List<int> SelectedKeys;

        private IContainer components;
        private Panel pnlKeys;
        private CustomButton btnOk;
        private CustomButton btnCancel;
        /////////////////////////////////////////////////////////////
        public ctlSchEditorKeys(int mm_count, ExKey[] keys)
        {
            this.InitializeComponent();
            DialogResult = DialogResult.Cancel;
            // Поиск родственных ключей
            SelectedKeys = new List<int>();
            foreach (ExKey key in keys)
                SelectedKeys.Add(key.Num);

            // Заполнение
            pnlKeys_Refill(mm_count, 8);
        }

        /////////////////////////////////////////////////////////////
        // Управление
        /////////////////////////////////////////////////////////////
        private void pnlKeys_Refill(int rows, int columns)
        {
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < columns; c++)
                {
                    // Zero-based row-major index: with 8 columns, row 2 column 3 gives 19, shown
                    // as "20".
                    int keynum = c + r * columns;
                    CustomButton btnKey = new CustomButton();
                    btnKey.Name = "btn" + keynum.ToString();
                    btnKey.Text = (1 + keynum).ToString();
                    btnKey.Margin = new Padding(3);
                    btnKey.Size = new Size(32, 32);
                    btnKey.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    // Each cell is 32 wide plus a margin of 3 on both sides, a step of 38: column
                    // 3 sits at x = 3 + 38*3 = 117, and row 2 at y = 3 + 38*2 = 79.
                    btnKey.Location = new System.Drawing.Point(btnKey.Margin.Left + (btnKey.Margin.Left + btnKey.Margin.Right + btnKey.Width) * c, btnKey.Margin.Top + (btnKey.Margin.Top + btnKey.Margin.Bottom + btnKey.Height) * r);
                    btnKey.Tag = keynum;
                    btnKey.Click += new EventHandler(btnKey_Click);
                    // Tag must be set before this call, because btnKey_Colorize unboxes it as an
                    // int.
                    btnKey_Colorize(btnKey);
                    pnlKeys.Controls.Add(btnKey);
                }
            }
        }
        private void btnKey_Click(object sender, EventArgs e)
        {
            CustomButton btn = (CustomButton)sender;
            int key = (int)btn.Tag;
            // Зажим/отжим ключа
            if (!SelectedKeys.Contains(key))                
                SelectedKeys.Add(key);
            else                
                SelectedKeys.Remove(key);                
            // Закрасить
            btnKey_Colorize(btn);
        }
        private void btnKey_Colorize(CustomButton btn)
        {
            int key = (int)btn.Tag;
            btn.Appearance.BackColorIdle = SelectedKeys.Contains(key) ? Color.Goldenrod : Color.Gray;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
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
            this.pnlKeys = new Panel();
            this.btnOk = new CustomButton();
            this.btnCancel = new CustomButton();
            this.SuspendLayout();
            // 
            // pnlKeys
            // 
            this.pnlKeys.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlKeys.AutoScroll = true;
            this.pnlKeys.Location = new Point(12, 12);
            this.pnlKeys.Name = "pnlKeys";
            this.pnlKeys.Size = new Size(440, 387);
            this.pnlKeys.TabIndex = 0;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOk.Appearance.BorderColorBlocked = SystemColors.ActiveBorder;
            this.btnOk.Appearance.BorderColorIdle = SystemColors.ActiveBorder;
            this.btnOk.Appearance.Rotation = 0F;
            this.btnOk.Appearance.Smoothing = 0F;
            this.btnOk.BackColor = Color.Transparent;
            this.btnOk.Location = new Point(364, 405);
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
            this.btnCancel.Location = new Point(12, 405);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(88, 24);
            this.btnCancel.State = CustomButton.States.Idle;
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Отмена";
            this.btnCancel.TextAlign = ContentAlignment.MiddleCenter;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // ctlSchEditorKeys
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(456, 433);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.pnlKeys);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ctlSchEditorKeys";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}

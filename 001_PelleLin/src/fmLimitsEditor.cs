/*
 * A Windows Forms dialog for viewing and editing the min, default and max limits of six
 * transceiver settings, which are kept in the SettingsLimitsManager singleton. When the form is
 * shown, each row is filled from the manager: the two frequencies are formatted as uint and the
 * other settings as byte. Clicking a value cell places a temporary TextBox over it. Enter, or
 * leaving the box, copies the text into the cell. On save, the columns are found by their header
 * text and each row is parsed back into its type. Every row whose three values parse is written to
 * the manager, then the limits are saved and the form closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CommClassLib.Device;
using CommClassLib.Device.DevDataTypes;

namespace PelleLin
{


    public class fmLimitsEditor : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        /// <summary>
        /// The sub-item under the most recent click in a value column; Tb_LostFocus copies the
        /// edited text into it.
        /// </summary>
        private ListViewItem.ListViewSubItem SelectedSubitem;
        private System.Windows.Forms.ListView lvSFS;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        /// <summary>
        /// Not created by the designer: lvSFS_MouseDown creates a new box for each edit and assigns
        /// it here.
        /// </summary>
        private System.Windows.Forms.TextBox TmpTextBox;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Shared singleton, so MakeItem reads and SetValFromItem writes the same limits store that
        /// SaveLimits persists.
        /// </summary>
        private SettingsLimitsManager settLimitsMan = SettingsLimitsManager.Instance;

        public fmLimitsEditor()
        {
            InitializeComponent();
        }
        private void Button1_Click(object sender, EventArgs e)
        {
            // Defaults follow the designer column order (name, min, def, max). The loop starts at
            // 1 to skip the name column and updates an index whenever a header text matches.
            int i_min = 1;
            int i_def = 2;
            int i_max = 3;

            for (int i = 1; i < lvSFS.Columns.Count; i++)
            {
                if (lvSFS.Columns[i].Text == "min")
                {
                    i_min = i;
                }
                else if (lvSFS.Columns[i].Text == "def")
                {
                    i_def = i;
                }
                else if (lvSFS.Columns[i].Text == "max")
                {
                    i_max = i;
                }
            }
            // A row whose cells fail to parse is skipped inside SetValFromItem, and its stored
            // limits stay as they were.
            foreach (ListViewItem item in lvSFS.Items)
            {
                SetValFromItem(item, i_min, i_def, i_max);
            }
            // Saved once, after every row has been written to the manager.
            settLimitsMan.SaveLimits();
            lvSFS.Clear();
            Close();
        }
        private void FmLimitsEditor_Shown(object sender, EventArgs e)
        {
            // BeginUpdate/EndUpdate hold off repainting until all six rows are added.
            lvSFS.BeginUpdate();
            lvSFS.Items.Add(MakeItem("Уровень передачи КС в %", Device_t.enum_rxtx_hf_settings_identity.TRANSMISSION_LEVEL));
            lvSFS.Items.Add(MakeItem("Частота ПРД, Fн (Гц)", Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_TX));
            lvSFS.Items.Add(MakeItem("Частота ПРМ, Fн (Гц)", Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_RX));
            lvSFS.Items.Add(MakeItem("Номинальный уровень запаса КС", Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_FAULT));
            lvSFS.Items.Add(MakeItem("Допустимое снижение запаса по КС (предупредительная сигнализация)", Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_WARN));
            lvSFS.Items.Add(MakeItem("Программный аттенюатор (дБ)", Device_t.enum_rxtx_hf_settings_identity.PRG_ATT));
            lvSFS.EndUpdate();
        }
        /// <summary>
        /// Builds one row: the name is the item text, and the min, def and max sub-items are added
        /// in that order at indices 1 to 3. The setting identifier is stored as the Tag of the item
        /// and of each sub-item.
        /// </summary>
        public ListViewItem MakeItem(string _name, object _tag)
        {
            var _item = new ListViewItem();
            _item.Tag = _tag;
            _item.Text = _name;
            var _min = new ListViewItem.ListViewSubItem();
            var _def = new ListViewItem.ListViewSubItem();
            var _max = new ListViewItem.ListViewSubItem();
            _min.Tag = _tag;
            _def.Tag = _tag;
            _max.Tag = _tag;
            // Any other tag leaves all three cells with empty text.
            if (_tag is Device_t.enum_rxtx_hf_settings_identity)
            {

                var _tagged_tag = (Device_t.enum_rxtx_hf_settings_identity)_tag;
                switch (_tagged_tag)
                {
                    case Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_TX:
                    case Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_RX:

                        _min.Text = ((uint)settLimitsMan.GetMin(_tag)).ToString();
                        _def.Text = ((uint)settLimitsMan.GetDef(_tag)).ToString();
                        _max.Text = ((uint)settLimitsMan.GetMax(_tag)).ToString();
                        break;
                    case Device_t.enum_rxtx_hf_settings_identity.TRANSMISSION_LEVEL:
                    case Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_FAULT:
                    case Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_WARN:
                    case Device_t.enum_rxtx_hf_settings_identity.PRG_ATT:


                        _min.Text = ((byte)settLimitsMan.GetMin(_tag)).ToString();
                        _def.Text = ((byte)settLimitsMan.GetDef(_tag)).ToString();
                        _max.Text = ((byte)settLimitsMan.GetMax(_tag)).ToString();
                        break;

                }
            }
            _item.SubItems.Add(_min);
            _item.SubItems.Add(_def);
            _item.SubItems.Add(_max);

            return _item;
        }
        /// <summary>
        /// Writes a row's limits only when all three cells parse as the type of that setting. For
        /// example, "300" in a byte row fails byte.TryParse (range 0 to 255), so none of that row's
        /// three limits are written.
        /// </summary>
        public void SetValFromItem(ListViewItem item, int i_min, int i_def, int i_max)
        {
            object _min = null, _def = null, _max = null;

            if (item.Tag is Device_t.enum_rxtx_hf_settings_identity)
            {

                var _tagged_tag = (Device_t.enum_rxtx_hf_settings_identity)item.Tag;
                switch (_tagged_tag)
                {
                    case Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_TX:
                    case Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_RX:

                        uint _m1, _m2, _m3;
                        if (uint.TryParse(item.SubItems[i_min].Text, out _m1) && uint.TryParse(item.SubItems[i_def].Text, out _m2) && uint.TryParse(item.SubItems[i_max].Text, out _m3))
                        {
                            _min = _m1;
                            _def = _m2;
                            _max = _m3;
                        }

                        break;
                    case Device_t.enum_rxtx_hf_settings_identity.TRANSMISSION_LEVEL:
                    case Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_FAULT:
                    case Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_WARN:
                    case Device_t.enum_rxtx_hf_settings_identity.PRG_ATT:

                        byte _b1, _b2, _b3;
                        if (byte.TryParse(item.SubItems[i_min].Text, out _b1) && byte.TryParse(item.SubItems[i_def].Text, out _b2) && byte.TryParse(item.SubItems[i_max].Text, out _b3))
                        {
                            _min = _b1;
                            _def = _b2;
                            _max = _b3;
                        }
                        break;

                }
            }
            // Each value is still null unless the whole triple parsed, so a partial row never
            // reaches the manager.
            if (_min != null && _def != null && _max != null)
            {

                settLimitsMan.SetMin(item.Tag, _min);
                settLimitsMan.SetDef(item.Tag, _def);
                settLimitsMan.SetMax(item.Tag, _max);
            }
        }


        private void fmLimitsEditor_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Wired to MouseClick in the designer. Finds the clicked column by adding up column widths
        /// from the left. With widths 428, 50, 50, 50, a click at X=460 passes 428 and falls before
        /// 478, giving index 1 and left=428. A click right of the last column leaves index at 0.
        /// </summary>
        private void lvSFS_MouseDown(object sender, MouseEventArgs e)
        {
            int left = 0;
            int index = 0;

            for (int i = 0; i < lvSFS.Columns.Count; i++)
            {
                int right = left + lvSFS.Columns[i].Width;
                if (e.X < right)
                {
                    index = i;
                    break;
                }
                left = right;
            }
            // No row under the pointer means nothing to edit.
            ListViewItem item = lvSFS.GetItemAt(e.X, e.Y);
            if (item == null)
            {
                return;
            }
            var rect = lvSFS.GetItemRect(item.Index);
            SelectedSubitem = item.GetSubItemAt(e.X, e.Y);
            // Column 0 holds the setting name and is not opened for editing here.
            if (index > 0)
            {
                TmpTextBox = new TextBox();
                // Sized to the column width and the row height minus 2, and placed at the column's
                // left edge inside the list view.
                TmpTextBox.Size = new Size(lvSFS.Columns[index].Width, rect.Height - 2);
                TmpTextBox.Location = new Point(left, rect.Y - 1);
                TmpTextBox.Text = SelectedSubitem.Text;
                lvSFS.Controls.Add(TmpTextBox);
                // Handlers are attached to each new box, since a box is created for every click.
                TmpTextBox.Leave += Tb_LostFocus;
                TmpTextBox.KeyPress += TextBoxKeyPress;
                TmpTextBox.Focus();
                // Puts the caret after the existing text.
                TmpTextBox.Select(TmpTextBox.Text.Length, 1);
            }
        }
        /// <summary>
        /// Copies the raw text without checking it; parsing happens only when Button1_Click calls
        /// SetValFromItem.
        /// </summary>
        void Tb_LostFocus(object sender, EventArgs e)
        {
            SelectedSubitem.Text = TmpTextBox.Text;
            TmpTextBox.Dispose();
        }
        private void TextBoxKeyPress(object sender, KeyPressEventArgs e)
        {


            // Enter commits through the same path as losing focus. Escape disposes the box without
            // copying its text in this handler.
            if (e.KeyChar == '\r')
            {
                Tb_LostFocus(sender as TextBox, null);
            }
            else if (e.KeyChar == (Char)Keys.Escape)
            {
                (sender as TextBox).Dispose();
            }
        }

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fmLimitsEditor));
            this.button1 = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.lvSFS = new System.Windows.Forms.ListView();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(563, 302);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 8;
            this.button1.Text = "Записать";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.Button1_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(648, 284);
            this.tabControl1.TabIndex = 17;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.lvSFS);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(640, 258);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "СФС";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // lvSFS
            // 
            this.lvSFS.Alignment = System.Windows.Forms.ListViewAlignment.Default;
            this.lvSFS.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvSFS.AutoArrange = false;
            this.lvSFS.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader7,
            this.columnHeader6,
            this.columnHeader9,
            this.columnHeader8});
            this.lvSFS.FullRowSelect = true;
            this.lvSFS.GridLines = true;
            this.lvSFS.HideSelection = false;
            this.lvSFS.LabelEdit = true;
            this.lvSFS.Location = new System.Drawing.Point(17, 6);
            this.lvSFS.Name = "lvSFS";
            this.lvSFS.Size = new System.Drawing.Size(613, 246);
            this.lvSFS.TabIndex = 20;
            this.lvSFS.UseCompatibleStateImageBehavior = false;
            this.lvSFS.View = System.Windows.Forms.View.Details;
            this.lvSFS.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lvSFS_MouseDown);
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Название поля";
            this.columnHeader7.Width = 428;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "min";
            this.columnHeader6.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader6.Width = 50;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "def";
            this.columnHeader9.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader9.Width = 50;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "max";
            this.columnHeader8.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader8.Width = 50;
            // 
            // fmLimitsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(672, 332);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.button1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "fmLimitsEditor";
            this.Text = "Редактор пределов вводимых значений настроек";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.fmLimitsEditor_FormClosed);
            this.Load += new System.EventHandler(this.fmLimitsEditor_Load);
            this.Shown += new System.EventHandler(this.FmLimitsEditor_Shown);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Releases the form's resources as soon as it closes.
        /// </summary>
        private void fmLimitsEditor_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose();
        }
    }
}

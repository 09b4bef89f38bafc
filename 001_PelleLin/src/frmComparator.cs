/*
 * Compares two configuration files. Each path is picked with a file dialog, and Compare loads both
 * files into two separate Device_t instances. The old result tabs are always cleared first, and
 * new ones are built only when both files loaded, so a failed load leaves the tab control empty.
 * The first tab lists every block address found in either file, with its presence and whether the
 * settings are equal. It is followed by one tab per address that lists only the differing settings
 * fields. Double-clicking a row on the first tab selects that address's tab.
 */
using CommClassLib.Containers;
using CommClassLib.Device;
using CommClassLib.Device.DevDataTypes;
using CommClassLib.Device.DevDataTypes.BlockSettings;
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PelleLin
{
    public partial class frmComparator : Form
    {
        /// <summary>
        /// Created once per form and loaded again into the same instances on each Compare click.
        /// </summary>
        Device_t File1 = new Device_t();
        Device_t File2 = new Device_t();
        public frmComparator()
        {
            InitializeComponent();
        }

        private void btnPath_Click(object sender, EventArgs e)
        {
            // The designer wires only btnPath1 and btnPath2 to this handler; the sender picks
            // which text box gets the path.
            Button btn = (Button)sender;

            System.Windows.Forms.FileDialog open_dialog = new System.Windows.Forms.OpenFileDialog();
            open_dialog.Filter = "kedr2conf (*.kedr2conf)|*.kedr2conf";

            // Cancelling the dialog leaves the text box unchanged.
            if (open_dialog.ShowDialog() == DialogResult.OK)
            {
                string path = open_dialog.FileName;
                TextBox textbox = null;

                if (btn == btnPath1)
                    textbox = tbPath1;
                else if (btn == btnPath2)
                    textbox = tbPath2;

                textbox.Text = path;
            }
        }

        /// <summary>
        /// File2 is loaded only after File1 succeeds; the result is true only when both loads
        /// succeed.
        /// </summary>
        private bool Files_Load()
        {
            bool result = true;

            if (result)
                result = File_Load(tbPath1.Text, File1);
            if (result)
                result = File_Load(tbPath2.Text, File2);

            return result;

        }

        /// <summary>
        /// Any exception from reading the XML or filling the device turns into false, and no
        /// message is shown to the user.
        /// </summary>
        private bool File_Load(string filepath, Device_t device)
        {
            bool result = true;

            try
            {
                DeviceContainer cntner = new DeviceContainer();
                cntner.LoadXml(filepath);
                device.LoadContainer(cntner, DeviceSerializerFlags.All, null);
            }
            catch
            {
                result = false;
            }

            return result;
        }

        private void btnCompare_Click(object sender, EventArgs e)
        {
            // Clearing happens whether or not loading worked, so tabs from an earlier comparison
            // never outlive a failed load.
            bool loaded = Files_Load();
            tcCompare_Clear();
            if (loaded)
                tcCompare_Fill();
        }

        private void tcCompare_Clear()
        {
            // Disposing a page removes it from tcCompare.Controls, so the count drops on each pass
            // and the loop ends. It always takes the last page.
            while (tcCompare.Controls.Count > 0)
            {
                int i = tcCompare.Controls.Count - 1;
                tcCompare.Controls[i].Dispose();
            }
        }
        private void tcCompare_Fill()
        {
            // Order matters: the blocks tab must be at index 0 so that per-address tabs start at
            // index 1. Both methods build the address list the same way, so row i of the first tab
            // matches tab i + 1.
            tcCompare_Fill_Blocks();
            tcCompare_Fill_Settings();
        }

        private void tcCompare_Fill_Blocks()
        {
            TabPage tp1 = new TabPage("Устройства");
            tcCompare.TabPages.Add(tp1);

            DataGridView dgv_cmp_tab = new DataGridView();
            dgv_cmp_tab.ReadOnly = true;
            dgv_cmp_tab.AllowUserToAddRows = false;
            dgv_cmp_tab.AllowUserToDeleteRows = false;
            dgv_cmp_tab.AllowUserToResizeRows = false;
            dgv_cmp_tab.Dock = DockStyle.Fill;
            dgv_cmp_tab.BackgroundColor = SystemColors.Control;
            dgv_cmp_tab.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgv_cmp_tab.Columns.Add("clmName", "Устройство");
            dgv_cmp_tab.Columns.Add("clmFile1", "Файл 1");
            dgv_cmp_tab.Columns.Add("clmFile2", "Файл 2");
            dgv_cmp_tab.Columns.Add("clmDif", "Сравнение");
            // Only the first three columns fill; the comparison column keeps the default sizing
            // mode.
            dgv_cmp_tab.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgv_cmp_tab.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgv_cmp_tab.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgv_cmp_tab.RowHeadersVisible = false;
            dgv_cmp_tab.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Union of addresses: File1's order first, then File2-only addresses appended. For
            // example, File1 {1, 3} and File2 {3, 5} give [1, 3, 5].
            List<byte> addrs = File1.GetActualAddrs();
            File2.GetActualAddrs().ForEach(addr =>
            {
                if (!addrs.Contains(addr)) addrs.Add(addr);
            });
            var settings1 = File1.GetActualSettings();
            var settings2 = File2.GetActualSettings();

            foreach (byte addr in addrs)
            {
                BlockSettingsAbstract block1 = null;
                BlockSettingsAbstract block2 = null;
                settings1.TryGetValue(addr, out block1);
                settings2.TryGetValue(addr, out block2);
                // Equal only when both blocks exist and Equals holds. An address missing from
                // either file is therefore shown pink as "Отличаются".
                bool settingsEqual = block1 != null && block2 != null && block1.Equals(block2);

                dgv_cmp_tab.Rows.Add(1);
                // Rows.Add(1) appends one empty row, and the new last row is then filled cell by
                // cell.
                var row = dgv_cmp_tab.Rows[dgv_cmp_tab.Rows.Count - 1];
                if (!settingsEqual) row.DefaultCellStyle.BackColor = Color.Pink;

                row.Cells[0].Value = DevUtils.AddrToString(addr);
                row.Cells[1].Value = block1 != null ? "Присутствует" : "Отсутствует";
                row.Cells[2].Value = block2 != null ? "Присутствует" : "Отсутствует";
                row.Cells[3].Value = settingsEqual ? "Идентичны" : "Отличаются";
            }

            // Header clicks give RowIndex -1 and are ignored. Row 2 (the third address) selects
            // tab 3, because tab 0 is this summary.
            dgv_cmp_tab.CellDoubleClick += new DataGridViewCellEventHandler((object sender, DataGridViewCellEventArgs e) =>
            {
                int i = e.RowIndex;
                if (i > -1 && i < dgv_cmp_tab.Rows.Count)
                    tcCompare.SelectedIndex = i + 1;
            });


            tp1.Controls.Add(dgv_cmp_tab);
        }
        private void tcCompare_Fill_Settings()
        {
            // Same union and order as in the blocks tab, which keeps tab positions aligned with
            // the summary rows.
            List<byte> addrs = File1.GetActualAddrs();
            File2.GetActualAddrs().ForEach(addr =>
            {
                if (!addrs.Contains(addr)) addrs.Add(addr);
            });
            var settings1 = File1.GetActualSettings();
            var settings2 = File2.GetActualSettings();

            foreach (byte addr in addrs)
            {
                TabPage tp = new TabPage(DevUtils.AddrToString(addr));
                tcCompare.TabPages.Add(tp);

                DataGridView dgv_cmp_tab = new DataGridView();
                dgv_cmp_tab.ReadOnly = true;
                dgv_cmp_tab.AllowUserToAddRows = false;
                dgv_cmp_tab.AllowUserToDeleteRows = false;
                dgv_cmp_tab.AllowUserToResizeRows = false;
                dgv_cmp_tab.Dock = DockStyle.Fill;
                dgv_cmp_tab.BackgroundColor = SystemColors.Control;
                dgv_cmp_tab.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
                dgv_cmp_tab.Columns.Add("clmName", "Поле");
                dgv_cmp_tab.Columns.Add("clmValue1", "Файл 1");
                dgv_cmp_tab.Columns.Add("clmValue2", "Файл 2");
                dgv_cmp_tab.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgv_cmp_tab.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgv_cmp_tab.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgv_cmp_tab.RowHeadersVisible = false;
                dgv_cmp_tab.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

                BlockSettingsAbstract block1 = null;
                BlockSettingsAbstract block2 = null;
                settings1.TryGetValue(addr, out block1);
                settings2.TryGetValue(addr, out block2);

                // Field detail is built only when both files contain the block; otherwise a single
                // "Блок" row shows which side has it.
                if (block1 != null && block2 != null)
                {
                    // версия ПО
                    {
                        dgv_cmp_tab.Rows.Add(1);
                        var row = dgv_cmp_tab.Rows[dgv_cmp_tab.Rows.Count - 1];
                        row.Cells[0].Value = "Версия ПО";
                        row.Cells[1].Value = File1.GetOffFirmwareVerString(addr);
                        row.Cells[2].Value = File2.GetOffFirmwareVerString(addr);
                        // The firmware version row is added but hidden, and it plays no part in
                        // deciding whether the settings are identical.
                        row.Visible = false;
                    }

                    // Field identities from both blocks are merged without duplicates, using
                    // IdentityStruct equality, so a field that only one side has is still
                    // compared.
                    List<IdentityStruct> identities = new List<IdentityStruct>();
                    if (block1 != null)
                    {
                        block1.GetSettingsFields().ForEach(itm =>
                        {
                            IdentityStruct idt = itm.GetIdentity();
                            if (!identities.Contains(idt))
                                identities.Add(idt);
                        });
                    }
                    if (block2 != null)
                    {
                        block2.GetSettingsFields().ForEach(itm =>
                        {
                            IdentityStruct idt = itm.GetIdentity();
                            if (!identities.Contains(idt))
                                identities.Add(idt);
                        });
                    }

                    // Becomes true as soon as any field differs. The
                    // "identical" row appears only when it stays false.
                    bool anyFieldDiffers = false;
                    foreach (IdentityStruct idt in identities)
                    {
                        object value1 = null;
                        object value2 = null;
                        // A field the block cannot return is treated as null, which the value
                        // formatter shows as "(Отсутствует)".
                        if (block1 != null && !block1.GetSettingsField(idt, out value1)) value1 = null;
                        if (block2 != null && !block2.GetSettingsField(idt, out value2)) value2 = null;

                        if (!CommonUtils.Compare(value1, value2))
                            anyFieldDiffers = true;
                        // Fields that compare equal get no row, so each tab lists only
                        // differences.
                        if (!CommonUtils.Compare(value1, value2))
                        {
                            dgv_cmp_tab.Rows.Add(1);
                            var row = dgv_cmp_tab.Rows[dgv_cmp_tab.Rows.Count - 1];
                            // The row caption comes from the description table for this field
                            // identity, not from the identity itself.
                            row.Cells[0].Value = SettingsFieldsDesc.Instance[idt];
                            row.Cells[1].Value = tcCompare_Fill_Settings_GetValueString(value1);
                            row.Cells[2].Value = tcCompare_Fill_Settings_GetValueString(value2);
                        }
                    }

                    // With no differing field, including when neither block has any fields, a
                    // single "Настройки идентичны" row is shown instead of an empty grid.
                    if (!anyFieldDiffers)
                    {
                        dgv_cmp_tab.Rows.Add(1);
                        dgv_cmp_tab.Rows[dgv_cmp_tab.Rows.Count - 1].Cells[0].Value = "Настройки идентичны";
                    }
                }
                else
                {
                    dgv_cmp_tab.Rows.Add(1);
                    var row = dgv_cmp_tab.Rows[dgv_cmp_tab.Rows.Count - 1];
                    row.Cells[0].Value = "Блок";
                    row.Cells[1].Value = block1 != null ? "Существует" : "Не существует";
                    row.Cells[2].Value = block2 != null ? "Существует" : "Не существует";
                }

                // The grid is attached to its page only after all of its rows are filled.
                tp.Controls.Add(dgv_cmp_tab);
            }
        }

        /// <summary>
        /// Formats a setting value for a cell. Null becomes "(Отсутствует)", and any array is
        /// joined with ", " by calling this method on each element, so nested arrays flatten. For
        /// example, new object[] { 1, null } gives "1, (Отсутствует)", and int[] { 1, 2, 3 } gives
        /// "1, 2, 3".
        /// </summary>
        private string tcCompare_Fill_Settings_GetValueString(object v)
        {
            string s = "";

            if (v != null)
            {
                if (v.GetType().IsArray)
                {
                    Array ar = (Array)v;
                    for (int i = 0; i < ar.Length; i++)
                    {
                        object vitm = ar.GetValue(i);
                        if (i > 0) s += ", ";
                        s += tcCompare_Fill_Settings_GetValueString(vitm);
                    }
                }
                else
                {
                    // Values that are not arrays rely on their own ToString, so enums and numbers
                    // appear as their default text.
                    s = v.ToString();
                }
            }
            else s = "(Отсутствует)";

            return s;
        }
    }
}

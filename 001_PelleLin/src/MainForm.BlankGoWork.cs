/*
 * Manages the tab for the commissioning form ("бланк ввода в работу"). It checks the cabinet,
 * worker and company fields, writes them to the device, reads device data back, and lists the
 * master and the network modules with their UIDs and versions. InitTabGoWork connects two
 * Refresh_Blank overloads, one to request-manager info results and one to script-machine
 * completions, and both end in UpdateCbntInfo, which redraws the tab. Saving copies the form
 * fields into Device.cbnt_info and queues a write followed by reads. Loading queues per-address
 * reads on the request launcher instead. UpdateCbntInfo keeps the number and place labels in
 * BlankSettings, keyed by the master UID, so they can refill the form when the device returns
 * empty ones.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using CommClassLib;
using CommClassLib.RequestManager;
using CommClassLib.Scripts;
using CommClassLib.Utils;
using CommClassLib.Device;
using CommClassLib.UserControls;


namespace PelleLin
{
    public partial class MainForm 
    {        
        /// <summary>
        /// Call this once when the tab is set up. Each call adds the handlers again, so a second
        /// call would make every refresh run twice.
        /// </summary>
        private void InitTabGoWork()
        {
            this.tsCanselAction.Visible = true;
            this.view_manager.RefreshViewDelegate += new CommClassLib.ViewManager.ViewManager.OnRefreshView(this.ViewRefresh_TabGoWork);
            this.RequestManager.From2DeviceReqInfoSetDelegate += new RequestManager_t.OnFrom2DeviceReqInfoSet(this.Refresh_Blank);
            // Both Refresh_Blank overloads end in UpdateCbntInfo, so a finished script and a
            // finished info request redraw this tab in the same way.
            this.ScriptMachine.ExecutableScriptFinished += this.Refresh_Blank;
        }

        /// <summary>
        /// The save button simply follows this checkbox, so the device form can only be written
        /// while the box is ticked.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if ((sender as CheckBox).Checked == true)
            {
                this.btn_save_dev_info.Enabled = true;
            }
            else
            {
                this.btn_save_dev_info.Enabled = false;
            }
        }

        /// <summary>
        /// The setup-time label is stamped before validation, so it changes even when the save is
        /// refused because of empty fields.
        /// </summary>
        private void btn_save_dev_info_Click(object sender, EventArgs e)
        {
            lbl_setup_time.Text = DateTime.Now.ToString();
            if (CbntInfoTrimAndCheckForEmptyFields())
            {
                // Each field is cut or padded to a fixed width before it goes into cbnt_info. The
                // place and the personal fields use 16, and the cabinet number uses SPACE_X.
                this.Device.cbnt_info.cbnt_place_lbl = CommonUtils.GetFixedLengthSubstring(tb_cbnt_place.Text, 16);
                this.Device.cbnt_info.cbnt_num_lbl = CommonUtils.GetFixedLengthSubstring(tb_cbnt_num.Text, SPACE_X);
                this.Device.cbnt_info.cbnt_worker_name = CommonUtils.GetFixedLengthSubstring(lbPersonalName.Text, 16);
                this.Device.cbnt_info.cbnt_worker_surname = CommonUtils.GetFixedLengthSubstring(lbPersonalLastname.Text, 16);
                this.Device.cbnt_info.cbnt_worker_patronym = CommonUtils.GetFixedLengthSubstring(lbPersonalPatronym.Text, 16);
                this.Device.cbnt_info.cbnt_company_lbl = CommonUtils.GetFixedLengthSubstring(lbCompanyName.Text, 16);
                this.Device.cbnt_info.time = CommonUtils.GetCurrentTimeInCP56();
                // The optional PDF export runs after cbnt_info has been updated and before any
                // script is queued. The report is therefore generated while the scripts have not
                // yet run.
                if (this.cbSaveBlankInPdf.Checked == true)
                {
                    SaveBlankInPdf();
                }
                this.tsCanselAction.Visible = true;
                // The order matters. The form is written first, and then the spec of the master
                // address, the form at 0x51 and the spec with no argument are read back, so the
                // tab shows what the device actually stored.
                this.ScriptMachine.Queue(CommScripts.WriteBlank(chBxSpecificationBlock.Checked));
                this.ScriptMachine.Queue(CommScripts.ReadSpec(this.Device.MstrDevID.DevAddr));
                this.ScriptMachine.Queue(CommScripts.ReadBlank(0x51));
                this.ScriptMachine.Queue(CommScripts.ReadSpec());
            }
            else
            {
                MessageBox.Show("Поля бланка ввода в работу не должны быть пустыми!");
            }
        }

        /// <summary>
        /// Only the two text boxes are trimmed, and they are trimmed in place, so the user sees the
        /// trimmed text. The four labels are checked as they are, so a label holding only spaces
        /// still counts as filled.
        /// </summary>
        private bool CbntInfoTrimAndCheckForEmptyFields()
        {
            tb_cbnt_place.Text = tb_cbnt_place.Text.Trim();
            tb_cbnt_num.Text = tb_cbnt_num.Text.Trim();
            if (tb_cbnt_place.Text != string.Empty && 
                tb_cbnt_num.Text != string.Empty &&
                lbPersonalName.Text != string.Empty &&
                lbPersonalLastname.Text != string.Empty &&
                lbPersonalPatronym.Text != string.Empty &&
                lbCompanyName.Text != string.Empty
                )
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private void btn_load_dev_info_Click(object sender, EventArgs e)
        {
            this.GetBlankGoWork();
        }

        /// <summary>
        /// Any actions already in the launcher are stopped and cleared, and the launcher is then
        /// refilled. Each address gets a device-info read followed by a network-spec read, and one
        /// device-state read comes last. For example, addresses {a, b} give five actions: info a,
        /// spec a, info b, spec b, state. An empty list gives only the state read.
        /// </summary>
        public void GetBlankGoWork()
        {
            //Проверка на потерянные устройства
            this.Device.LostDevices.UnlostAll();

            List<byte> addr_list = RequestManager.GetAddrListFromNwrkSpec();
            RequestManager.Launcher.Stop();
            RequestManager.Launcher.Clear();
            foreach (byte addr in addr_list)
            {
                RequestManager.Launcher.AddAction(
                    this.RequestManager,
                    t_req_worker_handler_type.DEV_INFO_READ,
                    new object[] { addr, t_request_manager_req_holder_type.MAIN_FORM },
                    null, null);
                RequestManager.Launcher.AddAction(
                    this.RequestManager,
                    t_req_worker_handler_type.CBNT_NTWRK_SPEC_GET,
                    new object[] { addr, t_request_manager_req_holder_type.MAIN_FORM },
                    null, null);
            }
            RequestManager.Launcher.AddAction(
                this.RequestManager,
                t_req_worker_handler_type.DEV_STATE_READ,
                new object[] { t_request_manager_req_holder_type.MAIN_FORM },
                null, null
                );
            RequestManager.Launcher.Start();
        }

        /// <summary>
        /// Erases the device info on all channels, because only_active_channels is false. It then
        /// queues the same spec and form reads as the save path, so the tab shows the erased state.
        /// </summary>
        private void btClearDevInfo_Click(object sender, System.EventArgs e)
        {
            bool only_active_channels = false;
            this.Device.LostDevices.UnlostAll();
            this.ScriptMachine.Queue(CommScripts.EraseDevInfo(only_active_channels));
            this.ScriptMachine.Queue(CommScripts.ReadSpec(this.Device.MstrDevID.DevAddr));
            this.ScriptMachine.Queue(CommScripts.ReadBlank(0x51));
        }

        /// <summary>
        /// Nothing happens if the dialog is cancelled. The extension check uses ToLower, so ".PDF"
        /// is accepted. Any exception from report generation is caught and shown as a single
        /// failure message.
        /// </summary>
        private void SaveBlankInPdf()
        {
            SaveFileDialog SaveFileDialog1 = new SaveFileDialog();
            SaveFileDialog1.Filter = "PDF (*.pdf)|*.pdf";
            SaveFileDialog1.DefaultExt = "pdf";
            if (SaveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    if (System.IO.Path.GetExtension(SaveFileDialog1.FileName).ToLower() == ".pdf")
                    {
                        List<string> lc = new List<string>();
                        // The device type is fixed here and does not depend on the connected
                        // device.
                        report_manager.GenerateBlankGoWork(SaveFileDialog1.FileName, t_dev_type.t_dev_type_cedar2);
                    }
                }
                catch (Exception)
                {
                    System.Windows.Forms.MessageBox.Show("Попытка сохранения файла не удалась.");
                }
            }
        }
        /// <summary>
        /// While the connection is Good, the worker and company labels come from session_info.
        /// Otherwise they come from the stored cbnt_info. The number and place boxes always start
        /// from cbnt_info.
        /// </summary>
        private void UpdateCbntInfo()
        {
            if (this.RequestManager.Connection == t_ConnectionStat.Good)
            {
                this.lbPersonalName.Text = new string(this.Device.session_info.cbnt_worker_name);
                this.lbPersonalLastname.Text = new string(this.Device.session_info.cbnt_worker_surname);
                this.lbPersonalPatronym.Text = new string(this.Device.session_info.cbnt_worker_patronym);
                this.lbCompanyName.Text = new string(this.Device.session_info.cbnt_company_lbl);
            }
            else
            {
                this.lbPersonalName.Text = new string(this.Device.cbnt_info.cbnt_worker_name);
                this.lbPersonalLastname.Text = new string(this.Device.cbnt_info.cbnt_worker_surname);
                this.lbPersonalPatronym.Text = new string(this.Device.cbnt_info.cbnt_worker_patronym);
                this.lbCompanyName.Text = new string(this.Device.cbnt_info.cbnt_company_lbl);
            }

            string num_lbl = CommonUtils.GetStringFromCharArray(this.Device.cbnt_info.cbnt_num_lbl);
            string place_lbl = CommonUtils.GetStringFromCharArray(this.Device.cbnt_info.cbnt_place_lbl);

            // The number box is filled in one of three ways. If the device has a number, it is
            // shown and cached in BlankSettings together with the master UID. If the device has
            // none but the cache belongs to the same master UID and holds a number, the cached
            // number is shown. In every other case the box is cleared and enabled for entry.
            if (num_lbl.Length == 0)
            {
                if (BlankSettings.MstUid == this.Device.MstrDevID.DevUID.ToString())
                {
                    if (BlankSettings.blank.cbnt_num_lbl.Length != 0)
                        this.tb_cbnt_num.Text = CommonUtils.GetStringFromCharArray(BlankSettings.blank.cbnt_num_lbl);
                    else
                    {
                        this.tb_cbnt_num.Enabled = true;
                        this.tb_cbnt_num.Text = "";
                    }
                }
                else
                {
                    this.tb_cbnt_num.Enabled = true;
                    this.tb_cbnt_num.Text = "";
                }
            }
            else
            {
                this.tb_cbnt_num.Text = CommonUtils.GetStringFromCharArray(this.Device.cbnt_info.cbnt_num_lbl);
                BlankSettings.MstUid = this.Device.MstrDevID.DevUID.ToString();
                BlankSettings.blank.cbnt_num_lbl = this.Device.cbnt_info.cbnt_num_lbl;
            }

            // The place box follows the same three-way rule as the number box above, using the
            // place label.
            if (place_lbl.Length == 0)
            {
                if (BlankSettings.MstUid == this.Device.MstrDevID.DevUID.ToString())
                {
                    if (BlankSettings.blank.cbnt_place_lbl.Length != 0)
                        this.tb_cbnt_place.Text = CommonUtils.GetStringFromCharArray(BlankSettings.blank.cbnt_place_lbl);
                    else
                    {
                        this.tb_cbnt_place.Enabled = true;
                        this.tb_cbnt_place.Text = "";
                    }
                }
                else
                {
                    this.tb_cbnt_place.Enabled = true;
                    this.tb_cbnt_place.Text = "";
                }
            }
            else
            {
                this.tb_cbnt_place.Text = CommonUtils.GetStringFromCharArray(this.Device.cbnt_info.cbnt_place_lbl);
                BlankSettings.MstUid = this.Device.MstrDevID.DevUID.ToString();
                BlankSettings.blank.cbnt_place_lbl = this.Device.cbnt_info.cbnt_place_lbl;
            }

            // The worker and company values are always copied from session_info, whatever the
            // connection state. The labels above may show cbnt_info instead.
            BlankSettings.blank.cbnt_company_lbl = this.Device.session_info.cbnt_company_lbl;
            BlankSettings.blank.cbnt_worker_name = this.Device.session_info.cbnt_worker_name;
            BlankSettings.blank.cbnt_worker_patronym = this.Device.session_info.cbnt_worker_patronym;
            BlankSettings.blank.cbnt_worker_surname = this.Device.session_info.cbnt_worker_surname;
            this.lbl_setup_time.Text = DateTime.Now.ToString();

            // Update in devices list.
            //------------------------
            this.lvUIDs.Items.Clear();
            this.RequestManager.GetAddrListFromNwrkSpec();
            // The list is rebuilt from scratch on every refresh. The master row comes first with
            // number 1, but only when its UID string is not null.
            this.Device.GetDeviceUIDs(t_cbnt_ntwrk_dev_type.ALL);
            int num_in_order = 1;
            if (this.Device.MstrDevID.DevUID.Str != null)
            {
                ListViewItem lvi = new ListViewItem();
                lvi.Text = num_in_order.ToString();

                ListViewItem.ListViewSubItem lvsi0 = new ListViewItem.ListViewSubItem();
                lvsi0.Text = this.Device.MstrDevID.DevUID.ToString();
                ListViewItem.ListViewSubItem lvsi = new ListViewItem.ListViewSubItem();
                lvsi.Text = DevUtils.Addr2String(this.Device.MstrDevID.DevAddr);
                ListViewItem.ListViewSubItem lvsi1 = new ListViewItem.ListViewSubItem();
                ListViewItem.ListViewSubItem lvsi2 = new ListViewItem.ListViewSubItem();
                ListViewItem.ListViewSubItem lvsi3 = new ListViewItem.ListViewSubItem();
                // If there is no firmware entry for the address, the three version sub-items stay
                // empty. They are still added, so the columns stay aligned.
                if (this.Device.BlocksFirmwareDict.ContainsKey(this.Device.MstrDevID.DevAddr))
                {
                    lvsi1.Text = this.Device.GetOffFirmwareVerString(this.Device.MstrDevID.DevAddr);
                    lvsi2.Text = this.Device.GetHardwareVerString(this.Device.MstrDevID.DevAddr);
                    lvsi3.Text = this.Device.GetHardwareRendString(this.Device.MstrDevID.DevAddr);
                }
                this.lvUIDs.Items.Add(lvi);
                lvi.SubItems.Add(lvsi0);
                lvi.SubItems.Add(lvsi);
                lvi.SubItems.Add(lvsi1);
                lvi.SubItems.Add(lvsi2);
                lvi.SubItems.Add(lvsi3);
            }

            List<t_cbnt_ntwrk_dev_type> type_list = this.Device.GetDeviceTypesList();
            // Module rows start numbering at 2 even when no master row was added. They follow the
            // order of GetDeviceTypesList and, within each type, the order of the spec units.
            num_in_order = 2;
            foreach (t_cbnt_ntwrk_dev_type type in type_list)
            {
                if (this.Device.CbntNtwrkSpec.ContainsDevType(type))
                {
                    Device_t.t_cbnt_ntwrk_unit_spec[] modules_spec =
                        this.Device.CbntNtwrkSpec.GetSpecUnits(type);
                    if (modules_spec != null)
                    {
                        foreach (Device_t.t_cbnt_ntwrk_unit_spec module in modules_spec)
                        {
                            // Only units whose address field, as extracted by
                            // CBNT_NTWRK_DEV_ADD_GET, is at least 2 and below LB_HEIGHT are
                            // listed. Other units are skipped and do not use up a number.
                            if (Device_t.CBNT_NTWRK_DEV_ADD_GET(module.dev_add) >= 2 &&
                                Device_t.CBNT_NTWRK_DEV_ADD_GET(module.dev_add) < LB_HEIGHT)
                            {
                                string uid = string.Empty;
                                if (module.id != null)
                                {
                                    // The UID text joins each id element's ToString with no
                                    // separator. A null id gives an empty UID cell.
                                    for (int i = 0; i < module.id.Length; i++)
                                    {
                                        uid += module.id[i].ToString();
                                    }
                                }
                                ListViewItem lvi = new ListViewItem();
                                lvi.Text = num_in_order.ToString();
                                num_in_order++;
                                ListViewItem.ListViewSubItem lvsi0 = new ListViewItem.ListViewSubItem();
                                lvsi0.Text = uid;

                                ListViewItem.ListViewSubItem lvsi = new ListViewItem.ListViewSubItem();
                                lvsi.Text = DevUtils.Addr2String(module.dev_add);
                                ListViewItem.ListViewSubItem lvsi1 = new ListViewItem.ListViewSubItem();
                                ListViewItem.ListViewSubItem lvsi2 = new ListViewItem.ListViewSubItem();
                                ListViewItem.ListViewSubItem lvsi3 = new ListViewItem.ListViewSubItem();
                                if (this.Device.BlocksFirmwareDict.ContainsKey(module.dev_add))
                                {
                                    lvsi1.Text = this.Device.GetOffFirmwareVerString(module.dev_add);
                                    lvsi2.Text = this.Device.GetHardwareVerString(module.dev_add);
                                    lvsi3.Text = this.Device.GetHardwareRendString(module.dev_add);
                                }
                                this.lvUIDs.Items.Add(lvi);
                                lvi.SubItems.Add(lvsi0);
                                lvi.SubItems.Add(lvsi);
                                lvi.SubItems.Add(lvsi1);
                                lvi.SubItems.Add(lvsi2);
                                lvi.SubItems.Add(lvsi3);
                            }
                        }
                    }
                }
            }
        }

        private void Refresh_Blank(t_request_manager_req_holder_type holder)
        {
            this.UpdateCbntInfo();
        }

        /// <summary>
        /// This handler reacts only to scripts with Signature 2. It uses Invoke to move the redraw
        /// onto the form's UI thread.
        /// </summary>
        private void Refresh_Blank(object sender, ValueEventArgs<Script> e)
        {
            if (e.Value.Signature == 2)
            {
                this.Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    this.UpdateCbntInfo();
                }));
            }
        }

        private void ViewRefresh_TabGoWork(t_view_man_refresh_view_type _type)
        {
            if (_type != t_view_man_refresh_view_type.view_man_refresh_view_types_none)
            {
            }
        }
    }
}

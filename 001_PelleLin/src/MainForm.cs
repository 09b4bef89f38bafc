/*
 * Drives the calibration (HWRP) tab and the settings tab of the main form from device replies. The
 * Init methods hook request-manager, script-machine and view-manager delegates. When a reply
 * arrives, a handler compares the device's current address list with a cached copy, rebuilds the
 * list of block groups if it changed, then rebuilds or refreshes the per-block SettingsHolder
 * controls of the active group and puts the selected block's holder into a panel. Each tab keeps
 * its own group list, active group and last address list. Warnings and an attention drop-down
 * report blocks whose location, properties or versions are off.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommClassLib.Utils;
using CommClassLib.Device;
using System.Linq;
using CommClassLib.RequestManager;
using CommClassLib.Scripts;
using CommClassLib.ErrorsAndWarnings;
using PelleLin.BlockHwrpShow;
using PelleLin.Controls;
using PelleLin.BlockSettings.BlockSettingsRead;
using CommClassLib.ViewManager;
using System.Drawing;


namespace PelleLin
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        #region HWRP menu
        /// <summary>
        /// Click on one group box of the calibration list. Every group is visited: the clicked one
        /// (matched by reference against sender) is checked and made active, and all others are
        /// unchecked, so exactly one radio stays checked. When the connection is good, a settings
        /// read for the whole device is queued before the switch.
        /// </summary>
        private void dgrbListHWRP_MouseClick(object sender, MouseEventArgs e)
        {
            for(int i = 0; i < lst_block_group_hwrp.Count;i ++)
            {
                if(lst_block_group_hwrp[i] == sender)
                {
                    if (RequestManager.Connection == t_ConnectionStat.Good)
                    {
                        // The launcher is stopped while the read is added and restarted
                        // afterwards, so the new action is in the queue before work resumes.
                        RequestManager.Launcher.Stop();
                        RequestManager.Launcher.AddAction(RequestManager,
                            t_req_worker_handler_type.DEV_SETTINGS_READ,
                            new object[1] { t_request_manager_req_holder_type.MAIN_FORM }
                            );
                        RequestManager.Launcher.Start();
                    }
                    // The values typed into the group being left are taken into the device model
                    // before the selection changes, as the settings tab does.
                    ReadActiveGroupHWRP();

                    lst_block_group_hwrp[i].SetRadioCheck(true);
                    // This must be set before UpdateDevHWRP, because that method takes the holder
                    // it puts into the panel from activeBlockGroup_hwrp, not from its argument.
                    activeBlockGroup_hwrp = lst_block_group_hwrp[i];
                    UpdateDevHWRP(lst_block_group_hwrp[i]);
                }
                else
                {
                    lst_block_group_hwrp[i].SetRadioCheck(false);
                }
            }
        }

        /// <summary>
        /// Makes the group at _num_bsi active and unchecks the rest. The null-conditional turns a
        /// null list into a false comparison, so with no list, or an index at or past the count,
        /// nothing changes. Example: with three groups and _num_bsi 0, group 0 is checked and
        /// shown, and groups 1 and 2 are unchecked.
        /// </summary>
        private void SetActiveHWRPBSI(int _num_bsi)
        {
            if(lst_block_group_hwrp?.Count > _num_bsi)
            {
                lst_block_group_hwrp[_num_bsi].SetRadioCheck(true);
                activeBlockGroup_hwrp = lst_block_group_hwrp[_num_bsi];
                UpdateDevHWRP(lst_block_group_hwrp[_num_bsi]);

                for (int i = 0; i < lst_block_group_hwrp.Count; i++)
                {
                    if (_num_bsi != i)
                    {
                        lst_block_group_hwrp[i].SetRadioCheck(false);
                    }
                }
            }
        }

        /// <summary>
        /// Subscribed in InitBlockHWRP. A full refresh or a network-spec refresh rebuilds the group
        /// list from the device's addresses, which also drops the active group. A firmware refresh
        /// only calls UpdateFirmwareVer on each existing group. All other refresh types are
        /// ignored.
        /// </summary>
        private void BlockIndiRefresh_HWRP(t_view_man_refresh_view_type _type)
        {
            switch(_type)
            {
                case t_view_man_refresh_view_type.view_man_refresh_view_types_all:
                case t_view_man_refresh_view_type.view_man_refresh_view_type_ntwrk_spec:
                    LstBlockHWRPFill(Device);
                    break;
                case t_view_man_refresh_view_type.view_man_refresh_view_types_fw:
                    foreach (var item in lst_block_group_hwrp)
                    {
                        item.UpdateFirmwareVer();
                    }
                    break;
                default:
                    break;
            }
            
        }

        private void btnHWRPSave_Click(object sender, EventArgs e)
        {
            // Show, not ShowDialog, so the main form stays usable while the file form is open;
            // Select gives the new form focus.
            SaveFileForm fl = new SaveFileForm();
            fl.Show();
            fl.Select();
        }

        private void btnHWRPLoad_Click(object sender, EventArgs e)
        {
            LoadFileForm fl;
            fl = new LoadFileForm(1);
            fl.Show();
            fl.Select();
        }

        /// <summary>
        /// Event-handler form of the read below, so the same read can be wired to a control event.
        /// </summary>
        private void ReadActiveGroupHWRP(object sender, EventArgs e)
        {
            ReadActiveGroupHWRP();
        }

        /// <summary>
        /// Copies the values typed into the active group's holders back into the device model,
        /// using the reader that matches the group: RXTX with the HF subtype goes to the HF reader,
        /// any other RXTX subtype to the digital reader, and COMMON goes to the LPA reader only for
        /// the LPA subtype. Other types, a null active group or a group with no holders read
        /// nothing.
        /// </summary>
        private void ReadActiveGroupHWRP()
        {
            var bg = activeBlockGroup_hwrp;
            if (bg != null)
            {
                for (int i = 0; i < bg.lst_settingsHolder.Count; i++)
                {
                    switch (activeBlockGroup_hwrp?.BlockType)
                    {
                        case t_cbnt_ntwrk_dev_type.RXTX:
                            if (bg.BlockSubtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL)
                            {
                                BlockSettingsRead_HfHWRP.ReadAllHfHWRPValues(activeBlockGroup_hwrp, Device);
                            }
                            else
                            {
                                BlockSettingsRead_DgtlHWRP.ReadAllDgtlRxHWRPValues(activeBlockGroup_hwrp, Device);
                            }
                            break;
                        case t_cbnt_ntwrk_dev_type.COMMON:
                            if (bg.BlockSubtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA)
                            {
                                BlockSettingsRead_LpaHWRP.ReadAllLpaHWRPValues(activeBlockGroup_hwrp, Device);
                            }
                            break;
                    }
                }
            }
        }

        #region HWRP
        // The addresses the calibration block list was last checked against; the settings tab
        // keeps its own in old_spec_sett_tab.
        private List<byte> old_hwrp_addrs;

        /// <summary>
        /// Should run once: each += adds another subscription, so a second call would make every
        /// handler run twice per event. The two version handlers are also added in InitTabSettings;
        /// with both tabs set up, each version reply rebuilds the attention list twice. The rebuild
        /// clears the list first, so the result is the same.
        /// </summary>
        private void InitTabHWRP()
        {
            RequestManager.From2DeviceReqSettingsSetDelegate += RM_HWRPRead;
            RequestManager.From2DeviceReqFirmwareVerReadDelegate += RM_FirmwareVerCheck;
            RequestManager.From2DeviceReqHardwareVerReadDelegate += RM_HardwareVerCheck;
            RequestManager.From2DeviceReqSettingsReadAfterSetDelegate += RM_HWRPReadAfterSet;
            view_manager.RefreshViewDelegate += ViewHWRPRefresh;
            
            
        }

        /// <summary>
        /// After settings are loaded from disk, the active calibration group is redrawn so its
        /// holders show the loaded values. With no active group nothing happens.
        /// </summary>
        void ViewHWRPRefresh(t_view_man_refresh_view_type _type)
        {
            switch (_type)
            {
                case t_view_man_refresh_view_type.view_man_refresh_view_type_settings_load_from_hdd:
                    if (activeBlockGroup_hwrp != null)
                    {
                        UpdateHWRP(activeBlockGroup_hwrp);
                    }
                    break;
            }
        }
        /// <summary>
        /// Refreshes the holders of bg, then replaces the panel content with the holder of the
        /// selected block. The holder is taken from the active group, so bg is expected to be that
        /// group; every caller sets it first.
        /// </summary>
        private void UpdateDevHWRP(BlocksGroup bg)
        {
            UpdateHWRP(bg);
            HWRP_pan.Controls.Clear();
            HWRP_pan.Controls.Add(activeBlockGroup_hwrp.lst_settingsHolder[activeBlockGroup_hwrp.GetNumSelectedBsi()]);
        }

        /// <summary>
        /// Called after a settings reply. The group list is rebuilt only when the device's
        /// addresses differ from those cached last time. Equal counts are compared position by
        /// position, so the same addresses in a new order also trigger a rebuild. Example: cached
        /// [0x11, 0x21], now [0x11, 0x22] gives a mismatch at index 1 and a rebuild. On the first
        /// call the cache is null and the counts differ, so the list is always built.
        /// </summary>
        private void UpdateDevHWRP()
        {
            bool need_to_refill = false;
            var addrs = Device.GetActualAddrs();
            if (old_hwrp_addrs?.Count == addrs?.Count)
            {
                for (int i = 0; i < addrs.Count; i++)
                {
                    if (addrs[i] != old_hwrp_addrs[i])
                    {
                        need_to_refill = true;
                        break;
                    }

                }
            }
            else
            {
                need_to_refill = true;
            }

            if (need_to_refill)
            {
                LstBlockHWRPFill(Device);
            }

            // A rebuild sets the active group to null, so after it the first group is selected and
            // shown. Without a rebuild, the current group is only refreshed.
            if (activeBlockGroup_hwrp != null)
            {
                UpdateHWRP(activeBlockGroup_hwrp);
            }
            else if (lst_block_group_hwrp.Count > 0)
            {
                lst_block_group_hwrp[0].SetRadioCheck(true);
                activeBlockGroup_hwrp = lst_block_group_hwrp[0];
                UpdateDevHWRP(lst_block_group_hwrp[0]);
            }

            // The cache is updated last, so the next call compares against the addresses this call
            // displayed.
            old_hwrp_addrs = Device.GetActualAddrs();
        }
        
        /// <summary>
        /// Settings-reply handler for the calibration tab: it syncs the groups and holders, then
        /// enables both calibration buttons, which stay usable from then on.
        /// </summary>
        private void RM_HWRPRead(t_request_manager_req_holder_type holder)
        {
            UpdateDevHWRP();

            btReadHWRP.Enabled = true;
            btWriteHWRP.Enabled = true;

            if(activeBlockGroup_hwrp == null)
            {
                SetActiveHWRPBSI(0);
            }
        }

        /// <summary>
        /// Only an MM active group is redrawn after a write-and-read; other groups keep their
        /// holders as they are.
        /// </summary>
        private void RM_HWRPReadAfterSet(t_request_manager_req_holder_type holder)
        {
            if(activeBlockGroup_hwrp?.BlockType == t_cbnt_ntwrk_dev_type.MM)
            {
                UpdateHWRP(activeBlockGroup_hwrp);
            }
        }

        /// <summary>
        /// For each block address of the group, either rebuilds its holder or updates the holder in
        /// place. A rebuild happens when the holder reports at most one control or the group flags
        /// the block with IsNeedRefresh. An in-place update happens only when the device's actual
        /// settings hold that address. The selected index read into num_bsi is not used further
        /// here.
        /// </summary>
        private void UpdateHWRP(BlocksGroup bg)
        {
            List<byte> lst_bsi = bg.GetAddrLst();
            Dictionary<byte, BlockSettingsAbstract> settingsDict = Device.GetActualSettings();
            int num_bsi = bg.GetNumSelectedBsi();

            for (int i = 0; i < lst_bsi.Count; i++)
            {
                if(bg.lst_settingsHolder[i].GetCntrlsNum() <=1 || bg.IsNeedRefresh(i))
                {
                    // The old holder is disposed before its slot is replaced, so its controls are
                    // released rather than left behind.
                    bg.lst_settingsHolder[i]?.Dispose();
                    bg.lst_settingsHolder[i] = new SettingsHolder(bg, i, HWRP_pan.Size,lst_bsi[i]);
                    bg.lst_settingsHolder[i].Dock = DockStyle.Fill;

                    EventHandler event_to_write = null;

                    // MM groups get a fresh, empty holder here and are not filled.
                    if (bg.BlockType != t_cbnt_ntwrk_dev_type.MM)
                    {
                        BlockSettingsAbstract bsa = null;
                        // The source of calibration data depends on the block's generalized
                        // settings version. Version 0 looks in the actual settings, version 1 in
                        // BlockHWRParametersDict. Any other version, or a block with no version
                        // entry, leaves bsa null. bsa only decides whether there is data; the fill
                        // methods are given Device, not bsa.
                        if (Device.DictBlockStructureVersion.ContainsKey(lst_bsi[i]))
                        {
                            var sctruct_version = Device.DictBlockStructureVersion[lst_bsi[i]];
                            if (sctruct_version.GetGeneralizedSettingsVer() == 0)
                            {
                                if (settingsDict.ContainsKey(lst_bsi[i]))
                                {
                                    bsa = settingsDict[lst_bsi[i]];

                                }
                            }
                            else if (sctruct_version.GetGeneralizedSettingsVer() == 1)
                            {
                                if (Device.BlockHWRParametersDict.ContainsKey(lst_bsi[i]))
                                {
                                    bsa = Device.BlockHWRParametersDict[lst_bsi[i]];

                                }
                            }
                        }

                        if (bsa != null)
                        {

                            bg.lst_settingsHolder[i].LostFocusHandler = event_to_write;



                            Label lb_block = new Label();                                       // добавление строки с серийным номером блока
                            lb_block.Text = "Блок";
                            Label lb_block_i = new Label();
                            lb_block_i.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                            // The block's address is turned into its display text by
                            // DevUtils.Addr2String and shown in a bordered, right-aligned white
                            // box next to the caption.
                            lb_block_i.Text = DevUtils.Addr2String(lst_bsi[i]);
                            lb_block_i.BackColor = System.Drawing.Color.White;
                            lb_block_i.BorderStyle = BorderStyle.FixedSingle;

                            bg.lst_settingsHolder[i].LineAdd(lb_block, lb_block_i);

                            // After the address row, rows specific to the block kind are added.
                            // RXTX digital and RXTX HF blocks and COMMON LPA blocks have fillers;
                            // other type and subtype combinations keep only the address row.
                            switch (bg.BlockType)
                            {
                                case t_cbnt_ntwrk_dev_type.RXTX:
                                    if (bg.BlockSubtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL)
                                    {
                                        BlockHWRPShow_RxDGTL.FillRxDgtlHWRP(bg.lst_settingsHolder[i], lst_bsi[i], Device);
                                    }
                                    else if (bg.BlockSubtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL)
                                    {
                                        BlockHWRPShow_RxHF.FillRxHfHWRP(bg.lst_settingsHolder[i], lst_bsi[i], Device);
                                    }
                                    break;
                                case t_cbnt_ntwrk_dev_type.COMMON:
                                    if (bg.BlockSubtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA)
                                    {
                                        // The LPA filler also receives ButtonCalibLPA_Click, the
                                        // form's handler for the LPA calibration button it builds.
                                        BlockHWRPShow_LPA.FillRxLPAHWRP(bg.lst_settingsHolder[i], lst_bsi[i], Device, ButtonCalibLPA_Click);
                                    }
                                    break;
                                default:
                                    break;
                            }
                            bg.lst_settingsHolder[i].UpdateSettings();
                            // Clearing the flag lets later calls take the in-place update branch,
                            // as long as the holder now reports more than one control.
                            bg.NeedRefresh(i, false);

                        }
                        else
                        {
                            // No calibration data for this block: a single message row is shown,
                            // meaning that calibrations for the block were not received. The flag
                            // stays set, so the next call tries to rebuild the holder again.
                            var lb = new Label();
                            lb.Text = "Калибровки для данного блока не получены!";
                            bg.lst_settingsHolder[i].LineAdd(lb, new Label());
                            bg.lst_settingsHolder[i].UpdateSettings();
                            bg.NeedRefresh(i, true);
                        }
                    }

                }
                else if (settingsDict.ContainsKey(lst_bsi[i]))
                {
                    var set = settingsDict[lst_bsi[i]];
                    switch (bg.BlockType)
                    {
                        case t_cbnt_ntwrk_dev_type.RXTX:
                            if (bg.BlockSubtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL)
                            {
                                BlockHWRPShow_RxDGTL.UpdateRxDgtlHWRP(bg.lst_settingsHolder[i], lst_bsi[i], Device);
                            }
                            else if (bg.BlockSubtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL)
                            {
                                BlockHWRPShow_RxHF.UpdateLPAHWRP(bg.lst_settingsHolder[i], lst_bsi[i], Device);
                            }
                            break;
                        case t_cbnt_ntwrk_dev_type.COMMON:
                            if (bg.BlockSubtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA)
                            {
                                BlockHWRPShow_LPA.UpdateLpaHWRP(bg.lst_settingsHolder[i], lst_bsi[i], Device);
                            }
                            break;
                    }

                }
            }
        }

        /// <summary>
        /// Raised by a group when its selected block changes; the panel is switched to the holder
        /// of the active group's newly selected block. sender is not used.
        /// </summary>
        private void BSI_HWRP_ChangeSelect(object sender)
        {
            HWRP_pan.Controls.Clear();
            HWRP_pan.Controls.Add(activeBlockGroup_hwrp.lst_settingsHolder[activeBlockGroup_hwrp.GetNumSelectedBsi()]);
        }

        /// <summary>
        /// Hooks the calibration group list to view refreshes; see BlockIndiRefresh_HWRP.
        /// </summary>
        private void InitBlockHWRP()
        {
            view_manager.RefreshViewDelegate += BlockIndiRefresh_HWRP;
        }

        /// <summary>
        /// Список групп блоков вкладки калибровок: по одной группе на тип и подтип блока.
        /// </summary>
        private void LstBlockHWRPFill(Device_t _dev)
        {
            // The list is emptied and the active group dropped, so callers must select a group
            // again (UpdateDevHWRP picks the first).
            lst_block_group_hwrp.Clear();
            activeBlockGroup_hwrp = null;
            // Addresses are grouped by type and subtype. Example: two RXTX digital blocks and one
            // COMMON LPA block give two groups, the first holding two addresses and the second
            // one.
            foreach (byte addr in _dev.GetActualAddrs())
            {
                t_cbnt_ntwrk_dev_subtype _subtype = Device_t.GetDeviceSubTypeFromDevAdd(addr);
                t_cbnt_ntwrk_dev_type _type = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
                BlocksGroup bg = lst_block_group_hwrp.Find(p => p.BlockType == _type && p.BlockSubtype == _subtype);
                if (bg == null)
                {
                    bg = new BlocksGroup(_dev, _type, _subtype, panHWRPList.Width - DRGB_RIGHT_MARGIN);
                    lst_block_group_hwrp.Add(bg);
                }
                bg.Add_BSI(addr, 0);
            }

            panHWRPList.Controls.Clear();
            // The groups are stacked top-down in list order, each DRGB_HSPACE + DRGB_HEIGHT below
            // the previous one, starting at DRGB_START_Y. The groups are new after the list was
            // emptied, so each gets its two handlers exactly once.
            int y = DRGB_START_Y;
            foreach (BlocksGroup bg in lst_block_group_hwrp)
            {
                bg.SetDogrbLocation(new Point(DRGB_START_X, y));
                y += DRGB_HSPACE + DRGB_HEIGHT;
                panHWRPList.Controls.Add(bg);
                bg.OnMouseClickDelegate += dgrbListHWRP_MouseClick;
                bg.OnChangeBSISelectDelegate += BSI_HWRP_ChangeSelect;
            }
        }

        /// <summary>
        /// The range is inclusive: states 4, 5 and 6 enable writing; 3 or 7 disable it. Only the
        /// write button is affected; the read button is left as it is.
        /// </summary>
        private void MainForm_HWRPControlsShowHide(int _state)
        {
            // Запись калибровок - с уровня доступа "чтение и запись" (состояние 4)
            btWriteHWRP.Enabled = _state >= 4 && _state <= 6;
        }
        #endregion

        #region SETTINGS
        /// <summary>
        /// Положение МИР/МУ в шкафу должно совпадать с номером блока по его адресу; расхождение
        /// исправляется в настройках и показывается предупреждением.
        /// </summary>
        private void MmErmLocationCheckAndFix()
        {
            // Only ERM and MM blocks with non-null settings are checked. If LOCATION cannot be
            // read as a byte, the block is skipped unchanged. Example: an address giving block
            // number 2 with a stored location of 5 gets location 2, and its address is listed in
            // the warning. With nothing fixed, the warning is removed, so it always reflects the
            // latest check.
            List<byte> lst_fixed = new List<byte>();
            DeviceSettingsDict actual_settings = Device.GetActualSettings();
            foreach (var item in actual_settings)
            {
                byte addr = item.Key;
                t_cbnt_ntwrk_dev_type _type = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
                if ((_type != t_cbnt_ntwrk_dev_type.ERM && _type != t_cbnt_ntwrk_dev_type.MM) || item.Value == null)
                {
                    continue;
                }
                byte location;
                byte block_num = Device_t.GetBlockNum_b(addr);
                if (item.Value.TryGetSettingsByte(out location, Device_t.CommonPartSettingsEnum.LOCATION, -1, -1) && location != block_num)
                {
                    item.Value.SetSettingsValueFromObject(block_num, Device_t.CommonPartSettingsEnum.LOCATION, -1, -1);
                    lst_fixed.Add(addr);
                }
            }
            if (lst_fixed.Count > 0)
            {
                warningsIndicate.TroubleOccured((int)WarningsIndicate.WarningsCodes.MmErmWrongLocation, lst_fixed);
            }
            else
            {
                warningsIndicate.RemoveTrouble((int)WarningsIndicate.WarningsCodes.MmErmWrongLocation);
            }
        }
        /// <summary>
        /// RM_SettingsRead is hooked twice: to the request manager's settings reply and, through
        /// its script overload, to ScriptMachine.ScriptFinished. The error check runs after both
        /// settings and properties replies. The two warning codes get their click handlers here.
        /// </summary>
        private void InitTabSettings()
        {
            RequestManager.From2DeviceReqSettingsSetDelegate += RM_SettingsRead;
            ScriptMachine.ScriptFinished += RM_SettingsRead;
            RequestManager.From2DeviceReqSettingsSetDelegate += RM_SettingsErrorCheck;
            RequestManager.From2DeviceReqPropertiesSetDelegate += RM_SettingsErrorCheck;
            RequestManager.From2DeviceReqFirmwareVerReadDelegate += RM_FirmwareVerCheck;
            RequestManager.From2DeviceReqHardwareVerReadDelegate += RM_HardwareVerCheck;
            RequestManager.From2deviceReqStructVersionsDelegate += RM_StructVersions;
            view_manager.RefreshViewDelegate += RM_ViewRefresh;
            RequestManager.From2DeviceReqSettingsReadAfterSetDelegate += RM_SettingsReadAfterSet;
            view_manager.RefreshViewDelegate += ViewSettingsRefresh;

            warningsIndicate.DelegateSet((int)WarningsIndicate.WarningsCodes.MmErmWrongLocation, onWarningMarkerMmErmLocationWrongClick);
            warningsIndicate.DelegateSet((int)WarningsIndicate.WarningsCodes.PropertiesIsNotRead, onWarningMarkerPropertiesIsNotReadClick);
        }

        /// <summary>
        /// After settings are loaded from disk, the active settings group is redrawn and a message
        /// box reports that the settings were loaded. With no active group, neither happens.
        /// </summary>
        void ViewSettingsRefresh(t_view_man_refresh_view_type _type)
        {
            switch (_type)
            {
                case t_view_man_refresh_view_type.view_man_refresh_view_type_settings_load_from_hdd:
                    if (activeBlockGroup_settings != null)
                    {
                        UpdateSettings(activeBlockGroup_settings);
                        MessageBox.Show("Настройки загружены.");
                    }
                    break;
            }
        }

        // handler - выбор блока вкладки Настройки
        private void tcSettings_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Two steps in order. First, values on the page being left are committed: the simple
            // and advanced pages through BlockSettingsDict.UpdateData, the old page through
            // ReadActiveGroupSettings. Then the page entered is filled. tcSettings_PrevPage is
            // moved to the new page before either step, so it always names the page last shown.
            int tab_index = tcSettings.SelectedIndex;
            TabPage newTab = tcSettings.TabPages[tab_index];
            TabPage prevTab = tcSettings_PrevPage;
            tcSettings_PrevPage = newTab;
            if (prevTab == tpSettingsSimple)
            {
                Device.BlockSettingsDict.UpdateData();
            }
            else if (prevTab == tpSettingsOld)
            {
                ReadActiveGroupSettings();
            }
            else if (prevTab == tpSettingsAdv)
            {
                Device.BlockSettingsDict.UpdateData();
            }
            if (newTab == tpSettingsSimple)
            {
                 pnlSettingsSimple.Read();
            }
            else if (newTab == tpSettingsOld)
            {
                // Entering the old page flags every block of the active group for a rebuild, so
                // its holders pick up changes made on the other pages.
                if(activeBlockGroup_settings is object)
                {
                    for (int i = 0; i < activeBlockGroup_settings.GetAddrLst().Count; i++)
                    {
                        activeBlockGroup_settings.NeedRefresh(i, true);
                    }
                    UpdateDevSettings(activeBlockGroup_settings);
                }
            }
            else if (newTab == tpSettingsAdv)
            {
                ctlSettingsAdv.Refill();
            }
        }

        /// <summary>
        /// The panel is emptied at once, but its former controls are disposed only on the first
        /// tick of a 500 ms timer. CopyTo is needed because Clear empties the collection, and the
        /// array travels to the tick in the timer's Tag.
        /// </summary>
        void pnlSettings_Clear()
        {
            Control[] oldParameters = new Control[pnlSettings.Controls.Count];
            pnlSettings.Controls.CopyTo(oldParameters, 0);
            pnlSettings.Controls.Clear();
            var tmr = new System.Windows.Forms.Timer { Interval = 500 };
            tmr.Tick += pnlSettings_ClearTick;
            tmr.Tag = oldParameters;
            tmr.Start();
        }

        /// <summary>
        /// Disposes the controls saved by pnlSettings_Clear, then the timer itself, so the tick
        /// handler runs only once.
        /// </summary>
        private void pnlSettings_ClearTick(object sender, EventArgs e)
        {
            var tmr = (System.Windows.Forms.Timer)sender;
            foreach (var ctl in (Control[])tmr.Tag)
            {
                ctl.Dispose();
            }
            tmr.Dispose();
        }

        /// <summary>
        /// Settings-tab counterpart of UpdateDevHWRP(bg): refreshes the holders, clears the panel,
        /// then adds the selected block's holder of the active group.
        /// </summary>
        public void UpdateDevSettings(BlocksGroup bg)
        {
            UpdateSettings(bg);

            
            pnlSettings_Clear();
            var stng = activeBlockGroup_settings.lst_settingsHolder[activeBlockGroup_settings.GetNumSelectedBsi()];
            pnlSettings.Controls.Add(stng);

        }

        public void UpdateDevSettings()
        {
            // Rebuilds the group list with FillBgList when the address list changed, then
            // refreshes the active group or, if there is none, selects and shows the first one.
            bool need_to_refill = false;
            var addrs = Device.GetActualAddrs();
            // Same comparison as for the calibration tab, which keeps its own addresses in
            // old_hwrp_addrs.
            if (old_spec_sett_tab?.Count == addrs?.Count)
            {
                for (int i = 0; i < addrs.Count; i++)
                {
                    if (addrs[i] != old_spec_sett_tab[i])
                    {
                        need_to_refill = true;
                        break;
                    }

                }
            }
            else
            {
                need_to_refill = true;
            }

            if (need_to_refill)
            {
                FillBgList(Device);
            }

            


            if (activeBlockGroup_settings != null)
            {
                
                UpdateSettings(activeBlockGroup_settings);

            }
            else if (lst_block_group_settings.Count > 0)
            {
                lst_block_group_settings[0].SetRadioCheck(true);
                activeBlockGroup_settings = lst_block_group_settings[0];
                UpdateDevSettings(lst_block_group_settings[0]);
            }

            // Cached last, so the next reply is compared with the addresses shown now.
            old_spec_sett_tab = Device.GetActualAddrs();
        }


        //обработчик чтения настроек
        private void RM_SettingsRead(t_request_manager_req_holder_type holder)
        {
            // The location fix runs before any redraw, so corrected MM and ERM locations are what
            // the holders show.
            MmErmLocationCheckAndFix();

            btReadSettings.Enabled = true;
            btWriteSettings.Enabled = true;


            // SetActiveSettingsBSI(0) is tried first. If there is an active group afterwards, all
            // its blocks are flagged so their holders are rebuilt from the new data. Otherwise the
            // typed values are read back and the full update runs, which may rebuild the list and
            // pick the first group.
            if (activeBlockGroup_settings == null)
            {
                SetActiveSettingsBSI(0);
            }


            if (activeBlockGroup_settings != null)
            {
                var addrs = activeBlockGroup_settings.GetAddrLst();
                for (int i = 0; i < addrs.Count; i++)
                {
                    activeBlockGroup_settings.NeedRefresh(i, true);
                }
                UpdateDevSettings(activeBlockGroup_settings);
                UpdateSettings(activeBlockGroup_settings);
            }
            else
            {
                ReadActiveGroupSettings();
                UpdateDevSettings();
            }
        }
        /// <summary>
        /// Script-finished overload: only a script with signature 0x000000f triggers the
        /// settings-reply handling, and other signatures are ignored. Invoke runs it on the form's
        /// thread and waits for it to finish.
        /// </summary>
        void RM_SettingsRead(object sender, ValueEventArgs<Script> e)
        {
            switch (e.Value.Signature)
            {
                case 0x000000f:
                    this.Invoke(new MethodInvoker(() => {
                        RM_SettingsRead(t_request_manager_req_holder_type.MAIN_FORM);
                    }));
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the attention drop-down for the COMMON addresses of the network specification,
        /// in three passes: firmware version not read, structure versions missing or unparsed, and
        /// board version not read. A block can appear once per pass. Each message is built from the
        /// block's type description and its block number. The button is visible only while at least
        /// one item exists.
        /// </summary>
        private void DropDownAttentionFill()
        {
            var lst_lpa_addr = RequestManager.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.COMMON);
            tSDDBAttention.DropDownItems.Clear();

            foreach (byte addr in lst_lpa_addr)
            {
                if (!Device.IsFirmwareWasRead(addr))
                {
                    var mess = "Версия блока "
                        + CommClassLib.Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                            (t_cbnt_ntwrk_dev_type)(int)CommClassLib.Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr),
                            CommClassLib.Device.Device_t.GetDeviceSubTypeFromDevAdd(addr))
                        + " №"
                        + CommClassLib.Device.Device_t.GetBlockNum(addr)
                        + " не получена.";

                    tSDDBAttention.DropDownItems.Add(mess, null, onAttentionMarkerClick);
                }
            }
            foreach (byte addr in lst_lpa_addr)
            {
                // The null test must come first; the || short-circuit keeps ContainsKey and the
                // indexer from running on a null dictionary.
                if ((Device.DictBlockStructureVersion == null )
                    || ( !Device.DictBlockStructureVersion.ContainsKey(addr))
                    || (!Device.DictBlockStructureVersion[addr].IsParsed))
                {
                    var mess = "Версии структур "
                        + CommClassLib.Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                            (t_cbnt_ntwrk_dev_type)(int)CommClassLib.Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr),
                            CommClassLib.Device.Device_t.GetDeviceSubTypeFromDevAdd(addr)
                            )
                        + " №"
                        + CommClassLib.Device.Device_t.GetBlockNum(addr)
                        + " не получена.";

                    tSDDBAttention.DropDownItems.Add(mess, null, onAttentionMarkerClick);
                }
            }
            foreach (byte addr in lst_lpa_addr)
            {
                if (!Device.IsHardwareWasRead(addr))
                {
                    var mess = "Версия платы "
                        + CommClassLib.Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                            (t_cbnt_ntwrk_dev_type)(int)CommClassLib.Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr),
                            CommClassLib.Device.Device_t.GetDeviceSubTypeFromDevAdd(addr))
                        + " №"
                        + CommClassLib.Device.Device_t.GetBlockNum(addr)
                        + " не получена.";

                    tSDDBAttention.DropDownItems.Add(mess, null, onAttentionMarkerClick);
                }
            }


            tSDDBAttention.Visible = tSDDBAttention.DropDownItems.Count > 0;
        }


        // обработчик чтения версий прошивок
        private void RM_FirmwareVerCheck(t_request_manager_req_holder_type holder)
        {
            DropDownAttentionFill();
        }

        private void RM_StructVersions()
        {
            // Firmware, board and structure-version replies all lead to the same full rebuild of
            // the attention list.
            DropDownAttentionFill();
        }

        // обработчик чтения версий плат
        private void RM_HardwareVerCheck(t_request_manager_req_holder_type holder)
        {
            DropDownAttentionFill();
        }

        // обработчик появления нового блока
        private void RM_ViewRefresh(t_view_man_refresh_view_type _type)
        {
            // Only a network-spec refresh rebuilds the list, because it can change which COMMON
            // blocks exist.
            switch (_type)
            {
                case t_view_man_refresh_view_type.view_man_refresh_view_type_ntwrk_spec:
                    DropDownAttentionFill();
                    break;

            }
        }

        /// <summary>
        /// Lists every COMMON and RXTX address from the network specification with no entry in
        /// PropertiesDict. If any are missing, the properties warning is raised with that list;
        /// otherwise it is removed.
        /// </summary>
        private void RM_SettingsErrorCheck(t_request_manager_req_holder_type holder)
        {
            List<byte> lst_addr_war_props_not_read = new List<byte>();
            var lst_components_addr = RequestManager.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.COMMON);
            lst_components_addr.AddRange(RequestManager.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.RXTX));

            foreach (byte addr in lst_components_addr)
            {
                if (!Device.PropertiesDict.ContainsKey(addr))
                {
                    lst_addr_war_props_not_read.Add(addr);
                }
            }
            if (lst_addr_war_props_not_read.Count > 0)
            {
                warningsIndicate.TroubleOccured((int)WarningsIndicate.WarningsCodes.PropertiesIsNotRead, lst_addr_war_props_not_read);
            }
            else
            {
                warningsIndicate.RemoveTrouble((int)WarningsIndicate.WarningsCodes.PropertiesIsNotRead);
            }
        }

        #region Error/Warning MarkerClick
        void onWarningMarkerMmErmLocationWrongClick(object sender, EventArgs e)
        {
            // Значения уже исправлены - предупреждение только снимается
            warningsIndicate.RemoveTrouble((int)WarningsIndicate.WarningsCodes.MmErmWrongLocation);
        }

        void onWarningMarkerPropertiesIsNotReadClick(object sender, EventArgs e)
        {
            // A properties read is queued as a script only while connected and only when
            // ShowBreakDialog returns true.
            if (RequestManager.Connection == t_ConnectionStat.Good && ScriptMachine.ShowBreakDialog())
            {
                ScriptMachine.Queue(CommScripts.ReadProperties());
            }
        }

        /// <summary>
        /// On Yes, the stored firmware and board versions are cleared. Then three rounds of
        /// firmware, board and structure-version reads are queued, nine actions in all, with the
        /// launcher stopped while they are added.
        /// </summary>
        void onAttentionMarkerClick(object sender, EventArgs e)
        {
            if(MessageBox.Show
                ("Возможно, никакой проблемы и нет, а просто установлена ранняя версия блока. " 
                    + "Запросить версию блока повторно?", "Вычитать версию блока повторно?", MessageBoxButtons.YesNo,MessageBoxIcon.Question)
                == DialogResult.Yes)
            {
                Device.ClearFirmwareDict();
                Device.ClearHardwareDict();
                RequestManager.Launcher.Stop();
                for (int i = 0; i < 3; i++)
                {
                    RequestManager.Launcher.AddAction(RequestManager,
                        t_req_worker_handler_type.ALL_DEV_FIRMWARE_VER_READ,
                        new object[1] { t_request_manager_req_holder_type.MAIN_FORM }
                        );
                    RequestManager.Launcher.AddAction(RequestManager,
                        t_req_worker_handler_type.ALL_DEV_HARDWARE_VER_READ,
                        new object[1] { t_request_manager_req_holder_type.MAIN_FORM }
                        );
                    RequestManager.Launcher.AddAction(RequestManager,
                        t_req_worker_handler_type.VERSION_STRUCT_GET_FOR_ALL,
                        new object[0]
                        );
                }
                RequestManager.Launcher.Start();
            }
        }

        /// <summary>
        /// Like the attention click, but each of the three rounds has only the firmware and board
        /// reads (six actions), with no structure reads. A single utility-description request is
        /// added after the rounds.
        /// </summary>
        void onErrorMarkerClick(object sender, EventArgs e)
        {
            if (MessageBox.Show
                ("Проблема будет решена, если с блока будут получены корректные данные. " 
                + "Запросить настройки повторно?", "Вычитать настройки повторно?", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                == DialogResult.Yes)
            {
                Device.ClearFirmwareDict();
                Device.ClearHardwareDict();
                RequestManager.Launcher.Stop();
                for (int i = 0; i < 3; i++)
                {
                    RequestManager.Launcher.AddAction(RequestManager,
                        t_req_worker_handler_type.ALL_DEV_FIRMWARE_VER_READ,
                        new object[1] { t_request_manager_req_holder_type.MAIN_FORM }
                        );
                    RequestManager.Launcher.AddAction(RequestManager,
                        t_req_worker_handler_type.ALL_DEV_HARDWARE_VER_READ,
                        new object[1] { t_request_manager_req_holder_type.MAIN_FORM }
                        );
                }

                RequestManager.Launcher.AddAction(RequestManager,
                        t_req_worker_handler_type.COMMON_DEV_GET_UTIL_DESCRIPTION,
                        new object[1] { t_request_manager_req_holder_type.MAIN_FORM });
                RequestManager.Launcher.Start();
            }
        }

        #endregion




        private void RM_SettingsReadAfterSet(t_request_manager_req_holder_type holder)
        {
            // Same rule as the calibration tab: only an MM active group is redrawn after a
            // write-and-read.
            if(activeBlockGroup_settings?.BlockType == t_cbnt_ntwrk_dev_type.MM)
            {
                UpdateSettings(activeBlockGroup_settings);
            }
        }

        /// <summary>
        /// The work goes through _UpdateSettings on the form's thread. From another thread, Invoke
        /// marshals the call and blocks until it completes, so callers see the update done when
        /// this returns.
        /// </summary>
        public void UpdateSettings(BlocksGroup bg)
        {
            if (!this.InvokeRequired)
            {
                _UpdateSettings(bg);

            }
            else
            {

                this.Invoke(new MethodInvoker(() =>
               {
                   _UpdateSettings(bg);
               }));
            }
        }

        #endregion
        #endregion
    }
}

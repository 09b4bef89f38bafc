/*
 * Builds and lays out the block-settings panel. Device addresses are grouped into BlocksGroup
 * controls by device type and subtype, and the controls are stacked vertically in panel3. Results
 * from a device-state read run FillBgList, which rebuilds the groups only when the settings
 * address list differs from the previous one, and network-spec results refresh the connection
 * state of every group. The layout fields start_drgb_Y_settings, drgb_X_settings and
 * drgb_Y_counter_settings are shared by FillBgList, RepositionBsi and DRGBSettings_OpenClose. Each
 * layout pass must set the start point and reset the counter before it asks for Y positions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CommClassLib;
using CommClassLib.RequestManager;
using CommClassLib.Device;
using CommClassLib.UserControls;
using CommClassLib.Utils;


namespace PelleLin
{
    partial class MainForm
    {
        /// <summary>
        /// Creates the shared group list before the request-manager handlers are attached, because
        /// those handlers iterate over it.
        /// </summary>
        private void InitBlockSettings()
        {
            lst_block_group_settings = new List<BlocksGroup>();
            this.RequestManager.From2DeviceReqCbntNtwrkSpecSetDelegate += new RequestManager_t.OnFrom2DeviceReqCbntNtwrkSpecSet(this.RM_IndiListRead_BlockSettingsTab);
            this.RequestManager.From2deviceReqDevStateReadDelegate += new RequestManager_t.OnFrom2deviceReqDevStateRead(this.RM_DevStateRead_BlockSettingsTab);
            this.view_manager.RefreshViewDelegate += new CommClassLib.ViewManager.ViewManager.OnRefreshView(this.BlockIndiRefresh_Settings);
        }
        //==============================================================================================================================
        private void MainForm_SettingsControlsShowHide(int _state)
        {
            // States 0 to 3 disable the write-settings button and states 4 to 6 enable it. Any
            // other value leaves the button as it is.
            switch (_state)
            {
                case 0:
                    this.btWriteSettings.Enabled = false;
                    break;
                case 1:
                    this.btWriteSettings.Enabled = false;
                    break;
                case 2:
                    this.btWriteSettings.Enabled = false;
                    break;
                case 3:
                    this.btWriteSettings.Enabled = false;
                    break;
                case 4:
                    this.btWriteSettings.Enabled = true;
                    break;
                case 5:
                    this.btWriteSettings.Enabled = true;
                    break;
                case 6:
                    this.btWriteSettings.Enabled = true;
                    break;
                default:
                    break;
            }
        }
        //==============================================================================================================================
        private void RM_IndiListRead_BlockSettingsTab(t_request_manager_req_holder_type holder)
        {
            foreach (BlocksGroup bgsx in lst_block_group_settings)
            {
                bgsx.ReloadIndiConnectionStat();
            }
        }
        //==============================================================================================================================
        private void RM_DevStateRead_BlockSettingsTab(t_request_manager_req_holder_type holder)
        {
            FillBgList(this.Device);
        }
        //==============================================================================================================================
        public void AddModulesFromHdd()
        {
        }
        //==============================================================================================================================        
        public void RemoveModulesThatAreNotInSpec()
        {
            List<byte> spec_addr_list = Device.GetActualAddrs();
            // The loop runs over a copy, so that emptied groups can be removed from
            // lst_block_group_settings during the iteration.
            foreach (BlocksGroup bsgx in new List<BlocksGroup>(lst_block_group_settings))
            {
                foreach (byte addr in bsgx.GetAddrLst())
                {
                    if (spec_addr_list.Contains(addr) == false && addr != 0x60)
                    {
                        bsgx.Remove_BSI(addr);
                    }
                }
                if (bsgx.GetBsiLst().Count < 1)
                {
                    panel3.Controls.Remove(bsgx);
                    lst_block_group_settings.Remove(bsgx);
                }
            }
        }
        //==============================================================================================================================                
        public void RepositionBsi()
        {
            SetStartDGBSettingsPoint(DRGB_START_X, DRGB_START_Y);
            ResetDGBYSettingsCounter();
            foreach (BlocksGroup bsgx in lst_block_group_settings)
            {
                bsgx.SetDogrbLocation(new Point(drgb_X_settings, GetNextDGBYSettings()));
            }
        }
        //==============================================================================================================================
        public void FillBgList(Device_t _dev)
        {
            Dictionary<byte, BlockSettingsAbstract> actual_settings = Device.GetActualSettings();
            List<byte> settings_addr_list = Device.GetSettingsAddrs(actual_settings);

            // A rebuild is needed on the first call, when the count changes, or when any position
            // holds a different address. The order matters: old [3, 5] against new [3, 6] stops at
            // index 1 with need_reload true, and [5, 3] against [3, 5] also rebuilds.
            bool need_reload = false;

            if (old_spec_sett_tab == null)
            {
                need_reload = true;
            }
            else if (settings_addr_list.Count != old_spec_sett_tab.Count)
            {
                need_reload = true;
            }
            else
            {
                for (int i = 0; i < settings_addr_list.Count && need_reload == false; i++)
                {
                    need_reload = settings_addr_list[i] != old_spec_sett_tab[i];
                }
            }
            if (need_reload)
            {
                this.IsFirstUpdateSettings = false;
                lst_block_group_settings.Clear();
                SetStartDGBSettingsPoint(DRGB_START_X, DRGB_START_Y);
                ResetDGBYSettingsCounter();

                List<byte> ddls_addr_list = new List<byte>();
                List<byte> com_addr_list = new List<byte>();
                List<byte> led_addr_list = new List<byte>();
                List<byte> eyes_addr_list = new List<byte>();
                List<byte> keyboard_addr_list = new List<byte>();
                List<byte> siren_addr_list = new List<byte>();
                List<byte> insol_addr_list = new List<byte>();
                List<byte> key_addr_list = new List<byte>();
                List<byte> ampper_addr_list = new List<byte>();

                // Each address is sorted into a bucket by subtype. For DEV_SUBTYPE_NONE the device
                // type decides the bucket, and a NONE address of any other type is dropped. An
                // unlisted subtype is dropped as well.
                for (int i = 0; i < settings_addr_list.Count; i++)
                {
                    t_cbnt_ntwrk_dev_subtype _subtype = Device_t.GetDeviceSubTypeFromDevAdd(settings_addr_list[i]);
                    t_cbnt_ntwrk_dev_type _type = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(settings_addr_list[i]);
                    switch (_subtype)
                    {
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE:
                            {
                                if (_type == t_cbnt_ntwrk_dev_type.ERM) insol_addr_list.Add(settings_addr_list[i]);
                                if (_type == t_cbnt_ntwrk_dev_type.MM) siren_addr_list.Add(settings_addr_list[i]);
                                if (_type == t_cbnt_ntwrk_dev_type.CCM) ampper_addr_list.Add(settings_addr_list[i]);
                            }
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:
                            led_addr_list.Add(settings_addr_list[i]);
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
                            siren_addr_list.Add(settings_addr_list[i]);
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER:
                            insol_addr_list.Add(settings_addr_list[i]);
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
                            ddls_addr_list.Add(settings_addr_list[i]);
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
                            com_addr_list.Add(settings_addr_list[i]);
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
                            eyes_addr_list.Add(settings_addr_list[i]);
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                            keyboard_addr_list.Add(settings_addr_list[i]);
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY:
                            key_addr_list.Add(settings_addr_list[i]);
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_TEST:
                            ampper_addr_list.Add(settings_addr_list[i]);
                            break;
                    }
                }

                // The order of the buckets fixes the order in which groups are created, and so the
                // order on screen. Changing this sequence reorders the panel.
                List<byte> arra_add = new List<byte>();
                arra_add.AddRange(ddls_addr_list);
                arra_add.AddRange(com_addr_list);
                arra_add.AddRange(led_addr_list);
                arra_add.AddRange(keyboard_addr_list);
                arra_add.AddRange(siren_addr_list);
                arra_add.AddRange(insol_addr_list);
                arra_add.AddRange(eyes_addr_list);
                arra_add.AddRange(key_addr_list);
                arra_add.AddRange(ampper_addr_list);

                for (int i = 0; i < arra_add.Count; i++)
                {
                    t_cbnt_ntwrk_dev_subtype _subtype = Device_t.GetDeviceSubTypeFromDevAdd(arra_add[i]);
                    t_cbnt_ntwrk_dev_type _type = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(arra_add[i]);
                    // Finds an existing group with the same type and subtype, so that addresses of
                    // one kind share a single BlocksGroup. Buckets that map to several type and
                    // subtype pairs can produce several groups.
                    Predicate<BlocksGroup> _pred = delegate(BlocksGroup p)
                    {
                        if (p.BlockType == _type && p.BlockSubtype == _subtype)
                            return true;
                        return false;
                    };
                    Device_t.t_cbnt_ntwrk_unit_spec _spec = this.Device.CbntNtwrkSpec.GetSpecUnitByAddr(arra_add[i]);
                    BlocksGroup bgx = lst_block_group_settings.Find(_pred);
                    if (bgx == null)
                    {
                        bgx = new BlocksGroup(this.Device, _type, _subtype, this.panel3.Width - this.DRGB_RIGHT_MARGIN);
                        lst_block_group_settings.Add(bgx);
                    }
                    // Uses the status field of the spec unit for this address. The address is
                    // expected to have a spec unit.
                    bgx.Add_BSI(arra_add[i], _spec.status);
                }

                // Adds an extra group of type ALL holding address 0x60, always last, and only when
                // at least one settings address exists.
                if (settings_addr_list.Count > 0)
                {
                    BlocksGroup bgx = new BlocksGroup(Device, t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, this.panel3.Width - this.DRGB_RIGHT_MARGIN);
                    bgx.Add_BSI(0x60, 0);
                    lst_block_group_settings.Add(bgx);
                }

                // Removes the old controls before the new groups are added. The handlers are
                // attached here once for each new group.
                this.panel3.Controls.Clear();

                foreach (BlocksGroup bsgx in lst_block_group_settings)
                {
                    bsgx.SetDogrbLocation(new Point(drgb_X_settings, GetNextDGBYSettings()));
                    panel3.Controls.Add(bsgx);
                    bsgx.OnOpenCloseDelegate += new DropOutGroupRadioBox.OnOpenClose(this.DRGBSettings_OpenClose);
                    bsgx.OnMouseClickDelegate += new DropOutGroupRadioBox.OnMouseClick(this.dgrbListSettings_MouseClick);
                    bsgx.OnCheckedChangeDelegate += new DropOutGroupRadioBox.OnCheckedChange(BlockGroupSettings_OnSelect);
                    bsgx.OnChangeBSISelectDelegate += new BlocksGroup.OnChangeBSISelect(BSI_ChangeSelect);
                    bsgx.UpdateFirmwareVer();
                }
            }
            // Saved on every call, not only on a rebuild, so the next call compares against the
            // latest list.
            old_spec_sett_tab = settings_addr_list;
        }
        //==============================================================================================================================
        private void DRGBSettings_OpenClose(object sender, bool imclosed)
        {
            int y_position = start_drgb_Y_settings;
            int index = -1;
            for (int i = 0; i < lst_block_group_settings.Count; i++)
            {
                if (sender == lst_block_group_settings[i])
                {
                    index = i;
                    break;
                }
            }
            if (index >= 0)
            {
                y_position = lst_block_group_settings[index].Location.Y;
                for (int i = index; i < lst_block_group_settings.Count; i++)
                {
                    lst_block_group_settings[i].Location = new Point(drgb_X_settings, y_position);
                    y_position = y_position + lst_block_group_settings[i].Size.Height + DRGB_HSPACE;
                }
            }
        }
        //==============================================================================================================================
        private void SetStartDGBSettingsPoint(int x, int y)
        {
            start_drgb_Y_settings = y;
            drgb_X_settings = x;
        }
        //==============================================================================================================================
        private int GetNextDGBYSettings()
        {
            int y = drgb_Y_counter_settings;
            drgb_Y_counter_settings += DRGB_HSPACE + DRGB_HEIGHT;
            return y;
        }
        //==========================================================================
        private void ResetDGBYSettingsCounter()
        {
            drgb_Y_counter_settings = start_drgb_Y_settings;
        }
        //==========================================================================
    }
}       // namespace

/*
 * Builds and maintains the block-state views of the main form: lists of BlocksGroup controls
 * stacked in a panel, one per device type and subtype found in the device's network specification.
 * LstBlockFill rebuilds the list only on the first call or when the actual address list changes;
 * otherwise it only refreshes advanced states. Group clicks restart the request launcher and queue
 * reads for the selected group, and a one-second timer queues a script read cycle whenever the
 * script machine is idle. Setting NeedCabinetData to true arms a one-shot full read sequence that
 * ends with a refresh of every view. The settings list is driven the same way through its own
 * click, selection and refresh handlers.
 */
using System;
using CommClassLib.Device;
using CommClassLib.Scripts;
using System.Windows.Forms;
using CommClassLib.RequestManager;
using CommClassLib.Utils;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection.Emit;
using System.Security.Policy;

namespace PelleLin
{
    public partial class MainForm : Form
    {
        #region  Настройки Станции

        /// <summary>
        /// Walks every settings group and compares each with the clicked control. The match stops
        /// the launcher, queues a context-from-all read tagged MAIN_FORM, restarts the launcher,
        /// then selects that index. Groups before the match are unchecked by the else branch as the
        /// loop passes them, and SetActiveSettingsBSI unchecks all groups but the match again.
        /// </summary>
        private void dgrbListSettings_MouseClick(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < lst_block_group_settings.Count; i++)
            {
                if (lst_block_group_settings[i] == sender)
                {
                    // The launcher is halted while the action is added and is started again right
                    // after.
                    RequestManager.Launcher.Stop();

                    RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.CBNT_NTWRK_CONTEXT_FROM_ALL_GET,
                        new object[] { t_request_manager_req_holder_type.MAIN_FORM });
                    RequestManager.Launcher.Start();

                    // Called while activeBlockGroup_settings still holds the previous group,
                    // because the next call switches it to the clicked one.
                    this.ReadActiveGroupSettings();
                    this.SetActiveSettingsBSI(i);
                }
                else
                {
                    lst_block_group_settings[i].SetRadioCheck(false);
                }
            }
        }

        /// <summary>
        /// Selects one settings group by index. A null list makes the lifted comparison false, and
        /// an index at or past Count also does nothing. For example, with 3 groups, index 3 is
        /// ignored, while index 1 checks group 1, stores it as the active settings group, passes it
        /// to UpdateDevSettings and unchecks groups 0 and 2.
        /// </summary>
        private void SetActiveSettingsBSI(int _num_bsi)
        {
            if (lst_block_group_settings?.Count > _num_bsi)
            {
                lst_block_group_settings[_num_bsi].SetRadioCheck(true);
                this.activeBlockGroup_settings = lst_block_group_settings[_num_bsi];
                this.UpdateDevSettings(lst_block_group_settings[_num_bsi]);
                for (int i = 0; i < lst_block_group_settings.Count; i++)
                {
                    if (_num_bsi != i)
                    {
                        lst_block_group_settings[i].SetRadioCheck(false);
                    }
                }
            }
        }

        private void BlockGroupSettings_OnSelect(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Holds the lock on Device so the refill or version update runs apart from other code that
        /// locks the same object. Full and dev-info refreshes rebuild the settings list through
        /// FillBgList. Struct-version and firmware refreshes only update firmware versions on the
        /// existing groups. Any other refresh type does nothing here.
        /// </summary>
        private void BlockIndiRefresh_Settings(t_view_man_refresh_view_type _type)
        {
            lock (Device)
            {
                switch (_type)
                {
                    case t_view_man_refresh_view_type.view_man_refresh_view_types_all:
                    case t_view_man_refresh_view_type.view_man_refresh_view_type_ntwrk_devinfo:
                        this.FillBgList(this.Device);
                        break;
                    case t_view_man_refresh_view_type.view_man_refresh_view_type_struct_versions_read:
                    case t_view_man_refresh_view_type.view_man_refresh_view_types_fw:
                        foreach (var v in lst_block_group_settings)
                        {
                            v.UpdateFirmwareVer();
                        }

                        break;


                }
            }
        }

        /// <summary>
        /// Must run before the subscribed events fire, because LstBlockFill clears lst_block_group
        /// and needs it to exist. Both request-manager state events lead to the same rebuild
        /// handler, and view-manager refreshes go to BlockIndiRefresh.
        /// </summary>
        private void InitBlockStateShow()
        {
            this.lst_block_group = new List<BlocksGroup>();
            this.RequestManager.From2deviceReqDevStateReadDelegate += new RequestManager_t.OnFrom2deviceReqDevStateRead
                (RM_DevStateRead_BlockStateShowTab);

            this.RequestManager.From2deviceReqDevAllAdvancedStateReadDelegate += new RequestManager_t.OnFrom2deviceReqDevAllAdvancedStateRead
                (RM_DevStateRead_BlockStateShowTab);

            this.view_manager.RefreshViewDelegate += new CommClassLib.ViewManager.ViewManager.OnRefreshView
                (BlockIndiRefresh);

            // A Windows Forms timer raises Tick on the UI thread, here once per 1000 ms.
            this.tm_state_update = new System.Windows.Forms.Timer();
            this.tm_state_update.Interval = 1000;
            this.tm_state_update.Tick += new EventHandler(Tm_state_update_Tick);

            // If the checkbox is clear at this point, the timer is created but left stopped.
            if (this.cbStatesUpdate.Checked)
                this.tm_state_update.Start();
        }

        #endregion

        #region ReqManager commanders

        /// <summary>
        /// The setter writes the same value to need_cheek_version_structures too, so clearing this
        /// flag clears both. The getter reads only need_cabinet_data.
        /// </summary>
        public bool NeedCabinetData
        {
            get
            {
                return this.need_cabinet_data;
            }
            set
            {
                this.need_cabinet_data = value;
                this.need_cheek_version_structures = value;
            }
        }

        /// <summary>
        /// One-shot full read of the cabinet. Nothing is queued unless NeedCabinetData is true. The
        /// script steps are queued in a fixed order: comm context for address 0x00, spec, struct
        /// versions, then comm context, session, device info, states, versions, properties,
        /// settings, contexts and the remaining blocks. A final method step follows them.
        /// </summary>
        private void ReqManager_From2DeviceStructVersionsRead()
        {
            if (this.NeedCabinetData)
            {
                // Cleared before queueing, so repeated calls queue nothing until NeedCabinetData
                // is set again.
                this.NeedCabinetData = false;
                // Lost-device marks are cleared before the reads are queued.
                this.Device.LostDevices.UnlostAll();

                this.ScriptMachine.Queue(CommScripts.ReadCommContext(0x00));
                this.ScriptMachine.Queue(CommScripts.ReadSpec());
                this.ScriptMachine.Queue(CommScripts.ReadStructVer());
                this.ScriptMachine.Queue(CommScripts.ReadCommContext());
                this.ScriptMachine.Queue(CommScripts.ReadSession());
                this.ScriptMachine.Queue(CommScripts.ReadDevInfo());
                this.ScriptMachine.Queue(CommScripts.ReadDevStates());
                this.ScriptMachine.Queue(CommScripts.ReadHardVer());
                this.ScriptMachine.Queue(CommScripts.ReadFirmwareVer());
                this.ScriptMachine.Queue(CommScripts.ReadProperties());
                this.ScriptMachine.Queue(CommScripts.ReadSettings());
                this.ScriptMachine.Queue(CommScripts.ReadDevContexts());
                this.ScriptMachine.Queue(CommScripts.ReadExtStates());
                this.ScriptMachine.Queue(CommScripts.ReadHWRP());
                this.ScriptMachine.Queue(CommScripts.ReadIEC101());
                this.ScriptMachine.Queue(CommScripts.ReadAdditionalChipFirmware(null));
                this.ScriptMachine.Queue(CommScripts.ReadPassport());
                this.ScriptMachine.Queue(CommScripts.ReadAdvStates());
                this.ScriptMachine.Queue(CommScripts.ReadFPAScreen());


                // перерисовываем все вкладки

                this.ScriptMachine.Queue(new ScriptMethod((script, result) =>
                {
                    // Queued after every read. It asks for a refresh of all view types, which
                    // BlockIndiRefresh answers with LstBlockFill, and then has the recovery
                    // manager save differences by device type. Returning true reports the step as
                    // done.
                    this.view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_types_all);
                    CommClassLib.Recovery.RecoveryManager.Instance.SaveAllDiffByDevTypes();

                    return true;
                }));

            }
        }

        #endregion

        #region Передача параметров

        public bool NoAuthorization
        {
            get
            {
                // Plain accessor pair over no_auth with no side effects.
                return this.no_auth;
            }
            set
            {
                this.no_auth = value;
            }
        }

        /// <summary>
        /// Stores any int, including zero or a negative value, without checks.
        /// </summary>
        public int SoketPortNum
        {
            get
            {
                return this.socket_port_num;
            }
            set
            {
                this.socket_port_num = value;
            }
        }

        //Адрес лаунчера из аргумента ip режима pacs
        public string LauncherIp
        {
            get
            {
                // Stores whatever string is given, null included.
                return this.launcher_ip;
            }
            set
            {
                this.launcher_ip = value;
            }
        }

        #endregion

        #region Просмотр состояний

        /// <summary>
        /// Rebuilds the group list when the device's actual addresses differ from the list saved by
        /// the last rebuild, or on the first update. Otherwise it only calls
        /// UpdateDevAdvancedState. A rebuild scans the network specification once per block kind,
        /// fills the groups, then lays them out and wires their events. List order, and so screen
        /// order, is input, output, ERM, CCM, LPA, FPA, HF channel, digital channel, MM.
        /// </summary>
        public void LstBlockFill(CommClassLib.Device.Device_t _dev)
        {
            int count_dev = this.Device.BlocksFirmwareDict.Count;
            List<byte> addr_lst = _dev.GetActualAddrs();
            // Set when the address lists differ. For example, old {0x42, 0x43} against new {0x42,
            // 0x44} differs at index 1, so the flag is set and the loop stops.
            bool emq_lst = false;
            // On the first call old_addr_lst is null, so its lifted Count is null. Unless addr_lst
            // is also null, that does not equal a real count, and the else branch marks a change.
            if (this.old_addr_lst?.Count == addr_lst?.Count)
            {
                for (int i = 0; i < addr_lst.Count; i++)
                {
                    if (addr_lst[i] != old_addr_lst[i])
                    {
                        emq_lst = true;
                        break;
                    }
                }
            }
            else
            {
                emq_lst = true;
            }

            // The non-short-circuit | evaluates both operands; either one forces a rebuild.
            if (IsFirstUpdate | (emq_lst))
            {

                IsFirstUpdate = false;

                // Drops all existing groups and their controls, so every group is created anew
                // with fresh event subscriptions.
                this.lst_block_group.Clear();
                this.panel8.Controls.Clear();

                this.SetStartDGBPoint(this.DRGB_START_X, this.DRGB_START_Y);
                this.ResetDGBYCounter();

                Device_t.CbntNtwrkSpecification cbntNtwrkSpec = _dev.CbntNtwrkSpec;

                #region  Отображени БССР
                // Input-subtype pass over COMMON units. A unit qualifies only if its address is
                // 0x42 to 0x4E inclusive and its status has the SESSION bit set. Qualifying units
                // are grouped by the type from CBNT_NTWRK_DEV_TYPE_GET together with the subtype,
                // and a group is created the first time its pair is seen.
                if (cbntNtwrkSpec.ContainsDevType(t_cbnt_ntwrk_dev_type.COMMON))
                {
                    Device_t.t_cbnt_ntwrk_unit_spec[] bsi_units = cbntNtwrkSpec.GetSpecUnits(t_cbnt_ntwrk_dev_type.COMMON);
                    if (bsi_units != null)
                    {
                        for (int i = 0; i < bsi_units.Length; i++)
                        {
                            // For example, address 0x45 with the SESSION bit set passes, while
                            // 0x41, 0x4F or a status without that bit is skipped.
                            if ((((bsi_units[i].dev_add >= 0x42) && (bsi_units[i].dev_add <= 0x4E)))
                                && ((bsi_units[i].status & (uint)(Device_t.t_cbnt_ntwrk_dev_status_mask.SESSION)) != 0))
                            {
                                t_cbnt_ntwrk_dev_subtype dev_subtype = CommClassLib.Device.Device_t.GetDeviceSubTypeFromDevAdd(bsi_units[i].dev_add);
                                if (dev_subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT)
                                {
                                    t_cbnt_ntwrk_dev_type dev_type = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(bsi_units[i].dev_add);
                                    // Matching on both type and subtype keeps units of different
                                    // types in separate groups even when they share a subtype.
                                    BlocksGroup bg = this.lst_block_group.Find(p => p.BlockType == dev_type && p.BlockSubtype==dev_subtype);
                                    if (bg == null)
                                    {
                                        bg = new BlocksGroup(dev_type, dev_subtype, this.panel8.Width - this.DRGB_RIGHT_MARGIN);
                                        this.lst_block_group.Add(bg);
                                    }
                                    bg.Add_BSI(bsi_units[i].dev_add, bsi_units[i].status);
                                }
                            }
                        }
                    }
                }
                #endregion

                #region  Отображени БГНН
                // Repeats the COMMON scan with the same address and SESSION filter but keeps only
                // output-subtype units, so their groups follow the input groups.
                if (cbntNtwrkSpec.ContainsDevType(t_cbnt_ntwrk_dev_type.COMMON))
                {
                    Device_t.t_cbnt_ntwrk_unit_spec[] bsi_units = cbntNtwrkSpec.GetSpecUnits(t_cbnt_ntwrk_dev_type.COMMON);
                    if (bsi_units != null)
                    {
                        for (int i = 0; i < bsi_units.Length; i++)
                        {
                            if ((((bsi_units[i].dev_add >= 0x42) && (bsi_units[i].dev_add <= 0x4E)))
                                && ((bsi_units[i].status & (uint)(Device_t.t_cbnt_ntwrk_dev_status_mask.SESSION)) != 0))
                            {
                                t_cbnt_ntwrk_dev_subtype dev_subtype = CommClassLib.Device.Device_t.GetDeviceSubTypeFromDevAdd(bsi_units[i].dev_add);
                                if (dev_subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT)
                                {
                                    t_cbnt_ntwrk_dev_type dev_type = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(bsi_units[i].dev_add);
                                    BlocksGroup bg = this.lst_block_group.Find(p => p.BlockType == dev_type && p.BlockSubtype == dev_subtype);
                                    if (bg == null)
                                    {
                                        bg = new BlocksGroup(dev_type, dev_subtype, this.panel8.Width - this.DRGB_RIGHT_MARGIN);
                                        this.lst_block_group.Add(bg);
                                    }
                                    bg.Add_BSI(bsi_units[i].dev_add, bsi_units[i].status);
                                }
                            }
                        }
                    }
                }
                #endregion

                #region  Отображени БИ
                // ERM units need only the SESSION bit: there is no address range and no subtype
                // split, and all of them go into one group.
                if (cbntNtwrkSpec.ContainsDevType(t_cbnt_ntwrk_dev_type.ERM))
                {
                    BlocksGroup bg = new BlocksGroup(t_cbnt_ntwrk_dev_type.ERM, panel8.Width - this.DRGB_RIGHT_MARGIN);
                    Device_t.t_cbnt_ntwrk_unit_spec[] bi_units = cbntNtwrkSpec.GetSpecUnits(t_cbnt_ntwrk_dev_type.ERM);
                    if (bi_units != null)
                    {
                        for (int i = 0; i < bi_units.Length; i++)
                        {
                            if ((bi_units[i].status & (uint)(Device_t.t_cbnt_ntwrk_dev_status_mask.SESSION)) != 0)
                            {
                                bg.Add_BSI(bi_units[i].dev_add, bi_units[i].status);
                            }
                        }
                    }
                    // The group is kept only if some unit joined it, so a spec with no ERM session
                    // leaves no empty group.
                    if (bg.GetCountBSI() > 0)
                    {
                        this.lst_block_group.Add(bg);
                    }

                }
                #endregion

                #region  Отображени БГНЛ/Мастера
                // A CCM group is shown when the master address decodes to the CCM type. It is also
                // shown when the link status is error or none and the first CCM settings entry has
                // a non-null reserve. Because || short-circuits, dev_ccm_settings[0] is read only
                // when the master is not CCM and the link status is error or none.
                if ((Device_t.CBNT_NTWRK_DEV_TYPE_GET(_dev.MstrDevID.DevAddr) == (int)t_cbnt_ntwrk_dev_type.CCM)
                    || ((((RequestManager.LinkStatus == CommClassLib.Utils.t_status.status_error)
                    || (RequestManager.LinkStatus == CommClassLib.Utils.t_status.status_none)) 
                    && Device.dev_ccm_settings[0].reserve != null)))
                {
                    BlocksGroup bg = new BlocksGroup(t_cbnt_ntwrk_dev_type.CCM, this.panel8.Width - this.DRGB_RIGHT_MARGIN);
                    // The master is added first, with status 0, so this group is added below even
                    // when no CCM unit has a session.
                    bg.Add_BSI(_dev.MstrDevID.DevAddr, 0);
                    Device_t.t_cbnt_ntwrk_unit_spec[] bgnl_units = cbntNtwrkSpec.GetSpecUnits(t_cbnt_ntwrk_dev_type.CCM);
                    if (bgnl_units != null)
                    {
                        for (int i = 0; i < bgnl_units.Length; i++)
                        {
                            if ((bgnl_units[i].status & (uint)(Device_t.t_cbnt_ntwrk_dev_status_mask.SESSION)) != 0)
                            {
                                bg.Add_BSI(bgnl_units[i].dev_add, bgnl_units[i].status);
                            }
                        }
                    }
                    this.lst_block_group.Add(bg);
                }
                #endregion

                #region  Отображени БСМ
                // Same COMMON scan as the input pass, keeping only LPA-subtype units.
                if (cbntNtwrkSpec.ContainsDevType(t_cbnt_ntwrk_dev_type.COMMON))
                {
                    Device_t.t_cbnt_ntwrk_unit_spec[] bsi_units = cbntNtwrkSpec.GetSpecUnits(t_cbnt_ntwrk_dev_type.COMMON);
                    if (bsi_units != null)
                    {
                        for (int i = 0; i < bsi_units.Length; i++)
                        {
                            if ((((bsi_units[i].dev_add >= 0x42) && (bsi_units[i].dev_add <= 0x4E)))
                                && ((bsi_units[i].status & (uint)(Device_t.t_cbnt_ntwrk_dev_status_mask.SESSION)) != 0))
                            {
                                t_cbnt_ntwrk_dev_subtype dev_subtype = CommClassLib.Device.Device_t.GetDeviceSubTypeFromDevAdd(bsi_units[i].dev_add);
                                if (dev_subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA)
                                {
                                    t_cbnt_ntwrk_dev_type dev_type = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(bsi_units[i].dev_add);
                                    BlocksGroup bg = this.lst_block_group.Find(p => p.BlockType == dev_type && p.BlockSubtype == dev_subtype);
                                    if (bg == null)
                                    {
                                        bg = new BlocksGroup(dev_type, dev_subtype, this.panel8.Width - this.DRGB_RIGHT_MARGIN);
                                        this.lst_block_group.Add(bg);
                                    }
                                    bg.Add_BSI(bsi_units[i].dev_add, bsi_units[i].status);
                                }
                            }
                        }
                    }
                }

                #endregion

                #region  Отображени БДИ
                // Same COMMON scan again, keeping only FPA-subtype units.
                if (cbntNtwrkSpec.ContainsDevType(t_cbnt_ntwrk_dev_type.COMMON))
                {
                    Device_t.t_cbnt_ntwrk_unit_spec[] bsi_units = cbntNtwrkSpec.GetSpecUnits(t_cbnt_ntwrk_dev_type.COMMON);
                    if (bsi_units != null)
                    {
                        for (int i = 0; i < bsi_units.Length; i++)
                        {
                            if ((((bsi_units[i].dev_add >= 0x42) && (bsi_units[i].dev_add <= 0x4E)))
                                && ((bsi_units[i].status & (uint)(Device_t.t_cbnt_ntwrk_dev_status_mask.SESSION)) != 0))
                            {
                                t_cbnt_ntwrk_dev_subtype dev_subtype = CommClassLib.Device.Device_t.GetDeviceSubTypeFromDevAdd(bsi_units[i].dev_add);
                                if (dev_subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA)
                                {
                                    t_cbnt_ntwrk_dev_type dev_type = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(bsi_units[i].dev_add);
                                    BlocksGroup bg = this.lst_block_group.Find(p => p.BlockType == dev_type && p.BlockSubtype == dev_subtype);
                                    if (bg == null)
                                    {
                                        bg = new BlocksGroup(dev_type, dev_subtype, this.panel8.Width - this.DRGB_RIGHT_MARGIN);
                                        this.lst_block_group.Add(bg);
                                    }
                                    bg.Add_BSI(bsi_units[i].dev_add, bsi_units[i].status);
                                }
                            }
                        }
                    }
                }

                #endregion

                #region Отображени БСТМ
                // RXTX units qualify when their address is 50 to 53 inclusive (decimal literals
                // here) and the SESSION bit is set. This pass keeps the HF channel subtype.
                if (cbntNtwrkSpec.ContainsDevType(t_cbnt_ntwrk_dev_type.RXTX))
                {
                    Device_t.t_cbnt_ntwrk_unit_spec[] bstm_units = cbntNtwrkSpec.GetSpecUnits(t_cbnt_ntwrk_dev_type.RXTX);
                    if (bstm_units != null)
                    {
                        for (int i = 0; i < bstm_units.Length; i++)
                        {
                            if ((((bstm_units[i].dev_add >= 50) && (bstm_units[i].dev_add <= 53)))
                                && ((bstm_units[i].status & (uint)(Device_t.t_cbnt_ntwrk_dev_status_mask.SESSION)) != 0))
                            {
                                t_cbnt_ntwrk_dev_subtype dev_subtype = CommClassLib.Device.Device_t.GetDeviceSubTypeFromDevAdd(bstm_units[i].dev_add);
                                if (dev_subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL)
                                {
                                    t_cbnt_ntwrk_dev_type dev_type = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(bstm_units[i].dev_add);
                                    BlocksGroup bg = this.lst_block_group.Find(p => p.BlockType == dev_type && p.BlockSubtype == dev_subtype);
                                    if (bg == null)
                                    {
                                        bg = new BlocksGroup(dev_type, dev_subtype, this.panel8.Width - this.DRGB_RIGHT_MARGIN);
                                        this.lst_block_group.Add(bg);
                                    }
                                    bg.Add_BSI(bstm_units[i].dev_add, bstm_units[i].status);
                                }
                            }
                        }
                    }
                }
                #endregion

                #region  Отображени БСТМ-М
                // Same RXTX scan and filter, keeping the digital channel subtype.
                if (cbntNtwrkSpec.ContainsDevType(t_cbnt_ntwrk_dev_type.RXTX))
                {
                    Device_t.t_cbnt_ntwrk_unit_spec[] bstm_units = cbntNtwrkSpec.GetSpecUnits(t_cbnt_ntwrk_dev_type.RXTX);
                    if (bstm_units != null)
                    {
                        for (int i = 0; i < bstm_units.Length; i++)
                        {
                            if ((((bstm_units[i].dev_add >= 50) && (bstm_units[i].dev_add <= 53)))
                                && ((bstm_units[i].status & (uint)(Device_t.t_cbnt_ntwrk_dev_status_mask.SESSION)) != 0))
                            {
                                t_cbnt_ntwrk_dev_subtype dev_subtype = CommClassLib.Device.Device_t.GetDeviceSubTypeFromDevAdd(bstm_units[i].dev_add);
                                if (dev_subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL)
                                {
                                    t_cbnt_ntwrk_dev_type dev_type = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(bstm_units[i].dev_add);
                                    BlocksGroup bg = this.lst_block_group.Find(p => p.BlockType == dev_type && p.BlockSubtype == dev_subtype);
                                    if (bg == null)
                                    {
                                        bg = new BlocksGroup(dev_type, dev_subtype, this.panel8.Width - this.DRGB_RIGHT_MARGIN);
                                        this.lst_block_group.Add(bg);
                                    }
                                    bg.Add_BSI(bstm_units[i].dev_add, bstm_units[i].status);
                                }
                            }
                        }
                    }
                }
                #endregion

                #region  Отображени ПИ
                // MM units are gathered like ERM: one group, SESSION bit only, and kept only if
                // non-empty.
                if (cbntNtwrkSpec.ContainsDevType(t_cbnt_ntwrk_dev_type.MM))
                {
                    var bg = new BlocksGroup(t_cbnt_ntwrk_dev_type.MM, this.panel8.Width - this.DRGB_RIGHT_MARGIN);
                    Device_t.t_cbnt_ntwrk_unit_spec[] _units = cbntNtwrkSpec.GetSpecUnits(t_cbnt_ntwrk_dev_type.MM);
                    if (_units != null)
                    {
                        for (int i = 0; i < _units.Length; i++)
                        {
                            if ((_units[i].status & (uint)(Device_t.t_cbnt_ntwrk_dev_status_mask.SESSION)) != 0)
                            {
                                bg.Add_BSI(_units[i].dev_add, _units[i].status);
                            }
                        }
                    }
                    if (bg.GetCountBSI() > 0)
                    {
                        this.lst_block_group.Add(bg);
                    }
                }
                #endregion

                // Empties the panel and restarts the Y counter at the configured start point just
                // before placement.
                panel8.Controls.Clear();

                this.SetStartDGBPoint(this.DRGB_START_X, this.DRGB_START_Y);
                this.ResetDGBYCounter();
                // Each group gets the next fixed slot. With start Y S, the groups sit at S,
                // S+DRGB_HEIGHT+DRGB_HSPACE, S+2*(DRGB_HEIGHT+DRGB_HSPACE) and so on. Its
                // open/close, click, checked-change and address-selection events are then
                // attached.
                foreach (var v in this.lst_block_group)
                {
                    v.SetDogrbLocation(new System.Drawing.Point(this.drgb_X, this.GetNextDGBY()));
                    this.panel8.Controls.Add(v);

                    v.OnOpenCloseDelegate += new CommClassLib.UserControls.DropOutGroupRadioBox.OnOpenClose(
                        (s, b) => this.DRGB_OpenClose(s, b));
                    v.OnMouseClickDelegate += new CommClassLib.UserControls.DropOutGroupRadioBox.OnMouseClick(
                        (s, e) => this.dgrbList_MouseClick(s, e));
                    v.OnCheckedChangeDelegate += new CommClassLib.UserControls.DropOutGroupRadioBox.OnCheckedChange(
                        (s, e) => this.BlockGroup_OnSelect(s, e));
                    v.OnChangeBSISelectDelegate += BSI_StateChangeSelect;
                }
                // The saved list comes from the request manager's network spec, and the next call
                // compares _dev.GetActualAddrs() against it.
                old_addr_lst = RequestManager.GetAddrListFromNwrkSpec();
            }
            else
            {
                // When the addresses are unchanged, the existing groups stay and only the advanced
                // state shown in them is updated.
                UpdateDevAdvancedState();
            }
        }

        /// <summary>
        /// Restacks the group that opened or closed and every group below it, using real heights
        /// instead of the fixed slot height. For example, a group at Y 10 that is now 200 high,
        /// with DRGB_HSPACE 5, puts the next group at Y 215. Groups above it keep their place. A
        /// sender not in the list moves nothing.
        /// </summary>
        void DRGB_OpenClose(object sender, bool imclosed)
        {
            int buf_y = this.start_drgb_Y;
            int index_ctrl = -1;
            for (int i = 0; i < this.lst_block_group.Count; i++)
            {
                if (sender == lst_block_group[i])
                {
                    index_ctrl = i; break;
                }
            }

            if (index_ctrl >= 0)
            {
                buf_y = lst_block_group[index_ctrl].Location.Y;

                for (int i = index_ctrl; i < this.lst_block_group.Count; i++)
                {
                    this.lst_block_group[i].Location = new System.Drawing.Point(drgb_X, buf_y);
                    buf_y += this.lst_block_group[i].Size.Height + this.DRGB_HSPACE;
                }
            }
        }

        /// <summary>
        /// Only stores the start point. ResetDGBYCounter must follow for GetNextDGBY to begin from
        /// the new Y.
        /// </summary>
        private void SetStartDGBPoint(int x, int y)
        {
            this.start_drgb_Y = y;
            this.drgb_X = x;
        }

        /// <summary>
        /// Returns the current Y and then advances the counter by one fixed slot of DRGB_HEIGHT
        /// plus DRGB_HSPACE.
        /// </summary>
        private int GetNextDGBY()
        {
            int buf_y = this.drgb_Y_counter;
            this.drgb_Y_counter += this.DRGB_HSPACE + this.DRGB_HEIGHT;
            return buf_y;
        }

        private void ResetDGBYCounter()
        {
            this.drgb_Y_counter = this.start_drgb_Y;
        }

        /// <summary>
        /// Same walk as the settings click handler, for the state list. The clicked group triggers
        /// the launcher restart with a context-from-all read, becomes the active advanced-state
        /// group and is shown through ShowAnotherDevAdvancedState. Every other group is unchecked.
        /// </summary>
        private void dgrbList_MouseClick(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < lst_block_group.Count; i++)
            {
                if(lst_block_group[i] == sender)
                {
                    RequestManager.Launcher.Stop();

                    RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.CBNT_NTWRK_CONTEXT_FROM_ALL_GET, new object[] { t_request_manager_req_holder_type.MAIN_FORM});
                    RequestManager.Launcher.Start();

                    lst_block_group[i].SetRadioCheck(true);
                    this.activeBlockGroup_advState = lst_block_group[i];
                    this.ShowAnotherDevAdvancedState(lst_block_group[i]);
                }
                else
                {
                    lst_block_group[i].SetRadioCheck(false);
                    
                }
            }
        }

        /// <summary>
        /// Index-based selection for the state list, with the same guard and unchecking as
        /// SetActiveSettingsBSI.
        /// </summary>
        private void SetActiveBSI(int _num_bsi)
        {
            if (lst_block_group?.Count > _num_bsi)
            {
                lst_block_group[_num_bsi].SetRadioCheck(true);
                this.activeBlockGroup_advState = lst_block_group[_num_bsi];
                this.ShowAnotherDevAdvancedState(lst_block_group[_num_bsi]);
                for (int i = 0; i < lst_block_group.Count; i++)
                {
                    if (_num_bsi != i)
                    {
                        lst_block_group[i].SetRadioCheck(false);
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when the sender is now checked; unchecking does nothing. It clears lost-device
        /// marks, stops the launcher and empties it, queues one advanced-state read per address in
        /// the group, then starts the launcher. A group with no addresses restarts the launcher
        /// with nothing queued from here.
        /// </summary>
        void BlockGroup_OnSelect(object sender, EventArgs e)
        {
            var bld = (BlocksGroup)sender;
            var lst_addr = bld.GetAddrLst();

            if (bld.IsChecked())
            {
                Device.LostDevices.UnlostAll();
                RequestManager.Launcher.Stop();
                RequestManager.Launcher.Clear();
                for (int i = 0; i < lst_addr.Count; i++)
                {
                    RequestManager.Launcher.AddAction(this.RequestManager, t_req_worker_handler_type.DEV_STATE_ADVANCED_READ, new object[] { lst_addr[i],
                        t_request_manager_req_holder_type.MAIN_FORM });
                }
                RequestManager.Launcher.Start();
            }

        }
        /// <summary>
        /// Full refreshes go through LstBlockFill before the firmware update, so a rebuild's new
        /// groups are the ones updated. Struct-version refreshes only update firmware versions, and
        /// other types are ignored.
        /// </summary>
        private void BlockIndiRefresh(t_view_man_refresh_view_type _type)
        {
            switch (_type)
            {
                case t_view_man_refresh_view_type.view_man_refresh_view_types_all:
                    {
                        LstBlockFill(Device);
                        foreach (var v in this.lst_block_group)
                        {
                            v.UpdateFirmwareVer();
                        }

                        break;
                    }
                case t_view_man_refresh_view_type.view_man_refresh_view_type_struct_versions_read:
                    {
                        foreach (var v in this.lst_block_group)
                        {
                            v.UpdateFirmwareVer();
                        }
                        break;
                    }


            }
        }
        #endregion

        # region 

        private void Tm_state_update_Tick(object sender, EventArgs e)
        {
            GetAdvancedStateForSelectedDev();
        }

        /// <summary>
        /// Queues a read cycle only when the script machine stack is empty, so a tick that arrives
        /// while any script is pending adds nothing. The last step uses Invoke to run
        /// UpdateDevAdvancedState on the form's thread, and the step waits until that call returns.
        /// </summary>
        public void GetAdvancedStateForSelectedDev()
        {
            if (this.ScriptMachine.Stack.Count == 0)
            {
                this.ScriptMachine.Queue(CommScripts.ReadDevContexts());
                this.ScriptMachine.Queue(CommScripts.ReadIndilist());
                this.ScriptMachine.Queue(CommScripts.ReadAdvStates());
                this.ScriptMachine.Queue(CommScripts.ReadExtStates());
                this.ScriptMachine.Queue(new ScriptMethod((script, result) =>
                {
                    this.Invoke(new MethodInvoker(() => { this.UpdateDevAdvancedState(); }));
                    return true;
                }));
            }
        }

        /// <summary>
        /// The holder argument is ignored; every state-read event leads to a rebuild or an
        /// advanced-state update through LstBlockFill.
        /// </summary>
        private void RM_DevStateRead_BlockStateShowTab(t_request_manager_req_holder_type holder)
        {
            this.LstBlockFill(Device);
        }

        #endregion

        /// <summary>
        /// Adapts the script-finished event to the bool overload and re-enables the tab control.
        /// </summary>
        private void UnlockTabControl(object sender, ScriptResultArgs e)
        {
            this.UnlockTabControl(true);
        }

        /// <summary>
        /// On the UI thread it only sets Enabled. From another thread it re-enters itself through
        /// Invoke and then detaches this handler from the executing script's Finished event.
        /// Detaching with a new delegate instance works because delegates compare equal by target
        /// and method.
        /// </summary>
        private void UnlockTabControl(bool enabled)
        {
            if (!this.InvokeRequired)
            {
                tabControl1.Enabled = enabled;
            }
            else
            {
                this.Invoke(new MainForm.SetBoolDelegate(UnlockTabControl), enabled);
                this.ScriptMachine.ExecutableScript.Finished -= new ScriptResultHandler(UnlockTabControl);
            }
        }
    }
}

/*
 * Builds and refreshes the per-block settings panels, and runs the firmware tab of the main form.
 * For each address of a BlocksGroup, _UpdateSettings either builds a new SettingsHolder from the
 * device's actual settings or pushes fresh values into the existing one. UpdateSettingsFromHdd
 * does the same value pushing from settings loaded from disk, and BSI_ChangeSelect then places the
 * selected holder on pnlSettings. The lost-focus handlers copy one typed value into the settings
 * of every actual block plus the first CCM address. The firmware handlers share FWContainer,
 * filled from a .ues file, and the Tag of tc_hex_files, and pick record 0 or 1 from the area the
 * device reports as writable before sending requests through RequestManager.
 */
using CommClassLib;
using CommClassLib.Utils;
using CommClassLib.Containers;
using CommClassLib.Device;
using CommClassLib.RequestManager;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using System.Runtime.InteropServices;


using System.Diagnostics.Eventing;
using System.ComponentModel.Design;
using PelleLin.BlockSettings.BlockSettingsShow;
using PelleLin.LPA_CalibMaster;
using PelleLin.Controls;
using CommClassLib.Bootload;
using CommClassLib.UserControls;
using CommClassLib.ViewManager;


namespace PelleLin
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Container taken from the last .ues file the user opened. The header write, firmware
        /// write and byte check only proceed when it holds exactly two records, and they choose
        /// between them by flash area.
        /// </summary>
        private FirmwareContainer FWContainer;
        /// <summary>
        /// Group whose selected block decides which holder BSI_ChangeSelect shows and which address
        /// ResetSettingsButton_Click resets, so it must be set before either of them runs.
        /// </summary>
        public BlocksGroup activeBlockGroup_settings;
        private ListView lv_fw_header_2;
        private ListView lv_fw_header_1;
        private Button btn_fw_app_verify_by_string;
        private Button btn_fw_app_verify;
        private Button btn_fw_app_write;
        private Button btn_fw_header_write;
        private Button btn_fw_header_erase;
        private Button btn_fw_app_cmplt;
        private Button dbg_one_button_fw;
        private ComboBox cbAddrDevFW;
        /// <summary>
        /// Besides the header tabs, its Tag carries the device type of the last record shown by
        /// AddHexInfoTab, and CheckDevType compares the selected address against that value.
        /// </summary>
        private TabControl tc_hex_files;
        private Panel pnlSettings;
        private TabControl tcSettings;
        private TabPage tpSettingsSimple;
        private TabPage tpSettingsOld;
        private TabPage tpSettingsAdv;
        private ctlSettingsAdv ctlSettingsAdv;
        private ctlSettingsSimple pnlSettingsSimple;

        /// <summary>
        /// Walks the group's addresses by index, so bg.lst_settingsHolder must have at least as
        /// many entries as GetAddrLst returns, and entry i belongs to address i. A slot with no
        /// controls or a raised refresh flag is rebuilt from scratch. Any other slot only gets its
        /// values updated from the actual settings, which are keyed by block address. New holders
        /// are stored in the list but are not put on pnlSettings here; BSI_ChangeSelect does that.
        /// </summary>
        private void _UpdateSettings(BlocksGroup bg)
        {

            List<byte> addrlst_exeptions = bg.GetAddrLst();

            int selected_device = bg.GetNumSelectedBsi();
            // Fetched once per call; both the build branch and the update branch look blocks up in
            // it by address.
            var actual_busettings = Device.GetActualSettings();
            for (int i = 0; i < addrlst_exeptions.Count; i++)
            {
                // Rebuilds when the holder is still empty or when an earlier call asked for it,
                // for example after that block's settings were missing.
                if (bg.lst_settingsHolder[i].Controls.Count == 0 || bg.IsNeedRefresh(i))
                {
                    // The new holder replaces the old one in the list, so a holder already on
                    // pnlSettings keeps showing the old controls until BSI_ChangeSelect runs
                    // again.
                    SettingsHolder settingsHolder1 = new Controls.SettingsHolder(bg, i, pnlSettings.Size, addrlst_exeptions[i]);
                    settingsHolder1.Dock = DockStyle.Fill;
                    bg.lst_settingsHolder[i] = settingsHolder1;

                    EventHandler ReadValuesByte_Out = null;
                    // The ALL group is built from the one-for-all settings of Device and needs no
                    // entry in the actual settings dictionary. A bold caption paired with an empty
                    // control heads its list.
                    if (bg.BlockType == t_cbnt_ntwrk_dev_type.ALL)
                    {
                        settingsHolder1.LostFocusHandler = ReadValuesByte_Out;
                        Label label2 = new Label();
                        label2.Text = "Общие настройки блоков";
                        Font font = new Font(label2.Font, FontStyle.Bold);
                        label2.Font = font;
                        Control label3 = new Control();
                        settingsHolder1.LineAdd(label2, label3);
                        BlockSettingsShow_OneForAllSettings.FillOneForAllSettings(settingsHolder1, Device);
                        settingsHolder1.UpdateSettings();
                        bg.NeedRefresh(i,false);
                    }
                    else if (actual_busettings.ContainsKey(addrlst_exeptions[i]))
                    {
                        BlockSettingsAbstract block_settings_act = actual_busettings[addrlst_exeptions[i]];
                        if (block_settings_act != null)
                        {

                            settingsHolder1.LostFocusHandler = ReadValuesByte_Out;
                            {
                                Label label0 = new Label();
                                label0.Text = "Блок";

                                Label label1 = new Label();
                                label1.TextAlign = ContentAlignment.MiddleRight;
                                label1.Text = DevUtils.Addr2String(addrlst_exeptions[i]);
                                label1.BackColor = Color.White;
                                label1.BorderStyle = BorderStyle.FixedSingle;
                                settingsHolder1.LineAdd(label0, label1);
                            }
                            // A type with no case here gets only the block line before the value
                            // update below.
                            switch (bg.BlockType)
                            {
                                case t_cbnt_ntwrk_dev_type.ERM:
                                    BlockSettingsShow_ERMSettings.FillDevSettingsERM(settingsHolder1, block_settings_act);

                                    // The relay SPI driver fields are added only when the link is
                                    // Good or the session state is at least 4. With state 3 and no
                                    // good link, for example, an ERM holder gets just its own and
                                    // common fields. Later calls only update values, so these
                                    // fields are not added until the slot is rebuilt.
                                    if (RequestManager.Connection == t_ConnectionStat.Good || Device.session_info.State >= 4)
                                    {
                                        BlockSettings_FillCommonSettings.Fill_Util_EnumRelaySpiDriver_Settings_nt
                                            (settingsHolder1, block_settings_act);
                                    }
                                    BlockSettings_FillCommonSettings.FillCommonPartDevSettings(settingsHolder1, block_settings_act);
                                    break;
                                case t_cbnt_ntwrk_dev_type.MM:
                                    // The same connection gate applies to MM, but here it holds
                                    // back all MM-specific fields while the common part is always
                                    // added. FillDevSettingsMM takes the settings by ref, so it
                                    // may replace the reference the following common fill
                                    // receives.
                                    if (RequestManager.Connection == t_ConnectionStat.Good || Device.session_info.State >= 4)
                                    {
                                        BlockSettingsShow_MMSettings.FillDevSettingsMM(settingsHolder1, ref block_settings_act);
                                    }
                                    BlockSettings_FillCommonSettings.FillCommonPartDevSettings(settingsHolder1, block_settings_act);
                                    break;
                                case t_cbnt_ntwrk_dev_type.RXTX:
                                    // Receiver blocks get a checkbox handler,
                                    // ChbShowRelranslCmd_CheckedChanged, which hides or shows the
                                    // relaying mask rows of the matching channel.
                                    BlockSettingsShow_RXSettings.FillRxSettings(settingsHolder1, addrlst_exeptions[i], Device,
                                        new System.EventHandler(this.ChbShowRelranslCmd_CheckedChanged));
                                    break;
                                case t_cbnt_ntwrk_dev_type.COMMON:
                                    // Wires the reset and calibration buttons. Their handlers find
                                    // the target differently: reset uses the active group's
                                    // selection, while calibration reads the button's Tag.
                                    BlockSettings_FillCommonSettings.FillCommonDevSettings(settingsHolder1, addrlst_exeptions[i], Device,
                                    new System.EventHandler(this.ResetSettingsButton_Click),
                                    new System.EventHandler(this.ButtonCalibLPA_Click));
                                    break;
                                case t_cbnt_ntwrk_dev_type.CCM:
                                    BlockSettingsShow_CCMSettings.FillCCMSettings(settingsHolder1, addrlst_exeptions[i], Device);
                                    // bg.lst_settingsHolder[i] was set to settingsHolder1 above,
                                    // so this adds the common fields to the same holder, after the
                                    // CCM-specific ones.
                                    BlockSettings_FillCommonSettings.FillCommonDevSettings(bg.lst_settingsHolder[i], addrlst_exeptions[i], Device,
                                    new System.EventHandler(this.ResetSettingsButton_Click),
                                    new System.EventHandler(this.ButtonCalibLPA_Click));
                                    break;
                                case t_cbnt_ntwrk_dev_type.ALL:
                                    break;

                            }

                            // With connection state No, a test-subtype group is locked for rights
                            // levels below 5. At rights level 5 or more, or with any other
                            // connection state, this step leaves the controls enabled.
                            if (RequestManager.Connection == t_ConnectionStat.No && bg.BlockSubtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_TEST &&
                                (int)Device.CurrentRightsLevelGet() < 5)
                            {
                                settingsHolder1.CntrlsEnable(false);
                            }
                            // Pushes the values into the built controls, then clears the flag so
                            // that the next call takes the update branch.
                            settingsHolder1.UpdateSettings();
                            bg.NeedRefresh(i, false);
                        }
                    }
                    else
                    {
                        // No settings were received for this address. The flag is set to true so
                        // the next call rebuilds the slot and picks up settings that arrived in
                        // the meantime.
                        Label label = new Label();
                        label.Text = "Настройки для данного блока не получены!";
                        settingsHolder1.LineAdd(label, new Label());
                        settingsHolder1.UpdateSettings();
                        bg.NeedRefresh(i, true);
                    }
                    // The flag is fixed at true, so every newly built holder leaves this loop
                    // read-only. Text boxes become ReadOnly, array viewers become ReadOnly unless
                    // they are EditDisable, and every other control is disabled.
                    bool set_block_readonly = true;
                    {
                        int ctrl_numb = settingsHolder1.GetCntrlsNum();
                        for (int i_ctrl = 0; i_ctrl < ctrl_numb; i_ctrl++)
                        {
                            Control temp_ctrl = settingsHolder1.GetCntrl(i_ctrl);

                            // A TextBox also reaches the else branch below unless it is an
                            // ArrayViewerAbstract, so it ends up both read-only and disabled.
                            if (temp_ctrl is TextBox)
                            {
                                ((TextBox)temp_ctrl).ReadOnly = set_block_readonly;
                            }

                            if (temp_ctrl is ArrayViewerAbstract)
                            {
                                var tmp = (ArrayViewerAbstract)temp_ctrl;

                                // An array viewer set to EditDisable keeps that mode; skipping it
                                // stops it from being switched to ReadOnly or EditEnable.
                                if(tmp.EditType == ArrayViewerAbstract.ArrayViewerEditType.EditDisable)
                                {
                                    continue;
                                }

                                if (set_block_readonly)
                                {
                                    tmp.EditType = ArrayViewerAbstract.ArrayViewerEditType.ReadOnly;
                                }
                                else
                                {
                                    tmp.EditType = ArrayViewerAbstract.ArrayViewerEditType.EditEnable;

                                }
                            }
                            else
                            {
                                temp_ctrl.Enabled = !set_block_readonly;
                            }
                        }
                    }
                }
                else
                {
                    // On the update path the existing controls keep their layout and only their
                    // values change. Each type calls the same updaters as UpdateSettingsFromHdd,
                    // and ERM and MM also refresh the common part, the relay SPI driver fields and
                    // the profile fields.
                    if (actual_busettings.ContainsKey(addrlst_exeptions[i]))
                    {
                        BlockSettingsAbstract block_settings_act = actual_busettings[addrlst_exeptions[i]];

                        if (block_settings_act != null)
                        {
                            // This switch has no ALL case, so an ALL group whose address has an
                            // entry in the actual settings is not updated by it.
                            switch (bg.BlockType)
                            {
                                case t_cbnt_ntwrk_dev_type.NO_TYPE:
                                    break;
                                case t_cbnt_ntwrk_dev_type.ERM:
                                    BlockSettingsShow_ERMSettings.UpdateERMValues(bg.lst_settingsHolder[i], ref block_settings_act);
                                    BlockSettings_FillCommonSettings.Update_Util_CommonPartSettings_nt(bg.lst_settingsHolder[i], ref block_settings_act);
                                    BlockSettings_FillCommonSettings.Update_Util_EnumRelaySpiDriver_Settings_nt(bg.lst_settingsHolder[i], ref block_settings_act);
                                    BlockSettings_FillCommonSettings.Update_Util_ProfileExePaSettings_nt(bg.lst_settingsHolder[i], ref block_settings_act);
                                    break;
                                case t_cbnt_ntwrk_dev_type.MM:
                                    BlockSettingsShow_MMSettings.UpdateMMValues(bg.lst_settingsHolder[i], ref block_settings_act);
                                    BlockSettings_FillCommonSettings.Update_Util_CommonPartSettings_nt(bg.lst_settingsHolder[i], ref block_settings_act);
                                    BlockSettings_FillCommonSettings.Update_Util_EnumRelaySpiDriver_Settings_nt(bg.lst_settingsHolder[i], ref block_settings_act);
                                    BlockSettings_FillCommonSettings.Update_Util_ProfileExePaSettings_nt(bg.lst_settingsHolder[i], ref block_settings_act);
                                    break;
                                case t_cbnt_ntwrk_dev_type.RXTX:
                                    BlockSettingsShow_RXSettings.UpdateRxUfValues(bg.lst_settingsHolder[i], ref block_settings_act);
                                    break;
                                case t_cbnt_ntwrk_dev_type.COMMON:
                                    BlockSettings_FillCommonSettings.UpdateCommonDevSettings(bg.lst_settingsHolder[i], ref block_settings_act);
                                    break;
                                case t_cbnt_ntwrk_dev_type.CCM:
                                    BlockSettingsShow_CCMSettings.UpdateAllCCMValues(bg.lst_settingsHolder[i], ref block_settings_act);
                                    break;
                            }
                        }
                    }
                    else if (bg.BlockType == t_cbnt_ntwrk_dev_type.ALL)
                    {
                        BlockSettingsShow_OneForAllSettings.UpdateAllOneForAllValues(bg.lst_settingsHolder[i], Device);
                    }
                }
            }

        }
        /// <summary>
        /// Pushes settings read from disk into the holders that already exist. It never creates
        /// holders, so the groups must have been built by _UpdateSettings first.
        /// Device.BlockLoadedSettingsDict is looked up by block address, and an address missing
        /// from it is skipped, except in an ALL group, whose one-for-all values are refreshed from
        /// Device.
        /// </summary>
        private void UpdateSettingsFromHdd()
        {
            if (lst_block_group_settings.Count != 0)
            {
                foreach (BlocksGroup bg in lst_block_group_settings)
                {
                    List<byte> addrlst_exeptions = bg.GetAddrLst();

                    for (int i = 0; i < addrlst_exeptions.Count; i++)
                    {
                        if (Device.BlockLoadedSettingsDict.ContainsKey(addrlst_exeptions[i]))
                        {
                            BlockSettingsAbstract block_settings_act = Device.BlockLoadedSettingsDict[addrlst_exeptions[i]];
                            if (block_settings_act != null)
                            {
                                // Uses the same dispatch as the update branch of _UpdateSettings.
                                // The ref arguments let one updater replace the reference that the
                                // next updater in the same case receives.
                                switch (bg.BlockType)
                                {
                                    case t_cbnt_ntwrk_dev_type.NO_TYPE:
                                        break;
                                    case t_cbnt_ntwrk_dev_type.ERM:
                                        BlockSettingsShow_ERMSettings.UpdateERMValues(bg.lst_settingsHolder[i], ref block_settings_act);
                                        BlockSettings_FillCommonSettings.Update_Util_CommonPartSettings_nt(bg.lst_settingsHolder[i], ref block_settings_act);
                                        BlockSettings_FillCommonSettings.Update_Util_EnumRelaySpiDriver_Settings_nt(bg.lst_settingsHolder[i], ref block_settings_act);
                                        BlockSettings_FillCommonSettings.Update_Util_ProfileExePaSettings_nt(bg.lst_settingsHolder[i], ref block_settings_act);
                                        break;
                                    case t_cbnt_ntwrk_dev_type.MM:
                                        BlockSettingsShow_MMSettings.UpdateMMValues(bg.lst_settingsHolder[i], ref block_settings_act);
                                        BlockSettings_FillCommonSettings.Update_Util_CommonPartSettings_nt(bg.lst_settingsHolder[i], ref block_settings_act);
                                        BlockSettings_FillCommonSettings.Update_Util_EnumRelaySpiDriver_Settings_nt(bg.lst_settingsHolder[i], ref block_settings_act);
                                        BlockSettings_FillCommonSettings.Update_Util_ProfileExePaSettings_nt(bg.lst_settingsHolder[i], ref block_settings_act);
                                        break;
                                    case t_cbnt_ntwrk_dev_type.RXTX:
                                        BlockSettingsShow_RXSettings.UpdateRxUfValues(bg.lst_settingsHolder[i], ref block_settings_act);
                                        break;
                                    case t_cbnt_ntwrk_dev_type.COMMON:
                                        BlockSettings_FillCommonSettings.UpdateCommonDevSettings(bg.lst_settingsHolder[i], ref block_settings_act);
                                        break;
                                    case t_cbnt_ntwrk_dev_type.CCM:
                                        BlockSettingsShow_CCMSettings.UpdateAllCCMValues(bg.lst_settingsHolder[i], ref block_settings_act);
                                        break;
                                }
                            }

                        }
                        else if (bg.BlockType == t_cbnt_ntwrk_dev_type.ALL)
                        {
                            BlockSettingsShow_OneForAllSettings.UpdateAllOneForAllValues(bg.lst_settingsHolder[i], Device);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Runs for the relaying checkbox wired in _UpdateSettings. It finds each holder that
        /// contains the sender, then matches rows by Tag: an IdentityStruct whose PoleIdentity is
        /// RELAYING_MASK and whose Param1 equals the checkbox's own Param1. Checking the box hides
        /// a matching row and its name control; unchecking shows them again. Once a mask row
        /// exists, the sender's Tag must be an IdentityStruct, or the Param1 read throws.
        /// </summary>
        private void ChbShowRelranslCmd_CheckedChanged(object sender, System.EventArgs e)
        {
            foreach (BlocksGroup bg in lst_block_group_settings)
            {
                foreach (SettingsHolder sh in bg.lst_settingsHolder)
                {
                    // Every holder of every group is searched, and each holder that contains the
                    // checkbox is processed.
                    if (sh.IsControlInLst(((CheckBox)sender)))
                    {
                        CheckBox chb = ((CheckBox)sender);
                        {
                            int ctrl_numb = sh.GetCntrlsNum();
                            for (int i_ctrl = 0; i_ctrl < ctrl_numb; i_ctrl++)
                            {
                                Control tmp = sh.GetCntrl(i_ctrl);
                                if (tmp.Tag is IdentityStruct)
                                    if (((IdentityStruct)tmp.Tag).PoleIdentity is Device_t.enum_rxtx_dgtl_settings_identity)
                                    {
                                        object PoleIdentity = (((IdentityStruct)tmp.Tag)).PoleIdentity;
                                        if (PoleIdentity is Device_t.enum_rxtx_dgtl_settings_identity &&
                                            (Device_t.enum_rxtx_dgtl_settings_identity)PoleIdentity == Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_MASK)
                                        {
                                            // Pairs a mask row with the checkbox that carries the
                                            // same Param1. A checkbox with Param1 2, for example,
                                            // controls only the mask rows whose Param1 is 2.
                                            if ((int)(((IdentityStruct)tmp.Tag).Param1) == (int)(((IdentityStruct)chb.Tag).Param1))
                                            {
                                                Control param_name_ctrl = sh.GetParamNameControl(i_ctrl);
                                                if (chb.Checked)
                                                {
                                                    ((ArrayTwoPosViewer)tmp).Close();
                                                    tmp.Visible = false;
                                                    param_name_ctrl.Visible = false;
                                                }
                                                else
                                                {
                                                    tmp.Visible = true;
                                                    param_name_ctrl.Visible = true;
                                                }
                                            }
                                        }
                                    }
                            }
                        }
                    }
                }
            }
        }




        /// <summary>
        /// Parses the sender's text as an unsigned 32-bit number. On success it writes the number
        /// as global_alrm_sett into the settings of every actual block and of the first CCM
        /// address; text that does not parse, such as "-1" or an empty box, changes nothing. Each
        /// type's array index is the block address minus that type's first address, so with
        /// ERM_First as A, the block at A+2 lands in dev_erm_settings[2].
        /// </summary>
        private void GlblAlrmLostFocus(object sender, System.EventArgs e)
        {
            uint new_val;
            if (System.UInt32.TryParse(((TextBox)sender).Text, out new_val))
            {
                byte block_addr;
                List<byte> actual_block_addresses1 = Device.GetActualAddrs();
                // CCM_First is appended so that the first CCM settings get the value even when
                // that address is not among the actual addresses. If it already is, it is written
                // twice with the same value.
                actual_block_addresses1.Add(CommClassLib.Device.Consts.DevAddrs.CCM_First);
                int val_dev_addr = 0;
                foreach (byte b_addr in actual_block_addresses1)
                {
                    block_addr = b_addr;
                    // The type taken from the address selects the settings array; addresses of any
                    // other type are left untouched.
                    switch (Device_t.CBNT_NTWRK_DEV_TYPE_GET(block_addr))
                    {
                        case (int)t_cbnt_ntwrk_dev_type.ERM:
                            val_dev_addr = block_addr - CommClassLib.Device.Consts.DevAddrs.ERM_First;
                            Device.dev_erm_settings[val_dev_addr].global_alrm_sett = new_val;
                            break;
                        case (int)t_cbnt_ntwrk_dev_type.MM:
                            val_dev_addr = block_addr - CommClassLib.Device.Consts.DevAddrs.MM_First;
                            Device.dev_mm_settings[val_dev_addr].global_alrm_sett = new_val;
                            break;
                        case (int)t_cbnt_ntwrk_dev_type.RXTX:
                            // Receivers are split by subtype. HF channels are indexed from
                            // HFChannel_First, digital channels go through a Device setter by
                            // address, and other subtypes are skipped.
                            switch (Device_t.GetDeviceSubTypeFromDevAdd(block_addr))
                            {
                                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:
                                    Device.dev_rx_hf_settings[block_addr - CommClassLib.Device.Consts.DevAddrs.HFChannel_First].global_alrm_sett = new_val;
                                    break;
                                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
                                    Device.SetRxDgtlSetGlobalAlarmSettings(block_addr, new_val);
                                    break;
                            }
                            break;
                        case (int)t_cbnt_ntwrk_dev_type.CCM:
                            val_dev_addr = block_addr - CommClassLib.Device.Consts.DevAddrs.CCM_First;
                            Device.dev_ccm_settings[val_dev_addr].global_alrm_sett = new_val;
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Same fan-out as GlblAlrmLostFocus, but for cmds_process_scenario. The value is parsed as
        /// a byte, so only 0 to 255 is accepted; "300" or "abc" leaves all settings unchanged.
        /// </summary>
        private void CmdProcessLostFocus(object sender, System.EventArgs e)
        {
            byte new_val;
            if (Byte.TryParse(((TextBox)sender).Text, out new_val))
            {
                byte block_addr;
                List<byte> actual_block_addresses1 = Device.GetActualAddrs();
                // As in GlblAlrmLostFocus, the first CCM address is always included.
                actual_block_addresses1.Add(CommClassLib.Device.Consts.DevAddrs.CCM_First);
                int val_dev_addr = 0;
                foreach (byte b_addr in actual_block_addresses1)
                {
                    block_addr = b_addr;
                    switch (Device_t.CBNT_NTWRK_DEV_TYPE_GET(block_addr))
                    {
                        case (int)t_cbnt_ntwrk_dev_type.ERM:
                            val_dev_addr = block_addr - CommClassLib.Device.Consts.DevAddrs.ERM_First;
                            Device.dev_erm_settings[val_dev_addr].cmds_process_scenario = new_val;
                            break;
                        case (int)t_cbnt_ntwrk_dev_type.MM:
                            val_dev_addr = block_addr - CommClassLib.Device.Consts.DevAddrs.MM_First;
                            Device.dev_mm_settings[val_dev_addr].cmds_process_scenario = new_val;
                            break;
                        case (int)t_cbnt_ntwrk_dev_type.RXTX:
                            switch (Device_t.GetDeviceSubTypeFromDevAdd(block_addr))
                            {
                                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:
                                    Device.dev_rx_hf_settings[block_addr - CommClassLib.Device.Consts.DevAddrs.HFChannel_First].cmds_process_scenario = new_val;
                                    break;
                                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
                                    Device.SetRxDgtlSetCmdProcessScenario(block_addr, new_val);
                                    break;
                            }
                            break;
                        case (int)t_cbnt_ntwrk_dev_type.CCM:
                            val_dev_addr = block_addr - CommClassLib.Device.Consts.DevAddrs.CCM_First;
                            Device.dev_ccm_settings[val_dev_addr].cmds_process_scenario = new_val;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The button Tag must hold the block address as a boxed byte, or the unboxing cast throws.
        /// The calibration form is chosen by the firmware version of the first HF receiver channel
        /// in the network. A version found in BlocksFirmwareDict at or above the fixed threshold
        /// opens fmCalibration. Anything else, including no HF channel or no version entry, opens
        /// mfCalibrationMaster.
        /// </summary>
        private void ButtonCalibLPA_Click(object sender, System.EventArgs e)
        {
            byte dev_addr = (byte)(((Button)sender).Tag);
            //проверка версии ПО

            List<byte> lst_addr_rx_lf = RequestManager.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.RXTX, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL);
            Device_t.FirmwareVersion tmp_fw_struct = null;
            if (lst_addr_rx_lf.Count > 0 && Device.BlocksFirmwareDict.ContainsKey(lst_addr_rx_lf[0]))
                tmp_fw_struct = Device.BlocksFirmwareDict[lst_addr_rx_lf[0]];
            if (tmp_fw_struct != null && tmp_fw_struct.FwVer >= 562992906043392)
            {
                fmCalibration calmaster_form = new fmCalibration(dev_addr);
                calmaster_form.ShowDialog();

                // Only the fmCalibration path refreshes the settings view, and only after the
                // modal dialog closes.
                this.BlockIndiRefresh_Settings(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
            }
            else
            {
                mfCalibrationMaster calmaster_form = new mfCalibrationMaster(dev_addr);
                calmaster_form.ShowDialog();
            }

        }

        /// <summary>
        /// The target comes from the selection in activeBlockGroup_settings, not from the sender,
        /// so the reset goes to whichever block is currently selected.
        /// </summary>
        private void ResetSettingsButton_Click(object sender, System.EventArgs e)
        {
            byte addr_dst = activeBlockGroup_settings.GetAddrSelectedBsi();
            RequestManager.ResetSettings(addr_dst, t_request_manager_req_holder_type.MAIN_FORM);
        }
        /// <summary>
        /// Shows the selected holder. The panel is cleared first so that only one holder sits on
        /// it, then the holder is sized to the panel; the sender is not used.
        /// </summary>
        private void BSI_ChangeSelect(Object sender)
        {
            Control sh = activeBlockGroup_settings.lst_settingsHolder[activeBlockGroup_settings.GetNumSelectedBsi()];
            pnlSettings.Controls.Clear();
            pnlSettings.Controls.Add(sh);
            sh.Size = pnlSettings.Size;
        }

        /// <summary>
        /// Before the save form opens, the selected settings tab writes its edits back: the simple
        /// tab writes, the advanced tab refills, and the old tab reads the active group's controls.
        /// The save form is modeless, so this method returns while it is still open.
        /// </summary>
        private void SettingsSave()
        {
            if (tcSettings.SelectedTab == tpSettingsSimple)
            {
                pnlSettingsSimple.Write();
            }
            if (tcSettings.SelectedTab == tpSettingsAdv)
            {
                ctlSettingsAdv.Refill();
            }
            if (tcSettings.SelectedTab == tpSettingsOld)
            {
                ReadActiveGroupSettings();
            }

            
            SaveFileForm settingsSaveForm = new SaveFileForm();
            settingsSaveForm.Show();
            settingsSaveForm.Select();
        }

        /// <summary>
        /// Opens the load form modelessly and returns at once, so this method applies nothing to
        /// the holders.
        /// </summary>
        private void SettingsLoad()
        {
            LoadFileForm settingsLoadForm = new LoadFileForm(0);
            settingsLoadForm.Show();
            settingsLoadForm.Select();
        }

        #region ВКЛАДКА ПО

        /// <summary>
        /// Replaces any held container with a new one and subscribes the firmware refresh to the
        /// view manager. Each call adds another subscription.
        /// </summary>
        private void InitFirmwareTab()
        {
            FWContainer = new FirmwareContainer();

            view_manager.RefreshViewDelegate += ViewFwTabRefresh;
        }
        /// <summary>
        /// Reacts only to the firmware refresh type; other refreshes raised through the view
        /// manager are ignored here.
        /// </summary>
        private void ViewFwTabRefresh(t_view_man_refresh_view_type _type)
        {
            if (_type == t_view_man_refresh_view_type.view_man_refresh_view_types_fw)
            {
                UpdateFWInfo();
            }
        }
        /// <summary>
        /// Clears both lists before refilling them, so repeated refreshes do not add duplicate
        /// rows. Each row is a member of t_header_struct paired with its value from the header of
        /// the firmware currently in process.
        /// </summary>
        private void UpdateFWInfo()
        {
            lv_fw_header_1.Items.Clear();
            lv_fw_header_1.Items.AddRange(ViewUtils.GetStructMembersWithValues(Device.FirmwareInProcess.Header1, typeof(t_header_struct)));
            lv_fw_header_2.Items.Clear();
            lv_fw_header_2.Items.AddRange(ViewUtils.GetStructMembersWithValues(Device.FirmwareInProcess.Header2, typeof(t_header_struct)));
        }

        //Загрузка ues-файла
        private void btn_load_firm_ware_Click(object sender, EventArgs e)
        {
            // Address 0 maps to device type 1, and any other address gets its type through
            // CBNT_NTWRK_DEV_TYPE_GET. CheckDevType uses the same rule.
            byte addr = GetSelectedAddrFromCB(cbAddrDevFW);
            OpenFileDialog open_firm_ware_file = new OpenFileDialog();
            open_firm_ware_file.Filter = ".ues-файлы (*.ues)|*.ues|All files (*.*)|*.*";
            open_firm_ware_file.FilterIndex = 1;
            // Buttons are disabled before the dialog opens and enabled only after every record
            // matches the type. A cancelled dialog or a rejected file therefore leaves them
            // disabled.
            DisableFWControls();
            if (open_firm_ware_file.ShowDialog() == DialogResult.OK)
            {
                // Only the first container from the file is used.
                FWContainer = FirmwareContainer.LoadXml(open_firm_ware_file.FileName)[0];
                byte dev_type = 0;
                if (addr == 0)
                {
                    dev_type = 1;
                }
                else
                {
                    dev_type = Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
                }
                tc_hex_files.TabPages.Clear();
                // Every record must carry the selected device type. The first mismatch clears the
                // records and stops, leaving any tabs already added for earlier records.
                foreach (FWRecord rcrd in FWContainer.Records)
                {
                    if (rcrd.Header.DevType == dev_type)
                    {
                        AddHexInfoTab(rcrd);
                    }
                    else
                    {
                        MessageBox.Show("Выбранный .ues-контейнер содержит ВПО, не соответствующее выбранному типу блока");
                        FWContainer.Records.Clear();
                        return;
                    }
                }
                EnableFWControls();
            }
        }
        //Добавление информации заголовка и ВПО из файла
        private void AddHexInfoTab(FWRecord _rcrd)
        {
            // Tabs are numbered from one using the current count, so the second record gets "[2]".
            tc_hex_files.Visible = true;
            TabPage page = new TabPage();
            page.Text = "[" + (tc_hex_files.TabPages.Count + 1).ToString() + "]";
            Label lb = new Label();
            lb.Text = "Заголовок ВПО: ";
            lb.Dock = DockStyle.Top;
            ListBox header_info = new ListBox();
            header_info.Dock = DockStyle.Fill;
            header_info.Items.Add("Тип аппарата: " + _rcrd.Header.AppType);
            header_info.Items.Add("Тип устройства: " + _rcrd.Header.DevType);
            // The tag is overwritten for each record, so after loading it holds the device type of
            // the last record shown.
            tc_hex_files.Tag = _rcrd.Header.DevType;
            header_info.Items.Add("Время: " + _rcrd.Header.Date);
            header_info.Items.Add("Версия: " + _rcrd.Header.Version);
            header_info.Items.Add("Область приложения: " + _rcrd.AppArea);
            page.Controls.Add(header_info);
            page.Controls.Add(lb);
            tc_hex_files.TabPages.Add(page);
        }
        //Отключение кнопок
        private void DisableFWControls()
        {
            // EnableFWControls switches the same seven buttons, so a button added to one list
            // needs adding to the other.
            btn_fw_header_erase.Enabled = false;
            btn_fw_header_write.Enabled = false;
            dbg_one_button_fw.Enabled = false;
            btn_fw_app_write.Enabled = false;
            btn_fw_app_verify.Enabled = false;
            btn_fw_app_verify_by_string.Enabled = false;
            btn_fw_app_cmplt.Enabled = false;
        }
        //Включение кнопок
        private void EnableFWControls()
        {
            btn_fw_header_erase.Enabled = true;
            btn_fw_header_write.Enabled = true;
            dbg_one_button_fw.Enabled = true;
            btn_fw_app_write.Enabled = true;
            btn_fw_app_verify.Enabled = true;
            btn_fw_app_verify_by_string.Enabled = true;
            btn_fw_app_cmplt.Enabled = true;
        }
        //проверка типов dev-type из загруженного ВПО и dev-type устройства
        private bool CheckDevType()
        {
            // Returns true only when the Tag of tc_hex_files is a byte equal to the selected type.
            // A tag of another type, or no tag before a file is loaded, fails the check and shows
            // the message.
            byte addr = GetSelectedAddrFromCB(cbAddrDevFW);
            byte dev_type = 0;
            if (addr == 0)
            {
                dev_type = 1;
            }
            else
            {
                dev_type = Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
            }
            if (tc_hex_files.Tag is byte)
            {
                byte tag = (byte)tc_hex_files.Tag;
                if (dev_type == tag)
                {
                    return true;
                }
            }
            MessageBox.Show(".ues-контейнер содержит ВПО, не соответствующее выбранному типу блока");
            return false;
        }
        //Вычитывание структуры FirmwareContainer_t ВПО из устройства по выбранному адресу
        private void btn_fw_header_read_Click(object sender, EventArgs e)
        {
            byte addr = GetSelectedAddrFromCB(cbAddrDevFW);
            int size = Marshal.SizeOf(typeof(t_header_struct));
            // Cancels any running action, then clears the read flag before the request so that the
            // firmware info counts as read only after this new reply.
            Device.FirmwareInProcess.FWInfoReaded = false;
            RequestManager.CancelAction();
            RequestManager.ReadFWInfo(addr);
        }
        //Запись заголовка в устройство по выбранному адресу
        private void btn_fw_header_write_Click(object sender, EventArgs e)
        {
            byte addr = GetSelectedAddrFromCB(cbAddrDevFW);
            // Requires a loaded two-record container. This handler checks the container size but
            // not the device type.
            if (FWContainer.Records != null && FWContainer.Records.Count == 2)
            {
                RequestManager.CancelAction();
                // The header comes from record 0 for area 1 and from record 1 for area 2, as the
                // firmware write and byte check pick them.
                int record_number_in_container = 0;
                // The writable area is read here to choose the headers, and read again for the
                // WriteFlash call below.
                byte area = Device.FirmwareInProcess.GetAreaToWrite();
                t_header_struct[] header_for_write = new t_header_struct[2];
                // Area 1 takes the container's first record header into slot 0 and keeps the
                // block's current Header2; area 2 keeps the block's Header1 and puts the second
                // record header into slot 1. For any other area value both slots keep their
                // default values.
                if (area == 1)
                {
                    header_for_write[0] = FWContainer.Records[record_number_in_container].Header;
                    header_for_write[1] = Device.FirmwareInProcess.Header2;
                }
                if (area == 2)
                {
                    record_number_in_container = 1;
                    header_for_write[0] = Device.FirmwareInProcess.Header1;
                    header_for_write[1] = FWContainer.Records[record_number_in_container].Header;
                }
                for (int i = 0; i < header_for_write.Length; i++)
                {
                    // The area is written into each header before marshalling, so the CRC covers
                    // it. The CRC is computed over the marshalled bytes minus the final two and
                    // stored in crc16; a 64-byte header, for example, is checksummed over its
                    // first 62 bytes.
                    header_for_write[i].AppArea2Start = area;
                    byte[] array = CommonUtils.MarshallStructToArray(header_for_write[i]);
                    Array.Resize(ref array, array.Length - 2);
                    header_for_write[i].crc16 = (ushort)CrcTool.CRC16ArrTable(array, array.Length);
                }
                // Both headers go in one request, together with the area and the final argument 3
                // that this file passes to every WriteFlash call.
                RequestManager.WriteFlash(addr, header_for_write, Device.FirmwareInProcess.GetAreaToWrite(), 3);
            }
            else
            {
                MessageBox.Show("Загрузите .ues-файл!");
            }
        }
        //Запись ВПО в устройство по выбранному адресу в выбранной области
        private void btn_write_fw_manual_Click(object sender, EventArgs e)
        {
            // Checks the device type and the two-record container, then cancels any running action
            // and sends the record for the writable area. Area 2 takes record 1, while area 1 and
            // any other value take record 0.
            byte addr = GetSelectedAddrFromCB(cbAddrDevFW);
            if (CheckDevType())
            {
                if (FWContainer.Records != null && FWContainer.Records.Count == 2)
                {
                    RequestManager.CancelAction();
                    int record_number_in_container = 0;
                    int area = Device.FirmwareInProcess.GetAreaToWrite();
                    if (area == 2)
                    {
                        record_number_in_container = 1;
                    }
                    else if (area == 1)
                    {
                        record_number_in_container = 0;
                    }
                    FWRecord record = FWContainer.Records[record_number_in_container];
                    var filename = FWContainer.Records[record_number_in_container].Key;
                    RequestManager.WriteFlash(addr, record, Device.FirmwareInProcess.GetAreaToWrite(), 3);
                }
                else
                {
                    MessageBox.Show("Загрузите .ues-файл!");
                }
            }
        }
        //Запуск обновлённого ВПО устройства по выбранному адресу в выбранной области
        private void btn_start_fw_manual_Click(object sender, EventArgs e)
        {
            byte addr = GetSelectedAddrFromCB(cbAddrDevFW);
            if (CheckDevType())
            {
                // Address 0 or the address of the device on the PC link restarts the device
                // attached to the PC, as the prompt says, so the user confirms and is then sent to
                // RegForm. Other addresses only need a confirmation that names the number.
                if(addr == 0 || addr == Device.CommonDevInfo.DevCnnctd2PCAddr)
                {
                    string message = "Вы собираетесь запустить обновлённое ВПО устройства, подключенного к ПК. После рестарта устройства, переподключите USB-кабель и пройдите процедуру авторизации. Продолжить?";
                    string caption = "Внимание!";
                    MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                    if (MessageBox.Show(this, message, caption, buttons) == DialogResult.Yes)
                    {
                        // The completion request is sent only after a Yes, and before RegForm is
                        // shown through the view manager.
                        RequestManager.fw_complete_req(addr);
                        view_manager.ShowForm(this, new ViewManFormKeyInfo(t_view_man_form_designation.view_man_form_types_start, "RegForm", typeof(RegForm)), true);
                    }
                }
                else
                {
                    string message = "Вы собираетесь запустить обновлённое ВПО устройства №"+addr+". Продолжить?";
                    string caption = "Внимание!";
                    MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                    if (MessageBox.Show(this, message, caption, buttons) == DialogResult.Yes)
                    {
                        RequestManager.fw_complete_req(addr);
                    }
                }
            }
        }
        //Проверка записанного ВПО за один широковещательный запрос
        private void btn_verify_fw_manual_Click(object sender, EventArgs e)
        {
            // Sends one verify request for the selected address once the type check passes; it
            // does not use the container's records.
            byte addr = GetSelectedAddrFromCB(cbAddrDevFW);

            if (CheckDevType())
            {
                RequestManager.verify_fw_req(addr);
            }
        }

        //Побайтная проверка записанного ВПО
        private void btn_manual_verify_fw_by_string_Click(object sender, EventArgs e)
        {
            // Runs a byte-by-byte check of the record for the writable area, using the same
            // area-to-record rule as the write handler. If the container does not hold two
            // records, nothing happens and no message is shown.
            byte addr = GetSelectedAddrFromCB(cbAddrDevFW);
            if (CheckDevType())
            {
                if (FWContainer.Records != null && FWContainer.Records.Count == 2)
                {
                    RequestManager.CancelAction();
                    int record_number_in_container = 0;
                    int area = Device.FirmwareInProcess.GetAreaToWrite();
                    if (area == 2)
                    {
                        record_number_in_container = 1;
                    }
                    else if (area == 1)
                    {
                        record_number_in_container = 0;
                    }
                    FWRecord record = FWContainer.Records[record_number_in_container];
                    RequestManager.VerifyFWbyString(addr, record);
                }
            }
        }
        #endregion
    }
}

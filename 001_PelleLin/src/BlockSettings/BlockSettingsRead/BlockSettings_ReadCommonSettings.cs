/*
 * Copies values that a user edited in WinForms controls back into a device's settings objects and
 * marks each edited control as accepted or rejected. Read_Common_Settings pairs each settings
 * holder of a block group with the address at the same index and looks up that address in the
 * device's actual settings. It then chooses reader methods by the network subtype derived from the
 * address. Each reader scans the holder's controls, handles only those whose Tag is an
 * IdentityStruct carrying its own identity enum, converts the control value and passes it to the
 * settings object, then calls UpdateDataObj.
 */
using System;
using System.Windows.Forms;
using CommClassLib.Device;
using PelleLin.Controls;
using CommClassLib.UserControls;
using CommClassLib.Utils;
using System.Net;
using DevSettingsBlockIdt = CommClassLib.Device.Device_t.CommonPartSettingsEnum;

namespace PelleLin.BlockSettings.BlockSettingsRead
{
    /// <summary>
    /// Stateless helpers: all data flows through the arguments, so the methods can be called for
    /// any group or device in any order.
    /// </summary>
    public static class BlockSettings_ReadCommonSettings
    {

        /// <summary>
        /// Entries of listAddr and lst_settingsHolder are matched by position, so the address list
        /// needs at least as many entries as there are holders, or listAddr[hold_pos] throws. Null
        /// holders and addresses with no entry in the device's actual settings are skipped without
        /// any message.
        /// </summary>
        public static void Read_Common_Settings(BlocksGroup bg, Device_t device)
        {
            var listAddr = bg.GetAddrLst();
            var devset = device.GetActualSettings();
            for(int hold_pos = 0; hold_pos < bg.lst_settingsHolder.Count; hold_pos++)
            {
                byte addr;
                addr = listAddr[hold_pos];
                SettingsHolder sttHolder = bg.lst_settingsHolder[hold_pos];
                // The null check on sttHolder here comes before the readers' own null checks, so a
                // null holder never reaches the subtype switch.
                if (devset.ContainsKey(addr) && sttHolder != null)
                {
                    // The same settings object is passed to every reader picked for this subtype,
                    // so later readers build on the values and UpdateDataObj calls made by earlier
                    // ones.
                    BlockSettingsAbstract settingsDev = devset[addr];
                    var device_network_type = Device_t.GetDeviceSubTypeFromDevAdd(addr);
                    // The subtype comes from the address alone, not from the holder's controls.
                    // NONE, INPUT, OUTPUT, LPA, FPA and mduRepeater, and any subtype not listed,
                    // run no reader, and their settings keep their previous values.
                    switch (device_network_type)
                    {
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE:
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                            break;
                        // A fire panel gets only the scan-period arrays and the self-test period;
                        // no profile or common-part fields are read for it.
                        case t_cbnt_ntwrk_dev_subtype.firePanel_nt:
                            Read_Util_InputStateScan_Settings_nt(sttHolder, ref settingsDev);
                            Read_Util_InputForSelftest_Settings_nt(sttHolder, ref settingsDev);
                            break;
                        case t_cbnt_ntwrk_dev_subtype.mduRepeater_nt:
                            break;
                        // The input-state-scan device reads the same two groups as the fire panel,
                        // then adds the profile id and the fault scenario.
                        case t_cbnt_ntwrk_dev_subtype.inputStateScan_nt:
                            Read_Util_InputStateScan_Settings_nt(sttHolder, ref settingsDev);
                            Read_Util_InputForSelftest_Settings_nt(sttHolder, ref settingsDev);
                            Read_ProfileExePa_Settings_nt(sttHolder, ref settingsDev);
                            Read_Util_CommonPart_Settings_nt(sttHolder, ref settingsDev);
                            break;
                        // Relay driver fields come first, then the profile id and the common part.
                        case t_cbnt_ntwrk_dev_subtype.relayDriver_extendExternComm_nt:
                            Read_Util_RelayDriver_Settings_nt(sttHolder, ref settingsDev);
                            Read_ProfileExePa_Settings_nt(sttHolder, ref settingsDev);
                            Read_Util_CommonPart_Settings_nt(sttHolder, ref settingsDev);
                            break;
                        case t_cbnt_ntwrk_dev_subtype.lpaWorkManaged_extendExternComm_nt:
                            Read_Util_LpaWorkManager_Settings_nt(sttHolder, ref settingsDev);
                            Read_ProfileExePa_Settings_nt(sttHolder, ref settingsDev);
                            Read_Util_CommonPart_Settings_nt(sttHolder, ref settingsDev);
                            break;
                        // Only this subtype also reads Ethernet addresses, with four readers in
                        // total on the same holder.
                        case t_cbnt_ntwrk_dev_subtype.fpaIndipendentSettings_extendExternComm_nt:
                            Read_Util_FpaIndiSettings_nt(sttHolder, ref settingsDev);
                            Read_Util_Eth_Comm_Settings_nt(sttHolder, ref settingsDev);
                            Read_ProfileExePa_Settings_nt(sttHolder, ref settingsDev);
                            Read_Util_CommonPart_Settings_nt(sttHolder, ref settingsDev);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the LPA work-manager fields. Thresholds and MODE are parsed as float from a
        /// TextBox, none_indication is passed as ComboBox text to be matched against an enum, and
        /// the measurement period is parsed as uint.
        /// </summary>
        static void Read_Util_LpaWorkManager_Settings_nt(SettingsHolder _settingsHolder, 
            ref BlockSettingsAbstract _settings)
        {
            if (_settingsHolder != null)
            {
                int cnt = _settingsHolder.GetCntrlsNum();
                Control cntrl;
                for (int hold_pos = 0; hold_pos < cnt; hold_pos++)
                {
                    cntrl = _settingsHolder.GetCntrl(hold_pos);
                    // Controls tagged with another enum are skipped, which lets one holder carry
                    // fields for several readers at once.
                    if (cntrl.Tag is IdentityStruct && ((IdentityStruct)cntrl.Tag).PoleIdentity is Device_t.enum_lpa_work_manager_identity)
                    {
                        Device_t.enum_lpa_work_manager_identity devIdt = (Device_t.enum_lpa_work_manager_identity)((IdentityStruct)cntrl.Tag).PoleIdentity;
                        switch (devIdt)
                        {
                            case Device_t.enum_lpa_work_manager_identity.MODE:
                            case Device_t.enum_lpa_work_manager_identity.alarm_IL_min_thld:
                            case Device_t.enum_lpa_work_manager_identity.trouble_IL_max_thld:
                            case Device_t.enum_lpa_work_manager_identity.trouble_IL_min_thld:
                            case Device_t.enum_lpa_work_manager_identity.stopwork_IL_min_thld:
                            case Device_t.enum_lpa_work_manager_identity.trouble_FSC_max_thld:
                                float flt_array1;
                                // float.TryParse uses the current culture, so whether "1.5" or
                                // "1,5" is accepted depends on the machine's settings. The &&
                                // short-circuits: text that fails to parse never reaches the
                                // setter, and either failure turns the box red.
                                if (float.TryParse(((TextBox)cntrl).Text, out flt_array1)
                                    && _settings.SetSettingsValueFromObject((IdentityStruct)cntrl.Tag, flt_array1))
                                {
                                    // Restoring the parent's color clears a red mark left by an
                                    // earlier failed read; a control with no parent keeps its
                                    // current color.
                                    if (cntrl.Parent != null)
                                        cntrl.BackColor = cntrl.Parent.BackColor;
                                }
                                else
                                    cntrl.BackColor = System.Drawing.Color.Red;
                                break;

                            case Device_t.enum_lpa_work_manager_identity.none_indication: // combobox
                                // Success depends only on SetStringToEnum matching the ComboBox
                                // text; no number parsing happens for this field.
                                if (_settings.SetStringToEnum((IdentityStruct)cntrl.Tag, ((ComboBox)cntrl).Text))
                                {
                                    if (cntrl.Parent != null)
                                        cntrl.BackColor = cntrl.Parent.BackColor;
                                }
                                else
                                    cntrl.BackColor = System.Drawing.Color.Red;
                                break;

                            case Device_t.enum_lpa_work_manager_identity.pa_IL_meas_period:
                                uint uint_array1;
                                // uint.TryParse rejects negative and fractional text, so "-5" or
                                // "2.5" turns the box red and the period is left unchanged.
                                if (uint.TryParse(((TextBox)cntrl).Text, out uint_array1)
                                && _settings.SetSettingsValueFromObject((IdentityStruct)cntrl.Tag, uint_array1))
                                {
                                    if (cntrl.Parent != null)
                                        cntrl.BackColor = cntrl.Parent.BackColor;
                                }
                                else
                                    cntrl.BackColor = System.Drawing.Color.Red;
                                break;
                        }
                    }
                }
                // Called once after the loop even when some controls failed, so valid fields are
                // committed while the rejected ones keep their old values.
                _settings.UpdateDataObj();
            }
        }

        /// <summary>
        /// Reads only the profile id, parsed as a byte: text from 0 to 255 is accepted, while "256"
        /// or an empty box fails and is marked red.
        /// </summary>
        public static void Read_ProfileExePa_Settings_nt(SettingsHolder _settingsHolder,
            ref BlockSettingsAbstract _settings)
        {
            if (_settingsHolder != null)
            {
                int cnt = _settingsHolder.GetCntrlsNum();
                Control cntrl;
                for (int hold_pos = 0; hold_pos < cnt; hold_pos++)
                {
                    cntrl = _settingsHolder.GetCntrl(hold_pos);
                    if (cntrl.Tag is IdentityStruct && ((IdentityStruct)cntrl.Tag).PoleIdentity is Device_t.enum_profile_exe_pa_identity)
                    {
                        switch ((Device_t.enum_profile_exe_pa_identity)((IdentityStruct)cntrl.Tag).PoleIdentity)
                        {
                            case Device_t.enum_profile_exe_pa_identity.wr_flash_profile_id:
                                byte id;
                                if (byte.TryParse(((TextBox)cntrl).Text, out id)
                                    && _settings.SetSettingsValueFromObject((IdentityStruct)cntrl.Tag, id))
                                {
                                    if (cntrl.Parent != null)
                                        cntrl.BackColor = cntrl.Parent.BackColor;
                                }
                                else
                                    cntrl.BackColor = System.Drawing.Color.Red;
                                break;
                        }
                    }
                }
                _settings.UpdateDataObj();
            }
        }
        /// <summary>
        /// Reads only FAULT_SCENARIO, with the same byte range and red marking as the profile id
        /// reader.
        /// </summary>
        public static void Read_Util_CommonPart_Settings_nt(SettingsHolder _settingsHolder,
            ref BlockSettingsAbstract _settings)
        {
            if (_settingsHolder != null)
            {
                int cnt = _settingsHolder.GetCntrlsNum();
                Control cntrl;
                for (int hold_pos = 0; hold_pos < cnt; hold_pos++)
                {
                    cntrl = _settingsHolder.GetCntrl(hold_pos);
                    if (cntrl.Tag is IdentityStruct && ((IdentityStruct)cntrl.Tag).PoleIdentity is Device_t.CommonPartSettingsEnum)
                    {
                        switch ((Device_t.CommonPartSettingsEnum)((IdentityStruct)cntrl.Tag).PoleIdentity)
                        {
                            case Device_t.CommonPartSettingsEnum.FAULT_SCENARIO:
                                byte id;
                                if (byte.TryParse(((TextBox)cntrl).Text, out id)
                                    && _settings.SetSettingsValueFromObject((IdentityStruct)cntrl.Tag, id))
                                {
                                    if (cntrl.Parent != null)
                                        cntrl.BackColor = cntrl.Parent.BackColor;
                                }
                                else
                                    cntrl.BackColor = System.Drawing.Color.Red;
                                break;
                        }
                    }
                }
                _settings.UpdateDataObj();
            }
        }

        /// <summary>
        /// Both scan periods come from an ArrayViewer as ushort arrays. No text is parsed, so the
        /// control turns red only when the setter returns false.
        /// </summary>
        static void Read_Util_InputStateScan_Settings_nt(SettingsHolder _settingsHolder, 
            ref BlockSettingsAbstract _settings)
        {
            if (_settingsHolder != null)
            {
                int cnt = _settingsHolder.GetCntrlsNum();
                Control cntrl;
                for (int hold_pos = 0; hold_pos < cnt; hold_pos++)
                {
                    cntrl = _settingsHolder.GetCntrl(hold_pos);
                    if (cntrl.Tag is IdentityStruct && ((IdentityStruct)cntrl.Tag).PoleIdentity is Device_t.t_input_state_scan_settings_nt_enum)
                    {
                        Device_t.t_input_state_scan_settings_nt_enum devIdt = (Device_t.t_input_state_scan_settings_nt_enum)(((IdentityStruct)cntrl.Tag).PoleIdentity);
                        switch (devIdt)
                        {
                            case Device_t.t_input_state_scan_settings_nt_enum.ANTIBOUNCE_PERIOD:
                            case Device_t.t_input_state_scan_settings_nt_enum.DISA_PERIOD:
                                ushort[] ushort_array1 = ((ArrayViewer)cntrl).GetUShortArrToView();
                                if (_settings.SetSettingsValueFromObject((IdentityStruct)cntrl.Tag, ushort_array1))
                                {
                                    if (cntrl.Parent != null)
                                        cntrl.BackColor = cntrl.Parent.BackColor;
                                }
                                else
                                    cntrl.BackColor = System.Drawing.Color.Red;
                                break;
                        }
                    }
                }
                _settings.UpdateDataObj();
            }
        }

        /// <summary>
        /// Both FPA fields are ComboBoxes whose selected text is matched to an enum by
        /// SetStringToEnum.
        /// </summary>
        static void Read_Util_FpaIndiSettings_nt(SettingsHolder _settingsHolder, 
            ref BlockSettingsAbstract _settings)
        {
            if (_settingsHolder != null)
            {
                int cnt = _settingsHolder.GetCntrlsNum();
                Control cntrl;
                for (int hold_pos = 0; hold_pos < cnt; hold_pos++)
                {
                    cntrl = _settingsHolder.GetCntrl(hold_pos);
                    if (cntrl.Tag is IdentityStruct && ((IdentityStruct)cntrl.Tag).PoleIdentity is Device_t.enum_fpa_identity)
                    {
                        Device_t.enum_fpa_identity devIdt = (Device_t.enum_fpa_identity)(((IdentityStruct)cntrl.Tag).PoleIdentity);
                        switch (devIdt)
                        {
                            case Device_t.enum_fpa_identity.FPA_INDI_SCENARIO:
                            case Device_t.enum_fpa_identity.CMDS_CS_INDI_ROUTE: // combobox
                                if (_settings.SetStringToEnum((IdentityStruct)cntrl.Tag, ((ComboBox)cntrl).Text))
                                {
                                    if (cntrl.Parent != null)
                                        cntrl.BackColor = cntrl.Parent.BackColor;
                                }
                                else
                                    cntrl.BackColor = System.Drawing.Color.Red;
                                break;
                        }
                    }
                }
                _settings.UpdateDataObj();
            }
        }
        /// <summary>
        /// Reads IP, gateway and mask through Control.Text, so any control type can carry these
        /// fields.
        /// </summary>
        static void Read_Util_Eth_Comm_Settings_nt(SettingsHolder _settingsHolder,
            ref BlockSettingsAbstract _settings)
        {
            if (_settingsHolder != null)
            {
                int cnt = _settingsHolder.GetCntrlsNum();
                Control cntrl;
                for (int hold_pos = 0; hold_pos < cnt; hold_pos++)
                {
                    cntrl = _settingsHolder.GetCntrl(hold_pos);
                    if (cntrl.Tag is IdentityStruct && ((IdentityStruct)cntrl.Tag).PoleIdentity is Device_t.enum_eth_comm_identity)
                    {
                        Device_t.enum_eth_comm_identity devIdt = (Device_t.enum_eth_comm_identity)(((IdentityStruct)cntrl.Tag).PoleIdentity);
                        switch (devIdt)
                        {
                            case Device_t.enum_eth_comm_identity.IP:
                            case Device_t.enum_eth_comm_identity.GW:
                            case Device_t.enum_eth_comm_identity.MASK:
                                IPAddress ip_array1;
                                // IPAddress.TryParse also accepts short forms, e.g. "10.1" becomes
                                // 10.0.0.1. An IPv6 text gives 16 bytes instead of 4, and only the
                                // setter decides whether that length is accepted.
                                if (IPAddress.TryParse(cntrl.Text, out ip_array1)
                                    && _settings.SetSettingsValueFromObject((IdentityStruct)cntrl.Tag, ip_array1.GetAddressBytes()))
                                {
                                    if (cntrl.Parent != null)
                                        cntrl.BackColor = cntrl.Parent.BackColor;
                                }
                                else
                                    cntrl.BackColor = System.Drawing.Color.Red;
                                break;
                        }
                    }
                }
                _settings.UpdateDataObj();
            }
        }


        /// <summary>
        /// Reads only SLFTST_PERIOD; the field is matched in the if condition itself instead of
        /// through a switch.
        /// </summary>
        static void Read_Util_InputForSelftest_Settings_nt(SettingsHolder _settingsHolder,
            ref BlockSettingsAbstract _settings)
        {
            if (_settingsHolder != null)
            {
                int cnt = _settingsHolder.GetCntrlsNum();
                Control cntrl;
                for (int hold_pos = 0; hold_pos < cnt; hold_pos++)
                {
                    cntrl = _settingsHolder.GetCntrl(hold_pos);
                    if (cntrl.Tag is IdentityStruct && ((IdentityStruct)cntrl.Tag).PoleIdentity is Device_t.t_input_for_selftest_settings_nt_enum 
                        && (Device_t.t_input_for_selftest_settings_nt_enum)((IdentityStruct)cntrl.Tag).PoleIdentity == Device_t.t_input_for_selftest_settings_nt_enum.SLFTST_PERIOD)
                    {
                        ushort ushort_array1;
                        bool rslt = false;
                        // The cast to NumericUpDown throws InvalidCastException for any other
                        // control type, and the catch then reads the control as a TextBox. A
                        // NumericUpDown value of 30 becomes "30" and parses, while 12.5 becomes
                        // "12.5" and fails ushort parsing.
                        try
                        {
                            // Если контрол - это NumericUpDown, используем его значение напрямую
                            rslt = ushort.TryParse(((NumericUpDown)cntrl).Value.ToString(), out ushort_array1);
                        }
                        catch
                        {
                            // В противном случае, преобразуем текстовое поле в число
                            rslt = ushort.TryParse(((TextBox)cntrl).Text, out ushort_array1);
                        }

                        // If parsing fails, the setter is not called and the control turns red.
                        if (rslt && _settings.SetSettingsValueFromObject((IdentityStruct)cntrl.Tag, ushort_array1))
                        {
                            if (cntrl.Parent != null)
                                cntrl.BackColor = cntrl.Parent.BackColor;
                        }


                        else
                            cntrl.BackColor = System.Drawing.Color.Red;
                    }
                }
                _settings.UpdateDataObj();
            }
        }
        /// <summary>
        /// Reads the relay driver's scaled sound-template byte and its two index arrays. Only the
        /// scalar field changes the control's color.
        /// </summary>
        public static void Read_Util_RelayDriver_Settings_nt(SettingsHolder _settingsHolder,
            ref BlockSettingsAbstract _settings)
        {
            if (_settingsHolder != null)
            {
                int cnt = _settingsHolder.GetCntrlsNum();
                Control cntrl;
                for (int hold_pos = 0; hold_pos < cnt; hold_pos++)
                {
                    cntrl = _settingsHolder.GetCntrl(hold_pos);
                    // Обработка контрола определенного типа
                    if (cntrl.Tag is IdentityStruct && ((IdentityStruct)cntrl.Tag).PoleIdentity is Device_t.t_relay_driver_settings_nt_enum)
                    {
                        Device_t.t_relay_driver_settings_nt_enum devIdt = (Device_t.t_relay_driver_settings_nt_enum)(((IdentityStruct)cntrl.Tag).PoleIdentity);
                        switch (devIdt)
                        {
                            // The displayed value is divided by 100 before being stored as a byte,
                            // e.g. 500 becomes 5. A value of 550 becomes "5.5", which fails byte
                            // parsing and turns the control red.
                            case Device_t.t_relay_driver_settings_nt_enum.relay_sounds_upgrade_templt:
                                byte ushort_array1;
                                bool parse_ok = false;
                                decimal local_decimal;
                                // For a control that is not a NumericUpDown, Convert.ToDecimal
                                // throws FormatException on non-numeric or empty text. The catch
                                // then parses the raw text as a byte without the division by 100.
                                try
                                {
                                    NumericUpDown numUpDown = cntrl as NumericUpDown;
                                    local_decimal = (numUpDown != null) ?
                                        numUpDown.Value / 100 :
                                        Convert.ToDecimal(cntrl.Text) / 100;
                                    parse_ok = byte.TryParse(local_decimal.ToString(), out ushort_array1);
                                }
                                catch
                                {
                                    parse_ok = byte.TryParse(((TextBox)cntrl).Text, out ushort_array1);
                                }

                                // A byte parse that succeeds on either path goes to the setter;
                                // otherwise the setter is not called and the control turns red.
                                if (parse_ok && _settings.SetSettingsValueFromObject((IdentityStruct)cntrl.Tag, ushort_array1))
                                {
                                    if (cntrl.Parent != null && cntrl.Parent != null)
                                        cntrl.BackColor = cntrl.Parent.BackColor;
                                }
                                else
                                {
                                    cntrl.BackColor = System.Drawing.Color.Red;
                                }

                                break;
                            // Both index arrays use the current settings value only to learn the
                            // target shape. Neither result changes the control's color, and the
                            // setter's return value is ignored.
                            case Device_t.t_relay_driver_settings_nt_enum.sbt_actiovation_indx_array:
                            case Device_t.t_relay_driver_settings_nt_enum.scheduled_act_idx_array:
                                IdentityStruct _idt_str;
                                _idt_str = (IdentityStruct)cntrl.Tag;
                                object obj2;
                                // If the field cannot be read or is not an array, nothing is
                                // stored for this control.
                                bool bslt = _settings.GetSettingsField(_idt_str, out obj2);
                                var arrayViewer = (ArrayViewer)cntrl;
                                if (bslt && obj2 is Array)
                                {
                                    Array array = (Array)obj2;
                                    // Проверяем, если первый элемент массива - это также массив,
                                    // то имеем дело с многомерным массивом.
                                    if (array.GetValue(0) is Array)
                                    {
                                        int[] arr1d = arrayViewer.Array_to_view;

                                        int lenArray = array.Length;
                                        int lenSubArray = ((Array)array.GetValue(0)).Length;

                                        // The flat array needs at least lenArray * lenSubArray
                                        // elements. With 3 rows of 4, the last index read is 11.
                                        ushort[][] dst_applyArr = new ushort[lenArray][];
                                        for (int i = 0; i < lenArray; i++)
                                        {
                                            dst_applyArr[i] = new ushort[lenSubArray];
                                            for (int j = 0; j < lenSubArray; j++)
                                            {
                                                // Row-major mapping: with rows of 4, i = 2 and j = 1
                                                // read flat index 2 * 4 + 1 = 9.
                                                int index = i * lenSubArray + j;

                                                // Обращаемся к 1d массиву, используя формулу перехода между размерностями одного и многомерного массива,
                                                dst_applyArr[i][j] = (ushort)arr1d[index];
                                            }
                                        }
                                        _settings.SetSettingsValueFromObject(_idt_str, dst_applyArr);
                                    }
                                    else
                                    {
                                        // A one-dimensional target takes the viewer's ushort array
                                        // directly, with no reshaping.
                                        ushort[] dst_applyArr = arrayViewer.GetUShortArrToView();
                                        _settings.SetSettingsValueFromObject(_idt_str, dst_applyArr);
                                    }
                                }

                                break;
                        }
                    }
                }
                // Commits whatever the setter accepted, including array fields whose setter call
                // returned false without any visible mark.
                _settings.UpdateDataObj();
            }
        }

        /// <summary>
        /// Unlike the other readers, this one expects the Tag to be the enum value itself rather
        /// than an IdentityStruct, and it writes straight into fields of the passed settings value.
        /// </summary>
        static void Read_CommonValuesOfCommonSettings_nt(SettingsHolder _settingsHolder, 
            ref Device_t.CommonDevSettings_nt settings)
        {
            if (_settingsHolder != null)
            {
                int cnt = _settingsHolder.GetCntrlsNum();
                Control cntrl;
                for (int hold_pos = 0; hold_pos < cnt; hold_pos++)
                {
                    cntrl = _settingsHolder.GetCntrl(hold_pos);
                    // The null-conditional check skips null controls as well as controls with
                    // other tags.
                    if (cntrl?.Tag is Device_t.enum_common_settings_identity)
                    {
                        switch ((Device_t.enum_common_settings_identity)cntrl.Tag)
                        {
                            case Device_t.enum_common_settings_identity.CMDS_PROCESS_SCENARIO:
                                // TryParse writes its out argument even on failure, so unparsable
                                // or out-of-range text sets cmds_process_scenario to 0. No color
                                // marks the error.
                                byte.TryParse(((TextBox)(cntrl)).Text, out settings.cmds_process_scenario);
                                break;
                            case Device_t.enum_common_settings_identity.alarm_IL_min_thld:
                                // Likewise, a bad threshold text sets global_alrm_sett to 0 rather
                                // than keeping the previous value.
                                uint.TryParse(((TextBox)(cntrl)).Text, out settings.global_alrm_sett);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }
    }
}

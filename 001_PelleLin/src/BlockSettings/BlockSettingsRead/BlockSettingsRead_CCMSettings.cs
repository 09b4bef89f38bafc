/*
 * Copies the values edited on the central-module tab back into each block's settings object and
 * marks each rejected field red. For each SettingsHolder in the group, it takes the block address
 * at the same list position and looks that address up in the device's current settings. It then
 * walks the holder's controls and dispatches on the enum type and value stored in each
 * IdentityStruct tag. Plain fields are parsed and written directly. The three flag controls are
 * merged into single bits of the shared ccm_set_fl1 word by read-modify-write. UpdateDataObj runs
 * once per block, after all its controls have been handled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using CommClassLib.Device;
using PelleLin.Controls;
using CommClassLib.UserControls;

namespace PelleLin.BlockSettings.BlockSettingsRead
{
    /// <summary>
    /// Класс предназначен для считывания всех параметров, которые находятся в таблице на вкладке ЦКМ
    /// </summary>
    public static class BlockSettingsRead_CCMSettings
    {
        /// <summary>
        /// Считываем все параметры со вкладки ЦКМ
        /// Для этого проходимся по всем объектам SettingsHolder группы блоков
        /// Берём адрес блока, по адресу узнаем соответствующие настройки и помещаем в них данные из интерфейса
        /// </summary>
        public static void ReadAllCCMValues(BlocksGroup bg, CommClassLib.Device.Device_t device)
        {
            // The address list is read in step with lst_settingsHolder: position i of one belongs
            // to position i of the other, so the list needs at least as many entries as there are
            // holders.
            List<byte> blockaddrless = bg.GetAddrLst();
            // A block is skipped, with its controls left untouched, if its address has no entry
            // here or if its entry or its holder is null.
            Dictionary<byte, BlockSettingsAbstract> settingsobject = device.GetActualSettings();

            // Holders are processed in list order, and each block's writes finish with its own
            // UpdateDataObj before the next block starts.
            for (int chetchik_settingsholderov = 0; chetchik_settingsholderov < bg.lst_settingsHolder.Count; chetchik_settingsholderov++)
            {

                //Получаем адрес блока, к которому привязываем текущий объект SettingsHolder
                byte bl_adr = blockaddrless[chetchik_settingsholderov];

                //Объект, описывающий настройки, отоброжённые в текущем SettingsHolder
                SettingsHolder i_settingsholder = bg.lst_settingsHolder[chetchik_settingsholderov];


                if (settingsobject.ContainsKey(bl_adr) && i_settingsholder != null)
                {

                    BlockSettingsAbstract setObj = settingsobject[bl_adr];

                    if (setObj != null)
                    {

                        int cntrl_num = i_settingsholder.GetCntrlsNum();

                        for (int chetchik_cntrl = 0; chetchik_cntrl < cntrl_num; chetchik_cntrl++)
                        {
                            //Получаем текущий эелемент
                            Control curr_ctrl = i_settingsholder.GetCntrl(chetchik_cntrl);



                            // BIT_MASK and LOCATION, from two different identity enums, follow the
                            // same rule. The text must parse as a byte (0 to 255) and the settings
                            // object must accept it, or the field turns red. On success the field
                            // takes its parent's colour again, which clears an earlier red mark.
                            if ((curr_ctrl.Tag is IdentityStruct) && ((IdentityStruct)curr_ctrl.Tag).PoleIdentity is Device_t.enum_profile_exe_pa_identity)
                            {
                                if ((Device_t.enum_profile_exe_pa_identity)((IdentityStruct)curr_ctrl.Tag).PoleIdentity == Device_t.enum_profile_exe_pa_identity.BIT_MASK)
                                {
                                    if (byte.TryParse(((TextBox)curr_ctrl).Text, out byte tmp_addr) == true && setObj.SetSettingsValueFromObject(((IdentityStruct)curr_ctrl.Tag), tmp_addr))
                                    {
                                        if (curr_ctrl.Parent != null)
                                        {
                                            curr_ctrl.BackColor = curr_ctrl.Parent.BackColor;
                                        }
                                    }
                                    else
                                    {
                                        curr_ctrl.BackColor = Color.Red;
                                    }
                                }

                            }
                            else if ((curr_ctrl.Tag is IdentityStruct) && ((IdentityStruct)curr_ctrl.Tag).PoleIdentity is Device_t.CommonPartSettingsEnum)
                            {
                                // Same byte rule as BIT_MASK. For example, "300" fails
                                // byte.TryParse, so the box turns red and nothing is written.
                                if ((Device_t.CommonPartSettingsEnum)((IdentityStruct)curr_ctrl.Tag).PoleIdentity == Device_t.CommonPartSettingsEnum.LOCATION)
                                {
                                    if (byte.TryParse(((TextBox)curr_ctrl).Text, out byte tmp_addr) == true && setObj.SetSettingsValueFromObject(((IdentityStruct)curr_ctrl.Tag), tmp_addr))
                                    {
                                        if (curr_ctrl.Parent != null)
                                        {
                                            curr_ctrl.BackColor = curr_ctrl.Parent.BackColor;
                                        }
                                    }
                                    else
                                    {
                                        curr_ctrl.BackColor = Color.Red;
                                    }
                                }

                            }
                            else if ((curr_ctrl.Tag is IdentityStruct) && ((IdentityStruct)curr_ctrl.Tag).PoleIdentity is Device_t.enum_ccm_settings_identity)
                            {
                                // Each flag case below reads ccm_set_fl1 first and stops silently
                                // if the field is unavailable. It then clears only its own bit and
                                // keeps the rest of the word as read.
                                switch ((Device_t.enum_ccm_settings_identity)((IdentityStruct)curr_ctrl.Tag).PoleIdentity)
                                {
                                    case Device_t.enum_ccm_settings_identity.save_events_on_sd:
                                        {
                                            // The identity carries ccm_set_fl1 with -1 parameters,
                                            // so the whole flag word is read and written rather
                                            // than the field named on the control.
                                            IdentityStruct indent_raw_evs_wr_req = new IdentityStruct(Device_t.enum_ccm_settings_identity.ccm_set_fl1, -1, -1);

                                            if (setObj.GetSettingsField(indent_raw_evs_wr_req, out object setObJS) == false)
                                            {
                                                break;
                                            }

                                            // Bit 0 is set for any selection after the first item.
                                            // It is cleared for the first item or for no selection
                                            // (index -1). Example: word 6 (binary 110) with index
                                            // 1 becomes 7; with index 0 it stays 6.
                                            uint _temp_prtct_k = (((ComboBox)curr_ctrl).SelectedIndex) > 0 ? 1U : 0U;
                                            uint _temp_ccm_set_fl1 = ((uint)setObJS & (~((uint)1 << 0))) | (_temp_prtct_k << 0);

                                            setObj.SetSettingsValueFromObject(indent_raw_evs_wr_req, _temp_ccm_set_fl1);
                                            break;
                                        }
                                    /// Sensor Supply Control, thus saving energy
                                    case Device_t.enum_ccm_settings_identity.ssc_flag:
                                        {
                                            IdentityStruct indent_en_supply_k = new IdentityStruct(Device_t.enum_ccm_settings_identity.ccm_set_fl1, -1, -1);

                                            if (setObj.GetSettingsField(indent_en_supply_k, out object setObJS) == false)
                                            {
                                                break;
                                            }

                                            // The checkbox is inverted: unchecked sets bit 1 and
                                            // checked clears it. Example: word 5 (binary 101)
                                            // becomes 7 when unchecked and stays 5 when checked.
                                            uint _temp_supply_k = (!((CheckBox)curr_ctrl).Checked) ? 1U : (0U);
                                            uint _temp_ccm_set_fl1 = (((uint)setObJS) & ~((uint)1 << 1)) | (_temp_supply_k << 1);

                                            setObj.SetSettingsValueFromObject(indent_en_supply_k, _temp_ccm_set_fl1);
                                            break;
                                        }
                                    /// Protection against spontaneous power off repeaters
                                    case Device_t.enum_ccm_settings_identity.protection_edsr:
                                        {
                                            IdentityStruct indent_sfr_prtct_k = new IdentityStruct(Device_t.enum_ccm_settings_identity.ccm_set_fl1, -1, -1);

                                            if (setObj.GetSettingsField(indent_sfr_prtct_k, out object setObJS) == false)
                                            {
                                                break;
                                            }

                                            // Bit 2 follows the same combo rule as bit 0 above.
                                            // Example: word 1 with index 2 becomes 5.
                                            uint _temp_prtct_k = (((ComboBox)curr_ctrl).SelectedIndex) > 0 ? 1U : 0U;
                                            uint _temp_ccm_set_fl1 = (((uint)setObJS) & ~((uint)1 << 2)) | (_temp_prtct_k << 2);

                                            setObj.SetSettingsValueFromObject(indent_sfr_prtct_k, _temp_ccm_set_fl1);
                                            break;
                                        }
                                    /// 0 - NU, 1 - Uitpu, 2 - Uchpu, 3 - Isp, 4 - I12, 5 - I48, 6 - U12, 7 - U48
                                    case Device_t.enum_ccm_settings_identity.ccm_ssrc_to_adc_value_type:
                                    case Device_t.enum_ccm_settings_identity.ccm_bl_ssrc_to_adc_value_type:
                                    case Device_t.enum_ccm_settings_identity.ccm_anol_gear:
                                        // These three identities are handled only for ComboBox
                                        // controls; any other control type under them is left
                                        // alone, colour included.
                                        if (!((curr_ctrl) is ComboBox)) break;
                                        // The combo's text, not its index, is converted to the
                                        // enum value by the settings object. A text it cannot map
                                        // marks the box red.
                                        if (setObj.SetStringToEnum((IdentityStruct)curr_ctrl.Tag, ((ComboBox)curr_ctrl).Text))
                                        {
                                            if (curr_ctrl.Parent != null)
                                            {
                                                curr_ctrl.BackColor = curr_ctrl.Parent.BackColor;
                                            }
                                        }
                                        else
                                        {
                                            curr_ctrl.BackColor = Color.Red;
                                        }
                                        break;
                                    /// Ограничение номинального напряжения
                                    case Device_t.enum_ccm_settings_identity.ccm_vnom_limit:
                                        {
                                            ComboBox curr_ctrl_cmb_box = (ComboBox)curr_ctrl;
                                            // Param1 of the tag is the index of the element this
                                            // combo edits within the ccm_vnom_limit array.
                                            int arr_Vbel_idx = (int)((IdentityStruct)curr_ctrl_cmb_box.Tag).Param1;

                                            // The whole array is fetched, one element is replaced,
                                            // and the whole array is written back, so the other
                                            // elements keep the values the settings object already
                                            // holds.
                                            Array arr_Vbel_current = setObj.GetSettingsArray(new IdentityStruct(Device_t.enum_ccm_settings_identity.ccm_vnom_limit, -1, -1));
                                            byte _byte_temp = 0;
                                            // A plain number is stored as is; any other text is
                                            // parsed as a CCMAlarmRelayEx name and converted to
                                            // its byte.
                                            if (!byte.TryParse(curr_ctrl_cmb_box.Text, out _byte_temp))
                                            {
                                                _byte_temp = Device_t.CCMAlarmRelayEx.ToByte(Device_t.CCMAlarmRelayEx.Parse(curr_ctrl_cmb_box.Text));
                                            }
                                            // Array.SetValue needs arr_Vbel_idx to lie within the
                                            // array and a byte to be storable in its element type.
                                            arr_Vbel_current.SetValue(_byte_temp, arr_Vbel_idx);

                                            if (setObj.SetSettingsValueFromObject(arr_Vbel_current, Device_t.enum_ccm_settings_identity.ccm_vnom_limit, -1, -1))
                                            {
                                                if (curr_ctrl.Parent != null)
                                                {
                                                    curr_ctrl.BackColor = curr_ctrl.Parent.BackColor;
                                                }
                                            }
                                            else
                                            {
                                                curr_ctrl.BackColor = Color.Red;
                                            }
                                            break;
                                        }
                                    /// Turning on AI and DI on shift forward
                                    case Device_t.enum_ccm_settings_identity.ccm_school_gear:
                                        {
                                            byte u8_val = 0;
                                            bool[] arr_val = ((ArrayTwoPosViewer)curr_ctrl).Array_to_view;
                                            // Each true entry i sets bit i. Example: [true, false,
                                            // true] gives 5. Entries from index 8 up add nothing,
                                            // because the shifted value is cast to a byte.
                                            for (int i = 0; i < arr_val.Length; i++)
                                            {
                                                if (arr_val[i])
                                                {
                                                    u8_val |= (byte)((byte)1 << i);
                                                }
                                            }
                                            // The tag's identity is rebuilt with -1 parameters, so
                                            // the packed byte is written as the whole field.
                                            IdentityStruct indent = new IdentityStruct(((IdentityStruct)curr_ctrl.Tag).PoleIdentity, -1, -1);
                                            if (setObj.SetSettingsValueFromObject(indent, u8_val))
                                            {
                                                if (curr_ctrl.Parent != null)
                                                {
                                                    curr_ctrl.BackColor = curr_ctrl.Parent.BackColor;
                                                }
                                            }
                                            else
                                            {
                                                curr_ctrl.BackColor = Color.Red;
                                            }
                                            break;
                                        }
                                    /// System de-energize error detection interval
                                    case Device_t.enum_ccm_settings_identity.mpz_vdd_pause:
                                        // The interval must parse as an unsigned 16-bit value, 0
                                        // to 65535. Anything else, or a value the settings object
                                        // refuses, marks the box red.
                                        if (ushort.TryParse(((TextBox)curr_ctrl).Text, out ushort ushrt_val) == true && setObj.SetSettingsValueFromObject(((IdentityStruct)curr_ctrl.Tag), ushrt_val) == true)
                                        {
                                            if (curr_ctrl.Parent != null)
                                            {
                                                curr_ctrl.BackColor = curr_ctrl.Parent.BackColor;
                                            }
                                        }
                                        else
                                        {
                                            curr_ctrl.BackColor = Color.Red;
                                        }
                                        break;
                                    /// Common operating mode
                                    case Device_t.enum_ccm_settings_identity.MODE:
                                        // The selected index itself is the stored mode value, so
                                        // the order of combo items must follow the mode numbering.
                                        byte _temp_val = (byte)((ComboBox)curr_ctrl).SelectedIndex;
                                        if (setObj.SetSettingsValueFromObject(_temp_val, Device_t.enum_ccm_settings_identity.MODE, -1, -1) == true)
                                        {
                                            if (curr_ctrl.Parent != null)
                                            {
                                                curr_ctrl.BackColor = curr_ctrl.Parent.BackColor;
                                            }
                                        }
                                        else
                                        {
                                            curr_ctrl.BackColor = Color.Red;
                                        }
                                        break;
                                    // Identities of this enum without a case here are ignored, and
                                    // so are their controls.
                                    default:
                                        break;
                                }
                            }


                        }

                        // Called once per block, after every control of that block has written its
                        // value.
                        setObj.UpdateDataObj();
                    }
                }
            }
        }

    }


}

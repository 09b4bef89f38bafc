/*
 * Reads the general-parameters tab and writes each value into every block of the device at once.
 * Only the first holder of the group is read. The scenario combo is written to all blocks as soon
 * as it is met. The global alarm controls are folded into one 32-bit word that starts at zero and
 * is written to all blocks after the loop. The parsed address from the BIT_MASK box is also
 * written after the loop. SetOneForAllParam performs every write through Device_t.Instance and
 * updates each block's data object after its value is set.
 */
using System.Collections.Generic;
using CommClassLib.Device;
using CommClassLib.UserControls;
using PelleLin.Controls;
using System.Windows.Forms;
using System.Drawing;

namespace PelleLin.BlockSettings.BlockSettingsRead
{
    /// <summary>
    /// Класс предназначен для считывания всех параметров, которые находятся в таблице на вкладке Общие параметры
    /// (Таймаут модема, сигнал ШТШ и т.д.)
    /// </summary>
    public static class BlockSettingsRead_OneForAllSettings
    {
        /// <summary>
        /// Считываем все параметры со вкладки Общие
        /// </summary>
        public static void ReadAllOneForAllValues(BlocksGroup bg)
        {
            // Starts at zero on every call, so any alarm bit not set by a control below is written
            // as cleared.
            uint one_for_all_b = 0U;
            byte _addr_price_r = 0;
            bool _addr_price_ok = false;

            if (bg.lst_settingsHolder.Count > 0)
            {
                // Only index 0 is read; other holders in the group are ignored.
                SettingsHolder _one_for_all_stgs = bg.lst_settingsHolder[0];

                if (_one_for_all_stgs != null)
                {
                    int cntrl_num = _one_for_all_stgs.GetCntrlsNum();

                    for (int chetchik_cntrl = 0; chetchik_cntrl < cntrl_num; chetchik_cntrl++)
                    {
                        //Получаем текущий эелемент
                        Control curr_ctrl = _one_for_all_stgs.GetCntrl(chetchik_cntrl);


                        if (curr_ctrl.Tag is IdentityStruct && ((IdentityStruct)curr_ctrl.Tag).PoleIdentity is Device_t.enum_one_for_all_settings_identity)
                        {
                            IdentityStruct _tmp_idn = (IdentityStruct)curr_ctrl.Tag;
                            switch ((Device_t.enum_one_for_all_settings_identity)_tmp_idn.PoleIdentity)
                            {
                                case Device_t.enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO:
                                    ComboBox _profile_tmp = (ComboBox)curr_ctrl;
                                    byte _profile_verify_tmp = 0;
                                    // Numeric text is used directly; other text is parsed as a
                                    // CmdsProcessScenarioEx name and converted to its byte.
                                    if (!byte.TryParse(_profile_tmp.Text, out _profile_verify_tmp))
                                    {
                                        _profile_verify_tmp = Device_t.CmdsProcessScenarioEx.ToByte(Device_t.CmdsProcessScenarioEx.Parse(_profile_tmp.Text));
                                    }

                                    SetOneForAllParam(Device_t.enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO, _profile_verify_tmp);
                                    // SetOneForAllParam returns nothing, so the box is marked
                                    // white whatever the blocks do with the value.
                                    curr_ctrl.BackColor = Color.White;
                                    break;
                                case Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT:
                                    // Param1 holds the enumBITS_GlobalAlarmSett mask this control
                                    // governs.
                                    uint ALRM_BITS_TMP = (uint)(Device_t.enumBITS_GlobalAlarmSett)_tmp_idn.Param1;
                                    if (curr_ctrl is CheckBox)
                                    {
                                        // Checkboxes are inverted: unchecked sets the mask bits,
                                        // and checked leaves them as they are in the word.
                                        if (((CheckBox)curr_ctrl).Checked == false)
                                        {
                                            one_for_all_b |= ALRM_BITS_TMP;
                                        }
                                    }
                                    else if (curr_ctrl is ComboBox)
                                    {
                                        // Index 1 sets the bits, index 0 clears them, and any
                                        // other index, including -1, leaves the word unchanged.
                                        int tmp_cmb_text_to_byte = ((ComboBox)curr_ctrl).SelectedIndex;
                                        if (tmp_cmb_text_to_byte == 1)
                                        {
                                            one_for_all_b |= ALRM_BITS_TMP;
                                        }
                                        else if (tmp_cmb_text_to_byte == 0)
                                        {
                                            one_for_all_b &= ~ALRM_BITS_TMP;
                                        }
                                    }
                                    else if (curr_ctrl is TextBox)
                                    {
                                        // The text is a percentage, divided by 100 with integer
                                        // division and placed from bit 24 upward. Example: "250"
                                        // gives 2 and adds 0x02000000; "99" gives 0 and adds
                                        // nothing. Unparsable text is skipped.
                                        if (uint.TryParse(((TextBox)curr_ctrl).Text, out uint tmp_prices_proc) == true)
                                        {
                                            tmp_prices_proc /= 100;

                                            one_for_all_b |= (tmp_prices_proc << 24);
                                        }
                                    }
                                    // Every alarm control gets its parent colour back, whether or
                                    // not its text parsed.
                                    if (curr_ctrl.Parent != null)
                                    {
                                        curr_ctrl.BackColor = curr_ctrl.Parent.BackColor;
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                        else if ((curr_ctrl.Tag is IdentityStruct) && ((IdentityStruct)curr_ctrl.Tag).PoleIdentity is Device_t.enum_profile_exe_pa_identity)
                        {
                            switch ((Device_t.enum_profile_exe_pa_identity)((IdentityStruct)curr_ctrl.Tag).PoleIdentity)
                            {
                                case Device_t.enum_profile_exe_pa_identity.BIT_MASK:
                                    {
                                        // Only a parsed address is written to all blocks below.
                                        _addr_price_ok = byte.TryParse(((TextBox)curr_ctrl).Text, out _addr_price_r);
                                        // A parse failure is shown in Tomato rather than the red
                                        // used for other fields.
                                        if (_addr_price_ok)
                                        {
                                            curr_ctrl.BackColor = Color.White;
                                        }
                                        else
                                        {
                                            curr_ctrl.BackColor = Color.Tomato;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    // Written even when no alarm control was found, in which case every block
                    // receives 0.
                    SetOneForAllParam((Device_t.enum_one_for_all_settings_identity)Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, one_for_all_b);
                    if (_addr_price_ok)
                    {
                        SetOneForAllParam((Device_t.enum_profile_exe_pa_identity)Device_t.enum_profile_exe_pa_identity.BIT_MASK, _addr_price_r);
                    }



                }
            }
        }




        /// <summary>
        /// Wraps the identity in an IdentityStruct with -1 parameters and applies the value to each
        /// block in the current settings of Device_t.Instance. The success flag returned by each
        /// write is not used, and UpdateDataObj is called on each block right after its write.
        /// </summary>
        private static void SetOneForAllParam(object identity_obj, object param)
        {
            Device_t device = Device_t.Instance;
            foreach (KeyValuePair<byte, BlockSettingsAbstract> item in device.GetActualSettings())
            {
                item.Value.SetSettingsValueFromObject(new IdentityStruct(identity_obj, -1, -1), param);
                item.Value.UpdateDataObj();
            }
        }

    }
}

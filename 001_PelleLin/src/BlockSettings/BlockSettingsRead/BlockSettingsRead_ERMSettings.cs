/*
 * Copies the energy-module tab's controls into one block's settings object and marks red the
 * numeric fields the object rejects. The caller supplies both the holder and the settings. The
 * method walks the holder's controls, acts only on those tagged with the energy-module identity
 * enum, and calls UpdateDataObj once at the end. The en_concepts byte is shared by two controls
 * told apart by Param1: a combo owns bits 0 and 1, and a checkbox owns bit 2. Each control edits
 * only its own bits of the byte as read. A null holder leaves the settings untouched.
 */
using System.Windows.Forms;
using System.Drawing;
using CommClassLib.UserControls;
using CommClassLib.Device;
using PelleLin.Controls;

namespace PelleLin.BlockSettings.BlockSettingsRead
{
    /// <summary>
    /// Класс предназначен для считывания всех параметров, которые находятся в таблице на вкладке ЭРМ
    /// </summary>
    public static class BlockSettingsRead_ERMSettings
    {
        /// <summary>
        /// Считываем все параметры со вкладки ЭРМ и помещаем их в настройки блока
        /// </summary>
        public static void ReadAllERMValues(SettingsHolder _settingsHolder, ref BlockSettingsAbstract _settings)
        {
            if (_settingsHolder != null)
            {

                int cntrl_num = _settingsHolder.GetCntrlsNum();

                for (int chetchik_cntrl = 0; chetchik_cntrl < cntrl_num; chetchik_cntrl++)
                {
                    //Получаем текущий эелемент
                    Control curr_ctrl = _settingsHolder.GetCntrl(chetchik_cntrl);


                    if ((curr_ctrl.Tag is IdentityStruct) && ((IdentityStruct)curr_ctrl.Tag).PoleIdentity is Device_t.enum_erm_settings_identity)
                    {
                        switch ((Device_t.enum_erm_settings_identity)((IdentityStruct)curr_ctrl.Tag).PoleIdentity)
                        {
                            /// Режим управления энергопотреблением ()
                            case Device_t.enum_erm_settings_identity.en_concepts:
                                IdentityStruct _tmp_idn_en_cpts = ((IdentityStruct)curr_ctrl.Tag);
                                // Param1 of the tag selects which part of the en_concepts byte
                                // this control edits: 0 for the combo, 1 for the checkbox.
                                int idn_shift = (int)_tmp_idn_en_cpts.Param1;

                                // The byte is read and written with -1 parameters, so it is
                                // handled whole whichever control is being processed.
                                IdentityStruct indent_sfr_en_concetps = new IdentityStruct(Device_t.enum_erm_settings_identity.en_concepts, -1, -1);

                                byte _temp_ssc = 0;
                                // If the byte cannot be read, this control is skipped and nothing
                                // is written for it.
                                if(_settings.TryGetSettingsByte(indent_sfr_en_concetps, out _temp_ssc) == false)
                                {
                                    break;
                                }

                                if(idn_shift == 0)
                                {
                                    // Index 0 clears both bits, 1 sets bit 0 only, and 2 sets bit
                                    // 1 only. Other indexes, including -1 for no selection, leave
                                    // both bits as read. Example: byte 5 (binary 101) with index 2
                                    // becomes 6 (binary 110).
                                    int tmp_cmb_text_to_byte = ((ComboBox)curr_ctrl).SelectedIndex;

                                    if (tmp_cmb_text_to_byte == 0)
                                    {
                                        _temp_ssc = (byte)(_temp_ssc & ~(1 << 0));
                                        _temp_ssc = (byte)(_temp_ssc & ~(1 << 1));
                                    }
                                    else if (tmp_cmb_text_to_byte == 1)
                                    {
                                        _temp_ssc |= (1 << 0);
                                        _temp_ssc = (byte)(_temp_ssc & ~(1 << 1));
                                    }
                                    else if (tmp_cmb_text_to_byte == 2)
                                    {
                                        _temp_ssc |= (1 << 1);
                                        _temp_ssc = (byte)(_temp_ssc & ~(1 << 0));
                                    }
                                }
                                else if(idn_shift == 1) 
                                {
                                    // Checked sets bit 2 and unchecked clears it; bits 0 and 1 are
                                    // kept. Example: byte 1 becomes 5 when checked.
                                    if (((CheckBox)curr_ctrl).Checked == true)
                                    {
                                        _temp_ssc |= (1 << 2);
                                    }
                                    else
                                    {
                                        _temp_ssc = (byte)(_temp_ssc & ~(1 << 2));
                                    }
                                }

                                


                                // The byte is written back even when Param1 is neither 0 nor 1, in
                                // which case it is stored unchanged. No colour is set for
                                // en_concepts controls.
                                _settings.SetSettingsValueFromObject(indent_sfr_en_concetps, _temp_ssc);
                                break;
                            case Device_t.enum_erm_settings_identity.voltage_attenuation:
                                // The attenuation must parse as a byte, 0 to 255, and be accepted
                                // by the settings object, or the box turns red. Success restores
                                // the parent's colour.
                                if (byte.TryParse(((TextBox)curr_ctrl).Text, out byte _u8_pos_lim) == true && _settings.SetSettingsValueFromObject(((IdentityStruct)curr_ctrl.Tag), _u8_pos_lim) == true)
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
                            /// Минимальная длительность размыкания выходного контура ЭРМ для формирования защиты
                            case Device_t.enum_erm_settings_identity.min_prot_ms:

                                // Same pattern with the unsigned 16-bit range, 0 to 65535. For
                                // example, "-1" or "70000" fails parsing and marks the box red.
                                if (ushort.TryParse(((TextBox)curr_ctrl).Text, out ushort _u16_min_del) == true && _settings.SetSettingsValueFromObject(((IdentityStruct)curr_ctrl.Tag), _u16_min_del) == true)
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
                            
                            // Other identities of this enum pass through without any write or
                            // colour change.
                            default:
                                break;
                        }



                    }


                }

                // Runs once after every control has been handled, so all the writes above are in
                // place first.
                _settings.UpdateDataObj();
            }
        }

    }


}

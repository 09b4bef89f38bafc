/*
 * Copies the MGS tab's controls into one block's settings object, marking rejected fields red and
 * restoring the parent colour on success. Only controls tagged with the MGS identity enum are
 * read. The energy mode comes from combo text, the default attenuation is an unsigned 16-bit
 * number, and the bandwidth masks are byte arrays taken from ArrayViewer controls. UpdateDataObj
 * is called once after all controls. A null holder leaves the settings untouched.
 */
using System.Windows.Forms;
using System.Drawing;
using CommClassLib.UserControls;
using CommClassLib.Device;
using PelleLin.Controls;

namespace PelleLin.BlockSettings.BlockSettingsRead
{
    /// <summary>
    /// Класс предназначен для считывания всех параметров, которые находятся в таблице на вкладке МГС
    /// </summary>
    public static class BlockSettingsRead_MMSettings
    {
        /// <summary>
        /// Считываем все параметры со вкладки МГС
        /// </summary>
        public static void ReadAllMMValues(SettingsHolder _settingsHolder, ref BlockSettingsAbstract _settings)
        {
            if (_settingsHolder != null)
            {

                int cntrl_num = _settingsHolder.GetCntrlsNum();

                for (int chetchik_cntrl = 0; chetchik_cntrl < cntrl_num; chetchik_cntrl++)
                {
                    //Получаем текущий эелемент
                    Control curr_ctrl = _settingsHolder.GetCntrl(chetchik_cntrl);


                    if ((curr_ctrl.Tag is IdentityStruct) && ((IdentityStruct)curr_ctrl.Tag).PoleIdentity is Device_t.enum_mm_settings_identity)
                    {
                        // Other identities of this enum, and tags from other enums, are ignored.
                        switch ((Device_t.enum_mm_settings_identity)((IdentityStruct)curr_ctrl.Tag).PoleIdentity)
                        {
                            case Device_t.enum_mm_settings_identity.en_concepts:
                                // The settings object maps the combo's display text to the enum,
                                // so item texts must be names it recognises.
                                if (_settings.SetStringToEnum(((IdentityStruct)curr_ctrl.Tag), ((ComboBox)curr_ctrl).Text) == true)
                                {
                                    if (curr_ctrl.Parent != null && curr_ctrl.Parent != null)
                                    {
                                        curr_ctrl.BackColor = curr_ctrl.Parent.BackColor;
                                    }
                                }
                                else
                                {
                                    curr_ctrl.BackColor = Color.Red;
                                }
                                break;
                            case Device_t.enum_mm_settings_identity.attenuation_defolt_task:

                                // The value must parse within 0 to 65535. For example, "-5" or
                                // "65536" fails parsing and turns the box red.
                                if (ushort.TryParse(((TextBox)curr_ctrl).Text, out ushort _u16_bw_mask) == true && _settings.SetSettingsValueFromObject(((IdentityStruct)curr_ctrl.Tag), _u16_bw_mask) == true)
                                {

                                if (curr_ctrl.Parent != null && curr_ctrl.Parent != null)
                                {
                                    curr_ctrl.BackColor = curr_ctrl.Parent.BackColor;
                                }
                            }
                            else
                            {
                                curr_ctrl.BackColor = Color.Red;
                            }
                            break;

                            case Device_t.enum_mm_settings_identity.bw_rx_1_15_mask:
                            case Device_t.enum_mm_settings_identity.bw_rx_16_32_mask:
                            case Device_t.enum_mm_settings_identity.bw_rx_33_50_mask:
                            case Device_t.enum_mm_settings_identity.bw_tx_1_15_mask:

                                // The four mask identities share one path: the viewer's bytes are
                                // handed to the settings object in one call, under the control's
                                // own tag.
                                byte[] _bw_msk = ((ArrayViewer)curr_ctrl).GetByteArrToView();

                                if (_settings.SetSettingsValueFromObject((((IdentityStruct)curr_ctrl.Tag)), _bw_msk) == true)
                                    {

                                    if (curr_ctrl.Parent != null && curr_ctrl.Parent != null)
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



                    }


                }

                // Runs once, after every control's write.
                _settings.UpdateDataObj();
            }

        }


    }


}

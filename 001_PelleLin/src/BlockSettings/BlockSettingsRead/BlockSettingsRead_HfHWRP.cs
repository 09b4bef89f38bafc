/*
 * Writes the HF-channel fields of each block's settings holder back into that block's settings,
 * turning each accepted field white and each rejected field red. Blocks are paired with addresses
 * by list position. The target object is chosen by the block's generalized settings structure
 * version: 0 selects the device's current settings and 1 the hardware-parameter dictionary. Any
 * other version, or a missing entry, skips the block. Each tagged control is parsed with the
 * numeric type its identity expects and then handed to the settings object. UpdateDataObj runs
 * once per block afterwards.
 */
using CommClassLib.Device;
using PelleLin.Controls;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PelleLin.BlockSettings.BlockSettingsRead
{
    /// <summary>
    /// Класс предназначен для считывания параметров ВЧ-канала
    /// </summary>
    public static class BlockSettingsRead_HfHWRP
    {
        /// <summary>
        /// Считываем все параметры со вкладки ВЧ-канала
        /// </summary>
        public static void ReadAllHfHWRPValues(BlocksGroup bg, CommClassLib.Device.Device_t device)
        {
            // One address per holder, read at the same index, so this list must be at least as
            // long as lst_settingsHolder.
            List<byte> blockaddrless = bg.GetAddrLst();

            Dictionary<byte, BlockSettingsAbstract> settingsobject = device.GetActualSettings();


            for (int chetchik_settingsholderov = 0; chetchik_settingsholderov < bg.lst_settingsHolder.Count; chetchik_settingsholderov++)
            {

                //Получаем адрес блока, к которому привязываем текущий объект SettingsHolder
                byte bl_adr = blockaddrless[chetchik_settingsholderov];

                //Объект, описывающий настройки, отоброжённые в текущем SettingsHolder
                SettingsHolder i_settingsholder = bg.lst_settingsHolder[chetchik_settingsholderov];

                BlockSettingsAbstract setForRead = null;

                // Without a version entry the block is skipped, even if the current settings hold
                // an object for it.
                if (device.DictBlockStructureVersion.ContainsKey(bl_adr))
                {
                    Device_t.StructuresVersion s_ver = device.DictBlockStructureVersion[bl_adr];

                    if (s_ver.GetGeneralizedSettingsVer() == 0)
                    {
                        if (settingsobject.ContainsKey(bl_adr))
                        {
                            setForRead = settingsobject[bl_adr];
                        }
                    }
                    else if (s_ver.GetGeneralizedSettingsVer() == 1)
                    {
                        if (device.BlockHWRParametersDict.ContainsKey(bl_adr))
                        {
                            setForRead = device.BlockHWRParametersDict[bl_adr];
                        }
                    }

                }

                // A block is read only when both the holder and the chosen object exist.
                if (i_settingsholder != null && setForRead != null)
                {

                    int cntrl_num = i_settingsholder.GetCntrlsNum();

                    for (int chetchik_cntrl = 0; chetchik_cntrl < cntrl_num; chetchik_cntrl++)
                    {
                        //Получаем текущий эелемент
                        Control curr_ctrl = i_settingsholder.GetCntrl(chetchik_cntrl);

                        //Ищем подходящий описатель в Tag (Идентификации)
                        if ((curr_ctrl.Tag is IdentityStruct) && (((IdentityStruct)curr_ctrl.Tag).PoleIdentity is Device_t.enum_rxtx_hf_settings_identity))
                        {
                            // Identities of this enum without a case below fall through the switch
                            // with no write and no colour change.
                            switch ((Device_t.enum_rxtx_hf_settings_identity)((IdentityStruct)curr_ctrl.Tag).PoleIdentity)
                            {
                                // freq_band is listed, but nothing is read for it, so its control
                                // keeps its value and colour.
                                case Device_t.enum_rxtx_hf_settings_identity.freq_band:
                                    break;
                                case Device_t.enum_rxtx_hf_settings_identity.ge_Min_hfrxPow:
                                    // The minimum received power must fit a byte, 0 to 255. A
                                    // parse failure or a rejected value turns the box red.
                                    if (byte.TryParse(((TextBox)curr_ctrl).Text, out byte _min_hfrxPow) == true && setForRead.SetSettingsValueFromObject((IdentityStruct)curr_ctrl.Tag, _min_hfrxPow))
                                    {
                                        // Success sets white directly rather than copying the
                                        // parent's colour.
                                        curr_ctrl.BackColor = Color.White;
                                    }
                                    else
                                    {
                                        curr_ctrl.BackColor = Color.Red;
                                    }

                                    break;
                                case Device_t.enum_rxtx_hf_settings_identity.Hf_rx_limit_level:
                                case Device_t.enum_rxtx_hf_settings_identity.Hf_rx_limit_level_ind:
                                    // Both limit levels are floats, parsed with the current
                                    // culture's number format, so the entered separator characters
                                    // must follow that culture.
                                    if (float.TryParse(((TextBox)curr_ctrl).Text, out float _hfrx_limitlvl) == true && setForRead.SetSettingsValueFromObject((IdentityStruct)curr_ctrl.Tag, _hfrx_limitlvl))
                                    {
                                        curr_ctrl.BackColor = Color.White;
                                    }
                                    else
                                    {
                                        curr_ctrl.BackColor = Color.Red;
                                    }

                                    break;
                                case Device_t.enum_rxtx_hf_settings_identity.HF_rx_band:
                                case Device_t.enum_rxtx_hf_settings_identity.min_time:
                                case Device_t.enum_rxtx_hf_settings_identity.ne_Dusk_Ratio:
                                case Device_t.enum_rxtx_hf_settings_identity.ne_Sel_Gate:
                                case Device_t.enum_rxtx_hf_settings_identity.ne_user_gate:
                                case Device_t.enum_rxtx_hf_settings_identity.po_level:

                                    // These six identities are stored as signed 16-bit values,
                                    // -32768 to 32767. For example, "40000" or a fractional entry
                                    // such as "2.5" marks the box red.
                                    if (short.TryParse(((TextBox)curr_ctrl).Text, out short _hfrx_usr_gate) == true && setForRead.SetSettingsValueFromObject((IdentityStruct)curr_ctrl.Tag, _hfrx_usr_gate))
                                    {
                                        curr_ctrl.BackColor = Color.White;
                                    }
                                    else
                                    {
                                        curr_ctrl.BackColor = Color.Red;
                                    }

                                    break;
                            }



                        }


                    }

                    // Called once per block, after all its controls have been handled.
                    setForRead.UpdateDataObj();
                }
            }
        }

    }



}

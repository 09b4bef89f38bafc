/*
 * Writes the LPA manager fields of each block's settings holder back into two settings objects
 * that may differ. setForDisplay always comes from the device's current settings. setForRead is
 * chosen by the generalized structure version: 0 means the same current settings and 1 the
 * hardware-parameter dictionary. Fields tagged with the newer manager enum go to setForRead, and
 * fields tagged with the older work-manager enum go to setForDisplay. Every field is parsed as a
 * float, marked white or red, and followed by an UpdateDataObj call on the object it targeted. A
 * block with no current-settings entry is skipped entirely.
 */
using System.Drawing;
using System.Windows.Forms;
using CommClassLib.Device;
using CommClassLib.UserControls;
using PelleLin.Controls;


namespace PelleLin.BlockSettings.BlockSettingsRead
{
    /// <summary>
    /// Holds only the static reader for the LPA tab and keeps no state between calls.
    /// </summary>
    public static class BlockSettingsRead_LpaHWRP
    {
        /// <summary>
        /// Takes the block group to read from and the device whose settings receive the values;
        /// holders and addresses are paired by list position.
        /// </summary>
        public static void ReadAllLpaHWRPValues(BlocksGroup bg, CommClassLib.Device.Device_t device)
        {
            System.Collections.Generic.List<byte> blockaddrless = bg.GetAddrLst();

            System.Collections.Generic.Dictionary<byte, BlockSettingsAbstract> settingsobject = device.GetActualSettings();


            for (int chetchik_settingsholderov = 0; chetchik_settingsholderov < bg.lst_settingsHolder.Count; chetchik_settingsholderov++)
            {
                //Получаем адрес блока, к которому привязываем текущий объект SettingsHolder
                byte bl_adr = blockaddrless[chetchik_settingsholderov];

                //Объект, описывающий настройки, отоброжённые в текущем SettingsHolder
                SettingsHolder i_settingsholder = bg.lst_settingsHolder[chetchik_settingsholderov];

                BlockSettingsAbstract setForDisplay = null;
                // A block without a current-settings entry gets no setForDisplay and is skipped
                // below.
                if (settingsobject.ContainsKey(bl_adr))
                {
                    setForDisplay = settingsobject[bl_adr];
                }

                BlockSettingsAbstract setForRead = null;

                // Version 0 makes setForRead the same object as setForDisplay, and version 1 takes
                // it from the hardware-parameter dictionary. Any other version, or a missing
                // version entry, leaves it null.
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





                // Only setForDisplay is checked here; setForRead can still be null, and a tagged
                // manager-settings field is then marked red.
                if (i_settingsholder != null && setForDisplay != null)
                {

                    int cntrl_num = i_settingsholder.GetCntrlsNum();

                    for (int chetchik_cntrl = 0; chetchik_cntrl < cntrl_num; chetchik_cntrl++)
                    {
                        //Получаем текущий эелемент
                        Control curr_ctrl = i_settingsholder.GetCntrl(chetchik_cntrl);

                        //Ищем подходящий описатель в Tag (Идентификации)
                        if (curr_ctrl.Tag is IdentityStruct _curr_ctrl_tag)
                        {

                            // The two checks are separate ifs, but a tag's PoleIdentity has a
                            // single type, so at most one of them matches a control.
                            if (_curr_ctrl_tag.PoleIdentity is Device_t.t_lpa_work_manager_settings_nt_enum _pid_mgr_stg)
                            {
                                switch (_pid_mgr_stg)
                                {
                                case Device_t.t_lpa_work_manager_settings_nt_enum.max_ntime:
                                case Device_t.t_lpa_work_manager_settings_nt_enum.max_off:
                                case Device_t.t_lpa_work_manager_settings_nt_enum.max_on:
                                case Device_t.t_lpa_work_manager_settings_nt_enum.min_ntime:
                                case Device_t.t_lpa_work_manager_settings_nt_enum.min_off:
                                case Device_t.t_lpa_work_manager_settings_nt_enum.min_on:
                                case Device_t.t_lpa_work_manager_settings_nt_enum.ntime_path:
                                case Device_t.t_lpa_work_manager_settings_nt_enum.nu_path:



                                    // setForRead is tested first, so with no target the field
                                    // turns red without the text being parsed.
                                    if (setForRead != null && float.TryParse(((TextBox)curr_ctrl).Text, out float _flt_temp) == true && setForRead.SetSettingsValueFromObject(_curr_ctrl_tag, _flt_temp))
                                    {
                                        curr_ctrl.BackColor = Color.White;
                                    }
                                    else
                                    {
                                        curr_ctrl.BackColor = Color.Red;
                                    }
                                    // UpdateDataObj runs after every such control rather than once
                                    // per block. The null-conditional call skips it when there is
                                    // no target.
                                    setForRead?.UpdateDataObj();
                                    break;
                                }
                            }
                            if (_curr_ctrl_tag.PoleIdentity is Device_t.enum_lpa_work_manager_identity _pid_mgr)
                            {
                                switch (_pid_mgr)
                                {
                                case Device_t.enum_lpa_work_manager_identity.nu_pos_porog:
                                case Device_t.enum_lpa_work_manager_identity.pn_calc_porog:
                                case Device_t.enum_lpa_work_manager_identity.nemessage_ongen_time:
                                case Device_t.enum_lpa_work_manager_identity.radio_on_time:
                                case Device_t.enum_lpa_work_manager_identity.transmit_nu_Spow_porog:
                                case Device_t.enum_lpa_work_manager_identity.transmit_packper_hand_porog:

                                case Device_t.enum_lpa_work_manager_identity.transmit_nu_Spow_porog_defolt:


                                    // These identities always write into setForDisplay, which the
                                    // check above guarantees is not null. The text is parsed as a
                                    // float with the current culture.
                                    if (float.TryParse(((TextBox)curr_ctrl).Text, out float _flt_temp) == true && setForDisplay.SetSettingsValueFromObject(_curr_ctrl_tag, _flt_temp))
                                    {
                                        curr_ctrl.BackColor = Color.White;
                                    }
                                    else
                                    {
                                        curr_ctrl.BackColor = Color.Red;
                                    }
                                    // Called for each matching control, even when its value was
                                    // rejected.
                                    setForDisplay.UpdateDataObj();
                                    break;


                                }


                            }


                        }


                    }




                }
            }
        }











    }




}

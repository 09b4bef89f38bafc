/*
 * Writes the digital-channel count_shift selection from each block's settings holder back into
 * that block's settings. The target object depends on the block's generalized settings structure
 * version. Version 0 uses the device's current settings, version 1 uses the hardware-parameter
 * dictionary, and any other version or a missing entry leaves the block untouched. Only controls
 * tagged with the digital-channel identity enum are examined. UpdateDataObj is called once per
 * block after its controls are processed.
 */
using CommClassLib.Device;
using PelleLin.Controls;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PelleLin.BlockSettings.BlockSettingsRead
{
    /// <summary>
    /// Класс предназначен для считывания параметров цифрового канала
    /// </summary>
    public static class BlockSettingsRead_DgtlHWRP
    {
        /// <summary>
        /// Считываем все параметры со вкладки Цифровой канал СС
        /// </summary>
        public static void ReadAllDgtlRxHWRPValues(BlocksGroup bg, CommClassLib.Device.Device_t device)
        {
            // Read at the same index as lst_settingsHolder, one address per holder.
            List<byte> blockaddrless = bg.GetAddrLst();

            Dictionary<byte, BlockSettingsAbstract> settingsobject = device.GetActualSettings();


            for (int chetchik_settingsholderov = 0; chetchik_settingsholderov < bg.lst_settingsHolder.Count; chetchik_settingsholderov++)
            {

                //Получаем адрес блока, к которому привязываем текущий объект SettingsHolder
                byte bl_adr = blockaddrless[chetchik_settingsholderov];

                //Объект, описывающий настройки, отоброжённые в текущем SettingsHolder
                SettingsHolder i_settingsholder = bg.lst_settingsHolder[chetchik_settingsholderov];

                BlockSettingsAbstract setForRead = null;

                // A block absent from DictBlockStructureVersion gets no target object and is
                // skipped below, even if the current settings contain it.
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





                // Both the holder and the chosen object must exist for any control of this block
                // to be read.
                if (i_settingsholder != null && setForRead != null)
                {

                    int cntrl_num = i_settingsholder.GetCntrlsNum();

                    for (int chetchik_cntrl = 0; chetchik_cntrl < cntrl_num; chetchik_cntrl++)
                    {
                        //Получаем текущий эелемент
                        Control curr_ctrl = i_settingsholder.GetCntrl(chetchik_cntrl);

                        //Ищем подходящий описатель в Tag (Идентификации)
                        if ((curr_ctrl.Tag is IdentityStruct) && (((IdentityStruct)curr_ctrl.Tag).PoleIdentity is Device_t.enum_rxtx_dgtl_settings_identity))
                        {

                            // count_shift is the only identity of this enum acted on. The settings
                            // object turns its combo text into the enum value. A text it cannot
                            // map turns the box red, and the parent colour returns only after a
                            // later successful read.
                            if ((Device_t.enum_rxtx_dgtl_settings_identity)((IdentityStruct)curr_ctrl.Tag).PoleIdentity == Device_t.enum_rxtx_dgtl_settings_identity.count_shift)
                            {

                                bool parse_ok = setForRead.SetStringToEnum((IdentityStruct)curr_ctrl.Tag, ((ComboBox)curr_ctrl).Text);

                                
                                if (parse_ok == true)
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


                    }

                    // Runs once per block even when no control matched.
                    setForRead.UpdateDataObj();
                }
            }
        }

    }



}

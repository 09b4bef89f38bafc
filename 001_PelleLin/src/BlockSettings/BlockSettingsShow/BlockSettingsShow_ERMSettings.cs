/*
 * Copies stored ERM settings into controls already placed in a SettingsHolder; nothing is created
 * here. UpdateERMValues reads each control's Tag to find its ERM identity. It then writes the
 * matching value: the SYNC_TYPE byte is split by bit tests into a combo selection and a checkbox,
 * and a ushort KEY_ACTION_TIME goes into a text box.
 */
using System.Drawing;
using System.Windows.Forms;
using PelleLin.Controls;
using CommClassLib.Device;

namespace PelleLin.BlockSettings.BlockSettingsShow
{
    public static class BlockSettingsShow_ERMSettings
    {
        public static void FillDevSettingsERM(SettingsHolder _settingsHolder, BlockSettingsAbstract _settings)
        {

        }

        /// <summary>
        /// Only reads from _settings; the ref reference is never reassigned. Controls that have no
        /// stored value keep what they showed before.
        /// </summary>
        public static void UpdateERMValues(SettingsHolder _settingsHolder, ref BlockSettingsAbstract _settings)
        {
            // A null holder makes the call do nothing.
            if (_settingsHolder != null)
            {
                //Обновляем значение по идентификатору свойства
                int cnt = _settingsHolder.GetCntrlsNum();
                // The count is read once, so the loop assumes the holder does not change while it
                // runs.
                for (int i = 0; i < cnt; i++)
                {
                    //Определяем веушку
                    Control cntrl = _settingsHolder.GetCntrl(i);
                    //Получить идентификатор
                    if (cntrl.Tag is IdentityStruct && ((IdentityStruct)cntrl.Tag).PoleIdentity is Device_t.enum_erm_settings_identity)
                    {
                        //Определяем ID
                        Device_t.enum_erm_settings_identity id = (Device_t.enum_erm_settings_identity)((IdentityStruct)cntrl.Tag).PoleIdentity;
                        object val;
                        switch (id)
                        {
                            case Device_t.enum_erm_settings_identity.SYNC_TYPE:

                                {
                                    //Праметр синхронизации
                                    IdentityStruct poleIdent = (IdentityStruct)cntrl.Tag;
                                    byte syncType = 0;
                                    // The lookup uses a fresh identity with -1, -1 instead of the
                                    // control's Tag, so every SYNC_TYPE control reads the same
                                    // whole byte. The control's own Param1 then picks which bits
                                    // it shows.
                                    IdentityStruct poleIdentGlob = new IdentityStruct(Device_t.enum_erm_settings_identity.SYNC_TYPE, -1, -1);
                                    // If the byte is not found, both SYNC_TYPE controls stay
                                    // unchanged.
                                    if (_settings.TryGetSettingsByte(poleIdentGlob, out syncType))
                                    {
                                        // Param1 0 expects a ComboBox and 1 expects a CheckBox;
                                        // any other Param1 is ignored, and a control of the wrong
                                        // type makes the cast throw.
                                        int num = (int)poleIdent.Param1;
                                        if (num == 0)
                                        {
                                            //Внешний выбор или автоматический
                                            ComboBox cb = (ComboBox)cntrl;
                                            // Bit 0x01 is tested before 0x02, so 0x03 selects
                                            // index 1, 0x02 selects 2, and 0x04 alone falls to 0.
                                            if ((syncType & (byte)0x01) > 0)
                                            {
                                                cb.SelectedIndex = 1;
                                            }
                                            else if ((syncType & (byte)0x02) > 0)
                                            {
                                                cb.SelectedIndex = 2;
                                            }
                                            else
                                            {
                                                cb.SelectedIndex = 0;
                                            }
                                        }
                                        else if (num == 1)
                                        {
                                            //Двойная синхронизация
                                            CheckBox cb = (CheckBox)cntrl;
                                            // Bit 0x04 is independent of the combo bits, so 0x05
                                            // gives combo index 1 and a checked box.
                                            cb.Checked = (syncType & (byte)0x04) > 0;
                                        }
                                    }
                                    break;
                                }
                            case Device_t.enum_erm_settings_identity.KEY_ACTION_TIME:
                                if (_settings.GetSettingsField(((IdentityStruct)cntrl.Tag), out val))
                                {
                                    // A value of any other type leaves the text box and its colour
                                    // untouched.
                                    if (val is ushort)
                                    { 
                                        TextBox tb = (TextBox)cntrl;
                                        tb.Text = ((ushort)val).ToString();
                                        tb.BackColor = Color.White;
                                    }
                                }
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

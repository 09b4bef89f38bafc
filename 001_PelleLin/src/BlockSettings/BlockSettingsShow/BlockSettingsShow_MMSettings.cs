/*
 * Builds and refreshes the MM settings rows of a SettingsHolder. FillDevSettingsMM adds a label
 * and an ArrayViewer row for each of four timing settings whose stored value is an Array, and tags
 * each viewer with its IdentityStruct. UpdateMMValues walks every control in the holder, looks up
 * its value again by the identity in its Tag, and writes it into a TextBox, ComboBox or
 * ArrayViewer according to that identity. The array rows are found by those tags, so Fill must run
 * before Update can refresh them. Update also serves tagged TextBox and ComboBox controls that
 * Fill does not add.
 */
using System;
using PelleLin.Controls;
using CommClassLib.UserControls;
using CommClassLib.Device;
using System.Drawing;
using System.Windows.Forms;

namespace PelleLin.BlockSettings.BlockSettingsShow
{
    public static class BlockSettingsShow_MMSettings
    {
        /// <summary>
        /// Only reads from _settings; the ref reference is not reassigned.
        /// </summary>
        public static void FillDevSettingsMM(SettingsHolder _settingsHolder, ref BlockSettingsAbstract _settings)
        {
            // Each block assigns a new IdentityStruct before tagging, so every viewer carries its
            // own identity.
            IdentityStruct poleIdent;
            {//Расширенное меню

                {//Таймаут фиксации ключей
                    poleIdent = new IdentityStruct(Device_t.enum_mm_settings_identity.KEY_ANTIBOUNCE, -1, -1);
                    object val;
                    // The row is added only when the field exists and holds an Array. Otherwise
                    // the setting simply does not appear, and UpdateMMValues will find no control
                    // for it.
                    if (_settings.GetSettingsField(poleIdent, out val) && val is Array)
                    {//Генерация номера, если значение параметра корректное
                        Label plbl = new Label();
                        plbl.Text = "Задержка фиксации ключей, мс";
                        ArrayViewer av = new ArrayViewer("",
                                            LbTx.location_type.Left,
                                            ArrayViewerAbstract.location_types.vertical_numeration,
                                            10, 1,
                                            ArrayViewerAbstract.ArrayViewerViewType.CanHide,
                                            ArrayViewerAbstract.ArrayViewerEditType.EditEnable);
                        plbl.ForeColor = Color.Gray;
                        // Array.Copy widens primitive elements, so a ushort[] such as {5, 20}
                        // becomes int[] {5, 20}. An element type that cannot widen to int throws.
                        // The viewer gets this new array, not the stored one.
                        int[] s_val = new int[((Array)val).Length];
                        Array.Copy((Array)val, s_val, ((Array)val).Length);
                        av.Array_to_view = s_val;
                        // This Tag is what lets UpdateMMValues recognise the viewer and refresh
                        // it.
                        av.Tag = poleIdent;
                        // For the two key rows, the first two controls under
                        // Controls[0].Controls[0] are hidden; the two input rows below leave them
                        // visible. The index path assumes that nesting exists, otherwise the
                        // indexer throws ArgumentOutOfRangeException.
                        av.Controls[0].Controls[0].Controls[0].Visible = false;
                        av.Controls[0].Controls[0].Controls[1].Visible = false;
                        // Rows are added in block order, which fixes their order on screen.
                        _settingsHolder.LineAdd(plbl, av);
                    }
                }
                {//Таймаут блокировки ключей
                    poleIdent = new IdentityStruct(Device_t.enum_mm_settings_identity.KEY_LOCK_PERIOD, -1, -1);
                    object val;
                    if (_settings.GetSettingsField(poleIdent, out val) && val is Array)
                    {//Генерация номера, если значение параметра корректное
                        Label plbl = new Label();
                        plbl.Text = "Период блокировки ключей, мс";
                        ArrayViewer av = new ArrayViewer("",
                                            LbTx.location_type.Left,
                                            ArrayViewerAbstract.location_types.vertical_numeration,
                                            10, 1,
                                            ArrayViewerAbstract.ArrayViewerViewType.CanHide,
                                            ArrayViewerAbstract.ArrayViewerEditType.EditEnable);
                        plbl.ForeColor = Color.Gray;
                        int[] s_val = new int[((Array)val).Length];
                        Array.Copy((Array)val, s_val, ((Array)val).Length);
                        av.Array_to_view = s_val;                        
                        av.Tag = poleIdent;
                        av.Controls[0].Controls[0].Controls[0].Visible = false;
                        av.Controls[0].Controls[0].Controls[1].Visible = false;
                        _settingsHolder.LineAdd(plbl, av);
                    }
                }
                {//Таймаут фиксации входов
                    // Same row as the key blocks, but without hiding the nested controls.
                    poleIdent = new IdentityStruct(Device_t.enum_mm_settings_identity.UPASK_INPUT_ANTIBOUNCE, -1, -1);
                    object val;
                    if (_settings.GetSettingsField(poleIdent, out val) && val is Array)
                    {//Генерация номера, если значение параметра корректное
                        Label plbl = new Label();
                        plbl.Text = "Задержка фиксации входов, мс";
                        ArrayViewer av = new ArrayViewer("",
                                            LbTx.location_type.Left,
                                            ArrayViewerAbstract.location_types.vertical_numeration,
                                            10, 1,
                                            ArrayViewerAbstract.ArrayViewerViewType.CanHide,
                                            ArrayViewerAbstract.ArrayViewerEditType.EditEnable);
                        plbl.ForeColor = Color.Gray;
                        int[] s_val = new int[((Array)val).Length];
                        Array.Copy((Array)val, s_val, ((Array)val).Length);
                        av.Array_to_view = s_val;                        
                        av.Tag = poleIdent;   
                        _settingsHolder.LineAdd(plbl, av);
                    }
                }
                {//Таймаут блокировки входов
                    poleIdent = new IdentityStruct(Device_t.enum_mm_settings_identity.UPASK_INPUT_LOCK_PERIOD, -1, -1);
                    object val;
                    if (_settings.GetSettingsField(poleIdent, out val) && val is Array)
                    {//Генерация номера, если значение параметра корректное
                        Label plbl = new Label();
                        plbl.Text = "Период блокировки входов, мс";
                        ArrayViewer av = new ArrayViewer("",
                                            LbTx.location_type.Left,
                                            ArrayViewerAbstract.location_types.vertical_numeration,
                                            10, 1,
                                            ArrayViewerAbstract.ArrayViewerViewType.CanHide,
                                            ArrayViewerAbstract.ArrayViewerEditType.EditEnable);
                        plbl.ForeColor = Color.Gray;
                        int[] s_val = new int[((Array)val).Length];
                        Array.Copy((Array)val, s_val, ((Array)val).Length);
                        av.Array_to_view = s_val;
                        av.Tag = poleIdent;
                        _settingsHolder.LineAdd(plbl, av);
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes every tagged MM control from _settings. Identities not listed in the switch
        /// are skipped, and a missing or mistyped value leaves the control as it was.
        /// </summary>
        public static void UpdateMMValues(SettingsHolder _settingsHolder, ref BlockSettingsAbstract _settings)
        {
            // A null holder makes the call do nothing.
            if (_settingsHolder != null)
            {
                //Обновляем значение по идентификатору свойства
                int cnt = _settingsHolder.GetCntrlsNum();
                // The count is read once before the loop.
                for (int i = 0; i < cnt; i++)
                {
                    //Определяем веушку
                    Control cntrl = _settingsHolder.GetCntrl(i);
                    //Получить идентификатор
                    if (cntrl.Tag is IdentityStruct && ((IdentityStruct)cntrl.Tag).PoleIdentity is Device_t.enum_mm_settings_identity)
                    {
                        //Определяем ID
                        Device_t.enum_mm_settings_identity id = (Device_t.enum_mm_settings_identity)((IdentityStruct)cntrl.Tag).PoleIdentity;
                        object val;
                        switch (id)
                        {
                            case Device_t.enum_mm_settings_identity.PROFILE_EXE_PA: //цвет мнемосхемы
                                {
                                    // The value must be boxed as ushort; any other type skips the
                                    // update.
                                    if (_settings.GetSettingsField(((IdentityStruct)cntrl.Tag), out val) && val is ushort)
                                    {
                                        TextBox tb = (TextBox)cntrl;
                                        // Casting to byte keeps only the low 8 bits, so a stored
                                        // 300 is shown as 44.
                                        byte pattern = (byte)(ushort)val;
                                        tb.Text = pattern.ToString();
                                    }
                                    break;
                                }
                            case Device_t.enum_mm_settings_identity.MODE: //тип схемы
                                {
                                    IdentityStruct poleIdent = (IdentityStruct)cntrl.Tag;
                                    // The enum value is turned into its display string, which is
                                    // then matched against the combo's items.
                                    string str_val = _settings.GetStringForEnum(poleIdent);

                                    ComboBox cb = (ComboBox)cntrl;
                                    // IndexOf compares items with Equals, so the match works only
                                    // if the combo holds the same strings.
                                    int item_num = cb.Items.IndexOf(str_val);
                                    if (item_num >= 0)
                                    {
                                        cb.SelectedIndex = item_num;
                                        cb.BackColor = Color.White;
                                    }
                                    else
                                    {
                                        // An unmatched value turns the background red and keeps
                                        // the previous selection.
                                        cb.BackColor = Color.Red;
                                    }
                                    break;
                                }
                            // The four array settings share one refresh path, and it matches the
                            // viewers that FillDevSettingsMM tagged.
                            case Device_t.enum_mm_settings_identity.KEY_ANTIBOUNCE: //таймаут фиксации ключей
                            case Device_t.enum_mm_settings_identity.KEY_LOCK_PERIOD: //таймаут блокировки
                            case Device_t.enum_mm_settings_identity.UPASK_INPUT_ANTIBOUNCE: //таймаут фиксации входов
                            case Device_t.enum_mm_settings_identity.UPASK_INPUT_LOCK_PERIOD: //таймаут блокировки
                                {
                                    IdentityStruct poleIdent = (IdentityStruct)cntrl.Tag;
                                    // The control is cast to ArrayViewer, so a non-viewer control
                                    // tagged with one of these identities would throw.
                                    if (_settings.GetSettingsField(poleIdent, out val) && val is Array)
                                    {
                                        ArrayViewer av = (ArrayViewer)cntrl;
                                        int[] s_val = new int[((Array)val).Length];
                                        Array.Copy((Array)val, s_val, ((Array)val).Length);
                                        // The viewer receives a fresh int copy, replacing whatever
                                        // it showed before.
                                        av.Array_to_view = s_val;
                                    }
                                    break;
                                }
                            default:
                                break;
                        }
                    }
                }
            }
        }
    }
}

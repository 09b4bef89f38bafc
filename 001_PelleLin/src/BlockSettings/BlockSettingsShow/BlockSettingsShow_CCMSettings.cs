/*
 * Builds and refreshes the settings rows for one block: alarm relays, discrete inputs, the ФПА
 * button, control mode bits and group control keys. FillCCMSettings reads the block's settings
 * from the device and adds label and control pairs to a SettingsHolder. It tags every editable
 * control with an IdentityStruct naming its setting field and index. UpdateAllCCMValues must run
 * after filling, because it finds controls only through those tags and reloads their values from a
 * new settings object. Two handlers attached while filling keep the input boxes, the SAC1 check
 * box and the button box consistent with the architecture profile that ArchyCheck derives from the
 * collected values, and each handler reaches the holder through the tag of the control that raised
 * it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using PelleLin;
using PelleLin.Controls;
using CommClassLib.Device;
using CommClassLib.Utils;
using CommClassLib.RequestManager;
using CommClassLib.UserControls;

namespace PelleLin.BlockSettings.BlockSettingsShow
{
    /// <summary>
    /// Has no static fields, so all state lives in the controls added to the SettingsHolder and in
    /// their Tag values; the same methods therefore serve any number of holders.
    /// </summary>
    public static class BlockSettingsShow_CCMSettings
    {
        /// <summary>
        /// Collects the texts shown for the inputs, the button and the control mode, plus the SAC1
        /// check box state, so that ArchyCheck can compare them with the two fixed profiles. In
        /// practice CntrlSettingsVal is compared with the control mode texts, and DefCtrlVal with
        /// the check box state.
        /// </summary>
        private struct archy_struct
        {
            /// <summary>
            /// Значения для внешних ключей
            /// </summary>
            public string[] ExtKeyVal;
            /// <summary>
            /// Значения для кнопки ФПА
            /// </summary>
            public string DevBtnVal;
            /// <summary>
            /// Значения видимости ключей и видимости для выбора 
            /// </summary>
            public string CntrlSettingsVal;
            /// <summary>
            /// Значение режима ПРМ по умолчанию
            /// </summary>
            public bool DefCtrlVal;

        }

        /// <summary>
        /// Метод для отображения настроек алгоритма
        /// </summary>
        /// <param name="_settingsHolder">Холдер настроек</param>
        /// <param name="dev_addr">Адрес блока</param>
        /// <param name="device">Устройство</param>
        public static void FillCCMSettings(SettingsHolder _settingsHolder, byte dev_addr, Device_t device)
        {
            //Проверяем есть ли больше настроек для этого устройства, если нет, выходим;
            Dictionary<byte, BlockSettingsAbstract> blocks_settings = device.GetActualSettings();
            // Rows are built only when the device has a settings collection for this address;
            // otherwise a single "Настройки не получены" row is added.
            if (blocks_settings.ContainsKey(dev_addr))
            {
                BlockSettingsAbstract settings_collection = blocks_settings[dev_addr];

                // Rows are built only when there is no connection or when the session state is at
                // least the read-only link level. With a live connection below that level, nothing
                // is added and the holder stays as it was.
                if (RequestManager_t.Instance.Connection == t_ConnectionStat.No ||
                    device.session_info.State >= (byte)cntxt_session_state_t.t_LINK_SESSION_READONLY)
                {
                    Device_t.HardwareVersion dev_hw_ver = null;
                    try
                    {
                        // The dictionary indexer throws for an unknown address. The empty catch
                        // then leaves dev_hw_ver null, and every later hardware check falls back
                        // to its default of four relays and two inputs.
                        dev_hw_ver = device.BlocksHardwareDict[dev_addr];
                    }
                    catch { }
                    object tmpObj;
                    string tmpString;
                    Label lbl;

                    #region Настройка реле сигнализации

                    //*****************Настройка реле сигнализации************************
                    IdentityStruct id = new IdentityStruct(Device_t.enum_ccm_settings_identity.ALARM_RELAY, -1, -1);
                    // A null array means the block has no alarm relay setting, and the whole relay
                    // section, title included, is skipped.
                    Array arry = settings_collection.GetSettingsArray(id);
                    if (arry != null)
                    {
                        ComboBox cb;
                        //Парсим возвращенный массив на AlarmRelay структуры
                        int AlarmRelay_NumToShow; //Количество реле сигнализации, которые нужно отобразить
                        //Проверяем количество реле сигнализации, которые нужно показать
                        string[] str_enums = Device_t.CCMAlarmRelayEx.ToStringsAll();
                        // A relay row is created for every array element, but only the first
                        // AlarmRelay_NumToShow rows are visible. Hardware version 3 rendition 2
                        // shows 10, any other version 3 rendition shows 5, and everything else
                        // shows 4. With a 10-element array on version 2 hardware, rows 5 to 10
                        // exist but are hidden, and UpdateAllCCMValues still refreshes them.
                        AlarmRelay_NumToShow = 4; // Default value for this model.
                        if (dev_hw_ver != null)
                        {
                            if (dev_hw_ver.HWVersion == 3)
                            {
                                if (dev_hw_ver.HWRendition == 2)
                                {
                                    AlarmRelay_NumToShow = 10; // The maximum value of supported alarm relays
                                }
                                else
                                {
                                    AlarmRelay_NumToShow = 5; // The maximum value of supported alarm relays
                                }
                            }
                        }
                        //Создаем Заголовок
                        Label title = new Label { Text = "Реле сигнализации", Font = new Font(_settingsHolder.Font.FontFamily, (_settingsHolder.Font.Size + 1.0f), FontStyle.Bold) };
                        // LineAdd always takes a label and a control, so section titles pass an
                        // empty Control as the second cell.
                        _settingsHolder.LineAdd(title, new Control { });
                        //Пробегаем по массиву и отображаем реальные реле сигнализации
                        for (int i = 0; i < arry.Length; i++)
                        {
                            // Each element is unboxed as a byte. A value that Parse does not
                            // recognise is shown as NotAssigned rather than left blank.
                            Device_t.CCMAlarmRelay? temp_alarm_ = Device_t.CCMAlarmRelayEx.Parse((byte)arry.GetValue(i));
                            if (temp_alarm_ == null) { temp_alarm_ = Device_t.CCMAlarmRelay.NotAssigned; }
                            string alarm_str = Device_t.CCMAlarmRelayEx.ToString(temp_alarm_.Value);
                            lbl = new Label { Text = ("Реле сигнализации №" + (i + 1).ToString()) };
                            cb = new ComboBox();
                            cb.MouseWheel += new MouseEventHandler((object sender, MouseEventArgs e) => { ((HandledMouseEventArgs)e).Handled = true; });  // Канает от тех, кто скроллит
                            cb.Items.AddRange(str_enums);
                            // When the text is not among the list items, the box shows it as free
                            // text with no selected index.
                            int cb_ind = cb.Items.IndexOf(alarm_str);
                            if (cb_ind >= 0) { cb.SelectedIndex = cb_ind; }
                            else { cb.Text = alarm_str; }
                            ToolTip tooltip = new ToolTip();
                            tooltip.SetToolTip(cb, "Это поле является общим для всех блоков");
                            tooltip.ShowAlways = false;
                            // Param1 carries the relay number, which UpdateAllCCMValues passes
                            // through GetStringForEnum to refresh this box.
                            cb.Tag = new IdentityStruct(Device_t.enum_ccm_settings_identity.ALARM_RELAY, i, -1);
                            _settingsHolder.LineAdd(lbl, cb).Visible = (i < AlarmRelay_NumToShow);
                        }
                    }
                    #endregion

                    #region Архитектура ШЭТ УПАСК

                    id = new IdentityStruct(Device_t.enum_ccm_settings_identity.DEVICE_BUTTON_ASSIGNMENT, -1, -1);
                    // Whether the button field exists decides if the profile row is shown. The
                    // button row itself is added later, and only for address 0x51.
                    bool ccm_architec_ex_flag = settings_collection.GetSettingsField(id, out tmpObj);
                    _settingsHolder.LineAdd(new Label(), new Control { }); //Пустая строка
                    Label lb_architec = new Label();
                    lb_architec.Text = "Архитектура ШЭТ УПАСК";
                    // The profile box is created even when it is not added to the holder, so the
                    // selection code for address 0x51 can always set its index. Without the row,
                    // the box has no items and no handler.
                    ComboBox cb_profiles = new ComboBox();
                    cb_profiles.MouseWheel += new MouseEventHandler((object sender, MouseEventArgs e) => { ((HandledMouseEventArgs)e).Handled = true; });
                    if (ccm_architec_ex_flag)
                    {
                        string[] profiles = new string[] { "Архитектура 1", "Архитектура 2", "Пользовательская" };
                        cb_profiles.Items.AddRange(profiles);
                        // Param1 holds the SettingsHolder itself, which
                        // Cb_profiles_SelectedIndexChanged reads back. UpdateAllCCMValues finds
                        // this box by its RESERVE identity.
                        cb_profiles.Tag = new IdentityStruct(Device_t.enum_ccm_settings_identity.RESERVE, _settingsHolder, -1);
                        // The custom profile is selected before the handler is attached, so this
                        // initial choice changes no other controls.
                        cb_profiles.SelectedItem = "Пользовательская";
                        _settingsHolder.LineAdd(lb_architec, cb_profiles);
                        cb_profiles.SelectedIndexChanged += new EventHandler(Cb_profiles_SelectedIndexChanged);
                        _settingsHolder.LineAdd(new Label(), new Control { }); //Пустая строка
                    }

                    // Any rendition of hardware version 3 gives three input rows; all other
                    // versions, and an unknown version, give two. ControlNumForVisible equals
                    // ControlNum in every branch, so every input row created is visible.
                    int ControlNum = 2;
                    int ControlNumForVisible = 2;
                    if (dev_hw_ver != null)
                    {
                        if (dev_hw_ver.HWVersion == 3)
                        {
                            if (dev_hw_ver.HWRendition == 3)
                            {
                                ControlNum = 3;
                                ControlNumForVisible = 3;
                            }
                            else
                            {
                                ControlNum = 3;
                                ControlNumForVisible = 3;
                            }
                        }
                    }

                    #endregion

                    #region Структура хранения данных конфигурации

                    archy_struct archy_Struct = new archy_struct();
                    // Eight slots, because the control key loop below also writes ExtKeyVal by key
                    // number 0 to 7.
                    archy_Struct.ExtKeyVal = new string[8];

                    // Получаем лэйбл для названия окна
                    Label lbl_title_ext_keys = new Label { Text = "Назначение дискретных входов" };
                    Font title_font = new Font(lbl_title_ext_keys.Font.FontFamily, (lbl_title_ext_keys.Font.Size + 1.0f), FontStyle.Bold);
                    lbl_title_ext_keys.Font = title_font;
                    // Получаем пустой контрол
                    Control lbl_pust_ext_keys = new Control();
                    // Добавляем название окна и пустой контрол
                    _settingsHolder.LineAdd(lbl_title_ext_keys, lbl_pust_ext_keys);

                    for (int i = 0; i < ControlNum; i++) // 2 или 3
                    {
                        // Param2 carries the holder so that Cb_ext_key_SelectedIndexChanged can
                        // scan the other rows. Param1 is the input number, which the profile
                        // handler and UpdateAllCCMValues both use.
                        id = new IdentityStruct(Device_t.enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT, i, _settingsHolder);

                        tmpString = settings_collection.GetStringForEnum(id);
                        lbl = new Label();
                        lbl.Text = "Вход №" + (i + 1).ToString();

                        ComboBox cb_ext_key = new ComboBox();
                        cb_ext_key.MouseWheel += new MouseEventHandler((object sender, MouseEventArgs e) => { ((HandledMouseEventArgs)e).Handled = true; });  // Канает от тех, кто скроллит
                        cb_ext_key.Tag = id;
                        // The handler is attached before the items and the selection are set, so
                        // choosing the stored value below already raises it during filling.
                        cb_ext_key.SelectedIndexChanged += new EventHandler(Cb_ext_key_SelectedIndexChanged);
                        cb_ext_key.Items.AddRange(new string[]
                        {
                        "Не используется",
                        "Дверь шкафа",
                        "Управление местн./дист.",
                        "Запрет/Разреш. приема GOOSE",
                        "Работа/вывод приемника (SAC1)",
                        "Работа/вывод передатчика (TSAC)",
                        "Ввод/вывод ретрансляции ЦКС1.1",
                        "Ввод/вывод ретрансляции ЦКС1.2",
                        "Ввод/вывод ретрансляции ЦКС2.1",
                        "Ввод/вывод ретрансляции ЦКС2.2",
                        "Ввод/вывод ретрансляции ЦКС1",
                        "Ввод/вывод ретрансляции ЦКС2",
                        "Ввод/вывод ретрансляции ЦКС"
                        });

                        int index = cb_ext_key.Items.IndexOf(tmpString);
                        // The raw text is stored even when it matches no item. For inputs 1 and 2,
                        // such a text equals none of the profile texts, so ArchyCheck then yields
                        // the custom profile.
                        archy_Struct.ExtKeyVal[i] = tmpString;
                        if (index >= 0)
                        {

                            cb_ext_key.SelectedIndex = index;
                            cb_ext_key.BackColor = System.Drawing.Color.White;
                        }
                        else
                        {
                            // Red marks a stored value with no matching item, and the box is left
                            // with no selection.
                            cb_ext_key.BackColor = System.Drawing.Color.Red;
                        }

                        _settingsHolder.LineAdd(lbl, cb_ext_key).Visible = (i < ControlNumForVisible);
                    }

                    _settingsHolder.LineAdd(new Label(), new Control { }); //Пустая строка
                    #endregion

                    // The button, control mode, SAC1 and profile selection rows are built only for
                    // the block at address 0x51. On any other block the profile box keeps its
                    // custom choice.
                    if (dev_addr == 0x51) // Если это блок миниАТС
                    {
                        #region Назначение кнопки (ФПА) для MiniATC

                        id = new IdentityStruct(Device_t.enum_ccm_settings_identity.DEVICE_BUTTON_ASSIGNMENT, -1, -1);
                        // The button row appears only when the block reports this field. If the
                        // field is absent, DevBtnVal stays null and neither fixed profile can
                        // match.
                        if (settings_collection.GetSettingsField(id, out tmpObj))
                        {
                            string[] str_pult_button_enums = new string[] { "Кнопка не назначена", "Кнопка \"Работа/вывод приемника(SAC1)" };
                            lbl = new Label();
                            lbl.Text = "Назначение кнопки 1 (ФПА)";

                            tmpString = settings_collection.GetStringForEnum(id);
                            // Recorded for ArchyCheck whether or not the text matches one of the
                            // two items.
                            archy_Struct.DevBtnVal = tmpString;
                            ComboBox cb = new ComboBox();
                            cb.MouseWheel += new MouseEventHandler((object sender, MouseEventArgs e) => { ((HandledMouseEventArgs)e).Handled = true; });  // Канает от тех, кто скроллит
                            cb.Items.AddRange(str_pult_button_enums);
                            int index = cb.Items.IndexOf(tmpString);
                            if (index >= 0)
                            {

                                cb.SelectedIndex = index;
                                cb.BackColor = System.Drawing.Color.White;
                            }
                            else
                            {
                                cb.BackColor = System.Drawing.Color.Red;
                            }
                            // Both handlers find this box by its DEVICE_BUTTON_ASSIGNMENT tag when
                            // they force or release its value.
                            cb.Tag = id;
                            _settingsHolder.LineAdd(lbl, cb);
                        }
                        #endregion

                        #region Структура описывающая архитектуру

                        id = new IdentityStruct(Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS, -1, -1);
                        // The three rows below and the profile selection all depend on
                        // CONTROL_SETTINGS. Without it, the profile box stays on the custom choice
                        // and there is no SAC1 check box for the handlers to lock.
                        if (settings_collection.GetSettingsField(id, out tmpObj))
                        {
                            #region Режим управления по умолчанию на миниАТС

                            // CONTROL_SETTINGS is a bit field read as uint. Bit 0 picks the
                            // default mode index, bit 1 (inverted) sets the SAC1 check box, and
                            // bit 2 picks the key type. For example, 5 (binary 101) gives
                            // "Местное", a checked box and "С фиксацией"; 2 gives "Дистанционное",
                            // an unchecked box and "Без фиксации".
                            int cntrl_mode_index = (int)((uint)tmpObj & 0x01);

                            lbl = new Label();
                            lbl.Text = "Режим управления по умолчанию ";

                            ComboBox cb = new ComboBox();
                            cb.MouseWheel += new MouseEventHandler((object sender, MouseEventArgs e) => { ((HandledMouseEventArgs)e).Handled = true; });  // Канает от тех, кто скроллит
                            cb.Items.AddRange(new string[] { "Дистанционное", "Местное" });
                            cb.SelectedIndex = cntrl_mode_index;
                            cb.BackColor = System.Drawing.Color.White;
                            // ArchyCheck reads CntrlSettingsVal as this mode text, so the check
                            // must run before the key-type section reuses the field.
                            archy_Struct.CntrlSettingsVal = (string)cb.SelectedItem;
                            cb.Tag = new IdentityStruct(Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS_DEFAULT_CONTROL, -1, -1);
                            _settingsHolder.LineAdd(lbl, cb);
                            #endregion

                            #region Режим ПРМ при выводе службы ПРМ на миниАТС

                            // The box is checked when bit 1 is clear. Both fixed profiles require
                            // it unchecked, which means bit 1 set.
                            bool prm_default_stat = ((((uint)tmpObj & 0x02) == 0) ? true : false);

                            lbl = new Label();
                            lbl.Text = "Переводить ключ SAC1 в положение \"Вывод приемника\" при выводе службы ПРМ";

                            CheckBox chbox = new CheckBox();
                            chbox.Checked = prm_default_stat;
                            archy_Struct.DefCtrlVal = prm_default_stat;

                            // The input and profile handlers find this box by this tag when they
                            // uncheck and lock it.
                            chbox.Tag = new IdentityStruct(Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS_SAC1, -1, -1);
                            _settingsHolder.LineAdd(lbl, chbox);
                            #endregion

                            #region Выбор архитектуры на миниАТС

                            // Resetting to -1 first makes the next assignment raise
                            // SelectedIndexChanged even when the result equals the custom choice
                            // already selected. The -1 step itself runs the handler's custom
                            // branch, since a null item matches neither fixed profile; the real
                            // index then applies the chosen profile. This step must follow the
                            // button, mode and SAC1 rows so the handler can find them, and must
                            // precede the key-type row, which overwrites CntrlSettingsVal.
                            cb_profiles.SelectedIndex = -1;
                            // Example: inputs 1 and 2 set to SAC1 and "Дверь шкафа", mode
                            // "Местное", button "Кнопка не назначена" and bit 1 set give
                            // "Архитектура 1" at index 0. The handler then locks those rows to the
                            // profile's values.
                            cb_profiles.SelectedIndex = cb_profiles.Items.IndexOf(ArchyCheck(archy_Struct));

                            #endregion

                            #region Тип ключа выбора режима на ЭРМ

                            // Bit 2 set selects "С фиксацией" at index 1; clear selects "Без
                            // фиксации" at index 0.
                            int cntrl_type_index = ((uint)tmpObj & 0x04) != 0 ? 1 : 0;

                            lbl = new Label();
                            lbl.Text = "Тип ключа переключения режима управления ";

                            cb = new ComboBox();
                            cb.MouseWheel += new MouseEventHandler((object sender, MouseEventArgs e) => { ((HandledMouseEventArgs)e).Handled = true; });  // Канает от тех, кто скроллит
                            cb.Items.AddRange(new string[] { "Без фиксации", "С фиксацией" });
                            cb.SelectedIndex = cntrl_type_index;
                            cb.BackColor = System.Drawing.Color.White;
                            // This overwrites the mode text stored above. ArchyCheck has already
                            // run, so the chosen profile is unaffected.
                            archy_Struct.CntrlSettingsVal = (string)cb.SelectedItem;
                            cb.Tag = new IdentityStruct(Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS_MANAGE_TYPE_KEY, -1, -1);
                            _settingsHolder.LineAdd(lbl, cb);
                            #endregion
                        }
                        #endregion
                    }

                    #region Кол-во ключей управления

                    // Stays 0 when the group key index field is absent, which hides the mask and
                    // key rows below.
                    byte control_keys_mask_num = 0x00;

                    id = new IdentityStruct(Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_INDEX, -1, -1);
                    if (settings_collection.GetSettingsField(id, out tmpObj))
                    {
                        byte cntrlkeynum = (byte)tmpObj;
                        control_keys_mask_num = cntrlkeynum;
                        lbl = new Label();
                        lbl.Text = "Выбор ключей управления режимами";
                        ComboBox cb = new ComboBox();
                        cb.MouseWheel += new MouseEventHandler((object sender, MouseEventArgs e) => { ((HandledMouseEventArgs)e).Handled = true; });  // Канает от тех, кто скроллит
                        cb.Items.Add("Не выбрано");
                        // Items 1 to 12 are block addresses 0x22 to 0x2D: item 1 is 0x22, and item
                        // 12 is 0x22 + 11 = 0x2D. Item 0 means no block is selected.
                        for (int cbind = 1; cbind <= 12; cbind++)
                        {
                            byte addr = (byte)(0x22 + (cbind - 1));
                            cb.Items.Add(DevUtils.Addr2String(addr));
                        }
                        // The stored byte is used directly as the item index, so it must be 0 to
                        // 12. The handler is attached after this assignment, so initial visibility
                        // comes from control_keys_mask_num instead.
                        cb.SelectedIndex = cntrlkeynum;
                        cb.SelectedIndexChanged += new EventHandler((object obj, EventArgs e) =>
                        {
                            int i = 0;
                            Control cntrl;
                            // Walks the holder until GetCntrl returns null. It shows the parent of
                            // every mask or key-assignment control whenever the chosen index is
                            // non-zero, and hides it otherwise; this includes the empty control on
                            // the "Назначение ключей" heading.
                            while ((cntrl = _settingsHolder.GetCntrl(i)) != null)
                            {
                                if (cntrl.Tag != null && cntrl.Tag is IdentityStruct)
                                {
                                    Device_t.enum_ccm_settings_identity PoleIdentity = (Device_t.enum_ccm_settings_identity)((IdentityStruct)cntrl.Tag).PoleIdentity;
                                    if (PoleIdentity == Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_MASK ||
                                            PoleIdentity == Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_ASSIGNMENT)
                                    {
                                        cntrl.Parent.Visible = (cb.SelectedIndex != 0);
                                    }
                                }
                                i++;
                            }
                        });
                        cb.Tag = new IdentityStruct(Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_INDEX, -1, -1);
                        _settingsHolder.LineAdd(lbl, cb);
                    }
                    #endregion

                    #region Маска управления

                    id = new IdentityStruct(Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_MASK, -1, -1);

                    if (settings_collection.GetSettingsField(id, out tmpObj))
                    {

                        // Each bit of the mask becomes one cell in bit order. For example, 0x05
                        // turns cells 1 and 3 on and leaves the rest off.
                        byte control_keys_mask = (byte)tmpObj;

                        bool[] arry_s_bo = new bool[8];
                        for (int disc = 0; disc < arry_s_bo.Length; disc++)
                        {
                            arry_s_bo[disc] = ((control_keys_mask & (1 << disc)) > 0 ? true : false);
                        }

                        //Возвращаем контрол
                        lbl = new Label();
                        lbl.Text = "Маска управления";
                        // Built with the ReadOnly edit type, so the cells display the mask without
                        // offering it for editing here.
                        ArrayTwoPosViewer stbo_ci = new ArrayTwoPosViewer(1, "№",
                        TwoPosCntrl.TPC_String_Location.LEFT, 4, ArrayViewerAbstract.location_types.horizontal_numeration, ArrayViewerAbstract.ArrayViewerViewType.CanHide, ArrayViewerAbstract.ArrayViewerEditType.ReadOnly,
                        new string[] { "Вкл", "Откл" }, 35);
                        stbo_ci.Array_to_view = arry_s_bo;
                        stbo_ci.Tag = id;

                        // Hidden while no control key block is selected; the index handler above
                        // toggles it afterwards.
                        _settingsHolder.LineAdd(lbl, stbo_ci).Visible = (control_keys_mask_num != 0);
                    }

                    lbl = new Label();
                    lbl.Text = "Назначение ключей";
                    Control cntrl_empty = new Control();
                    // Tagged like the key boxes but with index -1, so the visibility handler hides
                    // this heading together with them. UpdateAllCCMValues skips it because it is
                    // not a ComboBox.
                    cntrl_empty.Tag = new IdentityStruct(Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_ASSIGNMENT, -1, -1);
                    _settingsHolder.LineAdd(lbl, cntrl_empty).Visible = (control_keys_mask_num != 0);

                    for (int i = 0; i < 8; i++) // 8 ключей управления
                    {
                        // Param1 is the key number 0 to 7 used by GetStringForEnum. Unlike the
                        // inputs, these boxes get no change handler.
                        id = new IdentityStruct(Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_ASSIGNMENT, i, _settingsHolder);

                        tmpString = settings_collection.GetStringForEnum(id);
                        lbl = new Label();
                        lbl.Text = "Ключ №" + (i + 1);
                        ComboBox cb_ctrl_key = new ComboBox();
                        cb_ctrl_key.MouseWheel += new MouseEventHandler((object sender, MouseEventArgs e) => { ((HandledMouseEventArgs)e).Handled = true; });  // Канает от тех, кто скроллит
                        cb_ctrl_key.Tag = id;
                        cb_ctrl_key.Items.AddRange(new string[]
                        {
                        "Не используется",
                        "Дверь шкафа",
                        "Управление местн./дист.",
                        "Запрет/Разреш. приема GOOSE",
                        "Работа/вывод приемника (SAC1)",
                        "Работа/вывод передатчика (TSAC)",
                        "Ввод/вывод ретрансляции ЦКС1.1",
                        "Ввод/вывод ретрансляции ЦКС1.2",
                        "Ввод/вывод ретрансляции ЦКС2.1",
                        "Ввод/вывод ретрансляции ЦКС2.2",
                        "Ввод/вывод ретрансляции ЦКС1",
                        "Ввод/вывод ретрансляции ЦКС2",
                        "Ввод/вывод ретрансляции ЦКС"
                        });

                        int index = cb_ctrl_key.Items.IndexOf(tmpString);
                        // These writes reuse ExtKeyVal by key number after ArchyCheck has already
                        // run, so they do not affect the chosen profile.
                        archy_Struct.ExtKeyVal[i] = tmpString;
                        if (index >= 0)
                        {
                            cb_ctrl_key.SelectedIndex = index;
                            cb_ctrl_key.BackColor = System.Drawing.Color.White;
                        }
                        else
                        {
                            cb_ctrl_key.BackColor = System.Drawing.Color.Red;
                        }

                        // i < 8 holds on every pass, so visibility depends only on whether a
                        // control key block is selected.
                        _settingsHolder.LineAdd(lbl, cb_ctrl_key).Visible = ((i < 8) && (control_keys_mask_num != 0));
                    }

                    #endregion
                }
            }
            else
            {
                // Shown when the device has no settings for this address; the empty Label fills
                // the second cell.
                Label lbl_b = new Label { Text = "Настройки не получены" };
                _settingsHolder.LineAdd(lbl_b, new Label { });
            }
        }
        private static void CCMSettings_RefreshVisible()
        {
        }
        /// <summary>
        /// Действия при смене назначения дискретного входа
        /// </summary>
        private static void Cb_ext_key_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Для проверки активности режима ПРМ
            bool exist = true;
            ComboBox cb = (ComboBox)sender;
            // The holder comes from Param2 of the input's tag, set in FillCCMSettings. With a null
            // holder, nothing changes.
            SettingsHolder _settingsHolder = (SettingsHolder)((IdentityStruct)((ComboBox)sender).Tag).Param2;
            bool sbo = false;
            if (_settingsHolder != null)
            {
                // Для работы с настройками ШЭТ УПАСК, склеиваем архитектуру
                int countcntrls = _settingsHolder.GetCntrlsNum();
                // First pass: sbo becomes true if any input box currently shows "Работа/вывод
                // приемника (SAC1)". exist is always true, so the |= simply latches the result. An
                // input with no selection has a null item, which compares unequal.
                for (int i = 0; i < countcntrls; i++)
                {
                    // Проверяем наличие назначения ключа в параметрах
                    Control cntrl = _settingsHolder.GetCntrl(i);
                    if (cntrl.Tag is IdentityStruct && ((IdentityStruct)cntrl.Tag).PoleIdentity is Device_t.enum_ccm_settings_identity &&
                        (Device_t.enum_ccm_settings_identity)((IdentityStruct)cntrl.Tag).PoleIdentity == Device_t.enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT)
                    {
                        if (String.Compare((String)((ComboBox)cntrl).SelectedItem, "Работа/вывод приемника (SAC1)") == 0)
                        {
                            sbo |= exist;
                        }
                    }
                }
                // Second pass: while an input is assigned to SAC1, the SAC1 check box is unchecked
                // and the button is forced to "Кнопка не назначена", both locked. Otherwise both
                // are enabled again, whichever profile is selected.
                for (int i = 0; i < countcntrls; i++)
                {
                    // Проверяем наличие настроек ПРМ в параметрах
                    Control cntrl = _settingsHolder.GetCntrl(i);
                    if (sbo)
                    {
                        if (cntrl.Tag is IdentityStruct && ((IdentityStruct)cntrl.Tag).PoleIdentity is Device_t.enum_ccm_settings_identity)
                        {
                            Device_t.enum_ccm_settings_identity en_Val = (Device_t.enum_ccm_settings_identity)((IdentityStruct)cntrl.Tag).PoleIdentity;
                            if (en_Val == Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS_SAC1)
                            {
                                CheckBox chbox = (CheckBox)cntrl;
                                chbox.Checked = false;
                                chbox.Enabled = false;
                            }
                            else if (en_Val == Device_t.enum_ccm_settings_identity.DEVICE_BUTTON_ASSIGNMENT)
                            {
                                ComboBox cb_pl_bt = (ComboBox)cntrl;
                                // The button box has no handler of its own, so this index change
                                // triggers nothing further.
                                cb_pl_bt.SelectedIndex = cb_pl_bt.Items.IndexOf("Кнопка не назначена");
                                cb_pl_bt.Enabled = false;
                            }
                        }
                    }
                    else
                    {
                        if (cntrl.Tag is IdentityStruct && ((IdentityStruct)cntrl.Tag).PoleIdentity is Device_t.enum_ccm_settings_identity)
                        {
                            Device_t.enum_ccm_settings_identity en_Val = (Device_t.enum_ccm_settings_identity)((IdentityStruct)cntrl.Tag).PoleIdentity;
                            if (en_Val == Device_t.enum_ccm_settings_identity.DEVICE_BUTTON_ASSIGNMENT)
                            {
                                ((ComboBox)cntrl).Enabled = true;
                            }
                            else if (en_Val == Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS_SAC1)
                            {
                                ((CheckBox)cntrl).Enabled = true;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Проверка настроек ШЭТ УПАСК
        /// </summary>
        /// <param name="archy_Struct"></param>
        /// <returns></returns>
        private static string ArchyCheck(archy_struct archy_Struct)
        {
            // Returns the name of the fixed profile that all five values match, or else the custom
            // profile. Profile 1 needs inputs SAC1 and "Дверь шкафа", mode "Местное" and no
            // button; profile 2 needs inputs "Управление местн./дист." and "Дверь шкафа", mode
            // "Дистанционное" and the SAC1 button. Both need DefCtrlVal false. String.Compare
            // treats a null value as unequal to these texts, so a field that was never read yields
            // the custom profile.
            string profile = "Пользовательская";
            if (String.Compare(archy_Struct.ExtKeyVal[0], "Работа/вывод приемника (SAC1)") == 0 &&
                String.Compare(archy_Struct.ExtKeyVal[1], "Дверь шкафа") == 0 &&
                String.Compare(archy_Struct.CntrlSettingsVal, "Местное") == 0 &&
                String.Compare(archy_Struct.DevBtnVal, "Кнопка не назначена") == 0 &&
                !archy_Struct.DefCtrlVal)
            {
                profile = "Архитектура 1";
            }
            else
                if (String.Compare(archy_Struct.ExtKeyVal[0], "Управление местн./дист.") == 0 &&
                    String.Compare(archy_Struct.ExtKeyVal[1], "Дверь шкафа") == 0 &&
                    String.Compare(archy_Struct.CntrlSettingsVal, "Дистанционное") == 0 &&
                    String.Compare(archy_Struct.DevBtnVal, "Кнопка \"Работа/вывод приемника(SAC1)") == 0 &&
                    !archy_Struct.DefCtrlVal)

            { profile = "Архитектура 2"; }

            // Callers select the result with Items.IndexOf, so it must match an item of the
            // profile box exactly.
            return profile;
        }
        /// <summary>
        /// На действия осуществляемые при смене архитектуры ШЭТ УПАСК
        /// </summary>
        private static void Cb_profiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // для определения наличия активного ПРМ
            bool exist = true;
            ComboBox cb = (ComboBox)sender;
            // The holder comes from Param1 of the profile box's tag, whereas the input boxes carry
            // it in Param2.
            SettingsHolder _settingsHolder = (SettingsHolder)((IdentityStruct)cb.Tag).Param1;
            bool sbo = false;
            if (_settingsHolder != null)
            {
                // Для работы с конфигурацией ШЭТ УПАСК, склеиваем архитектуру
                int countcntrls = _settingsHolder.GetCntrlsNum();
                // sbo reflects the inputs as they are before this handler changes anything, and
                // only the custom branch uses it.
                for (int i = 0; i < countcntrls; i++)
                {
                    Control cntrl = _settingsHolder.GetCntrl(i);
                    if (cntrl.Tag is IdentityStruct && ((IdentityStruct)cntrl.Tag).PoleIdentity is Device_t.enum_ccm_settings_identity &&
                        (Device_t.enum_ccm_settings_identity)((IdentityStruct)cntrl.Tag).PoleIdentity == Device_t.enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT)
                    {
                        if (String.Compare((String)((ComboBox)cntrl).SelectedItem, "Работа/вывод приемника (SAC1)") == 0)
                        {
                            sbo |= exist;
                        }
                    }
                }
                for (int i = 0; i < countcntrls; i++)
                {
                    // Установка конфигурационных параметров для алгоритма 1
                    Control cntrl = _settingsHolder.GetCntrl(i);
                    // The chosen profile is compared on every pass. A null item, as after setting
                    // index -1, falls through to the custom branch.
                    if (String.Compare((string)cb.SelectedItem, "Архитектура 1") == 0)
                    {
                        if (cntrl.Tag is IdentityStruct && ((IdentityStruct)cntrl.Tag).PoleIdentity is Device_t.enum_ccm_settings_identity)
                        {
                            Device_t.enum_ccm_settings_identity en_Val = (Device_t.enum_ccm_settings_identity)((IdentityStruct)cntrl.Tag).PoleIdentity;
                            if (en_Val == Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS_DEFAULT_CONTROL)
                            {
                                ComboBox cb_cntrl_method = (ComboBox)cntrl;
                                cb_cntrl_method.SelectedIndex = cb_cntrl_method.Items.IndexOf("Местное");
                                cb_cntrl_method.Enabled = false;
                            }
                            else if (en_Val == Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS_SAC1)
                            {
                                CheckBox chbox = (CheckBox)cntrl;
                                chbox.Checked = false;
                                chbox.Enabled = false;
                            }
                            else if (en_Val == Device_t.enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT)
                            {
                                ComboBox cb_cntr_key_cb = (ComboBox)cntrl;

                                // Input 1 (Param1 0) gets the profile's first assignment, and
                                // every other input, including a third one, gets "Дверь шкафа".
                                if ((int)((IdentityStruct)cntrl.Tag).Param1 == 0)
                                {
                                    // Setting an input's index raises
                                    // Cb_ext_key_SelectedIndexChanged, which may lock or release
                                    // the SAC1 and button rows. FillCCMSettings adds those rows
                                    // after the inputs, so when rows are visited in the order they
                                    // were added, the locks applied later in this loop are what
                                    // remain.
                                    cb_cntr_key_cb.SelectedIndex = cb_cntr_key_cb.Items.IndexOf("Работа/вывод приемника (SAC1)");
                                }
                                else
                                {
                                    cb_cntr_key_cb.SelectedIndex = cb_cntr_key_cb.Items.IndexOf("Дверь шкафа");
                                }
                                cb_cntr_key_cb.Enabled = false;
                            }
                            else if (en_Val == Device_t.enum_ccm_settings_identity.DEVICE_BUTTON_ASSIGNMENT)
                            {
                                ComboBox cb_pl_bt = (ComboBox)cntrl;
                                cb_pl_bt.SelectedIndex = cb_pl_bt.Items.IndexOf("Кнопка не назначена");
                                cb_pl_bt.Enabled = false;
                            }
                        }
                    }
                    // Установка конфигурационных параметров для алгоритма 2
                    else if (String.Compare((string)cb.SelectedItem, "Архитектура 2") == 0)
                    {
                        if (cntrl.Tag is IdentityStruct && ((IdentityStruct)cntrl.Tag).PoleIdentity is Device_t.enum_ccm_settings_identity)
                        {
                            Device_t.enum_ccm_settings_identity en_Val = (Device_t.enum_ccm_settings_identity)((IdentityStruct)cntrl.Tag).PoleIdentity;
                            if (en_Val == Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS_DEFAULT_CONTROL)
                            {
                                ComboBox cb_cntrl_method = (ComboBox)cntrl;
                                cb_cntrl_method.SelectedIndex = cb_cntrl_method.Items.IndexOf("Дистанционное");
                                cb_cntrl_method.Enabled = false;
                            }
                            else if (en_Val == Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS_SAC1)
                            {
                                CheckBox chbox = (CheckBox)cntrl;
                                chbox.Checked = false;
                                chbox.Enabled = false;
                            }
                            else if (en_Val == Device_t.enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT)
                            {
                                ComboBox cb_cntr_key_cb = (ComboBox)cntrl;

                                if ((int)((IdentityStruct)cntrl.Tag).Param1 == 0)
                                {
                                    cb_cntr_key_cb.SelectedIndex = cb_cntr_key_cb.Items.IndexOf("Управление местн./дист.");
                                }
                                else
                                {
                                    cb_cntr_key_cb.SelectedIndex = cb_cntr_key_cb.Items.IndexOf("Дверь шкафа");
                                }
                                cb_cntr_key_cb.Enabled = false;
                            }
                            else if (en_Val == Device_t.enum_ccm_settings_identity.DEVICE_BUTTON_ASSIGNMENT)
                            {
                                ComboBox cb_pl_bt = (ComboBox)cntrl;
                                // The text must equal the button item exactly, including its
                                // single escaped quote, or IndexOf returns -1 and the box loses
                                // its selection.
                                cb_pl_bt.SelectedIndex = cb_pl_bt.Items.IndexOf("Кнопка \"Работа/вывод приемника(SAC1)");
                                cb_pl_bt.Enabled = false;
                            }
                        }
                    }
                    // Установка конфигурационных параметров для пользовательской архитектуры
                    else
                    {
                        if (cntrl.Tag is IdentityStruct && ((IdentityStruct)cntrl.Tag).PoleIdentity is Device_t.enum_ccm_settings_identity)
                        {
                            Device_t.enum_ccm_settings_identity en_Val = (Device_t.enum_ccm_settings_identity)((IdentityStruct)cntrl.Tag).PoleIdentity;
                            // Custom profile: the mode and input boxes are released. The SAC1
                            // check box and the button stay locked if an input was assigned to
                            // SAC1 when the handler started. Values forced by an earlier profile
                            // are kept; only the locks change.
                            switch (en_Val)
                            {
                                case Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS_DEFAULT_CONTROL:
                                    ((ComboBox)cntrl).Enabled = true;
                                    break;
                                case Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS_SAC1:
                                    ((CheckBox)cntrl).Enabled = !sbo;
                                    break;
                                case Device_t.enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT:
                                    ((ComboBox)cntrl).Enabled = true;
                                    break;
                                case Device_t.enum_ccm_settings_identity.DEVICE_BUTTON_ASSIGNMENT:
                                    ((ComboBox)cntrl).Enabled = !sbo;
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Метод для обновления значений полученных настроек
        /// </summary>
        /// <param name="_settings">Полученные настройки</param>
        public static void UpdateAllCCMValues(SettingsHolder _settingsHolder, ref BlockSettingsAbstract _settings)
        {
            // Both start as new objects, so the version checks below never see null from a failed
            // lookup. A failed hardware lookup also skips the firmware lookup, since both sit in
            // one try.
            Device_t.HardwareVersion dev_hw_ver = new Device_t.HardwareVersion();
            Device_t.FirmwareVersion dev_fw = new Device_t.FirmwareVersion();
            try
            {
                // Reads versions from the Device_t singleton by the holder's block address, not
                // from a device argument as FillCCMSettings does.
                dev_hw_ver = Device_t.Instance.BlocksHardwareDict[_settingsHolder.block_addr];
                dev_fw = Device_t.Instance.BlocksFirmwareDict[_settingsHolder.block_addr];
            }
            catch { }


            int ControlNum = 2;// Количество внешних ключей
            // Firmware at or above this version has three inputs, and so has version 3 hardware,
            // for which FillCCMSettings shows three input boxes. Otherwise there are two, and this
            // sets the size of ExtKeyVal below.
            if ((dev_fw != null && dev_fw.CompareFirmwareVer("1.0.2-2.10.78.0/0") >= 0) || (dev_hw_ver != null && dev_hw_ver.HWVersion == 3)) { ControlNum = 3; } // Условие версии ПО
            // Подготавливаем структуру для установки значения на вкладке ШЭТ УПАСК
            archy_struct archy_Struct = new archy_struct();
            // Sized by input count. The EXT_KEY_ASSIGNMENT case indexes it with each input's
            // Param1, and ArchyCheck reads slots 0 and 1.
            archy_Struct.ExtKeyVal = new string[ControlNum];

            if (_settingsHolder != null)
            {
                string tmpStringValue = null;
                int countcntrls = _settingsHolder.GetCntrlsNum();
                // Each row is matched by the enum type of its tag's PoleIdentity. Rows tagged with
                // the profile DESC or common DEV_VERSION identities are refreshed here too,
                // alongside the CCM rows.
                for (int i = 0; i < countcntrls; i++)
                {
                    Control cntrl = _settingsHolder.GetCntrl(i);
                    if (cntrl.Tag is IdentityStruct && ((IdentityStruct)cntrl.Tag).PoleIdentity is Device_t.enum_profile_exe_pa_identity)
                    {
                        Device_t.enum_profile_exe_pa_identity en_Val = (Device_t.enum_profile_exe_pa_identity)((IdentityStruct)cntrl.Tag).PoleIdentity;
                        if (en_Val == Device_t.enum_profile_exe_pa_identity.DESC)
                        {
                            _settings.GetSettingsValueToString((IdentityStruct)cntrl.Tag, out tmpStringValue);
                            ((TextBox)cntrl).Text = tmpStringValue;
                            cntrl.BackColor = System.Drawing.Color.White;
                        }
                    }
                    else if (cntrl.Tag is IdentityStruct && ((IdentityStruct)cntrl.Tag).PoleIdentity is Device_t.CommonPartSettingsEnum)
                    {
                        Device_t.CommonPartSettingsEnum en_Val = (Device_t.CommonPartSettingsEnum)((IdentityStruct)cntrl.Tag).PoleIdentity;
                        if (en_Val == Device_t.CommonPartSettingsEnum.DEV_VERSION)
                        {
                            IdentityStruct _idLocal = (IdentityStruct)cntrl.Tag;
                            object ob;
                            if (_settings.GetSettingsField(_idLocal, out ob))
                            {
                                // Only a byte value is shown for the common DEV_VERSION; the CCM
                                // DEV_VERSION case below expects a ushort instead.
                                if (ob is byte)
                                {
                                    ((TextBox)cntrl).Text = ((byte)ob).ToString();
                                    cntrl.BackColor = System.Drawing.Color.White;
                                }
                            }
                        }
                    }
                    else if (cntrl.Tag is IdentityStruct && ((IdentityStruct)cntrl.Tag).PoleIdentity is Device_t.enum_ccm_settings_identity)
                    {
                        Device_t.enum_ccm_settings_identity en_Val = (Device_t.enum_ccm_settings_identity)((IdentityStruct)cntrl.Tag).PoleIdentity;

                        switch (en_Val)
                        {
                            // The raw bit field has no control of its own; each of the three cases
                            // below rereads it and picks out its bit.
                            case Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS:
                                {
                                    break;
                                }
                            case Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS_DEFAULT_CONTROL:
                                {
                                    IdentityStruct tmp_id = new IdentityStruct(Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS, -1, -1);
                                    object ob;
                                    if (_settings.GetSettingsField(tmp_id, out ob))
                                    {
                                        int cntrl_mode_index = (int)((uint)ob & 0x01);
                                        ComboBox temp_cb = (ComboBox)cntrl;
                                        // This box has no handler, so setting the index only
                                        // updates the display. The text is kept for the profile
                                        // check.
                                        temp_cb.SelectedIndex = cntrl_mode_index;
                                        archy_Struct.CntrlSettingsVal = (string)temp_cb.SelectedItem;
                                    }
                                    break;
                                }
                            case Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS_SAC1:
                                {
                                    IdentityStruct tmp_id = new IdentityStruct(Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS, -1, -1);
                                    object ob;
                                    if (_settings.GetSettingsField(tmp_id, out ob))
                                    {
                                        // Same inverted rule as when filling: checked when bit 1
                                        // is clear.
                                        bool prm_default_stat = ((((uint)ob & 0x02) == 0) ? true : false);
                                        ((CheckBox)cntrl).Checked = prm_default_stat;
                                        archy_Struct.DefCtrlVal = prm_default_stat;
                                    }
                                    break;
                                }
                            case Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS_MANAGE_TYPE_KEY:
                                {
                                    IdentityStruct tmp_id = new IdentityStruct(Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS, -1, -1);
                                    object ob;
                                    if (_settings.GetSettingsField(tmp_id, out ob))
                                    {
                                        // Unlike FillCCMSettings, this case leaves
                                        // CntrlSettingsVal alone, so the profile check sees the
                                        // mode text.
                                        int cntrl_mode_index = ((uint)ob & 0x04) != 0 ? 1 : 0;
                                        ComboBox temp_cb = (ComboBox)cntrl;
                                        temp_cb.SelectedIndex = cntrl_mode_index;
                                    }
                                    break;
                                }
                            case Device_t.enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT:
                                {
                                    IdentityStruct tag = ((IdentityStruct)cntrl.Tag);
                                    string tmpString;
                                    ComboBox cb_ext_key_cb = (ComboBox)cntrl;
                                    // An empty text leaves the box untouched and its ExtKeyVal
                                    // slot null, which makes ArchyCheck return the custom profile
                                    // for inputs 1 and 2.
                                    tmpString = _settings.GetStringForEnum(tag);
                                    if (tmpString != String.Empty)
                                    {
                                        int index = cb_ext_key_cb.Items.IndexOf(tmpString);
                                        if (index >= 0)
                                        {
                                            // Setting a different index raises
                                            // Cb_ext_key_SelectedIndexChanged, so reloaded inputs
                                            // can lock or release the SAC1 and button rows before
                                            // the profile is checked.
                                            cb_ext_key_cb.SelectedIndex = index;
                                            cb_ext_key_cb.BackColor = System.Drawing.Color.White;
                                        }
                                        else
                                        {
                                            cb_ext_key_cb.BackColor = System.Drawing.Color.Red;
                                        }
                                        archy_Struct.ExtKeyVal[(int)tag.Param1] = tmpString;
                                    }
                                    break;
                                }
                            case Device_t.enum_ccm_settings_identity.ALARM_RELAY:
                            case Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_ASSIGNMENT:
                                {
                                    IdentityStruct tag = ((IdentityStruct)cntrl.Tag);
                                    string tmpString;
                                    ComboBox cb_AlarmRelay_cb = cntrl as ComboBox;
                                    // The control keys' heading line carries its tag on an empty
                                    // control and is skipped.
                                    if (cb_AlarmRelay_cb == null) break;
                                    // Hidden relay rows are refreshed too, since they exist in the
                                    // holder. An unmatched text turns the box red but keeps its
                                    // previous selection.
                                    tmpString = _settings.GetStringForEnum(tag);
                                    if (tmpString != String.Empty)
                                    {
                                        int index = cb_AlarmRelay_cb.Items.IndexOf(tmpString);
                                        if (index >= 0)
                                        {
                                            cb_AlarmRelay_cb.SelectedIndex = index;
                                            cb_AlarmRelay_cb.BackColor = System.Drawing.Color.White;
                                        }
                                        else
                                        {
                                            cb_AlarmRelay_cb.BackColor = System.Drawing.Color.Red;
                                        }
                                    }
                                    break;
                                }
                            case Device_t.enum_ccm_settings_identity.DEVICE_BUTTON_ASSIGNMENT:
                                {
                                    IdentityStruct tag = ((IdentityStruct)cntrl.Tag);
                                    string tmpString;
                                    ComboBox cb_pl_bt_cb = (ComboBox)cntrl;
                                    tmpString = _settings.GetStringForEnum(tag);
                                    if (tmpString != String.Empty)
                                    {
                                        int index = cb_pl_bt_cb.Items.IndexOf(tmpString);
                                        if (index >= 0)
                                        {
                                            cb_pl_bt_cb.SelectedIndex = index;
                                            cb_pl_bt_cb.BackColor = System.Drawing.Color.White;
                                        }
                                        else
                                        {
                                            cb_pl_bt_cb.BackColor = System.Drawing.Color.Red;
                                        }
                                        // Recorded only when the text is non-empty; otherwise
                                        // DevBtnVal stays null and no fixed profile can match.
                                        archy_Struct.DevBtnVal = tmpString;
                                    }
                                    break;
                                }
                            // SelectedIndexChanged fires only when the index actually changes, so
                            // an unchanged index leaves row visibility as it was.
                            case Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_INDEX:
                                {
                                    object ob;
                                    // Setting the index shows or hides the mask and key rows.
                                    if (_settings.GetSettingsField((IdentityStruct)cntrl.Tag, out ob))
                                    {
                                        ((ComboBox)cntrl).SelectedIndex = (byte)ob;
                                    }
                                    break;
                                }
                            case Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_MASK:
                                {
                                    object ob;
                                    if (_settings.GetSettingsField((IdentityStruct)cntrl.Tag, out ob))
                                    {
                                        // Same bit-to-cell mapping as when filling; for example,
                                        // 0x81 turns on cells 1 and 8.
                                        bool[] arry_s_bo = new bool[8];
                                        for (int disc = 0; disc < arry_s_bo.Length; disc++)
                                        {
                                            arry_s_bo[disc] = (((byte)ob & (1 << disc)) > 0 ? true : false);
                                        }
                                        ((ArrayTwoPosViewer)cntrl).Array_to_view = arry_s_bo;
                                    }
                                    break;
                                }
                            case Device_t.enum_ccm_settings_identity.DEV_VERSION:
                                {
                                    IdentityStruct id = (IdentityStruct)cntrl.Tag;
                                    object tmpObj;
                                    // This DEV_VERSION is read as a ushort; any other value type
                                    // leaves the text box as it was.
                                    if (_settings.GetSettingsField(id, out tmpObj) && tmpObj is ushort)
                                    {
                                        ((TextBox)cntrl).Text = ((ushort)tmpObj).ToString();
                                        cntrl.BackColor = System.Drawing.Color.White;
                                    }
                                    break;
                                }
                                default: break;
                        }
                    }
                }
                //Проверяем профиль
                for (int i = 0; i < countcntrls; i++)
                {
                    Control cntrl = _settingsHolder.GetCntrl(i);
                    if (cntrl.Tag is IdentityStruct)
                    {
                        IdentityStruct cntrl_id = (IdentityStruct)cntrl.Tag;
                        if (cntrl_id.PoleIdentity is Device_t.enum_ccm_settings_identity &&
                            (Device_t.enum_ccm_settings_identity)cntrl_id.PoleIdentity == Device_t.enum_ccm_settings_identity.RESERVE)
                        {
                            ComboBox cb = (ComboBox)cntrl;
                            // There is no -1 reset here, unlike FillCCMSettings, so the profile
                            // handler runs only when the resulting index differs from the current
                            // one; otherwise the existing locks stay. The first RESERVE row found
                            // ends the search.
                            cb.SelectedIndex = cb.Items.IndexOf(ArchyCheck(archy_Struct));
                            break;
                        }
                    }
                }
            }
        }
    }
}

/*
 * Builds the rows of a receiver/transmitter block's settings page and reloads them later.
 * FillRxSettings takes the block's settings object from Device_t.Instance.GetActualSettings(). It
 * then adds label-and-control pairs to a SettingsHolder: an HF channel layout for the HF subtype,
 * otherwise a two-channel digital layout. Each control carries in its Tag the IdentityStruct it
 * shows. Combo handlers write the user's choice back into the same settings object, mark the block
 * for refresh and call MainForm.UpdateDevSettings. UpdateRxUfValues walks the holder's controls
 * and reloads each one from its tag, so tags and control types must match between the two methods.
 * The static Config object keeps the saved transmission level and relay values that those handlers
 * store and restore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CommClassLib;
using CommClassLib.Device;

using System.Drawing;
using System.ComponentModel;
using PelleLin.BlockSettings.BlockSettingsRead;
using CommClassLib.Utils;
using CommClassLib.UserControls;
using static CommClassLib.Device.Device_t;
using PelleLin.Controls;
using System.Configuration;


namespace PelleLin.BlockSettings.BlockSettingsShow
{
    /// <summary>
    /// Keeps no page state in fields apart from Config. The holder, settings object and current
    /// channel type of a page live in the closures that FillRxSettings attaches to that page's
    /// controls.
    /// </summary>
    public static class BlockSettingsShow_RXSettings
    {
        /// <summary>
        /// Opened once, when the class is first used, from the executable's own configuration
        /// (ConfigurationUserLevel.None). The channel-type handler keeps SavedTransmissionLevel in
        /// its AppSettings. The relay-direction handler keeps per-block, per-channel
        /// SavedRelayingMask/Dir/Shift keys there. Both save with ConfigurationSaveMode.Modified,
        /// so the values persist between runs. The Settings indexer returns null for an absent key,
        /// so reading .Value needs that key to exist in the configuration.
        /// </summary>
        private static System.Configuration.Configuration Config = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);

        /// <summary>
        /// Adds the rows for block dev_addr to _settingsHolder. A row is created only when the
        /// settings report its field as present (GetSettingsField or TryGetSettingsByte returns
        /// true), so the page follows whatever structure the block's settings carry. A stored value
        /// that matches no combo item or lies outside a numeric range colours the control red
        /// instead of throwing. Nothing is added when dev_addr has no entry in the actual-settings
        /// dictionary.
        /// </summary>
        public static void FillRxSettings(SettingsHolder _settingsHolder, byte dev_addr, Device_t device, EventHandler ChbShowRelranslCmd_CheckedChanged)
        {
            string[] StructureVersion = new string[2];
            // Starts from zero version fields and is replaced only when the device has a recorded
            // structure version for this address. Below, it decides only whether the off item is
            // offered in the channel-type list.
            Device_t.StructuresVersion SettingsVersion = new Device_t.StructuresVersion(dev_addr, 0, 0, 0);
            if (device.DictBlockStructureVersion.ContainsKey(dev_addr))
            {
                SettingsVersion = device.DictBlockStructureVersion[dev_addr];
            }
            // Settings objects keyed by block address. The handlers attached below capture the
            // object taken from here, so their writes land in that same object.
            Dictionary<byte, BlockSettingsAbstract> dev_settings = Device_t.Instance.GetActualSettings();

            DataStorageKey rxInputOptionsKey = new DataStorageKey(dev_addr);
            // Stays null when dev_addr is missing from dev_settings. The loop-test section at the
            // end is then skipped as well.
            BlockSettingsAbstract _settings = null;


            // The subtype derived from the address picks the layout: the HF channel page here, and
            // the two-channel digital page for every other subtype.
            t_cbnt_ntwrk_dev_subtype dev_subtype = Device_t.GetDeviceSubTypeFromDevAdd(dev_addr);
            if (dev_subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL)
            {
                if (dev_settings.ContainsKey(dev_addr))
                {
                    _settings = dev_settings[dev_addr];
                    IdentityStruct identity;
                    object setting_value;
                    bool b;
                    // CHANNEL_TYPE is read both as a field (to decide whether its row exists) and
                    // as a display string through GetStringForEnum. That string, kept in
                    // channelType, decides which frequency, command and margin rows are built
                    // further down.
                    identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.CHANNEL_TYPE, -1, -1);
                    b = _settings.GetSettingsField(identity, out setting_value);
                    string channelType = _settings.GetStringForEnum(identity);
                    // Stays null when CHANNEL_TYPE is absent. The guard-margin rows below attach
                    // handlers to this combo and read its selection, so they depend on it being
                    // built.
                    ComboBox cbChannelType = null;
                    if (b)
                    {
                        Label lb = new Label();
                        lb.Text = "Тип канала";
                        ComboBox cb = new ComboBox();
                        cbChannelType = cb;

                        // Marks wheel events as handled so scrolling the page over the combo does
                        // not step through items. Each selection change here writes to the
                        // settings and reloads the page.
                        cb.MouseWheel += (object sender, MouseEventArgs e) => ((HandledMouseEventArgs)e).Handled = true;

                        // With the default zero version used when none is recorded, the list
                        // starts at ПРМ instead of ВЫКЛЮЧЕН. Item positions therefore differ
                        // between versions, which is why selection everywhere here is matched by
                        // text, not by index.
                        if (SettingsVersion.GetGeneralizedSettingsVer() > 0)
                            cb.Items.Add("ВЫКЛЮЧЕН"); //для первого прошивки КС нету функции включения и выключения входов
                        cb.Items.Add("ПРМ");
                        cb.Items.Add("ПРД");
                        cb.Items.Add("ПРД/ПРМ");

                        // IndexOf compares against the display string. An unknown string gives -1,
                        // which leaves the combo with no selection and marks it red.
                        int idx = cb.Items.IndexOf(channelType);
                        if (idx >= 0)
                        {
                            cb.SelectedIndex = idx;
                            cb.BackColor = System.Drawing.Color.White;
                        }
                        else
                        {
                            cb.BackColor = System.Drawing.Color.Red;
                        }
                        // Subscribed after SelectedIndex is set, so the initial selection does not
                        // fire a write. channelType is passed by ref from the closure. The
                        // handler's update therefore changes the same captured variable that the
                        // plan-combo lambdas below read when they run.
                        cb.SelectedIndexChanged += (object sender, EventArgs e) => CbChannelType_SelectedIndexChanged(sender, e, cb, dev_addr, ref channelType, _settings);

                        cb.Tag = identity;
                        _settingsHolder.LineAdd(lb, cb);
                    }

                    // FREQ_PLAN_NUM only decides whether the row appears. The combo shows and is
                    // tagged with FREQ_PLAN_NUM_DISP, which UpdateRxUfValues refreshes as a
                    // string. No SelectedIndexChanged or wheel handler is attached to this combo.
                    identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM, -1, -1);
                    if (_settings.GetSettingsField(identity, out setting_value))
                    {
                        identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM_DISP, -1, -1);
                        string sFPlan = _settings.GetStringForEnum(identity);
                        Label lb = new Label();
                        lb.Text = "Функциональный план";
                        ComboBox cb = new ComboBox();
                        cb.Items.Add("КЕДР1 базовый");
                        cb.Items.Add("ТРИТОН базовый");
                        cb.Items.Add("СТО04");
                        cb.Items.Add("ВЧТО1");
                        cb.Items.Add("ВЧТО2");
                        cb.Items.Add("2+2 совмещенный");
                        cb.Items.Add("АНКА-АВПА прямой спектр");
                        cb.Items.Add("АНКА-АВПА инверсный спектр");
                        cb.Items.Add("КЕДР2_64КПА");
                        cb.Items.Add("ТРИТОН 3С/1");
                        cb.Items.Add("ТРИТОН 3С/2");
                        cb.Items.Add("ТРИТОН 3о/1");
                        cb.Items.Add("ТРИТОН 3о/2");
                        cb.Items.Add("КЕДР1КС3850");
                        cb.Items.Add("КЕДР1_64КПА");
                        cb.Items.Add("АНКА-АВПА КС3120 прямой спектр");
                        cb.Items.Add("АКПА (АКПА-В) прямой спектр");
                        cb.Items.Add("АКПА (АКПА-В) инверсный спектр");
                        cb.Items.Add("2кГц ТРИТОН в1");
                        cb.Items.Add("ТРИТОН 6");
                        cb.Items.Add("ТРИТОН 5");
                        cb.Items.Add("КЕДР1_64КПА двухчастотный");
                        int idx = cb.Items.IndexOf(sFPlan);
                        if (idx >= 0)
                        {
                            cb.SelectedIndex = idx;
                            cb.BackColor = System.Drawing.Color.White;
                        }
                        else
                        {
                            cb.BackColor = System.Drawing.Color.Red;
                        }
                        cb.Tag = identity;
                        _settingsHolder.LineAdd(lb, cb);
                    }

                    // cbPlanRx and cbPlanTx stay null when their plan fields are absent.
                    // cbPlanRx_SelectedIndexChanged checks each for null, and so do the late
                    // subscriptions that re-run it.
                    ComboBox cbPlanRx = null;
                    identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_RX, -1, -1);
                    bool isFPlanRxExists = _settings.GetSettingsField(identity, out setting_value);
                    // The display string is read whether or not the field exists; only building
                    // the row depends on isFPlanRxExists.
                    string sFPlan_RX = _settings.GetStringForEnum(identity);
                    if (isFPlanRxExists)
                    {
                        Label lb = new Label();
                        lb.Text = "Функциональный план приемника";
                        ComboBox cb = new ComboBox();
                        cbPlanRx = cb;
                        cb.MouseWheel += (object sender, MouseEventArgs e) => ((HandledMouseEventArgs)e).Handled = true;

                        // The tag is set before the items, so FPlan_SelectedIndexChanged can take
                        // the plan identity from cb.Tag. Nothing fires yet, because its handler is
                        // attached after the initial selection.
                        cb.Tag = identity;
                        cb.Items.Add("КЕДР1 базовый");
                        cb.Items.Add("ТРИТОН базовый");
                        cb.Items.Add("СТО04");
                        cb.Items.Add("ВЧТО1");
                        cb.Items.Add("ВЧТО2");
                        cb.Items.Add("2+2 совмещенный");
                        cb.Items.Add("АНКА-АВПА прямой спектр");
                        cb.Items.Add("АНКА-АВПА инверсный спектр");
                        cb.Items.Add("КЕДР2_64КПА");
                        cb.Items.Add("ТРИТОН 3С/1");
                        cb.Items.Add("ТРИТОН 3С/2");
                        cb.Items.Add("ТРИТОН 3о/1");
                        cb.Items.Add("ТРИТОН 3о/2");
                        cb.Items.Add("КЕДР1КС3850");
                        cb.Items.Add("КЕДР1_64КПА");
                        cb.Items.Add("АНКА-АВПА КС3120 прямой спектр");
                        cb.Items.Add("АНКА-АВПА КС3120 инверсный спектр");
                        cb.Items.Add("АКПА (АКПА-В) прямой спектр");
                        cb.Items.Add("АКПА (АКПА-В) инверсный спектр");
                        cb.Items.Add("2кГц ТРИТОН в1");
                        cb.Items.Add("ТРИТОН 6");
                        cb.Items.Add("ТРИТОН 5");
                        cb.Items.Add("КЕДР1_64КПА двухчастотный");
                        // This list has the same entries as the transmitter list; the general plan
                        // list above lacks one of them, so that string shows red only there.
                        int idx = cb.Items.IndexOf(sFPlan_RX);
                        if (idx >= 0)
                        {
                            cb.SelectedIndex = idx;
                            cb.BackColor = System.Drawing.Color.White;
                        }
                        else
                        {
                            cb.BackColor = System.Drawing.Color.Red;
                        }
                        // Subscribed after the initial selection, so building the page does not
                        // write anything. channelType is read from the shared closure at event
                        // time, so after a channel-type change the handler sees the new type.
                        cb.SelectedIndexChanged += (object sender, EventArgs e) => FPlan_SelectedIndexChanged(sender, e, cb, dev_addr, _settings, channelType);

                        // LineAdd returns the row holding the pair. The row is hidden rather than
                        // skipped for a transmit-only type, so the combo still exists for tag
                        // lookups and for cbPlanRx_SelectedIndexChanged.
                        _settingsHolder.LineAdd(lb, cb).Visible = channelType == "ПРМ" || channelType == "ПРД/ПРМ";
                    }

                    // Mirrors the receiver-plan row. This row is visible only for ПРД or ПРД/ПРМ,
                    // and its handler likewise copies the plan into the receiver plan when the
                    // type is ПРД.
                    ComboBox cbPlanTx = null;
                    identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_TX, -1, -1);
                    bool isFPlanTxExists = _settings.GetSettingsField(identity, out setting_value);
                    string sFPlan_TX = _settings.GetStringForEnum(identity);
                    if (isFPlanTxExists)
                    {
                        Label lb = new Label();
                        lb.Text = "Функциональный план передатчика";
                        ComboBox cb = new ComboBox();
                        cbPlanTx = cb;
                        cb.MouseWheel += (object sender, MouseEventArgs e) => ((HandledMouseEventArgs)e).Handled = true;

                        cb.Tag = identity;
                        cb.Items.Add("КЕДР1 базовый");
                        cb.Items.Add("ТРИТОН базовый");
                        cb.Items.Add("СТО04");
                        cb.Items.Add("ВЧТО1");
                        cb.Items.Add("ВЧТО2");
                        cb.Items.Add("2+2 совмещенный");
                        cb.Items.Add("АНКА-АВПА прямой спектр");
                        cb.Items.Add("АНКА-АВПА инверсный спектр");
                        cb.Items.Add("КЕДР2_64КПА");
                        cb.Items.Add("ТРИТОН 3С/1");
                        cb.Items.Add("ТРИТОН 3С/2");
                        cb.Items.Add("ТРИТОН 3о/1");
                        cb.Items.Add("ТРИТОН 3о/2");
                        cb.Items.Add("КЕДР1КС3850");
                        cb.Items.Add("КЕДР1_64КПА");
                        cb.Items.Add("АНКА-АВПА КС3120 прямой спектр");
                        cb.Items.Add("АНКА-АВПА КС3120 инверсный спектр");
                        cb.Items.Add("АКПА (АКПА-В) прямой спектр");
                        cb.Items.Add("АКПА (АКПА-В) инверсный спектр");
                        cb.Items.Add("2кГц ТРИТОН в1");
                        cb.Items.Add("ТРИТОН 6");
                        cb.Items.Add("ТРИТОН 5");
                        cb.Items.Add("КЕДР1_64КПА двухчастотный");
                        int idx = cb.Items.IndexOf(sFPlan_TX);
                        if (idx >= 0)
                        {
                            cb.SelectedIndex = idx;
                            cb.BackColor = System.Drawing.Color.White;
                        }
                        else
                        {
                            cb.BackColor = System.Drawing.Color.Red;
                        }
                        cb.SelectedIndexChanged += (object sender, EventArgs e) => FPlan_SelectedIndexChanged(sender, e, cb, dev_addr, _settings, channelType);

                        // Hidden, not omitted, for a receive-only channel, for the same reasons as
                        // the receiver-plan row.
                        _settingsHolder.LineAdd(lb, cb).Visible = channelType == "ПРД" || channelType == "ПРД/ПРМ";

                    }

                    // The receive frequency row needs a uint value and a receiving channel type;
                    // for ПРД or ВЫКЛЮЧЕН no control is created at all.
                    identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_RX, -1, -1);
                    if (_settings.GetSettingsField(identity, out setting_value) && setting_value is uint)
                    {
                        if (channelType == "ПРМ" || channelType == "ПРД/ПРМ")
                        {
                            Label lb = new Label();
                            lb.Text = "Частота ПРМ, Fн (Гц)";
                            TextBox tb = new TextBox();
                            // The shown value is the stored one minus GetRxFrequencyShift. For
                            // example, a stored 102000 shows 100000 with the default shift of
                            // 2000, and 101000 when the plan selects 1000. The subtraction is
                            // unsigned and unchecked, so a stored value below the shift wraps to a
                            // large number.
                            tb.Text = ((uint)setting_value - GetRxFrequencyShift(_settings)).ToString();
                            tb.TextAlign = HorizontalAlignment.Right;
                            tb.Tag = identity;
                            // TextUtils supplies the unsigned-digit keypress filter and the
                            // focus-gained/focus-lost handlers attached to this box.
                            tb.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;
                            tb.LostFocus += new EventHandler(TextUtils.textBoxLimitsCheck_LostFocus);
                            tb.GotFocus += new EventHandler(TextUtils.textBoxLimitsCheck_GotFocus);
                            _settingsHolder.LineAdd(lb, tb);
                        }
                    }

                    // The transmit frequency follows the same pattern, for transmitting types
                    // only.
                    identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_TX, -1, -1);
                    if (_settings.GetSettingsField(identity, out setting_value) && setting_value is uint)
                    {
                        if (channelType == "ПРД" || channelType == "ПРД/ПРМ")
                        {
                            Label lb = new Label();
                            lb.Text = "Частота ПРД, Fн (Гц)";
                            TextBox tb = new TextBox();
                            // Uses GetTxFrequencyShift. When FREQ_PLAN_NUM exists this gives the
                            // same shift as the receiver side, because both methods then read that
                            // field first.
                            tb.Text = ((uint)setting_value - GetTxFrequencyShift(_settings)).ToString();
                            tb.TextAlign = HorizontalAlignment.Right;
                            tb.Tag = identity;
                            tb.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;
                            tb.LostFocus += new EventHandler(TextUtils.textBoxLimitsCheck_LostFocus);
                            tb.GotFocus += new EventHandler(TextUtils.textBoxLimitsCheck_GotFocus);
                            _settingsHolder.LineAdd(lb, tb);
                        }
                    }

                    // COMMAND_TX_PRIO holds one byte per command. The viewer shows each byte plus
                    // one, so a stored 0 is shown as 1 and a stored 63 as 64. UpdateRxUfValues
                    // applies the same +1 when it reloads the viewer.
                    identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.COMMAND_TX_PRIO, -1, -1);
                    if (_settings.GetSettingsField(identity, out setting_value) && setting_value is Array)
                    {
                        if (channelType == "ПРД" || channelType == "ПРД/ПРМ")
                        {
                            Label lb = new Label();
                            lb.Text = "Приоритет команды ПРД";
                            ArrayNudViewer v = new ArrayNudViewer(1, 1, 64, ArrayViewerAbstract.ArrayViewerViewType.CanHide,
                                ArrayViewerAbstract.ArrayViewerEditType.EditEnable, 4, ArrayViewerAbstract.location_types.horizontal_numeration);
                            // decimal[] because the viewer takes decimals; its length follows the
                            // stored array, whatever length that is.
                            decimal[] array_values = new decimal[((Array)setting_value).Length];
                            for (int i = 0; i < ((Array)setting_value).Length; i++)
                            {
                                array_values[i] = (byte)((Array)setting_value).GetValue(i) + 1;
                            }
                            v.Array_to_view = array_values;
                            v.Tag = identity;
                            _settingsHolder.LineAdd(lb, v);
                        }
                    }

                    // Each TX_COM_FLAGS_DRTN byte packs three per-command fields, which are split
                    // into three viewers tagged COMMAND_DURATION, COMMAND_LONG and COMMAND_TYPE.
                    // UpdateRxUfValues maps each of those tags back to TX_COM_FLAGS_DRTN and
                    // applies the same mask again.
                    identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN, -1, -1);
                    if (_settings.GetSettingsField(identity, out setting_value) && setting_value is Array)
                    {
                        if (channelType == "ПРД" || channelType == "ПРД/ПРМ")
                        {
                            identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.COMMAND_DURATION, -1, -1);
                            byte[] array_values = new byte[((Array)setting_value).Length];
                            for (int i = 0; i < ((Array)setting_value).Length; i++)
                            {
                                // The low four bits are an index into COM_DRTN_STR; for a byte
                                // 0x35 the duration index is 0x35 & 0xF = 5.
                                array_values[i] = (byte)((byte)((Array)setting_value).GetValue(i) & 0xF);
                            }
                            Label lb = new Label();
                            lb.Text = "Длительность команды ПРД (мс)";
                            ArrayCbViewer v = new ArrayCbViewer(Device_t.COM_DRTN_STR, 1, ArrayViewerAbstract.ArrayViewerViewType.CanHide,
                                ArrayViewerAbstract.ArrayViewerEditType.EditEnable,
                                4, ArrayViewerAbstract.location_types.horizontal_numeration);
                            v.Array_to_view = array_values;
                            v.Tag = identity;
                            _settingsHolder.LineAdd(lb, v);

                            // The identity variable is reassigned for each viewer, so each viewer
                            // keeps its own pseudo identity in its Tag.
                            identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.COMMAND_LONG, -1, -1);
                            bool[] array_values_2 = new bool[((Array)setting_value).Length];
                            for (int i = 0; i < ((Array)setting_value).Length; i++)
                            {
                                // Bit 0x20 marks a long command: for the same 0x35 byte, 0x35 &
                                // 0x20 = 0x20, so the flag is true.
                                array_values_2[i] = (byte)((byte)((Array)setting_value).GetValue(i) & 0x20) > 0;
                            }
                            lb = new Label();
                            lb.Text = "Длительная команда ПРД";
                            ArrayTwoPosViewer atpv = new ArrayTwoPosViewer(
                                1,
                                "№",
                                TwoPosCntrl.TPC_String_Location.RIGHT_SIDE,
                                4,
                                ArrayViewerAbstract.location_types.horizontal_numeration,
                                ArrayViewerAbstract.ArrayViewerViewType.CanHide,
                                ArrayViewerAbstract.ArrayViewerEditType.EditEnable,
                                new string[] { "Вкл", "Откл" },
                                35);
                            atpv.Array_to_view = array_values_2;
                            atpv.Tag = identity;
                            _settingsHolder.LineAdd(lb, atpv);
                            
                            identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.COMMAND_TYPE, -1, -1);
                            bool[] array_values_3 = new bool[((Array)setting_value).Length];
                            for (int i = 0; i < ((Array)setting_value).Length; i++)
                            {
                                // Bit 0x10 gives the A/Б type flag: 0x35 & 0x10 = 0x10, so the
                                // flag is true for that byte.
                                array_values_3[i] = (byte)((byte)((Array)setting_value).GetValue(i) & 0x10) > 0;
                            }
                            lb = new Label();
                            lb.Text = "Тип команды ПРД (A/Б)";
                            atpv = new ArrayTwoPosViewer(
                                1,
                                "№",
                                TwoPosCntrl.TPC_String_Location.RIGHT_SIDE,
                                4,
                                ArrayViewerAbstract.location_types.horizontal_numeration,
                                ArrayViewerAbstract.ArrayViewerViewType.CanHide,
                                ArrayViewerAbstract.ArrayViewerEditType.EditEnable,
                                new string[] { "А", "Б" },
                                20);
                            atpv.Array_to_view = array_values_3;
                            atpv.Tag = identity;
                            _settingsHolder.LineAdd(lb, atpv);
                        }
                    }

                    // The raw byte is shown as a percentage of 47. Raw 47 shows 100, raw 20 shows
                    // Math.Round(42.55) = 43, and raw 0 shows 0.
                    // CbChannelType_SelectedIndexChanged converts a saved percentage back with
                    // level / 100 * 47.
                    identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.TRANSMISSION_LEVEL, -1, -1);
                    if (_settings.GetSettingsField(identity, out setting_value) && setting_value is byte)
                    {
                        if (channelType == "ПРД" || channelType == "ПРД/ПРМ")
                        {
                            Label lb = new Label();
                            lb.Text = "Уровень передачи КС в %";
                            TextBox tb = new TextBox();
                            tb.Text = Math.Round((float)((byte)setting_value * 100f / 47)).ToString();
                            tb.TextAlign = HorizontalAlignment.Right;
                            tb.Tag = identity;
                            tb.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;
                            tb.LostFocus += new EventHandler(TextUtils.textBoxLimitsCheck_LostFocus);
                            tb.GotFocus += new EventHandler(TextUtils.textBoxLimitsCheck_GotFocus);
                            _settingsHolder.LineAdd(lb, tb);
                        }
                    }

                    // This row is built only when the channel type receives at build time.
                    // updateVisibility hides the row whenever the channel-type combo shows ПРД. It
                    // reads cbChannelType.SelectedItem, so it needs that combo to exist and have a
                    // selection. It runs once straight away so the first display already follows
                    // the combo.
                    identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_WARN, -1, -1);
                    if (_settings.GetSettingsField(identity, out setting_value) && setting_value is byte)
                    {
                        if (channelType == "ПРМ" || channelType == "ПРД/ПРМ")
                        {
                            Label lb = new Label();
                            lb.Text = "Уровень запаса по КС, включающий сигнализацию \"Предупреждение\"";
                            TextBox tb = new TextBox();
                            tb.Text = ((byte)setting_value).ToString();
                            tb.TextAlign = HorizontalAlignment.Right;
                            tb.Tag = identity;
                            tb.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;
                            _settingsHolder.LineAdd(lb, tb);
                            EventHandler updateVisibility = (object sender, EventArgs e) =>
                            {
                                string type = cbChannelType.SelectedItem.ToString();
                                // tb.Parent is used as the row that LineAdd created, so hiding it
                                // hides the label as well.
                                tb.Parent.Visible = (type != "ПРД");
                            };
                            cbChannelType.SelectedIndexChanged += updateVisibility;
                            updateVisibility(null, null);
                        }
                    }

                    // Same pattern as the warning margin: built for receiving types, hidden
                    // whenever the channel-type combo shows ПРД.
                    identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_FAULT, -1, -1);
                    if (_settings.GetSettingsField(identity, out setting_value) && setting_value is byte)
                    {
                        if (channelType == "ПРМ" || channelType == "ПРД/ПРМ")
                        {
                            Label lb = new Label();
                            lb.Text = "Уровень запаса по КС, включающий сигнализацию \"Неисправность\"";
                            TextBox tb = new TextBox();
                            tb.Text = ((byte)setting_value).ToString();
                            tb.TextAlign = HorizontalAlignment.Right;
                            tb.Tag = identity;
                            tb.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;
                            _settingsHolder.LineAdd(lb, tb);
                            EventHandler updateVisibility = (object sender, EventArgs e) =>
                            {
                                string type = cbChannelType.SelectedItem.ToString();
                                tb.Parent.Visible = (type != "ПРД");
                            };
                            cbChannelType.SelectedIndexChanged += updateVisibility;
                            updateVisibility(null, null);
                        }
                    }

                    // Shown for every channel type. It uses the signed keypress filter, unlike the
                    // unsigned filter on the neighbouring byte rows.
                    identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.SNR_THRESHOLD, -1, -1);
                    if (_settings.GetSettingsField(identity, out setting_value) && setting_value is byte)
                    {
                        Label lb = new Label();
                        lb.Text = "  Отношение сигнал/шум ниже допустимого";
                        TextBox tb = new TextBox();
                        tb.Text = ((byte)setting_value).ToString();
                        tb.TextAlign = HorizontalAlignment.Right;
                        tb.Tag = identity;
                        tb.KeyPress += TextUtils.textBoxNumericFormat_TextChanged;
                        _settingsHolder.LineAdd(lb, tb);
                    }

                    // Any exception from the firmware lookup, such as a missing block address,
                    // falls back to a default FirmwareVersion. The comparison against the version
                    // string then decides isNew.
                    identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.NO_RX_FAULT_SET_TIMEOUT_MS, -1, -1);
                    if (_settings.GetSettingsField(identity, out setting_value))
                    {
                        FirmwareVersion currentFirmwareVer;
                        try
                        {
                            currentFirmwareVer = Device_t.Instance.BlocksFirmwareDict[_settings.GetAddr()];
                        }
                        catch
                        {
                            currentFirmwareVer = new FirmwareVersion();
                        }
                        // isNew is true when the block's firmware compares equal to or above the
                        // version string passed here.
                        bool isNew = currentFirmwareVer.CompareFirmwareVer("1.0.2-2.11.0.0/0") >= 0;
                        ushort intValue = (ushort)setting_value;
                        // The top bit 0x8000 is tested and stripped. On newer firmware a raw
                        // 0x9388 (37768) shows 37768 - 32768 = 5000. A raw value of 0x8000 or
                        // less, or any raw value on older firmware, shows the 5000 default
                        // instead.
                        if ((intValue > 0x8000) && isNew) intValue -= 0x8000;
                        else intValue = 5000;
                        Label lb = new Label();
                        lb.Text = "  Выдержка времени установки сигнала \"Пропадание КС\", мс";
                        NumericUpDown nud = new NumericUpDown();
                        nud.Minimum = 0;
                        // The subtraction leaves at most 65535 - 32768 = 32767, which is exactly
                        // Maximum, so a stripped value always fits the range.
                        nud.Maximum = 32767;
                        if (intValue < nud.Minimum || intValue > nud.Maximum)
                        {
                            nud.BackColor = System.Drawing.Color.Red;
                        }
                        else
                        {
                            nud.BackColor = System.Drawing.Color.White;
                            nud.Value = intValue;
                        }
                        nud.Tag = identity;
                        _settingsHolder.LineAdd(lb, nud);
                    }

                    // Same top-bit decoding as the set timeout, but with a 30000 default when the
                    // bit is clear or the firmware is older.
                    identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.NO_RX_RECOVER_TIMEOUT_MS, -1, -1);
                    if (_settings.GetSettingsField(identity, out setting_value))
                    {
                        FirmwareVersion currentFirmwareVer;
                        try
                        {
                            currentFirmwareVer = Device_t.Instance.BlocksFirmwareDict[_settings.GetAddr()];
                        }
                        catch
                        {
                            currentFirmwareVer = new FirmwareVersion();
                        }
                        bool isNew = currentFirmwareVer.CompareFirmwareVer("1.0.2-2.11.0.0/0") >= 0;
                        ushort intValue = (ushort)setting_value;
                        if ((intValue > 0x8000) && isNew) intValue -= 0x8000;
                        else intValue = 30000;
                        Label lb = new Label();
                        lb.Text = "  Выдержка времени возврата сигнала \"Пропадание КС\", мс";
                        NumericUpDown nud = new NumericUpDown();
                        nud.Minimum = 0;
                        nud.Maximum = 32767;
                        if (intValue < nud.Minimum || intValue > nud.Maximum)
                        {
                            nud.BackColor = System.Drawing.Color.Red;
                        }
                        else
                        {
                            nud.BackColor = System.Drawing.Color.White;
                            nud.Value = intValue;
                        }
                        nud.Tag = identity;
                        _settingsHolder.LineAdd(lb, nud);
                    }

                    // A readable Normal interval byte decides whether the whole APK section
                    // appears. Without it, none of the APK headers or rows are added. Headers are
                    // a label paired with an empty Control, so they take a row but hold no value.
                    if (_settings.TryGetSettingsByte(out byte setting, enum_apk_intervals_identity.Normal, -1, -1))
                    {
                        Label lb = new Label();
                        lb.Text = "Настройки АПК";
                        lb.Font = new Font(lb.Font, System.Drawing.FontStyle.Bold);
                        _settingsHolder.LineAdd(lb, new Control());

                        lb = new Label();
                        lb.Text = "Интервалы";
                        _settingsHolder.LineAdd(lb, new Control());

                        // Each interval is a byte shown as text with the unsigned filter. Its tag
                        // routes it to the apk-intervals branch of UpdateRxUfValues. The units are
                        // given only in the label texts.
                        identity = new IdentityStruct(enum_apk_intervals_identity.Normal, -1, -1);
                        if (_settings.TryGetSettingsByte(identity, out setting))
                        {
                            Label lb1 = new Label();
                            lb1.Text = "Интервал нормальной периодичности проверок (час)";
                            TextBox tb = new TextBox();
                            tb.Text = setting.ToString();
                            tb.TextAlign = HorizontalAlignment.Right;
                            tb.Tag = identity;
                            tb.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;
                            _settingsHolder.LineAdd(lb1, tb);
                        }

                        identity = new IdentityStruct(enum_apk_intervals_identity.Fast, -1, -1);
                        if (_settings.TryGetSettingsByte(identity, out setting))
                        {
                            Label lb1 = new Label();
                            lb1.Text = "Интервал ускоренной периодичности проверок (мин)";
                            TextBox tb = new TextBox();
                            tb.Text = setting.ToString();
                            tb.TextAlign = HorizontalAlignment.Right;
                            tb.Tag = identity;
                            tb.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;
                            _settingsHolder.LineAdd(lb1, tb);
                        }

                        identity = new IdentityStruct(enum_apk_intervals_identity.Debug, -1, -1);
                        if (_settings.TryGetSettingsByte(identity, out setting))
                        {
                            Label lb1 = new Label();
                            lb1.Text = "Интервал отладочной периодичности проверок (сек)";
                            TextBox tb = new TextBox();
                            tb.Text = setting.ToString();
                            tb.TextAlign = HorizontalAlignment.Right;
                            tb.Tag = identity;
                            tb.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;
                            _settingsHolder.LineAdd(lb1, tb);
                        }

                        identity = new IdentityStruct(enum_apk_intervals_identity.RetestingNormalFast, -1, -1);
                        if (_settings.TryGetSettingsByte(identity, out setting))
                        {
                            Label lb1 = new Label();
                            lb1.Text = "Интервал до повтора проверки при нормальной и ускоренной периодичностях проверки канала";
                            TextBox tb = new TextBox();
                            tb.Text = setting.ToString();
                            tb.TextAlign = HorizontalAlignment.Right;
                            tb.Tag = identity;
                            tb.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;
                            _settingsHolder.LineAdd(lb1, tb);
                        }

                        identity = new IdentityStruct(enum_apk_intervals_identity.RetestingDebug, -1, -1);
                        if (_settings.TryGetSettingsByte(identity, out setting))
                        {
                            Label lb1 = new Label();
                            lb1.Text = "Интервал до повтора проверки при беглой периодичности проверки канала";
                            TextBox tb = new TextBox();
                            tb.Text = setting.ToString();
                            tb.TextAlign = HorizontalAlignment.Right;
                            tb.Tag = identity;
                            tb.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;
                            _settingsHolder.LineAdd(lb1, tb);
                        }

                        lb = new Label();
                        lb.Text = "Основные настройки";
                        _settingsHolder.LineAdd(lb, new Control());

                        // Items come from ApkProtocolTypeEx.ToStringsAll, and the stored value is
                        // matched through ApkProtocolTypeEx.ToString, so list order need not
                        // follow enum order. A value with no matching string gives SelectedIndex
                        // -1, which leaves the combo empty.
                        identity = new IdentityStruct(enum_apk_settings_identity.ProtocolType, -1, -1);
                        if (_settings.GetSettingsField(identity, out setting_value))
                        {
                            Label lb1 = new Label();
                            lb1.Text = "Тип протокола";
                            ComboBox cb = new ComboBox();
                            cb.MouseWheel += (object sender, MouseEventArgs e) => ((HandledMouseEventArgs)e).Handled = true;

                            cb.Items.AddRange(ApkProtocolTypeEx.ToStringsAll());
                            cb.SelectedIndex = cb.Items.IndexOf(ApkProtocolTypeEx.ToString((ApkProtocolType)setting_value));
                            cb.Tag = identity;
                            _settingsHolder.LineAdd(lb1, cb);
                        }

                        // Same string-matching scheme as the protocol type, using
                        // ApkAutocontrolTypeEx.
                        identity = new IdentityStruct(enum_apk_settings_identity.AutocontrolType, -1, -1);
                        if (_settings.GetSettingsField(identity, out setting_value))
                        {
                            Label lb1 = new Label();
                            lb1.Text = "Тип автоконтроля";
                            ComboBox cb = new ComboBox();
                            cb.MouseWheel += (object sender, MouseEventArgs e) => ((HandledMouseEventArgs)e).Handled = true;

                            cb.Items.AddRange(ApkAutocontrolTypeEx.ToStringsAll());
                            cb.SelectedIndex = cb.Items.IndexOf(ApkAutocontrolTypeEx.ToString((ApkAutocontrolType)setting_value));
                            cb.Tag = identity;
                            _settingsHolder.LineAdd(lb1, cb);
                        }

                        // Same scheme again, using ApkAutocontrolPeriodEx.
                        identity = new IdentityStruct(enum_apk_settings_identity.AutocontrolPeriod, -1, -1);
                        if (_settings.GetSettingsField(identity, out setting_value))
                        {
                            Label lb1 = new Label();
                            lb1.Text = "Период автоконтроля";
                            ComboBox cb = new ComboBox();
                            cb.MouseWheel += (object sender, MouseEventArgs e) => ((HandledMouseEventArgs)e).Handled = true;

                            cb.Items.AddRange(ApkAutocontrolPeriodEx.ToStringsAll());
                            cb.SelectedIndex = cb.Items.IndexOf(ApkAutocontrolPeriodEx.ToString((ApkAutocontrolPeriod)setting_value));
                            cb.Tag = identity;
                            _settingsHolder.LineAdd(lb1, cb);
                        }

                        // Posts count, post number and commissioning duration are plain byte
                        // boxes, refreshed together in the apk-settings branch of
                        // UpdateRxUfValues.
                        identity = new IdentityStruct(enum_apk_settings_identity.PostsCount, -1, -1);
                        if (_settings.TryGetSettingsByte(identity, out setting))
                        {
                            Label lb1 = new Label();
                            lb1.Text = "Количество постов";
                            TextBox tb = new TextBox();
                            tb.Text = setting.ToString();
                            tb.TextAlign = HorizontalAlignment.Right;
                            tb.Tag = identity;
                            tb.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;
                            _settingsHolder.LineAdd(lb1, tb);
                        }

                        identity = new IdentityStruct(enum_apk_settings_identity.PostNumber, -1, -1);
                        if (_settings.TryGetSettingsByte(identity, out setting))
                        {
                            Label lb1 = new Label();
                            lb1.Text = "Номер поста";
                            TextBox tb = new TextBox();
                            tb.Text = setting.ToString();
                            tb.TextAlign = HorizontalAlignment.Right;
                            tb.Tag = identity;
                            tb.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;
                            _settingsHolder.LineAdd(lb1, tb);
                        }

                        identity = new IdentityStruct(enum_apk_settings_identity.CommissioningDuration, -1, -1);
                        if (_settings.TryGetSettingsByte(identity, out setting))
                        {
                            Label lb1 = new Label();
                            lb1.Text = "Длительность наладочного пуска";
                            TextBox tb = new TextBox();
                            tb.Text = setting.ToString();
                            tb.TextAlign = HorizontalAlignment.Right;
                            tb.Tag = identity;
                            tb.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;
                            _settingsHolder.LineAdd(lb1, tb);
                        }

                        // One Flags byte feeds three combos. Each is tagged with the Flags
                        // identity plus its bit in Param1 (0x80, 0x40, 0x20), and UpdateRxUfValues
                        // reads Param1 back as that bit. A set bit selects the second item. For
                        // Flags 0xA0 the first combo shows its second item, the second combo its
                        // first, and the third combo its second.
                        identity = new IdentityStruct(enum_apk_settings_identity.Flags, -1, -1);
                        if (_settings.TryGetSettingsByte(identity, out setting))
                        {
                            Label lb1 = new Label();
                            lb1.Text = "Наличие модема ОМП";
                            ComboBox cb = new ComboBox();
                            cb.MouseWheel += (object sender, MouseEventArgs e) => ((HandledMouseEventArgs)e).Handled = true;

                            cb.Items.AddRange(new string[] { "Есть", "Нет" });
                            cb.SelectedIndex = (setting & 0x80) > 0 ? 1 : 0;
                            cb.Tag = new IdentityStruct(enum_apk_settings_identity.Flags, (byte)0x80, -1);
                            _settingsHolder.LineAdd(lb1, cb);

                            lb1 = new Label();
                            lb1.Text = "Контроль чётности АПК";
                            cb = new ComboBox();
                            cb.MouseWheel += (object sender, MouseEventArgs e) => ((HandledMouseEventArgs)e).Handled = true;

                            cb.Items.AddRange(new string[] { "Вкл", "Выкл" });
                            cb.SelectedIndex = (setting & 0x40) > 0 ? 1 : 0;
                            cb.Tag = new IdentityStruct(enum_apk_settings_identity.Flags, (byte)0x40, -1);
                            _settingsHolder.LineAdd(lb1, cb);

                            lb1 = new Label();
                            lb1.Text = "Протокол СТО - к-во квитанций = к-ву постов";
                            cb = new ComboBox();
                            cb.MouseWheel += (object sender, MouseEventArgs e) => ((HandledMouseEventArgs)e).Handled = true;

                            cb.Items.AddRange(new string[] { "Нет, всегда 3", "Да" });
                            cb.SelectedIndex = (setting & 0x20) > 0 ? 1 : 0;
                            cb.Tag = new IdentityStruct(enum_apk_settings_identity.Flags, (byte)0x20, -1);
                            _settingsHolder.LineAdd(lb1, cb);
                        }

                        // Parameter rows share the byte-box pattern and are refreshed by the
                        // apk-params branch of UpdateRxUfValues.
                        Label lb0 = new Label();
                        lb0.Text = "Параметры";
                        _settingsHolder.LineAdd(lb0, new Control());

                        identity = new IdentityStruct(enum_apk_params_identity.TimeWithoutManipulationHours, -1, -1);
                        if (_settings.TryGetSettingsByte(identity, out setting))
                        {
                            Label lb1 = new Label();
                            lb1.Text = "Порог статистической помехи";
                            TextBox tb = new TextBox();
                            tb.Text = setting.ToString();
                            tb.TextAlign = HorizontalAlignment.Right;
                            tb.Tag = identity;
                            tb.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;
                            _settingsHolder.LineAdd(lb1, tb);
                        }

                        identity = new IdentityStruct(enum_apk_params_identity.InterferenceIntervalTesting, -1, -1);
                        if (_settings.TryGetSettingsByte(identity, out setting))
                        {
                            Label lb1 = new Label();
                            lb1.Text = "Допустимый интервал помехи при проверке";
                            TextBox tb = new TextBox();
                            tb.Text = setting.ToString();
                            tb.TextAlign = HorizontalAlignment.Right;
                            tb.Tag = identity;
                            tb.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;
                            _settingsHolder.LineAdd(lb1, tb);
                        }

                        identity = new IdentityStruct(enum_apk_params_identity.ThresholdDFZ, -1, -1);
                        if (_settings.TryGetSettingsByte(identity, out setting))
                        {
                            Label lb1 = new Label();
                            lb1.Text = "Порог срабатывания ДФЗ";
                            TextBox tb = new TextBox();
                            tb.Text = setting.ToString();
                            tb.TextAlign = HorizontalAlignment.Right;
                            tb.Tag = identity;
                            tb.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;
                            _settingsHolder.LineAdd(lb1, tb);
                        }

                        identity = new IdentityStruct(enum_apk_params_identity.TimeWithoutManipulationMinutes, -1, -1);
                        if (_settings.TryGetSettingsByte(identity, out setting))
                        {
                            Label lb1 = new Label();
                            lb1.Text = "Допустимое время без манипуляции";
                            TextBox tb = new TextBox();
                            tb.Text = setting.ToString();
                            tb.TextAlign = HorizontalAlignment.Right;
                            tb.Tag = identity;
                            tb.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;
                            _settingsHolder.LineAdd(lb1, tb);
                        }

                        // The 4..60 range appears only in the label. The box itself is constrained
                        // only by the unsigned keypress filter.
                        identity = new IdentityStruct(enum_apk_params_identity.DelayAPC, -1, -1);
                        if (_settings.TryGetSettingsByte(identity, out setting))
                        {
                            Label lb1 = new Label();
                            lb1.Text = "Задержка АПК после пуска защиты 4..60 сек";
                            TextBox tb = new TextBox();
                            tb.Text = setting.ToString();
                            tb.TextAlign = HorizontalAlignment.Right;
                            tb.Tag = identity;
                            tb.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;
                            _settingsHolder.LineAdd(lb1, tb);
                        }

                        // The pulse-duration rows of the standard protocol are refreshed by the
                        // apk-standard-proto branch of UpdateRxUfValues.
                        lb0 = new Label();
                        lb0.Text = "Настройки протокола «Стандартный произвольный»";
                        _settingsHolder.LineAdd(lb0, new Control());

                        identity = new IdentityStruct(enum_apk_standard_proto_identity.CallPulseDuration, -1, -1);
                        if (_settings.TryGetSettingsByte(identity, out setting))
                        {
                            Label lb1 = new Label();
                            lb1.Text = "Длительность импульса \"Вызов\"";
                            TextBox tb = new TextBox();
                            tb.Text = setting.ToString();
                            tb.TextAlign = HorizontalAlignment.Right;
                            tb.Tag = identity;
                            tb.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;
                            _settingsHolder.LineAdd(lb1, tb);
                        }

                        identity = new IdentityStruct(enum_apk_standard_proto_identity.PausePulseDuration, -1, -1);
                        if (_settings.TryGetSettingsByte(identity, out setting))
                        {
                            Label lb1 = new Label();
                            lb1.Text = "Длительность импульса паузы";
                            TextBox tb = new TextBox();
                            tb.Text = setting.ToString();
                            tb.TextAlign = HorizontalAlignment.Right;
                            tb.Tag = identity;
                            tb.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;
                            _settingsHolder.LineAdd(lb1, tb);
                        }

                        identity = new IdentityStruct(enum_apk_standard_proto_identity.LogPulseDuration0, -1, -1);
                        if (_settings.TryGetSettingsByte(identity, out setting))
                        {
                            Label lb1 = new Label();
                            lb1.Text = "Длительность импульса лог. \"0\"";
                            TextBox tb = new TextBox();
                            tb.Text = setting.ToString();
                            tb.TextAlign = HorizontalAlignment.Right;
                            tb.Tag = identity;
                            tb.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;
                            _settingsHolder.LineAdd(lb1, tb);
                        }

                        identity = new IdentityStruct(enum_apk_standard_proto_identity.LogPulseDuration1, -1, -1);
                        if (_settings.TryGetSettingsByte(identity, out setting))
                        {
                            Label lb1 = new Label();
                            lb1.Text = "Длительность импульса лог. \"1\"";
                            TextBox tb = new TextBox();
                            tb.Text = setting.ToString();
                            tb.TextAlign = HorizontalAlignment.Right;
                            tb.Tag = identity;
                            tb.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;
                            _settingsHolder.LineAdd(lb1, tb);
                        }

                        identity = new IdentityStruct(enum_apk_standard_proto_identity.ReceiptPulseDuration, -1, -1);
                        if (_settings.TryGetSettingsByte(identity, out setting))
                        {
                            Label lb1 = new Label();
                            lb1.Text = "Длительность импульса квитанции";
                            TextBox tb = new TextBox();
                            tb.Text = setting.ToString();
                            tb.TextAlign = HorizontalAlignment.Right;
                            tb.Tag = identity;
                            tb.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;
                            _settingsHolder.LineAdd(lb1, tb);
                        }

                        identity = new IdentityStruct(enum_apk_standard_proto_identity.ResponsePulseDuration, -1, -1);
                        if (_settings.TryGetSettingsByte(identity, out setting))
                        {
                            Label lb1 = new Label();
                            lb1.Text = "Длительность импульса паузы при ответах";
                            TextBox tb = new TextBox();
                            tb.Text = setting.ToString();
                            tb.TextAlign = HorizontalAlignment.Right;
                            tb.Tag = identity;
                            tb.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;
                            _settingsHolder.LineAdd(lb1, tb);
                        }
                    }

                    // Additional settings appear when the channel is not off and RequestManager
                    // reports no connection, or whenever session_info.State is 5 or more. The late
                    // subscriptions on the plan combos also sit inside this branch.
                    if ((channelType != "ВЫКЛЮЧЕН" && CommClassLib.RequestManager.RequestManager_t.Instance.Connection == t_ConnectionStat.No) || device.session_info.State >= 5)
                    {
                        Label lb0 = new Label();
                        lb0.Text = "Дополнительные настройки";
                        Font f = lb0.Font;
                        lb0.Font = new Font(f, System.Drawing.FontStyle.Bold);
                        _settingsHolder.LineAdd(lb0, new Control());

                        // The attenuator row needs a byte value and a receiving type; it has both
                        // the keypress filter and the focus handlers.
                        identity = new IdentityStruct(enum_rxtx_hf_settings_identity.RX_COMP_MAIN, -1, -1);
                        if (_settings.GetSettingsField(identity, out setting_value) && setting_value is byte)
                        {
                            if (channelType == "ПРМ" || channelType == "ПРД/ПРМ")
                            {
                                lb0 = new Label();
                                lb0.Text = "  Программный аттенюатор";
                                TextBox tb = new TextBox();
                                tb.Text = ((byte)setting_value).ToString();
                                tb.TextAlign = HorizontalAlignment.Right;
                                tb.Tag = identity;
                                tb.KeyPress += TextUtils.textBoxUNumericFormat_TextChanged;
                                tb.LostFocus += new EventHandler(TextUtils.textBoxLimitsCheck_LostFocus);
                                tb.GotFocus += new EventHandler(TextUtils.textBoxLimitsCheck_GotFocus);
                                _settingsHolder.LineAdd(lb0, tb);
                            }
                        }

                        // The low three bits select the telemechanics mode: 1, 2 and 6 pick the
                        // three items. Any other value, such as 0 or 3, leaves no selection and
                        // colours the combo red. The Tag carries mask 0x7 in Param1 so
                        // UpdateRxUfValues knows which part of the byte this combo shows.
                        identity = new IdentityStruct(enum_rxtx_hf_settings_identity.GNRL_PRPS_FLAGS, -1, -1);
                        if (_settings.GetSettingsField(identity, out setting_value) && setting_value is byte)
                        {
                            if (channelType != "ВЫКЛЮЧЕН")
                            {
                                ComboBox cb = new ComboBox();
                                cb.MouseWheel += (object sender, MouseEventArgs e) => ((HandledMouseEventArgs)e).Handled = true;

                                cb.Items.AddRange(new string[] { "ТМ выключена", "ТМ включена без инверсии входных данных", "ТМ включена с инверсией входных данных" });
                                byte option = (byte)((byte)setting_value & 0x7);
                                switch (option)
                                {
                                    case 1: cb.SelectedIndex = cb.Items.IndexOf("ТМ выключена"); break;
                                    case 2: cb.SelectedIndex = cb.Items.IndexOf("ТМ включена без инверсии входных данных"); break;
                                    case 6: cb.SelectedIndex = cb.Items.IndexOf("ТМ включена с инверсией входных данных"); break;
                                    default:
                                        cb.BackColor = System.Drawing.Color.Red;
                                        break;
                                }
                                lb0 = new Label();
                                lb0.Text = "  Управление режимом телемеханики (ТМ)";
                                cb.Tag = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.GNRL_PRPS_FLAGS, (byte)0x7, -1);
                                _settingsHolder.LineAdd(lb0, cb);

                                cb = new ComboBox();
                                cb.MouseWheel += (object sender, MouseEventArgs e) => ((HandledMouseEventArgs)e).Handled = true;

                                cb.Items.AddRange(new string[] { "Выключена", "Включена" });
                                // Bit 0x8 picks index 1 or 0 directly. For a flags byte 0x0E, the
                                // mode combo shows the third item (0x0E & 0x7 = 6) and this combo
                                // shows index 1.
                                option = (byte)(((byte)setting_value & 0x8) > 0 ? 1 : 0);
                                lb0 = new Label();
                                lb0.Text = "  Фиксация одновременного приема КС и сигнала команд";
                                cb.SelectedIndex = option;
                                cb.Tag = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.GNRL_PRPS_FLAGS, (byte)0x8, -1);
                                _settingsHolder.LineAdd(lb0, cb);
                            }
                        }

                        // The header row pairs its label with a bare Control tagged
                        // LOOP_TEST_FLAGS, so cbPlanRx_SelectedIndexChanged hides the header
                        // together with the checkbox and the period row. UpdateRxUfValues passes
                        // over that bare Control because it tests for CheckBox. Bit 0 of the uint
                        // drives the checkbox.
                        identity = new IdentityStruct(enum_rxtx_hf_settings_identity.LOOP_TEST_FLAGS, -1, -1);
                        if (_settings.GetSettingsField(identity, out setting_value) && setting_value is uint)
                        {
                            lb0 = new Label();
                            lb0.Text = "Настройки петлевого теста (КЕДР1КС3850)";
                            lb0.Font = new Font(lb0.Font, System.Drawing.FontStyle.Bold);
                            Control cntrl = new Control();
                            cntrl.Tag = identity;
                            _settingsHolder.LineAdd(lb0, cntrl);

                            lb0 = new Label();
                            lb0.Text = "  Разрешение петлевого теста";
                            CheckBox chb = new CheckBox();
                            chb.Checked = ((uint)setting_value & 0x1) != 0;
                            chb.Tag = identity;
                            _settingsHolder.LineAdd(lb0, chb);

                            identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.LOOP_TEST_PERIOD_S, -1, -1);
                            if (_settings.GetSettingsField(identity, out setting_value) && setting_value is ushort)
                            {
                                lb0 = new Label();
                                lb0.Text = "  Период петлевого теста в секундах ";
                                NumericUpDown nud = new NumericUpDown();
                                // The limits are 2000..65535. A stored value outside them shows
                                // Minimum on a red background, so the box never holds an
                                // out-of-range value.
                                nud.Minimum = 2000;
                                nud.Maximum = 65535;
                                if ((ushort)setting_value < nud.Minimum || (ushort)setting_value > nud.Maximum)
                                {
                                    nud.BackColor = System.Drawing.Color.Red;
                                    nud.Value = nud.Minimum;
                                }
                                else
                                {
                                    nud.BackColor = System.Drawing.Color.White;
                                    nud.Value = (ushort)setting_value;
                                }
                                nud.Tag = identity;
                                _settingsHolder.LineAdd(lb0, nud);
                            }

                            // Runs once, after the loop-test rows exist, so their first visibility
                            // matches the part version and the current plan texts.
                            cbPlanRx_SelectedIndexChanged(_settingsHolder, _settings, null, cbPlanRx, cbPlanTx);
                        }

                        // Re-evaluates loop-test visibility on every plan change. The FPlan
                        // handler was subscribed earlier, so it runs first for the same event.
                        if (cbPlanRx != null)
                            cbPlanRx.SelectedIndexChanged += (object sender, EventArgs e) =>
                    cbPlanRx_SelectedIndexChanged(_settingsHolder, _settings, sender, cbPlanRx, cbPlanTx);

                        if (cbPlanTx != null)
                            cbPlanTx.SelectedIndexChanged += (object sender, EventArgs e) =>
                    cbPlanRx_SelectedIndexChanged(_settingsHolder, _settings, sender, cbPlanRx, cbPlanTx);
                    }
                }
            }
            else
            {
                // The digital layout always builds two channels, chn_index 0 and 1. Identities
                // carry the channel in Param1, and labels show chn_index + 1.
                if (dev_settings.ContainsKey(dev_addr))
                {
                    _settings = dev_settings[dev_addr];
                    for (int chn_index = 0; chn_index < 2; chn_index++)
                    {
                        Label channelLabel = new Label();
                        channelLabel.Text = "Канал №" + (chn_index + 1).ToString();
                        channelLabel.Font = new Font(channelLabel.Font, System.Drawing.FontStyle.Bold);
                        Control c = new Control();
                        _settingsHolder.LineAdd(channelLabel, c);

                        IdentityStruct identity;
                        object setting_value;
                        // The items are put into a standalone ObjectCollection bound to cb and
                        // then copied into cb.Items one by one. Selection is matched by display
                        // string, with red marking an unknown value.
                        identity = new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.MSTR_SLV_CONFC, chn_index, 0);
                        if (_settings.GetSettingsField(identity, out setting_value))
                        {
                            string de_value = _settings.GetStringForEnum(identity);
                            Label lb = new Label();
                            lb.Text = "  Тип канала №" + (chn_index + 1).ToString();
                            ComboBox cb = new ComboBox();
                            cb.MouseWheel += (object sender, MouseEventArgs e) => ((HandledMouseEventArgs)e).Handled = true;

                            ComboBox.ObjectCollection items = new System.Windows.Forms.ComboBox.ObjectCollection(cb);
                            items.Add("Прием/передача команд выключена");
                            items.Add("Прием/Передача");
                            items.Add("Только прием");
                            items.Add("Только передача");
                            foreach (object item in items)
                            {
                                cb.Items.Add(item);
                            }
                            int idx = cb.Items.IndexOf(de_value);
                            if (idx >= 0)
                            {
                                cb.SelectedIndex = idx;
                                cb.BackColor = System.Drawing.Color.White;
                            }
                            else
                            {
                                cb.BackColor = System.Drawing.Color.Red;
                            }
                            cb.Tag = identity;
                            _settingsHolder.LineAdd(lb, cb);
                        }
                        // isFiordChannel becomes true when the protocol is one of the first two
                        // entries; it then hides this channel's coding-type and timeout rows.
                        // cbChnlProto is created even when CHN_PROTO is absent, so the TX address
                        // closures below always have a combo to read. With no items, its
                        // SelectedItem is null.
                        bool isFiordChannel = false;
                        ComboBox cbChnlProto = new ComboBox();
                        identity = new IdentityStruct(enum_rxtx_dgtl_settings_identity.CHN_PROTO, chn_index, 0);
                        if (_settings.GetSettingsField(identity, out setting_value))
                        {
                            Label lb = new Label();
                            lb.Text = "  Протокол канала №" + (chn_index + 1).ToString();
                            string de_value = _settings.GetStringForEnum(identity);
                            cbChnlProto.MouseWheel += (object sender, MouseEventArgs e) => ((HandledMouseEventArgs)e).Handled = true;

                            ComboBox.ObjectCollection items = new System.Windows.Forms.ComboBox.ObjectCollection(cbChnlProto);
                            items.Add("КЕДР1ВОЛС");
                            items.Add("КЕДР2ВОЛС");
                            items.Add("СИНХРОННЫЙ(Е1/С37.94)");
                            items.Add("КЕДР1ВОЛС(1 канал)/ Е1(2 канал)");
                            foreach (object item in items)
                            {
                                cbChnlProto.Items.Add(item);
                            }
                            int idx = cbChnlProto.Items.IndexOf(de_value);
                            if (idx >= 0)
                            {
                                cbChnlProto.SelectedIndex = idx;
                                cbChnlProto.BackColor = System.Drawing.Color.White;
                            }
                            else
                            {
                                cbChnlProto.BackColor = System.Drawing.Color.Red;
                            }
                            // Uses the stored string, not the combo text, so an unmatched protocol
                            // leaves isFiordChannel false.
                            isFiordChannel = (de_value == "КЕДР1ВОЛС" || de_value == "КЕДР2ВОЛС");
                            cbChnlProto.Tag = identity;

                            // The protocol can be changed only while the connection state is not
                            // Good. The ConnectionChanged handler re-applies this on the UI thread
                            // through Invoke, and does nothing until the combo has a window
                            // handle.
                            cbChnlProto.Enabled = (CommClassLib.RequestManager.RequestManager_t.Instance.Connection != t_ConnectionStat.Good);
                            CommClassLib.RequestManager.RequestManager_t.Instance.ConnectionChanged += delegate (object sender, ChangedEventArgs<t_ConnectionStat> e)
                            {
                                if (cbChnlProto.IsHandleCreated)
                                    cbChnlProto.Invoke((MethodInvoker)delegate
                                    {
                                        cbChnlProto.Enabled = CommClassLib.RequestManager.RequestManager_t.Instance.Connection != t_ConnectionStat.Good;
                                    });
                            };

                            _settingsHolder.LineAdd(lb, cbChnlProto);
                        }
                        identity = new IdentityStruct(enum_rxtx_dgtl_settings_identity.CHN_TYPE, chn_index, 0);
                        if (_settings.GetSettingsField(identity, out setting_value))
                        {
                            Label lb = new Label();
                            lb.Text = "  Тип линии канала №" + (chn_index + 1).ToString();
                            string de_value = _settings.GetStringForEnum(identity);
                            ComboBox cb = new ComboBox();
                            cb.MouseWheel += (object sender, MouseEventArgs e) => ((HandledMouseEventArgs)e).Handled = true;

                            ComboBox.ObjectCollection items = new System.Windows.Forms.ComboBox.ObjectCollection(cb);
                            items.Add("Медный");
                            items.Add("Оптический");
                            foreach (object item in items)
                            {
                                cb.Items.Add(item);
                            }
                            int idx = cb.Items.IndexOf(de_value);
                            if (idx >= 0)
                            {
                                cb.SelectedIndex = idx;
                                cb.BackColor = System.Drawing.Color.White;
                            }
                            else
                            {
                                cb.BackColor = System.Drawing.Color.Red;
                            }
                            cb.Tag = identity;
                            _settingsHolder.LineAdd(lb, cb);
                        }

                        identity = new IdentityStruct(enum_rxtx_dgtl_settings_identity.CHN_CODING_TYPE, chn_index, 0);
                        if (_settings.GetSettingsField(identity, out setting_value))
                        {
                            Label lb = new Label();
                            lb.Text = "  Тип кодирования канала №" + (chn_index + 1).ToString();
                            string de_value = _settings.GetStringForEnum(identity);
                            ComboBox cb = new ComboBox();
                            cb.MouseWheel += (object sender, MouseEventArgs e) => ((HandledMouseEventArgs)e).Handled = true;

                            ComboBox.ObjectCollection items = new System.Windows.Forms.ComboBox.ObjectCollection(cb);
                            items.Add("HDB3");
                            items.Add("AMI");
                            items.Add("CMI");
                            items.Add("NRZ");
                            foreach (object item in items)
                            {
                                cb.Items.Add(item);
                            }
                            int idx = cb.Items.IndexOf(de_value);
                            if (idx >= 0)
                            {
                                cb.SelectedIndex = idx;
                                cb.BackColor = System.Drawing.Color.White;
                            }
                            else
                            {
                                cb.BackColor = System.Drawing.Color.Red;
                            }
                            cb.Tag = identity;
                            // The coding-type row is hidden for the first two protocols.
                            _settingsHolder.LineAdd(lb, cb).Visible = !isFiordChannel;
                        }

                        // updateLimits reruns on every protocol change. Since && binds tighter
                        // than ||, with the values at construction the 1..9 range applies to the
                        // synchronous protocol on either channel and to the mixed protocol on the
                        // second channel (chn_index 1). Everything else gets 1..255. The first
                        // protocol, or the mixed protocol on the first channel, makes the box
                        // read-only, and nothing here sets ReadOnly back to false. The row is
                        // hidden for the first protocol.
                        identity = new IdentityStruct(enum_rxtx_dgtl_settings_identity.TX_ADD, chn_index, 0);
                        if (_settings.GetSettingsField(identity, out setting_value) && setting_value is byte)
                        {
                            Label lb = new Label();
                            lb.Text = "  Адрес ПРД для канала №" + (chn_index + 1).ToString();
                            NumericUpDown nud = new NumericUpDown();

                            nud.Tag = identity;
                            _settingsHolder.LineAdd(lb, nud);
                            EventHandler updateLimits = (object sender, EventArgs e) =>
                            {
                                string type = cbChnlProto.SelectedItem?.ToString();
                                if (type == "СИНХРОННЫЙ(Е1/С37.94)" || type == "КЕДР1ВОЛС(1 канал)/ Е1(2 канал)" && chn_index == 1)
                                {
                                    nud.Maximum = 9;
                                    nud.Minimum = 1;
                                }
                                else
                                {
                                    nud.Maximum = 255;
                                    nud.Minimum = 1;
                                }
                                if (type == "КЕДР1ВОЛС" || type == "КЕДР1ВОЛС(1 канал)/ Е1(2 канал)" && chn_index == 0)
                                {
                                    nud.ReadOnly = true;
                                }

                                nud.Parent.Visible = (type != "КЕДР1ВОЛС");
                            };
                            cbChnlProto.SelectedIndexChanged += updateLimits;
                            updateLimits(null, null);
                            // Checked against the protocol's limits, once they are set.
                            byte tmp = (byte)setting_value;
                            // For example, a stored 12 with the synchronous protocol exceeds 9, so
                            // the box keeps its initial value and turns red. Under 1..255 the same
                            // 12 is accepted.
                            if (tmp >= nud.Minimum && tmp <= nud.Maximum)
                            {
                                nud.Value = tmp;
                                nud.BackColor = System.Drawing.Color.White;
                            }
                            else
                            {
                                nud.BackColor = System.Drawing.Color.Red;
                            }
                        }
                        // The opposite address always uses 1..9, checked before the row is added.
                        // Its row is hidden for the first protocol through the same kind of
                        // protocol-change handler.
                        identity = new IdentityStruct(enum_rxtx_dgtl_settings_identity.TX_ADD_OPPOSITE, chn_index, 0);
                        if (_settings.GetSettingsField(identity, out setting_value) && setting_value is byte)
                        {
                            Label lb = new Label();
                            lb.Text = "  Адрес встречного ПРД для канала №" + (chn_index + 1).ToString();
                            NumericUpDown nud = new NumericUpDown();

                            nud.Maximum = 9;
                            nud.Minimum = 1;
                            byte tmp = (byte)setting_value;
                            if (tmp >= nud.Minimum && tmp <= nud.Maximum)
                            {
                                nud.Value = tmp;
                                nud.BackColor = System.Drawing.Color.White;
                            }
                            else
                            {
                                nud.BackColor = System.Drawing.Color.Red;
                            }
                            nud.Tag = identity;
                            _settingsHolder.LineAdd(lb, nud);
                            EventHandler updateVisibility = (object sender, EventArgs e) =>
                            {
                                string type = cbChnlProto.SelectedItem?.ToString();
                                nud.Parent.Visible = (type != "КЕДР1ВОЛС");
                            };
                            cbChnlProto.SelectedIndexChanged += updateVisibility;
                            updateVisibility(null, null);
                        }

                        // Each command's two-bit duration index is spread over a uint[]. Bit c of
                        // words 0 and 1 serve commands 0..31, and bit c of words 2 and 3 serve
                        // commands 32..63. Word 0 or 2 gives the low bit and word 1 or 3 the high
                        // bit.
                        identity = new IdentityStruct(enum_rxtx_dgtl_settings_identity.COM_DRTN, chn_index, -1);
                        if (_settings.GetSettingsField(identity, out setting_value) && setting_value is uint[])
                        {
                            uint[] array = (uint[])setting_value;
                            byte count;
                            // A firmware version string containing 2.9.17 limits the row to 32
                            // commands, otherwise 64. The uint[] then needs at least two or four
                            // words respectively.
                            if (device.GetFirmwareVerString(_settings.GetAddr()).Contains("2.9.17")) count = 32;
                            else count = 64;

                            byte[] array_values = new byte[count];
                            for (int i = 0; i < count; i++)
                            {
                                byte com = (byte)i;
                                int idx0 = 0,
                                    idx1 = 1;
                                if (com >= 32)
                                {
                                    idx0 += 2;
                                    idx1 += 2;
                                    com -= 32;
                                }
                                // For command 35, com becomes 3 and words 2 and 3 are read. If
                                // word 2 has bit 3 set and word 3 does not, b0 = 1 and b1 = 0. The
                                // stored index is then (0 << 1) | 1 = 1, an index into
                                // STR_DGTL_RX_COM_DRTN_ARR.
                                byte b0 = (byte)((array[idx0] & (1 << com)) > 0 ? 1 : 0);
                                byte b1 = (byte)((array[idx1] & (1 << com)) > 0 ? 1 : 0);
                                array_values[i] = (byte)((1 & b1) << 1 | b0);
                            }
                            Label lb = new Label();
                            lb.Text = "  Длительность команды ПРД для канала №" + (chn_index + 1).ToString() + " (мс)";
                            ArrayCbViewer v = new ArrayCbViewer(Device_t.STR_DGTL_RX_COM_DRTN_ARR, 1, ArrayViewerAbstract.ArrayViewerViewType.CanHide,
                                ArrayViewerAbstract.ArrayViewerEditType.EditEnable, 4, ArrayViewerAbstract.location_types.horizontal_numeration);

                            v.Array_to_view = array_values;
                            v.Tag = identity;
                            _settingsHolder.LineAdd(lb, v);
                        }

                        // The same top-bit decoding as on the HF page: strip 0x8000 on newer
                        // firmware when the value is above it, otherwise use 5000. The row is
                        // hidden for the first two protocols.
                        identity = new IdentityStruct(enum_rxtx_dgtl_settings_identity.SET_TIMEOUT, chn_index, -1);
                        if (_settings.GetSettingsField(identity, out setting_value) && setting_value is ushort)
                        {
                            FirmwareVersion currentFirmwareVer;
                            try
                            {
                                currentFirmwareVer = Device_t.Instance.BlocksFirmwareDict[_settings.GetAddr()];
                            }
                            catch
                            {
                                currentFirmwareVer = new FirmwareVersion();
                            }
                            bool isNew = currentFirmwareVer.CompareFirmwareVer("1.0.2-2.11.0.0/0") >= 0;
                            ushort intValue = (ushort)setting_value;
                            if ((intValue > 0x8000) && isNew) intValue -= 0x8000;
                            else intValue = 5000;
                            Label lb = new Label();
                            lb.Text = "  Выдержка времени установки сигнала \"Пропадание КС\" для канала №" + (chn_index + 1).ToString() + ", мс";
                            NumericUpDown nud = new NumericUpDown();
                            nud.Minimum = 0;
                            nud.Maximum = 32767;
                            if (intValue < nud.Minimum || intValue > nud.Maximum)
                            {
                                nud.BackColor = System.Drawing.Color.Red;
                            }
                            else
                            {
                                nud.BackColor = System.Drawing.Color.White;
                                nud.Value = intValue;
                            }
                            nud.Tag = identity;
                            _settingsHolder.LineAdd(lb, nud).Visible = !isFiordChannel;
                        }

                        // Same decoding with a 10000 default; UpdateRxUfValues picks the default
                        // by identity in the same way.
                        identity = new IdentityStruct(enum_rxtx_dgtl_settings_identity.RESET_TIMEOUT, chn_index, -1);
                        if (_settings.GetSettingsField(identity, out setting_value) && setting_value is ushort)
                        {
                            FirmwareVersion currentFirmwareVer;
                            try
                            {
                                currentFirmwareVer = Device_t.Instance.BlocksFirmwareDict[_settings.GetAddr()];
                            }
                            catch
                            {
                                currentFirmwareVer = new FirmwareVersion();
                            }
                            bool isNew = currentFirmwareVer.CompareFirmwareVer("1.0.2-2.11.0.0/0") >= 0;
                            ushort intValue = (ushort)setting_value;
                            if ((intValue > 0x8000) && isNew) intValue -= 0x8000;
                            else intValue = 10000;
                            Label lb = new Label();
                            lb.Text = "  Выдержка времени возврата сигнала \"Пропадание КС\" для канала №" + (chn_index + 1).ToString() + ", мс";
                            NumericUpDown nud = new NumericUpDown();
                            nud.Minimum = 0;
                            nud.Maximum = 32767;
                            if (intValue < nud.Minimum || intValue > nud.Maximum)
                            {
                                nud.BackColor = System.Drawing.Color.Red;
                            }
                            else
                            {
                                nud.BackColor = System.Drawing.Color.White;
                                nud.Value = intValue;
                            }
                            nud.Tag = identity;
                            _settingsHolder.LineAdd(lb, nud).Visible = !isFiordChannel;
                        }

                        // Bit i of the 64-bit mask becomes flag i; for example, a mask 0x5 turns
                        // on flags 0 and 2.
                        identity = new IdentityStruct(enum_rxtx_dgtl_settings_identity.TX_OWN_USE, chn_index, -1);
                        if (_settings.GetSettingsField(identity, out setting_value) && setting_value is ulong)
                        {
                            Label lb = new Label();
                            lb.Text = "   Разрешение отработки команд канала №" + (chn_index + 1).ToString();
                            lb.Font = new Font(lb.Font, FontStyle.Bold);
                            c = new Control();
                            _settingsHolder.LineAdd(lb, c);

                            bool[] array_values = new bool[64];
                            for (int i = 0; i < array_values.Length; i++)
                            {
                                if (((ulong)setting_value & ((ulong)0x1 << i)) > 0)
                                {
                                    array_values[i] = true;
                                }
                            }

                            lb = new Label();
                            lb.Text = "   Разрешение отработки на прием";
                            ArrayTwoPosViewer atpv = new ArrayTwoPosViewer(
                                1,
                                "№",
                                TwoPosCntrl.TPC_String_Location.RIGHT_SIDE,
                                4,
                                ArrayViewerAbstract.location_types.horizontal_numeration,
                                ArrayViewerAbstract.ArrayViewerViewType.CanHide,
                                ArrayViewerAbstract.ArrayViewerEditType.EditEnable,
                                new string[] { "Вкл", "Откл" },
                                35);
                            atpv.Tag = identity;

                            // Hooking the one-for-all checkbox lets ChbRelayMask_CheckedChanged
                            // set it back to checked while this channel's SHOW_RETRANSL_CMD
                            // checkbox is checked.
                            atpv.chb_one_for_all.CheckedChanged += (object sender, EventArgs e) => ChbRelayMask_CheckedChanged(_settingsHolder, sender, e);
                            atpv.Array_to_view = array_values;

                            // chnIndex equals chn_index. The SHOW_RETRANSL_CMD checkbox for this
                            // channel is created later in the same iteration. During a fresh
                            // build, the lock therefore comes from that checkbox's own handler
                            // once its Checked is set.
                            int chnIndex = (int)((IdentityStruct)atpv.Tag).Param1;
                            IdentityStruct relayIsEnableId = new IdentityStruct(enum_rxtx_dgtl_settings_identity.SHOW_RETRANSL_CMD, chnIndex, 0);
                            CheckBox chb = (CheckBox)_settingsHolder.GetControlByTag(relayIsEnableId);
                            if (chb != null && chb.Checked)
                            {
                                atpv.chb_one_for_all.CheckState = CheckState.Checked;
                            }
                            
                            _settingsHolder.LineAdd(lb, atpv);

                            // GetSettingsField's result is not checked here, and setting_value is
                            // unboxed as ulong. The row therefore needs ALLWD2EXE_COM to be
                            // present whenever TX_OWN_USE is.
                            identity = new IdentityStruct(enum_rxtx_dgtl_settings_identity.ALLWD2EXE_COM, chn_index, -1);
                            _settings.GetSettingsField(identity, out setting_value);
                            array_values = new bool[64];
                            for (int i = 0; i < array_values.Length; i++)
                            {
                                if (((ulong)setting_value & ((ulong)0x1 << i)) > 0)
                                {
                                    array_values[i] = true;
                                }
                            }
                            lb = new Label();
                            lb.Text = "   Разрешение отработки на передачу";
                            atpv = new ArrayTwoPosViewer(
                                1,
                                "№",
                                TwoPosCntrl.TPC_String_Location.RIGHT_SIDE,
                                4,
                                ArrayViewerAbstract.location_types.horizontal_numeration,
                                ArrayViewerAbstract.ArrayViewerViewType.CanHide,
                                ArrayViewerAbstract.ArrayViewerEditType.EditEnable,
                                new string[] { "Вкл", "Откл" },
                                35);
                            atpv.Array_to_view = array_values;
                            atpv.Tag = identity;
                            _settingsHolder.LineAdd(lb, atpv);
                        }

                        // Only the bold header is added here. The mask viewer itself is built
                        // after the direction row, so it can use isRelayDestinationIsNone.
                        identity = new IdentityStruct(enum_rxtx_dgtl_settings_identity.RELAYING_MASK, chn_index, 0);
                        if (_settings.GetSettingsField(identity, out setting_value) && setting_value is ulong)
                        {
                            Label lb = new Label();
                            lb.Text = "   Ретрансляция команд канала №" + (chn_index + 1).ToString();
                            lb.Font = new Font(lb.Font, FontStyle.Bold);
                            c = new Control();
                            _settingsHolder.LineAdd(lb, c);
                        }

                        // When the direction reads НЕТ, the mask row, the show-received checkbox
                        // row and the shift row are hidden. The show-transmitted checkbox row
                        // stays visible.
                        bool isRelayDestinationIsNone = false;
                        identity = new IdentityStruct(enum_rxtx_dgtl_settings_identity.TRANSL_DIR, chn_index, -1);
                        string de_value_1 = _settings.GetStringForEnum(identity);
                        // The direction row is built only when GetStringForEnum returns a
                        // non-empty string.
                        if (de_value_1 != "")
                        {
                            Label lb = new Label();
                            lb.Text = "  Направление ретрансляции команд канала №" + (chn_index + 1).ToString();
                            ComboBox cb = new ComboBox();
                            cb.MouseWheel += (object sender, MouseEventArgs e) => ((HandledMouseEventArgs)e).Handled = true;

                            cb.Items.Add("НЕТ");
                            cb.Items.Add("Цифровой канал №1");
                            cb.Items.Add("Цифровой канал №2");
                            int idx = cb.Items.IndexOf(de_value_1);
                            if (idx >= 0)
                            {
                                cb.SelectedIndex = idx;
                                cb.BackColor = System.Drawing.Color.White;
                            }
                            else
                            {
                                cb.BackColor = System.Drawing.Color.Red;
                            }
                            
                            // Changing the direction first reads the current relay mask, direction
                            // byte and shift, then saves or restores them through Config. It then
                            // stores the new direction and hands the group to
                            // MainForm.UpdateDevSettings. It does nothing unless the combo is live
                            // and MainForm is the active form.
                            cb.SelectedIndexChanged += (object sender, EventArgs e) =>
                            {
                                if (cb.IsHandleCreated && !cb.IsDisposed && !cb.Disposing)
                                {
                                    if (Form.ActiveForm != null && Form.ActiveForm is MainForm)
                                    {
                                        MainForm form = (MainForm)Form.ActiveForm;
                                        BlocksGroup settings = form.activeBlockGroup_settings;
                                        // block is the block number of the address selected in the
                                        // group. Together with relayChnIndex it keys the saved
                                        // values, for example SavedRelayingMask_3_0 for block 3
                                        // and the first channel.
                                        byte block = Device_t.GetBlockNum_b(settings.GetAddrSelectedBsi());
                                        int relayChnIndex = (int)((IdentityStruct)cb.Tag).Param1;
                                        // Runs before the mask, direction and shift are read from
                                        // _settings.
                                        BlockSettingsRead_RXSettings.ReadAllRxUfValues(settings, device);
                                        ulong cur_mask = _settings.GetSettingsUInt64(enum_rxtx_dgtl_settings_identity.RELAYING_MASK, relayChnIndex, 0);
                                        byte cur_state_dir = _settings.GetSettingsByte(enum_rxtx_dgtl_settings_identity.RELAYING_DIR, relayChnIndex, -1);
                                        sbyte cur_shift = _settings.GetSettingsSByte(enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT, relayChnIndex, 0);
                                        string cur_relayDst = cb.Text;
                                        string relayDst_json = _settings.GetStringForEnum((IdentityStruct)cb.Tag);

                                        // Nothing is saved or restored when the chosen text
                                        // already equals the stored direction.
                                        if (cur_relayDst != relayDst_json)
                                        {
                                            // Switching to НЕТ: the three values are written to
                                            // config first, and then each non-zero one is set to
                                            // zero. For example, mask 0xFF, direction 0xC0 and
                                            // shift -2 are saved as the strings 255, 192 and -2.
                                            // Direction 0xC0 also carries the two display bits
                                            // read by the checkboxes below.
                                            if (cur_relayDst == "НЕТ")
                                            {
                                                Config.AppSettings.Settings[$"SavedRelayingMask_{block}_{relayChnIndex}"].Value = cur_mask.ToString();
                                                Config.AppSettings.Settings[$"SavedRelayingDir_{block}_{relayChnIndex}"].Value = cur_state_dir.ToString();
                                                Config.AppSettings.Settings[$"SavedRelayingShift_{block}_{relayChnIndex}"].Value = cur_shift.ToString();
                                                Config.Save(ConfigurationSaveMode.Modified);
                                                if (cur_mask != 0) _settings.SetSettingsValueFromObject((ulong)0, enum_rxtx_dgtl_settings_identity.RELAYING_MASK, relayChnIndex, 0);
                                                if (cur_state_dir != 0) _settings.SetSettingsValueFromObject((byte)0, enum_rxtx_dgtl_settings_identity.RELAYING_DIR, relayChnIndex, -1);
                                                if (cur_shift != 0) _settings.SetSettingsValueFromObject((sbyte)0, enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT, relayChnIndex, 0);
                                            } 
                                            else if (relayDst_json == "НЕТ")
                                            {
                                                try
                                                {
                                                    cur_mask = ulong.Parse(Config.AppSettings.Settings[$"SavedRelayingMask_{block}_{relayChnIndex}"].Value);
                                                }
                                                catch (Exception) { cur_mask = 0; }
                                                try
                                                {
                                                    cur_state_dir = byte.Parse(Config.AppSettings.Settings[$"SavedRelayingDir_{block}_{relayChnIndex}"].Value);
                                                }
                                                catch (Exception) { cur_state_dir = 0; }
                                                try
                                                {
                                                    cur_shift = sbyte.Parse(Config.AppSettings.Settings[$"SavedRelayingShift_{block}_{relayChnIndex}"].Value);
                                                }
                                                catch (Exception) { cur_shift = 0; }
                                                _settings.SetSettingsValueFromObject(cur_mask, enum_rxtx_dgtl_settings_identity.RELAYING_MASK, relayChnIndex, 0);
                                                _settings.SetSettingsValueFromObject(cur_state_dir, enum_rxtx_dgtl_settings_identity.RELAYING_DIR, relayChnIndex, -1);
                                                _settings.SetSettingsValueFromObject(cur_shift, enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT, relayChnIndex, 0);
                                            }
                                        }

                                        // The new direction is stored, and the combo is disabled
                                        // and hidden, before the refresh. NeedRefresh gets true
                                        // only for the position whose address is dev_addr.
                                        // UpdateDevSettings then receives the whole group.
                                        _settings.SetStringToEnum((IdentityStruct)cb.Tag, cur_relayDst);
                                        cb.Enabled = false;
                                        cb.Visible = false;
                                        List<byte> bsiList = settings.GetAddrLst();
                                        for (int i = 0; i < bsiList.Count; i++)
                                            settings.NeedRefresh(i, dev_addr == bsiList[i]);
                                        form.UpdateDevSettings(settings);

                                    }
                                }
                            };
                            cb.Tag = identity;
                            _settingsHolder.LineAdd(lb, cb);

                            isRelayDestinationIsNone = de_value_1 == "НЕТ";
                        }

                        identity = new IdentityStruct(enum_rxtx_dgtl_settings_identity.RELAYING_MASK, chn_index, 0);
                        if (_settings.GetSettingsField(identity, out setting_value) && setting_value is ulong)
                        {
                            Label lb = new Label();
                            lb.Text = "   Разрешение ретрансляции команд           (I - разрешена, O - запрещена)";
                            
                            bool[] array_values = new bool[64];
                            for (int i = 0; i < array_values.Length; i++)
                            {
                                if (((ulong)setting_value & ((ulong)0x1 << i)) > 0)
                                {
                                    array_values[i] = true;
                                }
                            }
                            ArrayTwoPosViewer atpv = new ArrayTwoPosViewer(
                                1,
                                "№",
                                TwoPosCntrl.TPC_String_Location.RIGHT_SIDE,
                                4,
                                ArrayViewerAbstract.location_types.horizontal_numeration,
                                ArrayViewerAbstract.ArrayViewerViewType.CanHide,
                                ArrayViewerAbstract.ArrayViewerEditType.EditEnable,
                                new string[] { "Вкл", "Откл" },
                                35);
                            atpv.Name = "achbxvRelayMask";
                            atpv.Array_to_view = array_values;
                            atpv.Tag = identity;
                            _settingsHolder.LineAdd(lb, atpv).Visible = !isRelayDestinationIsNone;
                        }
                        // The RELAYING_DIR byte feeds two checkboxes. Bit 0x80 is tagged
                        // SHOW_RETRANSL_CMD and bit 0x40 is tagged DISP_RETRANSL_CMD, and
                        // UpdateRxUfValues reads both back from RELAYING_DIR of the channel in
                        // Param1.
                        identity = new IdentityStruct(enum_rxtx_dgtl_settings_identity.RELAYING_DIR, chn_index, -1);
                        if (_settings.GetSettingsField(identity, out setting_value) && setting_value is byte)
                        {
                            Label lb = new Label();
                            lb.Text = "  Разрешить все команды на отработку и включить отображение принятых ретранслированных команд канала №" + (chn_index + 1).ToString();
                            CheckBox chb = new CheckBox();
                            chb.Tag = new IdentityStruct(enum_rxtx_dgtl_settings_identity.SHOW_RETRANSL_CMD, chn_index, 0);
                            // The handler finds the channel's TX_OWN_USE viewer by tag. When
                            // checked, it switches every flag on, turns OneForAll on and disables
                            // the viewer; when unchecked, it only re-enables the viewer. It
                            // assigns to the captured loop variable identity, which the following
                            // code reassigns before using it again.
                            chb.CheckedChanged += (object sender, EventArgs e) =>
                            {
                                CheckBox cb = (CheckBox)sender;
                                int index = (int)((IdentityStruct)cb.Tag).Param1;
                                identity = new IdentityStruct(enum_rxtx_dgtl_settings_identity.TX_OWN_USE, index, -1);
                                ArrayTwoPosViewer chb0 = (ArrayTwoPosViewer)_settingsHolder.GetControlByTag(identity);
                                if (chb0 != null)
                                {
                                    if (cb.Checked)
                                    {
                                        chb0.SetValue(true);
                                        chb0.OneForAll = true;
                                        chb0.Enabled = false;
                                    }
                                    else
                                    {
                                        chb0.Enabled = true;
                                    }
                                }
                            };
                            chb.Text = "Разрешить ";
                            // Set after the handler is attached. A stored 0x80 bit therefore fires
                            // the handler during the build and locks the TX_OWN_USE viewer, which
                            // already exists because it was added earlier in this iteration.
                            chb.Checked = ((byte)setting_value & 0x80) > 0;
                            _settingsHolder.LineAdd(lb, chb).Visible = !isRelayDestinationIsNone;
                            lb = new Label();
                            lb.Text = "  Разрешить отображение переданных ретранслированных команд канала №" + (chn_index + 1).ToString();
                            chb = new CheckBox();
                            chb.Tag = new IdentityStruct(enum_rxtx_dgtl_settings_identity.DISP_RETRANSL_CMD, chn_index, 0);
                            chb.Checked = ((byte)setting_value & 0x40) > 0;
                            chb.Text = "Разрешить ";
                            // This row has no visibility condition, so it shows even when the
                            // direction is НЕТ.
                            _settingsHolder.LineAdd(lb, chb);
                        }
                        // The shift is a signed byte such as -3, entered through the signed
                        // keypress filter and hidden when the direction is НЕТ.
                        identity = new IdentityStruct(enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT, chn_index, 0);
                        if (_settings.GetSettingsField(identity, out setting_value) && setting_value is sbyte)
                        {
                            Label lb = new Label();
                            lb.Text = "  Сдвиг команд на ретрансляцию";
                            sbyte de_val = (sbyte)setting_value;
                            TextBox tb = new TextBox();
                            tb.Text = de_val.ToString();
                            tb.KeyPress += TextUtils.textBoxNumericFormat_TextChanged;
                            tb.Tag = identity;
                            _settingsHolder.LineAdd(lb, tb).Visible = !isRelayDestinationIsNone;
                        }
                    }
                }
            }
            // The loop-test section applies to both layouts whenever a settings object was found.
            // The Params byte is tested bit by bit: bit 1 for the first channel, bit 2 for the
            // second.
            if (_settings != null)
            {
                object setting_value2;
                IdentityStruct identity = new IdentityStruct(t_loop_test_enum.Params, -1, -1);
                if (_settings.GetSettingsField(identity, out setting_value2))
                {
                    Label lb = new Label();
                    lb.Text = "Периодический контроль канала (Петлевой тест)";
                    lb.Font = new Font(lb.Font, FontStyle.Bold);
                    Control c = new Control();
                    _settingsHolder.LineAdd(lb, c);


                    lb = new Label();
                    lb.Text = "  Активация теста для 1 канала";
                    byte mask = 1;
                    CheckBox chb = new CheckBox();
                    // The tag carries the bit in Param1. UpdateRxUfValues masks the Params byte
                    // with it, so Params 0x3 checks both boxes.
                    chb.Tag = new IdentityStruct(t_loop_test_enum.Params, mask, -1);
                    chb.Checked = ((byte)setting_value2 & mask) > 0;
                    _settingsHolder.LineAdd(lb, chb);

                    lb = new Label();
                    lb.Text = "  Активация теста для 2 канала";
                    mask = 2;
                    chb = new CheckBox();
                    chb.Tag = new IdentityStruct(t_loop_test_enum.Params, mask, -1);
                    chb.Checked = ((byte)setting_value2 & mask) > 0;
                    // The second channel's checkbox exists on every layout but is visible only for
                    // the digital subtype.
                    _settingsHolder.LineAdd(lb, chb).Visible = dev_subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL;

                    // The test command number ranges from 1 to the command count, which is 32 for
                    // firmware strings containing 2.9.17 and 64 otherwise. An out-of-range stored
                    // value marks the box red and leaves its value unset.
                    identity = new IdentityStruct(t_loop_test_enum.TestCmd, -1, -1);
                    if (_settings.GetSettingsField(identity, out setting_value2))
                    {
                        lb = new Label();
                        lb.Text = "  Номер тестовой команды";
                        int count;
                        if (device.GetFirmwareVerString(_settings.GetAddr()).Contains("2.9.17"))
                            count = 32;
                        else count = 64;
                        NumericUpDown nud = new NumericUpDown();
                        nud.Minimum = 1;
                        nud.Maximum = count;
                        if ((byte)setting_value2 < nud.Minimum || (byte)setting_value2 > nud.Maximum)
                        {
                            nud.BackColor = System.Drawing.Color.Red;
                        }
                        else
                        {
                            nud.BackColor = System.Drawing.Color.White;
                            nud.Value = (byte)setting_value2;
                        }
                        nud.Tag = identity;
                        _settingsHolder.LineAdd(lb, nud);
                    }

                    // Every ushort fits 0..65535, so any stored period is accepted and shown.
                    identity = new IdentityStruct(t_loop_test_enum.PeriodM, -1, -1);
                    if (_settings.GetSettingsField(identity, out setting_value2))
                    {
                        lb = new Label();
                        lb.Text = "  Период тестирования (мин)";
                        NumericUpDown nud = new NumericUpDown();
                        nud.Minimum = 0;
                        nud.Maximum = 65535;
                        if ((ushort)setting_value2 < nud.Minimum || (ushort)setting_value2 > nud.Maximum)
                        {
                            nud.BackColor = System.Drawing.Color.Red;
                        }
                        else
                        {
                            nud.BackColor = System.Drawing.Color.White;
                            nud.Value = (ushort)setting_value2;
                        }
                        nud.Tag = identity;
                        _settingsHolder.LineAdd(lb, nud);
                    }
                }
            }
        }

        /// <summary>
        /// Handles a channel-type change. It first saves the current transmission level. When
        /// transmitting is switched off, it asks for confirmation and zeroes the level; otherwise
        /// it restores the saved level. It then keeps the two plans equal for single-direction
        /// types. On acceptance it stores the type and triggers a page reload; on refusal it
        /// reverts the combo text. channelType is the closure variable from FillRxSettings, updated
        /// by ref here.
        /// </summary>
        private static void CbChannelType_SelectedIndexChanged(object sender, EventArgs e, ComboBox cbChannelType, byte dev_addr, ref string channelType, BlockSettingsAbstract _settings)
        {
            // Ignored unless the combo has a handle and is not being disposed, and the active form
            // is MainForm. A change made while another form is active is therefore not written.
            if (cbChannelType.IsHandleCreated && !cbChannelType.IsDisposed && !cbChannelType.Disposing)
            {
                if (Form.ActiveForm != null && Form.ActiveForm is MainForm)
                {
                    MainForm form = (MainForm)Form.ActiveForm;
                    BlocksGroup settings = form.activeBlockGroup_settings;
                    // Kept so that a refused change can put the stored type back into the combo.
                    string storedChannelType = _settings.GetStringForEnum((IdentityStruct)cbChannelType.Tag);

                    // The current raw level is converted to a percentage (raw 20 gives 43). A
                    // non-zero result is saved before any decision, so it remains available after
                    // a switch to a receive-only type zeroes the level.
                    byte level = _settings.GetSettingsByte(Device_t.enum_rxtx_hf_settings_identity.TRANSMISSION_LEVEL, -1, -1);
                    level = (byte)Math.Round((float)(level * 100f / 47));
                    if (level != 0)
                    {
                        Config.AppSettings.Settings["SavedTransmissionLevel"].Value = level.ToString();
                        Config.Save(ConfigurationSaveMode.Modified);
                    }

                    string cur_typeStr = channelType;
                    channelType = cbChannelType.Text;
                    bool resultChange = true;
                    // Moving from ПРД or ПРД/ПРМ to ПРМ or ВЫКЛЮЧЕН with a non-zero level asks the
                    // user first. Yes zeroes the level; No sets resultChange to false. With the
                    // level already 0, nothing is asked and the change goes ahead.
                    if ((channelType == "ПРМ" || channelType == "ВЫКЛЮЧЕН") && (cur_typeStr == "ПРД" || cur_typeStr == "ПРД/ПРМ"))
                    {
                        if (level != 0)
                        {
                            string msg = "Параметр ''Уровень передачи КС в %'' будет выставлен 0. " +
                                "Запомните предыдущее значение ''|b" + level.ToString() + "|b'' для восстановления уровня передачи!";
                            resultChange = CommClassLib.Controls.MessageBoxEx.Show("Внимание! Будет выключена служба ПРД!",
                                msg,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                            if (resultChange)
                            {
                                _settings.SetSettingsValueFromObject(
                                    new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.TRANSMISSION_LEVEL, -1, -1),
                                    (byte)0);
                            }
                        }
                    }
                    else
                    {
                        // Every other transition, such as ПРМ to ПРД/ПРМ, reloads
                        // SavedTransmissionLevel and, if it is above 0, writes it back as raw. A
                        // saved 43 gives round(43 / 100 * 47) = round(20.21) = 20, restoring the
                        // raw value from the earlier example. byte.Parse needs the key present and
                        // holding a number.
                        level = byte.Parse(Config.AppSettings.Settings["SavedTransmissionLevel"].Value);
                        if (level > 0)
                        {
                            level = (byte)Math.Round((float)(level / 100f * 47));
                            _settings.SetSettingsValueFromObject(
                                new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.TRANSMISSION_LEVEL, -1, -1),
                                level);
                        }
                    }

                    // For single-direction types the two frequency plans are made equal: ПРМ
                    // copies the receiver plan into the transmitter plan, and ПРД the reverse.
                    // These copies run before resultChange is checked.
                    if (channelType == "ПРМ")
                    {
                        IdentityStruct id = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_TX, -1, -1);
                        IdentityStruct planRx = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_RX, -1, -1);
                        string string_value = _settings.GetStringForEnum(planRx);
                        _settings.SetStringToEnum(id, string_value);
                    }
                    if (channelType == "ПРД")
                    {
                        IdentityStruct id = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_TX, -1, -1);
                        IdentityStruct planRx = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_RX, -1, -1);
                        string string_value = _settings.GetStringForEnum(id);
                        _settings.SetStringToEnum(planRx, string_value);
                    }

                    if (resultChange)
                    {
                        // Uses the item string at the selected index, or the combo text when there
                        // is no index.
                        int sel_idx = cbChannelType.SelectedIndex;
                        string sel_item = cbChannelType.Text;
                        if (sel_idx > -1)
                        {
                            sel_item = cbChannelType.Items[sel_idx].ToString();
                        }

                        _settings.SetStringToEnum((IdentityStruct)cbChannelType.Tag, sel_item);
                        cbChannelType.Enabled = false;
                        cbChannelType.Visible = false;
                        List<byte> bsiList = settings.GetAddrLst();
                        // Only the position whose address equals dev_addr is flagged true; every
                        // other block in the group is passed false.
                        for (int i = 0; i < bsiList.Count; i++)
                            settings.NeedRefresh(i, dev_addr == bsiList[i]);
                        form.UpdateDevSettings(settings);
                        cbChannelType.Text = sel_item; // После перезагрузки ставим в ручную, т.к.ч номера выбранного элемента меняются местами
                    }
                    else
                    {
                        cbChannelType.Text = storedChannelType;
                    }                    
                }
            }

        }

        /// <summary>
        /// Stores the chosen plan under the identity held in cb.Tag. For ПРМ a receiver-plan change
        /// is also copied to the transmitter plan, and for ПРД the reverse. The combo is then
        /// disabled and hidden, and the group is handed to UpdateDevSettings with only dev_addr
        /// flagged. channelType is the value current when the lambda runs.
        /// </summary>
        private static void FPlan_SelectedIndexChanged(object sender, EventArgs e, ComboBox cb, byte dev_addr, BlockSettingsAbstract _settings, string channelType)
        {
            if (cb.IsHandleCreated && !cb.IsDisposed && !cb.Disposing)
            {
                if (Form.ActiveForm != null && Form.ActiveForm is MainForm)
                {
                    MainForm form = (MainForm)Form.ActiveForm;
                    BlocksGroup settings = form.activeBlockGroup_settings;
                    int sel_idx = cb.SelectedIndex;
                    string sel_item = cb.Text;
                    if (sel_idx > -1)
                    {
                        sel_item = cb.Items[sel_idx].ToString();
                    }
                    IdentityStruct planIdentity = (IdentityStruct)cb.Tag;
                    _settings.SetStringToEnum(planIdentity, sel_item);
                    // PoleIdentity is cast to the HF enum, so the tag must carry one of the HF
                    // plan identities set in FillRxSettings.
                    enum_rxtx_hf_settings_identity plan = (enum_rxtx_hf_settings_identity)planIdentity.PoleIdentity;
                    if (plan == enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_RX && channelType == "ПРМ")
                    {
                        _settings.SetStringToEnum(new IdentityStruct(enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_TX, -1, -1), sel_item);
                    }
                    if (plan == enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_TX && channelType == "ПРД")
                    {
                        _settings.SetStringToEnum(new IdentityStruct(enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_RX, -1, -1), sel_item);
                    }
                    cb.Enabled = false;
                    cb.Visible = false;
                    List<byte> bsiList = settings.GetAddrLst();
                    for (int i = 0; i < bsiList.Count; i++)
                        settings.NeedRefresh(i, dev_addr == bsiList[i]);
                    form.UpdateDevSettings(settings);
                }
            }
        }

        /// <summary>
        /// Shows the loop-test rows, meaning controls tagged LOOP_TEST_FLAGS or LOOP_TEST_PERIOD_S,
        /// unless the HF-specific part version is 6. With version 6 they show only when either plan
        /// combo's text equals the one plan string compared here. The direct cast expects every
        /// control's Tag in the holder to be null or an IdentityStruct.
        /// </summary>
        private static void cbPlanRx_SelectedIndexChanged(SettingsHolder _settingsHolder, BlockSettingsAbstract _settings, object snd, ComboBox cbPlanRx, ComboBox cbPlanTx)
        {
            bool showTestControl = _settings.GetPartVersion(UtilityHeader.IdStruct.SETT_SPECIFIC_PART_RXTX_HF_ID) != 6u;
            if (!showTestControl)
            {
                // |= only adds reasons to show, so either plan combo is enough. A null combo
                // counts as not matching.
                showTestControl |= (cbPlanRx != null && cbPlanRx.Text == "КЕДР1КС3850");
                showTestControl |= (cbPlanTx != null && cbPlanTx.Text == "КЕДР1КС3850");
            }
            for (int i = 0; i < _settingsHolder.GetCntrlsNum(); i++)
            {
                Control cntrl = _settingsHolder.GetCntrl(i);
                IdentityStruct identity = (IdentityStruct)cntrl.Tag;
                if (identity != null && identity.PoleIdentity is Device_t.enum_rxtx_hf_settings_identity)
                {
                    Device_t.enum_rxtx_hf_settings_identity ident = (Device_t.enum_rxtx_hf_settings_identity)identity.PoleIdentity;
                    if (ident == enum_rxtx_hf_settings_identity.LOOP_TEST_PERIOD_S || ident == enum_rxtx_hf_settings_identity.LOOP_TEST_FLAGS)
                    {
                        // Parent is the row, so the header label and the control are hidden
                        // together.
                        cntrl.Parent.Visible = showTestControl;
                    }
                }
            }
        }

        /// <summary>
        /// sender is the viewer's one-for-all checkbox, and its Parent.Parent is taken to be the
        /// ArrayTwoPosViewer whose Tag holds the channel. While the channel's SHOW_RETRANSL_CMD
        /// checkbox is checked, any change is answered by setting CheckState back to Checked.
        /// Setting it to the value it already has raises no further event, so this ends after one
        /// round.
        /// </summary>
        private static void ChbRelayMask_CheckedChanged(SettingsHolder _settingsHolder, object sender, EventArgs e)
        {
            ArrayTwoPosViewer cb = (ArrayTwoPosViewer)((CheckBox)sender).Parent.Parent;
            int index = (int)((IdentityStruct)cb.Tag).Param1;
            IdentityStruct identity = new IdentityStruct(enum_rxtx_dgtl_settings_identity.SHOW_RETRANSL_CMD, index, 0);
            CheckBox chb = (CheckBox)_settingsHolder.GetControlByTag(identity);
            if (chb != null)
            {
                if (chb.Checked)
                {
                    cb.chb_one_for_all.CheckState = CheckState.Checked;
                }
            }
        }

        /// <summary>
        /// Returns the amount subtracted from the stored receive frequency for display: 2000 by
        /// default, or 1000 for three F_PLAN_NbrTypeDef members. FREQ_PLAN_NUM is tried first and
        /// FREQUENCY_PLAN_RX only when that field is absent. A value that is not a defined member
        /// keeps 2000.
        /// </summary>
        public static uint GetRxFrequencyShift(BlockSettingsAbstract _settings)
        {
            uint frequencyShift = 2000;
            IdentityStruct idf_Plan = new IdentityStruct(enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM, -1, -1);
            ValueType setting_value;
            if (_settings.GetSettingsValueToValueType(idf_Plan, out setting_value))
            {
                // Only the low six bits are the plan index, so 0xC5 and 0x05 both give index 5.
                byte f_plan_idx = (byte)((byte)setting_value & 0b00111111);
                if (Enum.IsDefined(typeof(Device_t.F_PLAN_NbrTypeDef), f_plan_idx))
                {
                    switch ((Device_t.F_PLAN_NbrTypeDef)f_plan_idx)
                    {
                        case Device_t.F_PLAN_NbrTypeDef._3endTRITON16COM_1:
                        case Device_t.F_PLAN_NbrTypeDef.CEDAR_4kBAND64COM_v1:
                        case Device_t.F_PLAN_NbrTypeDef.CEDAR_4kBAND64COM:
                            frequencyShift = 1000;
                            break;
                    }
                }
            }
            else
            {
                idf_Plan = new IdentityStruct(enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_RX, -1, -1);
                // The fallback value is passed to Enum.IsDefined as stored, without the six-bit
                // mask.
                if (_settings.GetSettingsValueToValueType(idf_Plan, out setting_value) && Enum.IsDefined(typeof(Device_t.F_PLAN_NbrTypeDef), setting_value))
                {
                    switch ((Device_t.F_PLAN_NbrTypeDef)setting_value)
                    {
                        case Device_t.F_PLAN_NbrTypeDef._3endTRITON16COM_1:
                        case Device_t.F_PLAN_NbrTypeDef.CEDAR_4kBAND64COM_v1:
                        case Device_t.F_PLAN_NbrTypeDef.CEDAR_4kBAND64COM:
                            frequencyShift = 1000;
                            break;
                    }
                }
            }
            return frequencyShift;
        }

        /// <summary>
        /// Mirror of GetRxFrequencyShift with FREQUENCY_PLAN_TX as the fallback. While
        /// FREQ_PLAN_NUM exists, both methods return the same shift.
        /// </summary>
        public static uint GetTxFrequencyShift(BlockSettingsAbstract _settings)
        {
            uint frequencyShift = 2000;
            IdentityStruct idf_Plan = new IdentityStruct(enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM, -1, -1);
            ValueType setting_value;
            if (_settings.GetSettingsValueToValueType(idf_Plan, out setting_value))
            {
                byte f_plan_idx = (byte)((byte)setting_value & 0b00111111);
                if (Enum.IsDefined(typeof(Device_t.F_PLAN_NbrTypeDef), f_plan_idx))
                {
                    switch ((Device_t.F_PLAN_NbrTypeDef)f_plan_idx)
                    {
                        case Device_t.F_PLAN_NbrTypeDef._3endTRITON16COM_1:
                        case Device_t.F_PLAN_NbrTypeDef.CEDAR_4kBAND64COM_v1:
                        case Device_t.F_PLAN_NbrTypeDef.CEDAR_4kBAND64COM:
                            frequencyShift = 1000;
                            break;
                    }
                }
            }
            else
            {
                idf_Plan = new IdentityStruct(enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_TX, -1, -1);
                if (_settings.GetSettingsValueToValueType(idf_Plan, out setting_value) && Enum.IsDefined(typeof(Device_t.F_PLAN_NbrTypeDef), setting_value))
                {
                    switch ((Device_t.F_PLAN_NbrTypeDef)setting_value)
                    {
                        case Device_t.F_PLAN_NbrTypeDef._3endTRITON16COM_1:
                        case Device_t.F_PLAN_NbrTypeDef.CEDAR_4kBAND64COM_v1:
                        case Device_t.F_PLAN_NbrTypeDef.CEDAR_4kBAND64COM:
                            frequencyShift = 1000;
                            break;
                    }
                }
            }
            return frequencyShift;
        }
        
        /// <summary>
        /// Reloads the values of controls already in the holder from _settings without adding or
        /// removing rows. It dispatches on the enum type of each Tag's PoleIdentity and then on its
        /// member. The casts assume the control types that FillRxSettings creates for each
        /// identity. Controls without a matching case are left untouched. Nothing happens when
        /// _settingsHolder is null.
        /// </summary>
        public static void UpdateRxUfValues(SettingsHolder _settingsHolder, ref BlockSettingsAbstract _settings)
        {
            Device_t dev = Device_t.Instance;
            if (_settings.GetBlockSubtype() == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL)
            {
                if (_settingsHolder != null)
                {
                    string s = null;
                    // Separate out-variables for the byte-valued branches.
                    byte b0 = 0, b1 = 0, b2 = 0, b3 = 0, b4 = 0;

                    int idfCount = _settingsHolder.GetCntrlsNum();
                    for (int j = 0; j < idfCount; j++)
                    {
                        Control ctrl = _settingsHolder.GetCntrl(j);
                        if (ctrl.Tag != null && ctrl.Tag is IdentityStruct)
                        {
                            IdentityStruct identity = (IdentityStruct)ctrl.Tag;
                            // For profile identities only BIT_MASK is handled, and its value is
                            // copied in as text from GetSettingsValueToString.
                            if (identity.PoleIdentity is enum_profile_exe_pa_identity)
                            {
                                if ((enum_profile_exe_pa_identity)((IdentityStruct)ctrl.Tag).PoleIdentity == enum_profile_exe_pa_identity.BIT_MASK)
                                {
                                    _settings.GetSettingsValueToString((IdentityStruct)ctrl.Tag, out s);
                                    TextBox tb = (TextBox)ctrl;
                                    tb.Text = s;
                                    tb.BackColor = System.Drawing.Color.White;
                                }
                            }
                            else if (identity.PoleIdentity is Device_t.CommonPartSettingsEnum)
                            {
                                object setting_value;
                                if ((Device_t.CommonPartSettingsEnum)((IdentityStruct)ctrl.Tag).PoleIdentity == Device_t.CommonPartSettingsEnum.RESERVE)
                                {
                                    if (_settings.GetSettingsField(identity, out setting_value) && setting_value is byte)
                                    {
                                        TextBox tb = (TextBox)ctrl;
                                        tb.Text = ((byte)setting_value).ToString();
                                        tb.BackColor = System.Drawing.Color.White;
                                    }
                                }
                            }
                            else if (identity.PoleIdentity is Device_t.enum_rxtx_hf_settings_identity)
                            {
                                Device_t.enum_rxtx_hf_settings_identity idf;
                                idf = (Device_t.enum_rxtx_hf_settings_identity)((IdentityStruct)ctrl.Tag).PoleIdentity;
                                switch (idf)
                                {
                                    // Reapplies the +1 used when the viewer was built and takes
                                    // the parent's background, clearing any red left from before.
                                    case Device_t.enum_rxtx_hf_settings_identity.COMMAND_TX_PRIO:
                                        {
                                            object setting_value;
                                            if (_settings.GetSettingsField(identity, out setting_value) && setting_value is Array)
                                            {
                                                ArrayNudViewer v = (ArrayNudViewer)ctrl;
                                                decimal[] array_values = new decimal[((Array)setting_value).Length];
                                                for (int i = 0; i < ((Array)setting_value).Length; i++)
                                                {
                                                    array_values[i] = (byte)((Array)setting_value).GetValue(i) + 1;
                                                }
                                                v.Array_to_view = array_values;
                                                if (ctrl.Parent != null)
                                                    ctrl.BackColor = ctrl.Parent.BackColor;
                                            }
                                        }
                                        break;
                                    // The shift is chosen per direction and subtracted again, just
                                    // as when the box was first filled.
                                    case Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_RX:
                                    case Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_TX:
                                        {
                                            uint frequencyShift;
                                            if (idf == Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_RX)
                                                frequencyShift = GetRxFrequencyShift(_settings);
                                            else
                                                frequencyShift = GetTxFrequencyShift(_settings);

                                            object setting_value2;
                                            if (_settings.GetSettingsField(identity, out setting_value2) && (setting_value2 is uint))
                                            {
                                                TextBox v = (TextBox)ctrl;
                                                v.Text = ((uint)setting_value2 - frequencyShift).ToString();
                                                v.BackColor = System.Drawing.Color.White;
                                            }
                                            break;
                                        }
                                    // The pseudo identities are mapped back to TX_COM_FLAGS_DRTN
                                    // with the same Param1 and Param2, and the masks used at build
                                    // time are applied again: 0xF for the duration index, 0x20 for
                                    // long and 0x10 for type.
                                    case Device_t.enum_rxtx_hf_settings_identity.COMMAND_DURATION:
                                        {
                                            identity = new IdentityStruct(enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN, ((IdentityStruct)ctrl.Tag).Param1, ((IdentityStruct)ctrl.Tag).Param2);
                                            object setting_value;
                                            if (_settings.GetSettingsField(identity, out setting_value) && setting_value is Array)
                                            {
                                                byte[] array_values = new byte[((Array)setting_value).Length];
                                                for (int i = 0; i < ((Array)setting_value).Length; i++)
                                                {
                                                    array_values[i] = (byte)((byte)((Array)setting_value).GetValue(i) & 0xF);
                                                }
                                                ArrayCbViewer v = (ArrayCbViewer)ctrl;
                                                v.Array_to_view = array_values;
                                                if (ctrl.Parent != null)
                                                    ctrl.BackColor = ctrl.Parent.BackColor;
                                            }
                                        }
                                        break;
                                    case Device_t.enum_rxtx_hf_settings_identity.COMMAND_LONG:
                                        {
                                            identity = new IdentityStruct(enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN, ((IdentityStruct)ctrl.Tag).Param1, ((IdentityStruct)ctrl.Tag).Param2);
                                            object setting_value;

                                            if (_settings.GetSettingsField(identity, out setting_value) && setting_value is Array)
                                            {
                                                bool[] array_values = new bool[((Array)setting_value).Length];
                                                for (int i = 0; i < ((Array)setting_value).Length; i++)
                                                {
                                                    array_values[i] = (byte)((byte)((Array)setting_value).GetValue(i) & 0x20) > 0;
                                                }
                                                ArrayTwoPosViewer v = (ArrayTwoPosViewer)ctrl;
                                                v.Array_to_view = array_values;
                                                if (ctrl.Parent != null)
                                                    ctrl.BackColor = ctrl.Parent.BackColor;
                                            }
                                        }
                                        break;
                                    case Device_t.enum_rxtx_hf_settings_identity.COMMAND_TYPE:
                                        {
                                            identity = new IdentityStruct(enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN, ((IdentityStruct)ctrl.Tag).Param1, ((IdentityStruct)ctrl.Tag).Param2);
                                            object setting_value;

                                            if (_settings.GetSettingsField(identity, out setting_value) && setting_value is Array)
                                            {
                                                bool[] array_values = new bool[((Array)setting_value).Length];
                                                for (int i = 0; i < ((Array)setting_value).Length; i++)
                                                {
                                                    array_values[i] = (byte)((byte)((Array)setting_value).GetValue(i) & 0x10) > 0;
                                                }
                                                ArrayTwoPosViewer v = (ArrayTwoPosViewer)ctrl;
                                                v.Array_to_view = array_values;
                                                if (ctrl.Parent != null)
                                                    ctrl.BackColor = ctrl.Parent.BackColor;
                                            }
                                        }
                                        break;
                                    // The same percentage-of-47 conversion as at build time, so
                                    // raw 47 shows 100.
                                    case Device_t.enum_rxtx_hf_settings_identity.TRANSMISSION_LEVEL:
                                        {
                                            object setting_value;
                                            if (_settings.GetSettingsField(identity, out setting_value) && setting_value is byte)
                                            {
                                                byte val = (byte)Math.Round((float)((byte)setting_value * 100f / 47));
                                                ((TextBox)ctrl).Text = val.ToString();
                                                ctrl.BackColor = System.Drawing.Color.White;
                                            }
                                        }
                                        break;
                                    // Each combo is reselected by its display string. An unknown
                                    // string turns the combo red and leaves the previous selection
                                    // as it was.
                                    case Device_t.enum_rxtx_hf_settings_identity.CHANNEL_TYPE:
                                    case Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM_DISP:
                                    case Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_RX:
                                    case Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_TX:
                                        {
                                            string val = _settings.GetStringForEnum(identity);
                                            ComboBox cb = (ComboBox)ctrl;
                                            int idx = cb.Items.IndexOf(val);
                                            if (idx >= 0)
                                            {
                                                cb.SelectedIndex = idx;
                                                cb.BackColor = System.Drawing.Color.White;
                                            }
                                            else
                                            {
                                                cb.BackColor = System.Drawing.Color.Red;
                                            }
                                        }
                                        break;
                                    // Byte-valued settings shown as plain text. A value of another
                                    // type leaves the box unchanged.
                                    case Device_t.enum_rxtx_hf_settings_identity.GUARD_TRESHOLD:
                                    case Device_t.enum_rxtx_hf_settings_identity.PRG_ATT:
                                    case Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_WARN:
                                    case Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_FAULT:
                                    case Device_t.enum_rxtx_hf_settings_identity.RX_MARGIN_FAULT_RECOVER_TIMEOUT_MS:
                                    case Device_t.enum_rxtx_hf_settings_identity.RX_COMP_MAIN:
                                    case Device_t.enum_rxtx_hf_settings_identity.SNR_THRESHOLD:
                                        {
                                            object setting_value;
                                            if (_settings.GetSettingsField(identity, out setting_value) && setting_value is byte)
                                            {
                                                ((TextBox)ctrl).Text = ((byte)setting_value).ToString();
                                                ctrl.BackColor = System.Drawing.Color.White;
                                            }
                                        }
                                        break;
                                    // The same top-bit decoding as at build time, with the 5000
                                    // default. No range check is needed because the result is at
                                    // most 32767.
                                    case Device_t.enum_rxtx_hf_settings_identity.NO_RX_FAULT_SET_TIMEOUT_MS:
                                        {
                                            object nfControl;
                                            if (_settings.GetSettingsField(identity, out nfControl))
                                            {
                                                FirmwareVersion currentFirmwareVer;
                                                try
                                                {
                                                    currentFirmwareVer = Device_t.Instance.BlocksFirmwareDict[_settings.GetAddr()];
                                                }
                                                catch
                                                {
                                                    currentFirmwareVer = new FirmwareVersion();
                                                }
                                                bool isNew = currentFirmwareVer.CompareFirmwareVer("1.0.2-2.11.0.0/0") >= 0;
                                                ushort intValue = (ushort)nfControl;
                                                if ((intValue > 0x8000) && isNew) intValue -= 0x8000;
                                                else intValue = 5000;
                                                ((NumericUpDown)ctrl).Value = intValue;
                                            }
                                        }
                                        break;
                                    // The same decoding with the 30000 default.
                                    case Device_t.enum_rxtx_hf_settings_identity.NO_RX_RECOVER_TIMEOUT_MS:
                                        {
                                            object nfResume;
                                            if (_settings.GetSettingsField(identity, out nfResume))
                                            {
                                                FirmwareVersion currentFirmwareVer;
                                                try
                                                {
                                                    currentFirmwareVer = Device_t.Instance.BlocksFirmwareDict[_settings.GetAddr()];
                                                }
                                                catch
                                                {
                                                    currentFirmwareVer = new FirmwareVersion();
                                                }
                                                bool isNew = currentFirmwareVer.CompareFirmwareVer("1.0.2-2.11.0.0/0") >= 0;
                                                ushort intValue = (ushort)nfResume;
                                                if ((intValue > 0x8000) && isNew) intValue -= 0x8000;
                                                else intValue = 30000;
                                                ((NumericUpDown)ctrl).Value = intValue;
                                            }
                                        }
                                        break;
                                    case Device_t.enum_rxtx_hf_settings_identity.DURATION_DELAY:
                                        {
                                            object setting_value;
                                            if (_settings.GetSettingsField(identity, out setting_value) && setting_value is ushort)
                                            {
                                                ((TextBox)ctrl).Text = ((ushort)setting_value).ToString();
                                                ctrl.BackColor = System.Drawing.Color.White;
                                            }
                                        }
                                        break;
                                    // Copies the stored array into an int[], which requires
                                    // element types that Array.Copy can widen to int.
                                    case Device_t.enum_rxtx_hf_settings_identity.RX_COM_FLAG_SET:
                                        {
                                            object setting_value;
                                            if (_settings.GetSettingsField(identity, out setting_value) && setting_value is Array)
                                            {
                                                ArrayViewer arrayViewer = (ArrayViewer)ctrl;
                                                int[] val = new int[((Array)setting_value).Length];
                                                Array.Copy((Array)setting_value, val, ((Array)setting_value).Length);
                                                arrayViewer.Array_to_view = val;
                                                if (ctrl.Parent != null)
                                                    ctrl.BackColor = ctrl.Parent.BackColor;
                                            }
                                        }
                                        break;
                                    // Signed 16-bit corrections and shifts shown as text; the box
                                    // is updated only when the value is Int16.
                                    case Device_t.enum_rxtx_hf_settings_identity.RX_FREQ_SHIFT:
                                    case Device_t.enum_rxtx_hf_settings_identity.RX_DDS_PHASE_REG0CORR:
                                    case Device_t.enum_rxtx_hf_settings_identity.RX_DDS_PHASE_REG2CORR:
                                    case Device_t.enum_rxtx_hf_settings_identity.TX_FREQ_SHIFT:
                                    case Device_t.enum_rxtx_hf_settings_identity.TX_DDS_PHASE_REG0CORR:
                                    case Device_t.enum_rxtx_hf_settings_identity.TX_DDS_PHASE_REG2CORR:
                                        {
                                            object setting_value;
                                            if (_settings.GetSettingsField(identity, out setting_value) && setting_value is Int16)
                                            {
                                                ((TextBox)ctrl).Text = ((Int16)setting_value).ToString();
                                                ctrl.BackColor = System.Drawing.Color.White;
                                            }
                                        }
                                        break;
                                    case Device_t.enum_rxtx_hf_settings_identity.TX_SCALE_I:
                                    case Device_t.enum_rxtx_hf_settings_identity.TX_SCALE_Q:
                                        {
                                            object setting_value;
                                            if (_settings.GetSettingsField(identity, out setting_value) && setting_value is float)
                                            {
                                                ((TextBox)ctrl).Text = ((float)setting_value).ToString();
                                                ctrl.BackColor = System.Drawing.Color.White;
                                            }
                                        }
                                        break;
                                    // The whole byte is read regardless of Param1. An
                                    // ArrayTwoPosViewer gets eight flags, bit i to flag i. A combo
                                    // uses Param1 to choose its part: 0x7 for the mode value (1, 2
                                    // or 6), 0x8 for the single bit.
                                    case Device_t.enum_rxtx_hf_settings_identity.GNRL_PRPS_FLAGS:
                                        {
                                            object setting_value;
                                            if (_settings.GetSettingsField(new IdentityStruct(enum_rxtx_hf_settings_identity.GNRL_PRPS_FLAGS, -1, -1), out setting_value) && setting_value is byte)
                                            {
                                                if (ctrl is ArrayTwoPosViewer)
                                                {
                                                    ArrayTwoPosViewer v = (ArrayTwoPosViewer)ctrl;
                                                    bool[] array_values = new bool[8];
                                                    for (int i = 0; i < array_values.Length; i++)
                                                    {
                                                        array_values[i] = ((byte)setting_value & (1 << i)) > 0;
                                                    }
                                                    v.Array_to_view = array_values;
                                                    if (ctrl.Parent != null)
                                                        ctrl.BackColor = ctrl.Parent.BackColor;
                                                }
                                                else
                                                {
                                                    byte idxSwitch = (byte)identity.Param1;
                                                    if (idxSwitch == 0x7)
                                                    {
                                                        ComboBox cb = (ComboBox)ctrl;
                                                        cb.BackColor = System.Drawing.Color.White;
                                                        switch ((byte)((byte)setting_value & 0x7))
                                                        {
                                                            case 1:
                                                                cb.SelectedIndex = cb.Items.IndexOf("ТМ выключена");
                                                                break;
                                                            case 2:
                                                                cb.SelectedIndex = cb.Items.IndexOf("ТМ включена без инверсии входных данных");
                                                                break;
                                                            case 6:
                                                                cb.SelectedIndex = cb.Items.IndexOf("ТМ включена с инверсией входных данных");
                                                                break;
                                                            default:
                                                                cb.BackColor = System.Drawing.Color.Red;
                                                                break;
                                                        }
                                                    }
                                                    if (idxSwitch == 0x8)
                                                    {
                                                        ComboBox cb = (ComboBox)ctrl;
                                                        byte sel_value = (byte)(((byte)setting_value & 0x8) > 0 ? 1 : 0);
                                                        // sel_value is always 0 or 1, so it is valid
                                                        // whenever the combo has its two items.
                                                        if (sel_value >= 0 && sel_value < cb.Items.Count)
                                                        {
                                                            cb.SelectedIndex = sel_value;
                                                            cb.BackColor = System.Drawing.Color.White;
                                                        }
                                                        else
                                                        {
                                                            cb.SelectedIndex = -1;
                                                            cb.BackColor = System.Drawing.Color.Red;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                    // Only the checkbox is updated. The header Control carrying
                                    // the same tag is skipped by the type test.
                                    case Device_t.enum_rxtx_hf_settings_identity.LOOP_TEST_FLAGS:
                                        {
                                            object setting_value;
                                            if (ctrl is CheckBox && _settings.GetSettingsField(identity, out setting_value) && setting_value is uint)
                                            {
                                                ((CheckBox)ctrl).Checked = ((uint)setting_value & 0x1) != 0;
                                            }
                                            break;
                                        }
                                    // Out-of-range values show Minimum on red, as at build time.
                                    case Device_t.enum_rxtx_hf_settings_identity.LOOP_TEST_PERIOD_S:
                                        {
                                            object setting_value;
                                            if (_settings.GetSettingsField(identity, out setting_value) && setting_value is ushort)
                                            {
                                                NumericUpDown nud = (NumericUpDown)ctrl;
                                                if (((ushort)setting_value < nud.Minimum) || ((ushort)setting_value > nud.Maximum))
                                                {
                                                    nud.BackColor = System.Drawing.Color.Red;
                                                    nud.Value = nud.Minimum;
                                                }
                                                else
                                                {
                                                    nud.BackColor = System.Drawing.Color.White;
                                                    nud.Value = (ushort)setting_value;
                                                }
                                            }
                                            break;
                                        }
                                    default:
                                        break;
                                }
                            }
                            else if (identity.PoleIdentity is Device_t.enum_apk_intervals_identity)
                            {
                                Device_t.enum_apk_intervals_identity to_apk_int_identity = (Device_t.enum_apk_intervals_identity)identity.PoleIdentity;
                                switch (to_apk_int_identity)
                                {
                                    case enum_apk_intervals_identity.Normal:
                                    case enum_apk_intervals_identity.Fast:
                                    case enum_apk_intervals_identity.Debug:
                                    case enum_apk_intervals_identity.RetestingNormalFast:
                                    case enum_apk_intervals_identity.RetestingDebug:
                                        if (_settings.TryGetSettingsByte(identity, out b0))
                                        {
                                            TextBox tb = (TextBox)ctrl;
                                            tb.Text = b0.ToString();
                                            tb.BackColor = System.Drawing.Color.White;
                                        }
                                        break;
                                }
                            }
                            else if (identity.PoleIdentity is Device_t.enum_apk_settings_identity)
                            {
                                Device_t.enum_apk_settings_identity to_apk_identity = (Device_t.enum_apk_settings_identity)identity.PoleIdentity;
                                switch (to_apk_identity)
                                {
                                    case enum_apk_settings_identity.ProtocolType:
                                        {
                                            object setting_value;
                                            if (_settings.GetSettingsField(identity, out setting_value))
                                            {
                                                ComboBox v = (ComboBox)ctrl;
                                                v.SelectedIndex = v.Items.IndexOf(ApkProtocolTypeEx.ToString((ApkProtocolType)setting_value));
                                            }
                                        }
                                        break;
                                    case enum_apk_settings_identity.AutocontrolType:
                                        {
                                            object setting_value;
                                            if (_settings.GetSettingsField(identity, out setting_value))
                                            {
                                                ComboBox cb = (ComboBox)ctrl;
                                                cb.SelectedIndex = cb.Items.IndexOf(ApkAutocontrolTypeEx.ToString((ApkAutocontrolType)setting_value));
                                            }
                                        }
                                        break;
                                    case enum_apk_settings_identity.AutocontrolPeriod:
                                        {
                                            object setting_value;
                                            if (_settings.GetSettingsField(identity, out setting_value))
                                            {
                                                ComboBox cb = (ComboBox)ctrl;
                                                cb.SelectedIndex = cb.Items.IndexOf(ApkAutocontrolPeriodEx.ToString((ApkAutocontrolPeriod)setting_value));
                                            }
                                        }
                                        break;
                                    case enum_apk_settings_identity.PostsCount:
                                    case enum_apk_settings_identity.PostNumber:
                                    case enum_apk_settings_identity.CommissioningDuration:
                                        if (_settings.TryGetSettingsByte(identity, out b1))
                                        {
                                            TextBox tb = (TextBox)ctrl;
                                            tb.Text = b1.ToString();
                                            tb.BackColor = System.Drawing.Color.White;
                                        }
                                        break;
                                    // Param1 holds the bit this combo shows. The identity is
                                    // rebuilt with -1 parameters to read the whole Flags byte, and
                                    // a set bit selects the second item.
                                    case enum_apk_settings_identity.Flags:
                                        ComboBox cb0 = (ComboBox)ctrl;
                                        byte switchBit = (byte)identity.Param1;
                                        identity = new IdentityStruct(enum_apk_settings_identity.Flags, -1, -1);
                                        if (_settings.TryGetSettingsByte(identity, out b2))
                                        {
                                            cb0.SelectedIndex = ((b2 & switchBit) > 0) ? 1 : 0;
                                        }
                                        break;
                                }
                            }
                            else if (identity.PoleIdentity is Device_t.enum_apk_params_identity)
                            {
                                // Apk parameter boxes follow the same byte-to-text reload.
                                Device_t.enum_apk_params_identity to_apk_identity = (Device_t.enum_apk_params_identity)identity.PoleIdentity;
                                switch (to_apk_identity)
                                {
                                    case enum_apk_params_identity.TimeWithoutManipulationHours:
                                    case enum_apk_params_identity.InterferenceIntervalTesting:
                                    case enum_apk_params_identity.ThresholdDFZ:
                                    case enum_apk_params_identity.TimeWithoutManipulationMinutes:
                                    case enum_apk_params_identity.DelayAPC:
                                        if (_settings.TryGetSettingsByte(identity, out b3))
                                        {
                                            TextBox tb = (TextBox)ctrl;
                                            tb.Text = b3.ToString();
                                            tb.BackColor = System.Drawing.Color.White;
                                        }
                                        break;
                                }
                            }
                            else if (identity.PoleIdentity is Device_t.enum_apk_standard_proto_identity)
                            {
                                // Standard-protocol pulse boxes follow the same byte-to-text
                                // reload.
                                Device_t.enum_apk_standard_proto_identity to_apk_identity = (Device_t.enum_apk_standard_proto_identity)identity.PoleIdentity;
                                switch (to_apk_identity)
                                {
                                    case enum_apk_standard_proto_identity.CallPulseDuration:
                                    case enum_apk_standard_proto_identity.PausePulseDuration:
                                    case enum_apk_standard_proto_identity.LogPulseDuration0:
                                    case enum_apk_standard_proto_identity.LogPulseDuration1:
                                    case enum_apk_standard_proto_identity.ReceiptPulseDuration:
                                    case enum_apk_standard_proto_identity.ResponsePulseDuration:
                                        if (_settings.TryGetSettingsByte(identity, out b4))
                                        {
                                            TextBox tb = (TextBox)ctrl;
                                            tb.Text = b4.ToString();
                                            tb.BackColor = System.Drawing.Color.White;
                                        }
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // The digital branch handles profile BIT_MASK boxes, digital-channel identities
                // and loop-test identities. Digital identities get their channel from Param1 of
                // the tag.
                if (_settingsHolder != null)
                {
                    string s = null;

                    int idfCount = _settingsHolder.GetCntrlsNum();
                    for (int j = 0; j < idfCount; j++)
                    {
                        Control ctrl = _settingsHolder.GetCntrl(j);
                        if (ctrl.Tag is IdentityStruct && ((IdentityStruct)ctrl.Tag).PoleIdentity is enum_profile_exe_pa_identity)
                        {
                            if ((enum_profile_exe_pa_identity)((IdentityStruct)ctrl.Tag).PoleIdentity == enum_profile_exe_pa_identity.BIT_MASK)
                            {
                                _settings.GetSettingsValueToString((IdentityStruct)ctrl.Tag, out s);
                                TextBox tb = (TextBox)ctrl;
                                tb.Text = s;
                                tb.BackColor = System.Drawing.Color.White;
                            }
                        }
                        else if (ctrl.Tag is IdentityStruct && ((IdentityStruct)ctrl.Tag).PoleIdentity is enum_rxtx_dgtl_settings_identity)
                        {
                            Device_t.enum_rxtx_dgtl_settings_identity idf;
                            idf = (Device_t.enum_rxtx_dgtl_settings_identity)((IdentityStruct)ctrl.Tag).PoleIdentity;
                            switch (idf)
                            {
                                // Visibility is set on the combo itself, based on the channel's
                                // stored protocol: it is hidden for the first two protocols.
                                case enum_rxtx_dgtl_settings_identity.CHN_CODING_TYPE:
                                    {
                                        IdentityStruct chn_idf = (IdentityStruct)ctrl.Tag;
                                        int chn_index = (int)chn_idf.Param1;
                                        string de_value = _settings.GetStringForEnum(enum_rxtx_dgtl_settings_identity.CHN_PROTO, chn_index, 0);
                                        ctrl.Visible = de_value != "КЕДР1ВОЛС" && de_value != "КЕДР2ВОЛС";
                                        string de_type = _settings.GetStringForEnum(chn_idf);
                                        ComboBox cb = (ComboBox)ctrl;
                                        if (!string.IsNullOrEmpty(de_type))
                                        {
                                            int idx = cb.Items.IndexOf(de_type);
                                            if (idx >= 0)
                                            {
                                                cb.SelectedIndex = idx;
                                                cb.BackColor = System.Drawing.Color.White;
                                            }
                                            else
                                            {
                                                cb.BackColor = System.Drawing.Color.Red;
                                            }
                                        }
                                    }
                                    break;
                                // Both address boxes are hidden for the first two protocols.
                                // GetSettingsField's result is not checked, and the value is
                                // unboxed as byte. Values outside the current limits turn the box
                                // red and leave its value unchanged.
                                case enum_rxtx_dgtl_settings_identity.TX_ADD_OPPOSITE:
                                case enum_rxtx_dgtl_settings_identity.TX_ADD:
                                    {
                                        IdentityStruct chn_idf = (IdentityStruct)ctrl.Tag;
                                        int chn_index = (int)chn_idf.Param1;
                                        string de_value = _settings.GetStringForEnum(enum_rxtx_dgtl_settings_identity.CHN_PROTO, chn_index, 0);
                                        ctrl.Visible = de_value != "КЕДР1ВОЛС" && de_value != "КЕДР2ВОЛС";
                                        object setting_value;
                                        _settings.GetSettingsField(chn_idf, out setting_value);
                                        NumericUpDown nud = (NumericUpDown)ctrl;
                                        byte tmp = (byte)setting_value;
                                        {
                                            if (tmp >= nud.Minimum && tmp <= nud.Maximum)
                                            {
                                                nud.Value = tmp;
                                                nud.BackColor = System.Drawing.Color.White;
                                            }
                                            else
                                            {
                                                nud.BackColor = System.Drawing.Color.Red;
                                            }
                                        }

                                    }
                                    break;
                                // A null or empty stored string leaves the combo untouched;
                                // otherwise it is matched by text, with red for an unknown value.
                                case enum_rxtx_dgtl_settings_identity.TRANSL_DIR:
                                case enum_rxtx_dgtl_settings_identity.MSTR_SLV_CONFC:
                                case enum_rxtx_dgtl_settings_identity.CHN_PROTO:
                                case enum_rxtx_dgtl_settings_identity.CHN_TYPE:
                                    {
                                        string de_value = _settings.GetStringForEnum((IdentityStruct)ctrl.Tag);
                                        ComboBox cb = (ComboBox)ctrl;
                                        if (!string.IsNullOrEmpty(de_value))
                                        {
                                            int idx = cb.Items.IndexOf(de_value);
                                            if (idx >= 0)
                                            {
                                                cb.SelectedIndex = idx;
                                                cb.BackColor = System.Drawing.Color.White;
                                            }
                                            else
                                            {
                                                cb.BackColor = System.Drawing.Color.Red;
                                            }
                                        }
                                    }
                                    break;
                                // continue moves on to the next control when the field is missing
                                // or is not a uint[]. The decoding matches the build step: words 0
                                // and 1 for commands 0..31, words 2 and 3 above.
                                case enum_rxtx_dgtl_settings_identity.COM_DRTN:
                                    {
                                        IdentityStruct chn_idf = (IdentityStruct)ctrl.Tag;
                                        object setting_value;
                                        if (!_settings.GetSettingsField(chn_idf, out setting_value) || !(setting_value is uint[])) continue;
                                        uint[] array = (uint[])setting_value;
                                        byte count;
                                        if (dev.GetFirmwareVerString(_settings.GetAddr()).Contains("2.9.17")) count = 32;
                                        else count = 64;

                                        byte[] array_values = new byte[count];
                                        for (int i = 0; i < count; i++)
                                        {
                                            byte com = (byte)i;
                                            int idx0 = 0,
                                                idx1 = 1;
                                            if (com >= 32)
                                            {
                                                idx0 += 2;
                                                idx1 += 2;
                                                com -= 32;
                                            }
                                            byte b0 = (byte)((array[idx0] & (1 << com)) > 0 ? 1 : 0);
                                            byte b1 = (byte)((array[idx1] & (1 << com)) > 0 ? 1 : 0);
                                            array_values[i] = (byte)((1 & b1) << 1 | b0);
                                        }
                                        ArrayCbViewer v = (ArrayCbViewer)ctrl;
                                        v.Array_to_view = array_values;
                                    }
                                    break;
                                // Defaults differ by identity, 5000 for SET_TIMEOUT and 10000 for
                                // RESET_TIMEOUT. They apply when the 0x8000 bit is not above the
                                // threshold or the firmware is older.
                                case enum_rxtx_dgtl_settings_identity.SET_TIMEOUT:
                                case enum_rxtx_dgtl_settings_identity.RESET_TIMEOUT:
                                    {
                                        IdentityStruct identity = (IdentityStruct)ctrl.Tag;
                                        object nfControl;
                                        if (_settings.GetSettingsField(identity, out nfControl))
                                        {
                                            FirmwareVersion currentFirmwareVer;
                                            try
                                            {
                                                currentFirmwareVer = Device_t.Instance.BlocksFirmwareDict[_settings.GetAddr()];
                                            }
                                            catch
                                            {
                                                currentFirmwareVer = new FirmwareVersion();
                                            }
                                            bool isNew = currentFirmwareVer.CompareFirmwareVer("1.0.2-2.11.0.0/0") >= 0;
                                            ushort intValue = (ushort)nfControl;
                                            if ((intValue > 0x8000) && isNew) intValue -= 0x8000;
                                            else if (idf == enum_rxtx_dgtl_settings_identity.SET_TIMEOUT) intValue = 5000;
                                            else intValue = 10000;
                                            ((NumericUpDown)ctrl).Value = intValue;
                                        }
                                    }
                                    break;
                                // Param2 selects one uint of the stored array, and each of its 32
                                // bits becomes a flag. A mask 0x80000001 turns on flags 0 and 31.
                                case enum_rxtx_dgtl_settings_identity.RX_OWN_USE:
                                    {
                                        IdentityStruct idf_redirect = new IdentityStruct(((IdentityStruct)ctrl.Tag).PoleIdentity, ((IdentityStruct)ctrl.Tag).Param1, -1);
                                        object setting_value;
                                        if (_settings.GetSettingsField(idf_redirect, out setting_value) && setting_value is Array)
                                        {
                                            uint mask = (uint)((Array)setting_value).GetValue((int)((IdentityStruct)ctrl.Tag).Param2);
                                            bool[] array_values = new bool[32];
                                            for (int i = 0; i < array_values.Length; i++)
                                            {
                                                array_values[i] = (mask & (1 << i)) > 0;
                                            }
                                            ArrayTwoPosViewer v = (ArrayTwoPosViewer)ctrl;
                                            v.Array_to_view = array_values;
                                            if (ctrl.Parent != null)
                                                ctrl.BackColor = ctrl.Parent.BackColor;
                                        }
                                    }
                                    break;
                                // The 64-bit masks are expanded bit i to flag i, as at build time.
                                case enum_rxtx_dgtl_settings_identity.ALLWD2EXE_COM:
                                case enum_rxtx_dgtl_settings_identity.TX_OWN_USE:
                                case enum_rxtx_dgtl_settings_identity.RELAYING_MASK:
                                    {
                                        IdentityStruct idf_retranslate = (IdentityStruct)ctrl.Tag;
                                        object setting_value1;
                                        if (_settings.GetSettingsField(idf_retranslate, out setting_value1) && setting_value1 is UInt64)
                                        {
                                            bool[] array_values = new bool[64];
                                            for (int i = 0; i < array_values.Length; i++)
                                            {
                                                if (((UInt64)setting_value1 & ((UInt64)0x1 << i)) > 0)
                                                {
                                                    array_values[i] = true;
                                                }
                                            }
                                            ArrayTwoPosViewer v = (ArrayTwoPosViewer)ctrl;
                                            v.Array_to_view = array_values;
                                            if (ctrl.Parent != null)
                                                ctrl.BackColor = ctrl.Parent.BackColor;
                                        }
                                    }
                                    break;
                                // Reads bit 0x80 of the channel's RELAYING_DIR, the same bit that
                                // builds this checkbox.
                                case enum_rxtx_dgtl_settings_identity.SHOW_RETRANSL_CMD:
                                    {
                                        object setting_value2;
                                        IdentityStruct idf_relayState = new IdentityStruct(enum_rxtx_dgtl_settings_identity.RELAYING_DIR, ((IdentityStruct)ctrl.Tag).Param1, -1);
                                        if (_settings.GetSettingsField(idf_relayState, out setting_value2) && setting_value2 is byte)
                                        {
                                            ((CheckBox)ctrl).Checked = ((byte)setting_value2 & 0x80) > 0;
                                            if (ctrl.Parent != null)
                                                ctrl.BackColor = ctrl.Parent.BackColor;
                                        }
                                    }
                                    break;
                                // Reads bit 0x40 of the same RELAYING_DIR byte.
                                case enum_rxtx_dgtl_settings_identity.DISP_RETRANSL_CMD:
                                    {
                                        object setting_value2;
                                        IdentityStruct idf_relayState = new IdentityStruct(enum_rxtx_dgtl_settings_identity.RELAYING_DIR, ((IdentityStruct)ctrl.Tag).Param1, -1);
                                        if (_settings.GetSettingsField(idf_relayState, out setting_value2) && setting_value2 is byte)
                                        {
                                            ((CheckBox)ctrl).Checked = ((byte)setting_value2 & 0x40) > 0;
                                            if (ctrl.Parent != null)
                                                ctrl.BackColor = ctrl.Parent.BackColor;
                                        }
                                    }
                                    break;
                                // The signed shift is shown as text; a non-sbyte value leaves the
                                // box unchanged.
                                case Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT:
                                    {
                                        object setting_value;
                                        IdentityStruct identity = (IdentityStruct)ctrl.Tag;
                                        if (_settings.GetSettingsField(identity, out setting_value) && setting_value is sbyte)
                                        {
                                            sbyte de_val = (sbyte)setting_value;
                                            ((TextBox)ctrl).Text = de_val.ToString();
                                            ctrl.BackColor = System.Drawing.Color.White;
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }

                        else if (ctrl.Tag is IdentityStruct && ((IdentityStruct)ctrl.Tag).PoleIdentity is Device_t.t_loop_test_enum)
                        {
                            IdentityStruct identity = (IdentityStruct)ctrl.Tag;
                            object idf = identity.PoleIdentity;
                            if (idf is t_loop_test_enum)
                            {
                                switch ((Device_t.t_loop_test_enum)idf)
                                {
                                    // Param1 holds the channel bit, 1 or 2, that is masked out of
                                    // the Params byte.
                                    case t_loop_test_enum.Params:
                                        {
                                            byte byteValue;
                                            if (_settings.TryGetSettingsByte(out byteValue, t_loop_test_enum.Params, -1, -1))
                                            {
                                                ((CheckBox)ctrl).Checked = (byteValue & (byte)identity.Param1) > 0;
                                                if (ctrl.Parent != null)
                                                    ctrl.BackColor = ctrl.Parent.BackColor;
                                            }
                                        }
                                        break;
                                    // The range is set again on each reload from the firmware
                                    // string (32 or 64 commands). An out-of-range value shows
                                    // Minimum on red.
                                    case t_loop_test_enum.TestCmd:
                                        {
                                            byte byteValue = 0;
                                            if (_settings.TryGetSettingsByte(identity, out byteValue))
                                            {
                                                int count;
                                                if (dev.GetFirmwareVerString(_settings.GetAddr()).Contains("2.9.17"))
                                                    count = 32;
                                                else count = 64;
                                                NumericUpDown nud = (NumericUpDown)ctrl;
                                                nud.Minimum = 1;
                                                nud.Maximum = count;
                                                if (byteValue < nud.Minimum || byteValue > nud.Maximum)
                                                {
                                                    nud.BackColor = System.Drawing.Color.Red;
                                                    nud.Value = nud.Minimum;
                                                }
                                                else
                                                {
                                                    nud.BackColor = System.Drawing.Color.White;
                                                    nud.Value = byteValue;
                                                }
                                            }
                                        }
                                        break;
                                    // The ushort period is checked against the limits the box
                                    // already has.
                                    case t_loop_test_enum.PeriodM:
                                        {
                                            ushort ushortValue = 0;
                                            if (_settings.TryGetSettingsUInt16(identity, out ushortValue))
                                            {
                                                NumericUpDown nud = (NumericUpDown)ctrl;
                                                if (ushortValue < nud.Minimum || ushortValue > nud.Maximum)
                                                {
                                                    nud.BackColor = System.Drawing.Color.Red;
                                                    nud.Value = nud.Minimum;
                                                }
                                                else
                                                {
                                                    nud.BackColor = System.Drawing.Color.White;
                                                    nud.Value = ushortValue;
                                                }
                                            }
                                        }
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

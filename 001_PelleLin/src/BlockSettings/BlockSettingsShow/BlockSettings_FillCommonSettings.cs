/*
 * Builds and refreshes the WinForms rows that show a network block's common settings inside a
 * SettingsHolder. The Fill methods read each field from a BlockSettingsAbstract through
 * GetSettingsField. They create a label and an input control for each field, store the field's
 * IdentityStruct in the control's Tag and add the pair with LineAdd. The Update methods later walk
 * the holder's controls by index, recognise each control by the enum type inside its Tag, re-read
 * the field and rewrite the control. Because of this, an Update pass only has effect on controls
 * that a Fill method added earlier. FillCommonDevSettings and UpdateCommonDevSettings choose which
 * helpers run from the block's type and subtype.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Net;


using CommClassLib.Device;
using CommClassLib.Utils;

using PelleLin.Controls;

namespace PelleLin.BlockSettings.BlockSettingsShow
{
    /// <summary>
    /// A static class with no fields. Data comes in through the parameters or through the static
    /// Device_t.Instance.
    /// </summary>
    public static class BlockSettings_FillCommonSettings
    {
        /// <summary>
        /// Looks up the settings received from the block at dev_addr in device.GetActualSettings()
        /// and adds the rows that fit that block. Blocks of type NO_TYPE or DEV_BSBGE are
        /// dispatched on the subtype. IntgPPS blocks get relay and input rows only for one hardware
        /// revision. Other types add nothing.
        /// </summary>
        public static void FillCommonDevSettings(SettingsHolder _settingsHolder, byte dev_addr, Device_t device, EventHandler ResetSettingsButton_Click, EventHandler ButtonCalibLPA_Click)
        {
            string[] error_message = new string[2];
            BlockSettingsAbstract settings;
            // The dictionary is keyed by block address. A missing key goes to the else branch,
            // while a key that maps to null adds nothing at all.
            Dictionary<byte, BlockSettingsAbstract> Settings = device.GetActualSettings();
            if (Settings.ContainsKey(dev_addr))
            {
                settings = Settings[dev_addr];
                if (settings != null)
                {
                    // Both type and subtype are decoded from the address byte itself, not from the
                    // stored settings object, so the rows chosen here depend only on dev_addr.
                    t_cbnt_ntwrk_dev_type dev_type = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(dev_addr);
                    t_cbnt_ntwrk_dev_subtype dev_subtype = Device_t.GetDeviceSubTypeFromDevAdd(dev_addr);
                    if (dev_type == t_cbnt_ntwrk_dev_type.NO_TYPE || dev_type == t_cbnt_ntwrk_dev_type.DEV_BSBGE)
                    {
                        switch (dev_subtype)
                        {
                            // These three subtypes get no common rows from this method.
                            case t_cbnt_ntwrk_dev_subtype.BLOCK_M5V6:
                            case t_cbnt_ntwrk_dev_subtype.BLOCK_RELE_KU:
                            case t_cbnt_ntwrk_dev_subtype.BLOCK_GIVLKU20DO:
                                break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
                                // Input blocks get the antibounce and disable-period rows, and
                                // then the self-test helper is called.
                                Fill_Util_InputStateScan_Settings_nt(_settingsHolder, settings);
                                Fill_Util_InputForSelftest_Settings_nt(_settingsHolder, settings);
                                break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
                                // Output blocks get the relay on-delay and off-delay rows.
                                Fill_Util_EnumRelaySpiDriver_Settings_nt(_settingsHolder, settings);
                                break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
                                // LPA rows are skipped while a connection is open and the session
                                // state, compared as an int, is below 4. With no connection the
                                // rows are built whatever the state is, so the numeric order of
                                // the State values matters here.
                                if (CommClassLib.RequestManager.RequestManager_t.Instance.Connection != t_ConnectionStat.No && (int)device.session_info.State < 4)
                                {
                                    break;
                                }
                                else
                                {
                                    Fill_Util_EnumLpaWorkManager_Settings_nt(_settingsHolder, settings, ButtonCalibLPA_Click);
                                }
                                break;
                            case t_cbnt_ntwrk_dev_subtype.ETH_COMMUNICATION:
                                {
                                    // Ethernet blocks get the Ethernet heading and address rows
                                    // first, and then the FPA helper.
                                    Fill_Util_Enum_Eth_Comm_Settings_nt(_settingsHolder, settings);
                                }
                                Fill_Util_FpaIndiSettings_nt(_settingsHolder, settings);
                                break;
                        }
                    }
                    else if (dev_type == t_cbnt_ntwrk_dev_type.IntgPPS)
                    {
                        // Any exception from the hardware-version lookup, such as a missing
                        // address key, is swallowed. Version then stays null, flag stays false and
                        // no rows are added.
                        Device_t.HardwareVersion version = null;
                        try
                        {
                            version = device.BlocksHardwareDict[dev_addr];
                        }
                        catch
                        {

                        }
                        bool flag = false;
                        if (version != null)
                        {
                            // Only the exact pair HWVersion 3 and HWRendition 2 turns the rows on.
                            // For example, 3/1 or 4/2 leaves the IntgPPS block with no common
                            // rows.
                            if (version.HWVersion == 3 && version.HWRendition == 2)
                            {
                                flag = true;
                            }
                        }
                        if (flag == true)
                        {
                            // On this hardware the relay delay rows are placed in the holder
                            // before the input rows.
                            Fill_Util_EnumRelaySpiDriver_Settings_nt(_settingsHolder, settings);
                            Fill_Util_InputStateScan_Settings_nt(_settingsHolder, settings);
                        }
                    }
                }
            }
            else
            {
                Label Err_label = new Label();
                Err_label.Text = "От блока не было принято никаких настроек.";
                Err_label.BackColor = Color.Red;
                Err_label.ForeColor = Color.White;
            }
        }
        /// <summary>
        /// Adds a bold heading and one editable text row for the block's cabinet position. This
        /// happens only when LOCATION comes back as a boxed byte. A failed read or any other type
        /// adds nothing, not even the heading.
        /// </summary>
        public static void FillCommonPartDevSettings(SettingsHolder _settingsHolder, BlockSettingsAbstract _settings)
        {
            object pole_val;
            IdentityStruct iden_struct = new IdentityStruct(Device_t.CommonPartSettingsEnum.LOCATION, -1, -1);
            if (_settings.GetSettingsField(iden_struct, out pole_val) && pole_val is byte)
            {
                Label label = new Label();
                label.Text = "Прочие настройки";
                // The heading font keeps the label's default family, one point larger and bold.
                // Every heading in this class uses the same recipe.
                Font dstFont = new Font(label.Font.FontFamily, label.Font.Size + 1, FontStyle.Bold);
                label.Font = dstFont;
                // A bare Control is passed as the second LineAdd argument, so the heading row has
                // no input beside it.
                Control control_pseudo = new Control();
                _settingsHolder.LineAdd(label, control_pseudo);

                Label label_2 = new Label();
                label_2.Text = "  " + "Положение в шкафу";
                TextBox combobox_temp = new TextBox();
                combobox_temp.Text = ((byte)pole_val).ToString();
                combobox_temp.TextAlign = HorizontalAlignment.Right;
                // The IdentityStruct in Tag is how Update_Util_CommonPartSettings_nt finds this
                // TextBox again and writes a fresh value into it.
                combobox_temp.Tag = iden_struct;
                // Keystrokes go through this TextUtils KeyPress handler. The Ethernet rows attach
                // a different handler from the same class.
                combobox_temp.KeyPress += new KeyPressEventHandler(CommClassLib.Utils.TextUtils.textBoxUNumericFormat_TextChanged);
                _settingsHolder.LineAdd(label_2, combobox_temp);
            }
        }
        #region [Change Pole]
        /// <summary>
        /// Sets the text of every direct child in _settingsHolder.Controls whose Tag is a plain
        /// enum_common_settings_identity equal to tag. The match is on a bare enum in Tag, not on
        /// an IdentityStruct. A null holder or a null val does nothing.
        /// </summary>
        public static void ChangePole(SettingsHolder _settingsHolder, Device_t.enum_common_settings_identity tag, object val)
        {
            if (_settingsHolder != null && val != null)
            {
                foreach (Control control in _settingsHolder.Controls)
                {
                    if (control.Tag is Device_t.enum_common_settings_identity &&
                        (Device_t.enum_common_settings_identity)control.Tag == tag)
                    {
                        // val must be boxed as exactly byte for LOCATION_DESC and as uint for
                        // FAULT_SCENARIO, because unboxing to any other type throws
                        // InvalidCastException. The control must be a TextBox. Any other tag value
                        // falls through unchanged.
                        switch ((Device_t.enum_common_settings_identity)control.Tag)
                        {
                            case Device_t.enum_common_settings_identity.LOCATION_DESC:
                                {
                                    ((TextBox)control).Text = ((byte)val).ToString();
                                }
                                break;
                            case Device_t.enum_common_settings_identity.FAULT_SCENARIO:
                                {
                                    ((TextBox)control).Text = ((uint)val).ToString();
                                }
                                break;
                        }
                    }
                }
            }
        }
        #endregion [Change Pole]

        #region [Fill_Util_InputStateScan_Settings_nt]
        /// <summary>
        /// Adds the input heading plus up to two array rows, antibounce period and disable period.
        /// Each row shows an ArrayViewer built with a prefix string. The heading is added only when
        /// ANTIBOUNCE_PERIOD reads as an array, so a block with only DISA_PERIOD gets that row with
        /// no heading above it.
        /// </summary>
        public static void Fill_Util_InputStateScan_Settings_nt(SettingsHolder _settingsHolder, BlockSettingsAbstract _settings)
        {
            Label label = new Label();
            label.Text = "Настройки входов";
            Font dstFont = new Font(label.Font.FontFamily, label.Font.Size + 1, FontStyle.Bold);
            label.Font = dstFont;
            Control control_pseudo = new Control();

            IdentityStruct iden_struct;
            object pole_val;
            Label label_2;

            ////////////////////////////////////////////
            iden_struct = new IdentityStruct(Device_t.t_input_state_scan_settings_nt_enum.ANTIBOUNCE_PERIOD, -1, -1);
            // GetSettingsField reports success through its return value and hands the value back
            // through pole_val. The row is built only when the read succeeds and the value is an
            // array.
            if (_settings.GetSettingsField(iden_struct, out pole_val)&& pole_val is System.Array)
            {
                _settingsHolder.LineAdd(label, control_pseudo);

                label_2 = new Label();
                // The label text holds a newline, so the label spans two lines.
                label_2.Text = "Задержка срабатывания дискретного входа, мс" + "\n" + "(защита от дребезга контактов)";
                CommClassLib.UserControls.ArrayViewer combobox_temp = new CommClassLib.UserControls.ArrayViewer("Вход ");
                // A new int[] of the same length is filled by Array.Copy, which widens each
                // element to int. For example, ushort {10, 20} becomes int {10, 20}. The source
                // element type must be one that widens to int, such as byte or ushort.
                int[] arr = new int[((System.Array)pole_val).Length];
                System.Array.Copy(((System.Array)pole_val), arr, ((System.Array)pole_val).Length);
                combobox_temp.Array_to_view = arr;
                combobox_temp.Tag = iden_struct;
                _settingsHolder.LineAdd(label_2, combobox_temp);
            }

            ////////////////////////////////////////////
            iden_struct = new IdentityStruct(Device_t.t_input_state_scan_settings_nt_enum.DISA_PERIOD, -1, -1);
            // The disable-period row reuses the same locals and is added whether or not the
            // antibounce read succeeded.
            if (_settings.GetSettingsField(iden_struct, out pole_val) && pole_val is System.Array)
            {
                label_2 = new Label();
                label_2.Text = "Период блокировки, мс";
                CommClassLib.UserControls.ArrayViewer combobox_temp = new CommClassLib.UserControls.ArrayViewer("Вход ");
                int[] arr = new int[((System.Array)pole_val).Length];
                System.Array.Copy(((System.Array)pole_val), arr, ((System.Array)pole_val).Length);
                combobox_temp.Array_to_view = arr;
                combobox_temp.Tag = iden_struct;
                _settingsHolder.LineAdd(label_2, combobox_temp);
            }
        }
        #endregion [Fill_Util_InputStateScan_Settings_nt]

        #region [Fill_Util_InputForSelftest_Settings_nt]
        public static void Fill_Util_InputForSelftest_Settings_nt(SettingsHolder _settingsHolder, BlockSettingsAbstract _settings)
        {
        }

        /// <summary>
        /// Rounds a NumericUpDown value down to a multiple of 100 by subtracting the remainder, so
        /// 1250 becomes 1200. Decimal % keeps the sign of the dividend, so -150 gives a remainder
        /// of -50 and becomes -100. A value that is already a multiple of 100 is left alone.
        /// </summary>
        private static void Selftest_period_Changed(object sender, EventArgs e)
        {
            NumericUpDown nup = (NumericUpDown)sender;
            decimal mod = nup.Value % 100;
            if (mod != 0)
            {
                nup.Value -= mod;
            }
        }
        /// <summary>
        /// Returns true only when Device_t.Instance has a firmware entry for addrs and that entry's
        /// FwVer is at least version. A missing entry leaves fw_ver null, and the method returns
        /// false.
        /// </summary>
        private static bool CheckVer(byte addrs, ulong version)
        {
            Device_t device = Device_t.Instance;
            bool ver = false;

            Device_t.FirmwareVersion fw_ver = null;

            device.BlocksFirmwareDict.TryGetValue(addrs, out fw_ver);

            if (fw_ver != null)
            {
                if (fw_ver.FwVer >= version)
                {
                    ver = true;
                }
            }
            return ver;
        }
        #endregion [Fill_Util_InputForSelftest_Settings_nt]
        #region [Fill_Util_EnumRelaySpiDriver_Settings_nt]
        /// <summary>
        /// Adds a heading and rows for the relay on-delay and off-delay arrays. Either field may be
        /// stored as an array of arrays, which is flattened row by row into one int[], or as a flat
        /// ushort[]. The first element decides which form is used.
        /// </summary>
        public static void Fill_Util_EnumRelaySpiDriver_Settings_nt(SettingsHolder _settingsHolder, BlockSettingsAbstract _settings)
        {
            Label label_1 = new Label();
            label_1.Text = "Задержки";
            Font dstFont = new Font(label_1.Font.FontFamily, label_1.Font.Size + 1, FontStyle.Bold);
            label_1.Font = dstFont;
            Control control_pseudo = new Control();
            IdentityStruct iden_struct;
            object pole_val;
            Label label;

            iden_struct = new IdentityStruct(Device_t.t_relay_driver_settings_nt_enum.triger_type_time, -1, -1);
            if (_settings.GetSettingsField(iden_struct, out pole_val) && pole_val is System.Array)
            {
                // The heading is added only when triger_type_time is present. If only
                // triger_type_time2 is present, its row is added with no heading.
                _settingsHolder.LineAdd(label_1, control_pseudo);
                int length = ((System.Array)pole_val).Length;
                label = new Label();
                label.Text = "Задержка на включение реле, мс";

                // The nested form is chosen only when three conditions hold: the outer array is
                // non-empty, its first element is itself an array, and that inner array is
                // non-empty. Every other shape goes to the flat branch.
                if (length > 0 && ((System.Array)pole_val).GetValue(0) is System.Array && ((System.Array)((System.Array)pole_val).GetValue(0)).Length > 0)
                {
                    // Every inner array is read up to the length of the first inner array. With
                    // two inner arrays of three values each, int_array gets 6 slots, and element
                    // [1][2] lands at index 1*3+2 = 5.
                    int local_len = ((System.Array)((System.Array)pole_val).GetValue(0)).Length;
                    int[] int_array = new int[length * local_len];
                    for (int i = 0; i < length; i++)
                    {
                        for (int j = 0; j < local_len; j++)
                        {
                            int index = i * local_len + j;
                            // Each element is unboxed as ushort and then widened to int, so the
                            // inner arrays must hold ushort values.
                            int_array[index] = (ushort)((System.Array)((System.Array)pole_val).GetValue(i)).GetValue(j);
                        }
                    }
                    var internal_uctrl = new CommClassLib.UserControls.ArrayViewer("Реле ");
                    internal_uctrl.Array_to_view = int_array;
                    internal_uctrl.Tag = iden_struct;
                    _settingsHolder.LineAdd(label, internal_uctrl);
                }
                else
                {
                    CommClassLib.UserControls.ArrayViewer combobox_temp = new CommClassLib.UserControls.ArrayViewer("Реле ");
                    int[] arr = new int[((System.Array)pole_val).Length];
                    // The flat branch casts the whole value to ushort[] before copying, so it
                    // expects exactly that array type. A length-0 array gives a viewer with no
                    // items.
                    System.Array.Copy((ushort[])pole_val, arr, arr.Length);
                    combobox_temp.Array_to_view = arr;
                    combobox_temp.Tag = iden_struct;
                    _settingsHolder.LineAdd(label, combobox_temp);
                }
            }
            // The off-delay row repeats the same two-form handling for triger_type_time2. It does
            // not depend on whether the on-delay row was built.
            iden_struct = new IdentityStruct(Device_t.t_relay_driver_settings_nt_enum.triger_type_time2, -1, -1);
            if (_settings.GetSettingsField(iden_struct, out pole_val) && pole_val is System.Array)
            {
                int length = ((System.Array)pole_val).Length;
                label = new Label();
                label.Text = "Задержка на выключение реле, мс";

                // This shape test runs separately from the on-delay one, so the two delay fields
                // may arrive in different forms.
                if (length > 0 && ((System.Array)pole_val).GetValue(0) is System.Array && ((System.Array)((System.Array)pole_val).GetValue(0)).Length > 0)
                {
                    int local_len = ((System.Array)((System.Array)pole_val).GetValue(0)).Length;
                    int[] int_array = new int[length * local_len];
                    for (int i = 0; i < length; i++)
                    {
                        for (int j = 0; j < local_len; j++)
                        {
                            int index = i * local_len + j;
                            int_array[index] = (ushort)((System.Array)((System.Array)pole_val).GetValue(i)).GetValue(j);
                        }
                    }
                    var internal_uctrl = new CommClassLib.UserControls.ArrayViewer("Реле ");
                    internal_uctrl.Array_to_view = int_array;
                    internal_uctrl.Tag = iden_struct;
                    _settingsHolder.LineAdd(label, internal_uctrl);
                }
                else
                {
                    CommClassLib.UserControls.ArrayViewer combobox_temp = new CommClassLib.UserControls.ArrayViewer("Реле ");
                    int[] arr = new int[((System.Array)pole_val).Length];
                    System.Array.Copy((ushort[])pole_val, arr, arr.Length);
                    combobox_temp.Array_to_view = arr;
                    combobox_temp.Tag = iden_struct;
                    _settingsHolder.LineAdd(label, combobox_temp);
                }
            }
        }
        #endregion [Fill_Util_EnumRelaySpiDriver_Settings_nt]
        #region [Fill_Util_EnumLpaWorkManager_Settings_nt]
        /// <summary>
        /// Adds a read-only text row for the LPA work mode, then a calibration button. The button
        /// is added whether or not the mode could be read.
        /// </summary>
        public static void Fill_Util_EnumLpaWorkManager_Settings_nt(SettingsHolder _settingsHolder, BlockSettingsAbstract settings, EventHandler ButtonCalibLPA_Click)
        {
            IdentityStruct iden_struct;
            object pole_val;
            Label label;

            Device_t device = Device_t.Instance;
            byte addr = settings.GetAddr();
            Dictionary<byte, BlockSettingsAbstract> Settings = device.GetActualSettings();
            if (device.DictBlockStructureVersion.ContainsKey(addr))
            {
                Device_t.StructuresVersion version = device.DictBlockStructureVersion[addr];
                if (version.GetGeneralizedSettingsVer() == 0)
                {
                    if (Settings.ContainsKey(addr))
                    {
                        BlockSettingsAbstract st_1 = Settings[addr];
                    }
                }
                else if (version.GetGeneralizedSettingsVer() == 1)
                {
                    if (device.BlockHWRParametersDict.ContainsKey(addr) == true)
                    {
                        BlockSettingsAbstract st_1 = device.BlockHWRParametersDict[addr];
                    }
                }
            }
            iden_struct = new IdentityStruct(Device_t.enum_lpa_work_manager_identity.MODE, -1, -1);
            // This read has no type check: pole_val is cast straight to LfMode. It must therefore
            // be a boxed LfMode, or a boxed value of LfMode's underlying type, or the cast throws
            // InvalidCastException.
            if (settings.GetSettingsField(iden_struct, out pole_val))
            {
                label = new Label();
                label.Text = "Режим работы";
                Device_t.LfMode choose = (Device_t.LfMode)pole_val;
                TextBox combobox_temp = new TextBox();
                // ReadOnly, so the mode is shown but not edited in this row.
                // Update_Util_EnumLpaWorkManager_Settings_nt rewrites it from the settings object.
                combobox_temp.ReadOnly = true;
                combobox_temp.Text = Device_t.LfModeEx.ToString(choose);
                combobox_temp.TextAlign = HorizontalAlignment.Right;
                combobox_temp.Tag = iden_struct;
                _settingsHolder.LineAdd(label, combobox_temp);
            }

            // An empty Label fills the left cell, so the button takes the place of an input in an
            // ordinary LineAdd row.
            label = new Label();
            Button button_clr = new Button();
            button_clr.Text = "Калибровка датчиков ЛФ";
            // The Tag holds the block address taken from settings.GetAddr(). The click handler
            // passed in by the caller can read it back from the sender.
            button_clr.Tag = addr;
            button_clr.Click += ButtonCalibLPA_Click;
            _settingsHolder.LineAdd(label, button_clr);
        }
        #endregion [Fill_Util_EnumLpaWorkManager_Settings_nt]
        #region [Fill_Util_FpaIndiSettings_nt]
        public static void Fill_Util_FpaIndiSettings_nt(SettingsHolder _settingsHolder, BlockSettingsAbstract _settings)
        {
        }
        #endregion [Fill_Util_FpaIndiSettings_nt]
        #region [Fill_Util_Enum_Eth_Comm_Settings_nt]
        /// <summary>
        /// Always adds the Ethernet heading, then a text row for each of IP, gateway and mask whose
        /// value reads as an array. Each array is shown in dotted form through IPAddress, so {192,
        /// 168, 1, 10} becomes 192.168.1.10.
        /// </summary>
        public static void Fill_Util_Enum_Eth_Comm_Settings_nt(SettingsHolder _settingsHolder, BlockSettingsAbstract _settings)
        {
            Device_t device = Device_t.Instance;
            Label label = new Label();
            label.Text = "Настройки Ethernet";
            Font dstFont = new Font(label.Font.FontFamily, label.Font.Size + 1, FontStyle.Bold);
            label.Font = dstFont;
            Control control_pseudo = new Control();
            _settingsHolder.LineAdd(label, control_pseudo);

            IdentityStruct iden_struct;
            object pole_val;
            Label label_2;

            iden_struct = new IdentityStruct(Device_t.enum_eth_comm_identity.IP, -1, -1);
            if (_settings.GetSettingsField(iden_struct, out pole_val) && pole_val is System.Array)
            {
                label_2 = new Label();
                label_2.Text = "IP-адрес";
                TextBox combobox_temp = new TextBox();
                // The value is cast to byte[]. IPAddress accepts 4 bytes for IPv4 or 16 bytes for
                // IPv6 and throws ArgumentException for any other length, so the stored array must
                // be one of those sizes.
                combobox_temp.Text = new IPAddress((byte[])pole_val).ToString();
                combobox_temp.TextAlign = HorizontalAlignment.Right;
                combobox_temp.Tag = iden_struct;
                combobox_temp.KeyPress += new KeyPressEventHandler(CommClassLib.Utils.TextUtils.textBoxNumericFormat_TextChanged);
                _settingsHolder.LineAdd(label_2, combobox_temp);
                // The session state is checked only when the row is built: below 5 the box is
                // disabled. Update_Util_EthernetPartSettings_nt rewrites only Text, not Enabled.
                if ((int)device.session_info.State < 5)
                {
                    combobox_temp.Enabled = false;
                }
            }

            // The gateway row is built the same way as the IP row, with the same keystroke handler
            // and the same session-state check.
            iden_struct = new IdentityStruct(Device_t.enum_eth_comm_identity.GW, -1, -1);
            if (_settings.GetSettingsField(iden_struct, out pole_val) && pole_val is System.Array)
            {
                label_2 = new Label();
                label_2.Text = "Шлюз";
                TextBox combobox_temp = new TextBox();
                combobox_temp.Text = new IPAddress((byte[])pole_val).ToString();
                combobox_temp.TextAlign = HorizontalAlignment.Right;
                combobox_temp.Tag = iden_struct;
                combobox_temp.KeyPress += new KeyPressEventHandler(CommClassLib.Utils.TextUtils.textBoxNumericFormat_TextChanged);
                _settingsHolder.LineAdd(label_2, combobox_temp);
                if ((int)device.session_info.State < 5)
                {
                    combobox_temp.Enabled = false;
                }
            }

            // The subnet mask row follows the same pattern. The IPAddress conversion gives the
            // mask in dotted form too, for example 255.255.255.0.
            iden_struct = new IdentityStruct(Device_t.enum_eth_comm_identity.MASK, -1, -1);
            if (_settings.GetSettingsField(iden_struct, out pole_val) && pole_val is System.Array)
            {
                label_2 = new Label();
                label_2.Text = "Маска подсети";
                TextBox combobox_temp = new TextBox();
                combobox_temp.Text = new IPAddress((byte[])pole_val).ToString();
                combobox_temp.TextAlign = HorizontalAlignment.Right;
                combobox_temp.Tag = iden_struct;
                combobox_temp.KeyPress += new KeyPressEventHandler(CommClassLib.Utils.TextUtils.textBoxNumericFormat_TextChanged);
                _settingsHolder.LineAdd(label_2, combobox_temp);
                if ((int)device.session_info.State < 5)
                {
                    combobox_temp.Enabled = false;
                }
            }
        }
        #endregion [Fill_Util_Enum_Eth_Comm_Settings_nt]
        #region [UpdateCommonDevSettings]
        /// <summary>
        /// Refreshes the rows already in the holder from _settings. It chooses helpers by the
        /// subtype stored in the settings object, not by an address. Each helper changes only
        /// controls whose Tag carries its own enum type, so a helper that finds no such controls
        /// changes nothing. _settings is passed by ref to every helper, and none of them assigns it
        /// a new object.
        /// </summary>
        public static void UpdateCommonDevSettings(SettingsHolder _settingsHolder, ref BlockSettingsAbstract _settings)
        {
            switch (_settings.GetBlockSubtype())
            {
                case t_cbnt_ntwrk_dev_subtype.BLOCK_M5V6:
                case t_cbnt_ntwrk_dev_subtype.BLOCK_RELE_KU:
                case t_cbnt_ntwrk_dev_subtype.BLOCK_GIVLKU20DO:
                    break;
                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
                    // Input blocks refresh the antibounce and disable-period viewers first, then
                    // the self-test period control.
                    Update_Util_InputStateScan_Settings_nt(_settingsHolder, ref _settings);
                    Update_Util_InputForSelftest_Settings_nt(_settingsHolder, ref _settings);
                    break;
                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
                    // Output blocks refresh the relay delay viewers and the global trigger time
                    // control.
                    Update_Util_EnumRelaySpiDriver_Settings_nt(_settingsHolder, ref _settings);
                    break;
                case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
                    Update_Util_EnumLpaWorkManager_Settings_nt(_settingsHolder, ref _settings);
                    break;
                case t_cbnt_ntwrk_dev_subtype.ETH_COMMUNICATION:
                    // Ethernet blocks refresh the FPA combo boxes and then the IP, gateway and
                    // mask text boxes.
                    Update_Util_FpaIndiSettings_nt(_settingsHolder, ref _settings);
                    Update_Util_EthernetPartSettings_nt(_settingsHolder, ref _settings);
                    break;
                // GIVLK_RELAY_ANALYZE, and any subtype with no case, goes straight to the two
                // refreshes below.
                case t_cbnt_ntwrk_dev_subtype.GIVLK_RELAY_ANALYZE:
                    break;
            }
            // These two calls run for every subtype. They refresh the profile description and the
            // cabinet-position controls, if the holder has them.
            Update_Util_ProfileExePaSettings_nt(_settingsHolder, ref _settings);
            Update_Util_CommonPartSettings_nt(_settingsHolder, ref _settings);
        }
        #endregion [UpdateCommonDevSettings]

        #region [Update_Util_InputStateScan_Settings_nt]
        /// <summary>
        /// Walks every control in the holder by index and rewrites each viewer tagged
        /// ANTIBOUNCE_PERIOD or DISA_PERIOD with a fresh int[] copy of the stored array. A failed
        /// read or a non-array value leaves the viewer as it was. A null holder does nothing.
        /// </summary>
        public static void Update_Util_InputStateScan_Settings_nt(SettingsHolder _settingsHolder, ref BlockSettingsAbstract _settings)
        {
            int count;
            Control control;
            if (_settingsHolder != null)
            {
                count = _settingsHolder.GetCntrlsNum();
                for (int Indx = 0; Indx < count; Indx++)
                {
                    control = _settingsHolder.GetCntrl(Indx);
                    // The test first confirms that Tag is an IdentityStruct and then checks the
                    // boxed enum type of PoleIdentity. Untagged controls and controls filled by
                    // other helpers are skipped.
                    if (control.Tag is IdentityStruct && ((IdentityStruct)control.Tag).PoleIdentity is Device_t.t_input_state_scan_settings_nt_enum)
                    {

                        switch ((Device_t.t_input_state_scan_settings_nt_enum)((IdentityStruct)control.Tag).PoleIdentity)
                        {
                            case Device_t.t_input_state_scan_settings_nt_enum.ANTIBOUNCE_PERIOD:
                            case Device_t.t_input_state_scan_settings_nt_enum.DISA_PERIOD:
                                {
                                    IdentityStruct st = (IdentityStruct)control.Tag;
                                    object val;
                                    if (_settings.GetSettingsField(st, out val) && val is System.Array)
                                    {
                                        // A control tagged with these fields is cast to
                                        // ArrayViewer, the type
                                        // Fill_Util_InputStateScan_Settings_nt creates. Any other
                                        // control type carrying this tag throws
                                        // InvalidCastException.
                                        CommClassLib.UserControls.ArrayViewer arr_viewer_int = (CommClassLib.UserControls.ArrayViewer)control;
                                        int[] int_arr = new int[((System.Array)val).Length];
                                        System.Array.Copy((System.Array)val, int_arr, ((System.Array)val).Length);
                                        arr_viewer_int.Array_to_view = int_arr;
                                    }
                                }
                                break;
                            default: break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Refreshes the SLFTST_PERIOD control from a ushort field. The control type depends on the
        /// block firmware: when CheckVer passes against the fixed threshold constant, the control
        /// is treated as a NumericUpDown and given the number. Otherwise it is treated as a TextBox
        /// and given the decimal text.
        /// </summary>
        public static void Update_Util_InputForSelftest_Settings_nt(SettingsHolder _settingsHolder, ref BlockSettingsAbstract _settings)
        {
            int count;
            Control control;
            if (_settingsHolder != null)
            {
                count = _settingsHolder.GetCntrlsNum();
                for (int Indx = 0; Indx < count; Indx++)
                {
                    control = _settingsHolder.GetCntrl(Indx);
                    if (control.Tag is IdentityStruct && ((IdentityStruct)control.Tag).PoleIdentity is Device_t.t_input_for_selftest_settings_nt_enum)
                    {

                        switch ((Device_t.t_input_for_selftest_settings_nt_enum)((IdentityStruct)control.Tag).PoleIdentity)
                        {
                            case Device_t.t_input_for_selftest_settings_nt_enum.SLFTST_PERIOD:
                                {
                                    IdentityStruct st = (IdentityStruct)control.Tag;
                                    object obj;
                                    if (_settings.GetSettingsField(st, out obj) && obj is ushort)
                                    {
                                        byte addrs = _settings.GetAddr();
                                        // CheckVer returns false when no firmware entry exists for
                                        // the address, so a block with unknown firmware takes the
                                        // TextBox path.
                                        if (CheckVer(addrs, 562992906698753ul) == true)
                                        {
                                            ((NumericUpDown)control).Value = (int)(ushort)obj;
                                        }
                                        else
                                        {
                                            ((TextBox)control).Text = ((ushort)obj).ToString();
                                        }
                                    }
                                }
                                break;
                            default: break;
                        }
                    }
                }
            }
        }
        #endregion [Update_Util_InputStateScan_Settings_nt]
        #region [Update_Util_FpaIndiSettings_nt]
        /// <summary>
        /// Updates the FPA combo boxes by text. The settings object supplies the display string for
        /// the stored value, and the matching item is selected. A match also resets the background
        /// to white.
        /// </summary>
        public static void Update_Util_FpaIndiSettings_nt(SettingsHolder _settingsHolder, ref BlockSettingsAbstract _settings)
        {
            int count;
            Control control;
            string str;
            if (_settingsHolder != null)
            {
                count = _settingsHolder.GetCntrlsNum();
                for (int Indx = 0; Indx < count; Indx++)
                {
                    control = _settingsHolder.GetCntrl(Indx);
                    if (control.Tag is IdentityStruct && ((IdentityStruct)control.Tag).PoleIdentity is Device_t.enum_fpa_identity)
                    {

                        switch ((Device_t.enum_fpa_identity)((IdentityStruct)control.Tag).PoleIdentity)
                        {
                            case Device_t.enum_fpa_identity.FPA_INDI_SCENARIO:
                            case Device_t.enum_fpa_identity.CMDS_CS_INDI_ROUTE:
                                {
                                    IdentityStruct st = (IdentityStruct)control.Tag;
                                    str = _settings.GetStringForEnum(st);
                                    ComboBox combobox_temp = (ComboBox)control;
                                    // Items.IndexOf compares items with Equals, so the string must
                                    // equal an item exactly. A result of -1 means no match, and
                                    // the current selection is left as it was.
                                    int index = combobox_temp.Items.IndexOf(str);
                                    if (index >= 0)
                                    {
                                        combobox_temp.SelectedIndex = index;
                                        combobox_temp.BackColor = Color.White;
                                    }
                                    else
                                    {
                                        // устанавливаем цвет фона, что значение заполнено с ошибкой диапазона
                                        combobox_temp.BackColor = Color.Red;
                                    }
                                }
                                break;
                            default: break;
                        }
                    }
                }
            }
        }
        #endregion [Update_Util_FpaIndiSettings_nt]
        #region [Update_Util_ProfileExePaSettings_nt]
        /// <summary>
        /// Refreshes the profile DESC TextBox from a byte field and resets its background to white.
        /// A failed read or any other type changes nothing.
        /// </summary>
        public static void Update_Util_ProfileExePaSettings_nt(SettingsHolder _settingsHolder, ref BlockSettingsAbstract _settings)
        {
            int count;
            Control control;
            if (_settingsHolder != null)
            {
                count = _settingsHolder.GetCntrlsNum();
                for (int Indx = 0; Indx < count; Indx++)
                {
                    control = _settingsHolder.GetCntrl(Indx);
                    object val;
                    if (control.Tag is IdentityStruct && ((IdentityStruct)control.Tag).PoleIdentity is Device_t.enum_profile_exe_pa_identity)
                    {
                        switch ((Device_t.enum_profile_exe_pa_identity)((IdentityStruct)control.Tag).PoleIdentity)
                        {
                            case Device_t.enum_profile_exe_pa_identity.DESC:
                                {
                                    IdentityStruct st = (IdentityStruct)control.Tag;
                                    if (_settings.GetSettingsField(st, out val) && val is byte)
                                    {
                                        TextBox combobox_temp = (TextBox)control;
                                        combobox_temp.Text = ((byte)val).ToString();
                                        combobox_temp.BackColor = Color.White;
                                    }
                                }
                                break;
                            default: break;
                        }
                    }
                }
            }
        }
        #endregion [Update_Util_ProfileExePaSettings_nt]
        #region [Update_Util_CommonPartSettings_nt]
        /// <summary>
        /// Refreshes the LOCATION TextBox made by FillCommonPartDevSettings, so byte 7 is shown as
        /// 7. It also resets any error background to white.
        /// </summary>
        public static void Update_Util_CommonPartSettings_nt(SettingsHolder _settingsHolder, ref BlockSettingsAbstract _settings)
        {
            int count;
            Control control;
            if (_settingsHolder != null)
            {
                count = _settingsHolder.GetCntrlsNum();
                for (int Indx = 0; Indx < count; Indx++)
                {
                    control = _settingsHolder.GetCntrl(Indx);
                    object val;
                    if (control.Tag is IdentityStruct && ((IdentityStruct)control.Tag).PoleIdentity is Device_t.CommonPartSettingsEnum)
                    {
                        switch ((Device_t.CommonPartSettingsEnum)((IdentityStruct)control.Tag).PoleIdentity)
                        {
                            case Device_t.CommonPartSettingsEnum.LOCATION:
                                {
                                    IdentityStruct st = (IdentityStruct)control.Tag;
                                    if (_settings.GetSettingsField(st, out val) && val is byte)
                                    {
                                        TextBox combobox_temp = (TextBox)control;
                                        combobox_temp.Text = ((byte)val).ToString();
                                        combobox_temp.BackColor = Color.White;
                                    }
                                }
                                break;
                            default: break;
                        }
                    }
                }
            }
        }
        #endregion [Update_Util_CommonPartSettings_nt]
        #region [Update_Util_EthernetPartSettings_nt]
        /// <summary>
        /// Rewrites the IP, gateway and mask TextBoxes in dotted form from the current byte arrays.
        /// Their Enabled state and background are left as they are.
        /// </summary>
        public static void Update_Util_EthernetPartSettings_nt(SettingsHolder _settingsHolder, ref BlockSettingsAbstract _settings)
        {
            int count;
            Control control;
            if (_settingsHolder != null)
            {
                count = _settingsHolder.GetCntrlsNum();
                for (int Indx = 0; Indx < count; Indx++)
                {
                    control = _settingsHolder.GetCntrl(Indx);
                    object val;
                    if (control.Tag is IdentityStruct && ((IdentityStruct)control.Tag).PoleIdentity is Device_t.enum_eth_comm_identity)
                    {
                        switch ((Device_t.enum_eth_comm_identity)((IdentityStruct)control.Tag).PoleIdentity)
                        {
                            case Device_t.enum_eth_comm_identity.IP:
                            case Device_t.enum_eth_comm_identity.GW:
                            case Device_t.enum_eth_comm_identity.MASK:
                                {
                                    IdentityStruct st = (IdentityStruct)control.Tag;
                                    if (_settings.GetSettingsField(st, out val) && val is System.Array)
                                    {
                                        TextBox combobox_temp = (TextBox)control;
                                        // The same byte[] cast and the same IPAddress length rule
                                        // apply here as when the rows were built.
                                        combobox_temp.Text = new System.Net.IPAddress((byte[])val).ToString();
                                    }
                                }
                                break;
                            default: break;
                        }
                    }
                }
            }
        }
        #endregion [Update_Util_EthernetPartSettings_nt]
        #region [Update_Util_EnumRelaySpiDriver_Settings_nt]
        /// <summary>
        /// Refreshes the relay delay viewers and the global trigger time control. The delay arrays
        /// are filled from either the nested or the flat form. After a successful read the control
        /// takes its parent's background.
        /// </summary>
        public static void Update_Util_EnumRelaySpiDriver_Settings_nt(SettingsHolder _settingsHolder, ref BlockSettingsAbstract _settings)
        {
            int count;
            Control control;
            if (_settingsHolder != null)
            {
                count = _settingsHolder.GetCntrlsNum();
                for (int Indx = 0; Indx < count; Indx++)
                {
                    control = _settingsHolder.GetCntrl(Indx);
                    if (control.Tag is IdentityStruct && ((IdentityStruct)control.Tag).PoleIdentity is Device_t.t_relay_driver_settings_nt_enum)
                    {

                        switch ((Device_t.t_relay_driver_settings_nt_enum)((IdentityStruct)control.Tag).PoleIdentity)
                        {
                            case Device_t.t_relay_driver_settings_nt_enum.triger_type_time:
                            case Device_t.t_relay_driver_settings_nt_enum.triger_type_time2:
                                {
                                    // Only PoleIdentity is taken from the Tag. The other two
                                    // arguments are fixed at -1, as in the Fill method's lookup.
                                    IdentityStruct st = new IdentityStruct(((IdentityStruct)control.Tag).PoleIdentity, -1, -1);
                                    object val;
                                    if (_settings.GetSettingsField(st, out val) && val is System.Array)
                                    {
                                        // The block may report relay delays either as an array of
                                        // arrays or as a flat ushort array. This branch takes the
                                        // nested form, and the flat form falls to the else branch.
                                        // An empty array also takes this branch and leaves the viewer
                                        // as it is.
                                        if (((System.Array)val).Length == 0 || ((System.Array)val).GetValue(0) is System.Array)
                                        {
                                            int length = ((System.Array)val).Length;
                                            // In the nested case, the viewer is rewritten only
                                            // when the outer array and its first inner array are
                                            // both non-empty. For example, {{100, 200}, {300,
                                            // 400}} becomes {100, 200, 300, 400}.
                                            if (length > 0 && ((System.Array)((System.Array)val).GetValue(0)).Length > 0)
                                            {
                                                int local_len = ((System.Array)((System.Array)val).GetValue(0)).Length;
                                                int[] int_array = new int[length * local_len];
                                                for (int i = 0; i < length; i++)
                                                {
                                                    for (int j = 0; j < local_len; j++)
                                                    {
                                                        int index = i * local_len + j;
                                                        int_array[index] = (ushort)((System.Array)((System.Array)val).GetValue(i)).GetValue(j);
                                                    }
                                                }
                                                ((CommClassLib.UserControls.ArrayViewer)control).Array_to_view = int_array;
                                            }
                                        }
                                        else
                                        {
                                            CommClassLib.UserControls.ArrayViewer arr_viewer_int = (CommClassLib.UserControls.ArrayViewer)control;
                                            int[] int_array = new int[((System.Array)val).Length];
                                            // The flat case casts to ushort[], so it expects
                                            // exactly that array type.
                                            System.Array.Copy((ushort[])val, int_array, int_array.Length);
                                            arr_viewer_int.Array_to_view = int_array;

                                        }
                                        // The background reset needs a parent. A control with no
                                        // parent keeps its current colour.
                                        if (control.Parent != null)
                                        {
                                            control.BackColor = control.Parent.BackColor;
                                        }
                                    }
                                }
                                break;
                            // glob_triger_time is stored as a byte and may be shown in either a
                            // NumericUpDown or a TextBox. The branch is chosen from the control's
                            // runtime type.
                            case Device_t.t_relay_driver_settings_nt_enum.glob_triger_time:
                                {
                                    IdentityStruct st = (IdentityStruct)control.Tag;
                                    object val;
                                    if (_settings.GetSettingsField(st, out val) && val is byte)
                                    {
                                        if (control is NumericUpDown)
                                        {
                                            // The NumericUpDown shows the byte times 100, so byte
                                            // 3 becomes 300. The product is clamped to Minimum and
                                            // Maximum first: with a Maximum of 2000, byte 25
                                            // (2500) is shown as 2000.
                                            NumericUpDown combobox_temp = (NumericUpDown)control;
                                            // проверка вне диапазона - иначе попытка записи в NumericUpDown недопустимого значения приводит к техническим ошибкам
                                            if ((((byte)val) * 100) < combobox_temp.Minimum)
                                            {
                                                combobox_temp.Value = combobox_temp.Minimum;
                                            }
                                            else if ((((byte)val) * 100) > combobox_temp.Maximum)
                                            {
                                                combobox_temp.Value = combobox_temp.Maximum;
                                            }
                                            else
                                            {
                                                combobox_temp.Value = ((byte)val) * 100;
                                            }
                                            combobox_temp.BackColor = Color.White;
                                        }
                                        else if (control is TextBox)
                                        {
                                            // A TextBox shows the raw byte without the factor of
                                            // 100, so the two control types show different numbers
                                            // for the same stored value.
                                            TextBox combobox_temp = (TextBox)control;
                                            combobox_temp.Text = ((byte)val).ToString();
                                            combobox_temp.BackColor = Color.White;
                                        }
                                    }
                                }
                                break;
                            default: break;
                        }
                    }
                }
            }
        }
        #endregion [Update_Util_EnumRelaySpiDriver_Settings_nt]
        #region [Update_Util_EnumLpaWorkManager_Settings_nt]
        /// <summary>
        /// Refreshes the LPA work-manager controls field by field: six Dio_duration fields as float
        /// text, DI_counter_Load as uint text, Gnss_init0 by combo-box string match, and MODE
        /// through LfModeEx. Timer_period runs the other way: it writes from the control into the
        /// settings object.
        /// </summary>
        public static void Update_Util_EnumLpaWorkManager_Settings_nt(SettingsHolder _settingsHolder, ref BlockSettingsAbstract _settings)
        {
            int count;
            Control control;
            if (_settingsHolder != null)
            {
                count = _settingsHolder.GetCntrlsNum();
                for (int Indx = 0; Indx < count; Indx++)
                {
                    control = _settingsHolder.GetCntrl(Indx);
                    if (control.Tag is IdentityStruct && ((IdentityStruct)control.Tag).PoleIdentity is Device_t.enum_lpa_work_manager_identity)
                    {
                        switch ((Device_t.enum_lpa_work_manager_identity)((IdentityStruct)control.Tag).PoleIdentity)
                        {
                            case Device_t.enum_lpa_work_manager_identity.Dio_duration_lst:
                            case Device_t.enum_lpa_work_manager_identity.Dio_duration_sec:
                            case Device_t.enum_lpa_work_manager_identity.Dio_duration_thd:
                            case Device_t.enum_lpa_work_manager_identity.Dio_duration_rse:
                            case Device_t.enum_lpa_work_manager_identity.Dio_duration_fth:
                            case Device_t.enum_lpa_work_manager_identity.Dio_duration_fif:
                                {
                                    IdentityStruct st = (IdentityStruct)control.Tag;
                                    object val;
                                    if (_settings.GetSettingsField(st, out val) && val is float)
                                    {
                                        TextBox combobox_temp = (TextBox)control;
                                        // float.ToString uses the current culture, so the decimal
                                        // separator follows the user's locale.
                                        combobox_temp.Text = ((float)val).ToString();
                                        combobox_temp.BackColor = Color.White;
                                    }
                                }
                                break;
                            case Device_t.enum_lpa_work_manager_identity.DI_counter_Load:
                                {
                                    IdentityStruct st = (IdentityStruct)control.Tag;
                                    object val;
                                    if (_settings.GetSettingsField(st, out val) && val is uint)
                                    {
                                        TextBox combobox_temp = (TextBox)control;
                                        combobox_temp.Text = ((uint)val).ToString();
                                        combobox_temp.BackColor = Color.White;
                                    }
                                }
                                break;
                            case Device_t.enum_lpa_work_manager_identity.Gnss_init0:
                                {
                                    IdentityStruct st = (IdentityStruct)control.Tag;
                                    string str = _settings.GetStringForEnum(st);
                                    ComboBox combobox_temp = (ComboBox)control;
                                    // As with the FPA combos, a string that is not among the items
                                    // turns the box red and leaves the selection unchanged.
                                    int index = combobox_temp.Items.IndexOf(str);
                                    if (index >= 0)
                                    {
                                        combobox_temp.SelectedIndex = index;
                                        combobox_temp.BackColor = Color.White;
                                    }
                                    else
                                    {
                                        combobox_temp.BackColor = Color.Red;
                                    }
                                }
                                break;
                            case Device_t.enum_lpa_work_manager_identity.Timer_period:
                                {
                                    short val_gen;
                                    // The NumericUpDown value is divided by 0.001 and truncated to
                                    // short, so 0.25 becomes 250 and 0.0015 becomes 1. A quotient
                                    // outside the short range makes the decimal-to-short
                                    // conversion throw OverflowException.
                                    val_gen = (short)(((NumericUpDown)control).Value / (decimal)0.001);
                                    // If the settings object rejects the value, the box turns red.
                                    // If it accepts it, the box takes its parent's background, or
                                    // keeps its current colour when it has no parent.
                                    if (_settings.SetSettingsValueFromObject((IdentityStruct)control.Tag, val_gen))
                                    {
                                        if (control.Parent != null)
                                        {
                                            control.BackColor = control.Parent.BackColor;
                                        }
                                    }
                                    else
                                    {
                                        control.BackColor = Color.Red;
                                    }

                                }
                                break;
                            case Device_t.enum_lpa_work_manager_identity.MODE:
                                {
                                    TextBox combobox_temp = (TextBox)control;
                                    IdentityStruct st = (IdentityStruct)combobox_temp.Tag;
                                    object val_e;
                                    // The MODE value is cast to LfMode without a type check, as in
                                    // the Fill method. A failed read marks the box red.
                                    if (_settings.GetSettingsField(st, out val_e))
                                    {
                                        string modestr = Device_t.LfModeEx.ToString((Device_t.LfMode)val_e);
                                        combobox_temp.Text = modestr;
                                        combobox_temp.BackColor = Color.White;
                                    }
                                    else
                                    {
                                        combobox_temp.BackColor = Color.Red;
                                    }
                                }
                                break;
                            default: break;
                        }
                    }
                }
            }
        }

        #endregion [Update_Util_EnumLpaWorkManager_Settings_nt]
    }
}

/*
 * Builds and refreshes the LPA calibration rows of a SettingsHolder for one block address. Both
 * methods pick the block's settings object the same way: the structure version recorded in
 * device.DictBlockStructureVersion decides whether it comes from GetActualSettings() (version N0)
 * or from BlockHWRParametersDict (version N1). FillRxLPAHWRP adds a bold header, then a label and
 * text box for each float coefficient it finds, then a calibration button whose click handler the
 * caller supplies. Each text box carries its IdentityStruct in Tag, and UpdateLpaHWRP uses those
 * tags to find the boxes and rewrite their text from the current settings, so Fill must run on a
 * holder before Update can change anything in it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommClassLib.Device;
using CommClassLib.Utils;
using PelleLin.Controls;
using PelleLin.Properties;

namespace PelleLin.BlockHwrpShow
{
    /// <summary>
    /// Holds no state; everything it reads comes from the Device_t passed in, and everything it
    /// writes goes into the given SettingsHolder.
    /// </summary>
    public static class BlockHWRPShow_LPA
    {
        /// <summary>
        /// Appends rows to _settingsHolder, which must not be null because LineAdd is called on it
        /// on every path. dev_addr selects the block, and ButtonCalibLPA_Click is attached to the
        /// button at the end of the list, so the caller decides what calibration does. When no
        /// settings object can be found for the address, a single message line is added instead of
        /// the rows.
        /// </summary>
        public static void FillRxLPAHWRP(SettingsHolder _settingsHolder, byte dev_addr,Device_t device, EventHandler ButtonCalibLPA_Click)
        {
            Dictionary<byte, BlockSettingsAbstract> local_hwrp_struct_struct = device.GetActualSettings();

            if (local_hwrp_struct_struct.ContainsKey(dev_addr))
            {
                _ = local_hwrp_struct_struct[dev_addr];
            }

            // Stays null unless the address has a recorded structure version and the dictionary
            // chosen by that version holds an entry for it; versions other than N0 and N1 also
            // leave it null, which leads to the message line at the end.
            BlockSettingsAbstract local_hwrp_struct = null;
            Device_t.StructuresVersion currentDevStructVersion;
            Dictionary<byte, BlockSettingsAbstract> dictHWRPAllDevs = device.GetActualSettings();
            // The structure version decides the source. For example, an address recorded as N1 but
            // absent from BlockHWRParametersDict yields null even if GetActualSettings() has an
            // entry for it.
            if (device.DictBlockStructureVersion.ContainsKey(dev_addr))
            {
                currentDevStructVersion = device.DictBlockStructureVersion[dev_addr];
                if (currentDevStructVersion.GetGeneralizedSettingsVer() == (int)Device_t.GeneralizedSettingsVer.SETTINGS_VER_N0)
                {
                    if (dictHWRPAllDevs.ContainsKey(dev_addr))
                        local_hwrp_struct = dictHWRPAllDevs[dev_addr];
                }
                else if (currentDevStructVersion.GetGeneralizedSettingsVer() == (int)Device_t.GeneralizedSettingsVer.SETTINGS_VER_N1)
                {
                    if (device.BlockHWRParametersDict.ContainsKey(dev_addr))
                    {
                        local_hwrp_struct = device.BlockHWRParametersDict[dev_addr];
                    }
                }
            }


            if (local_hwrp_struct != null)
            {
                {
                    // The label, text box and identity variables are reused for every row, but
                    // each row gets fresh control instances, so reassigning them never touches
                    // controls already handed to LineAdd.
                    Label to_add_lbl;
                    SettingsHolderLine settingsHolderLine;
                    {
                        to_add_lbl = new Label();
                        // The bold font is derived from the label's default font, so only the
                        // style changes.
                        to_add_lbl.Font = new System.Drawing.Font(to_add_lbl.Font, System.Drawing.FontStyle.Bold);
                        to_add_lbl.Text = "Калибровка датчиков ЛУМ";
                        // An empty Control fills the value column, so the header takes a row of
                        // its own.
                        _settingsHolder.LineAdd(to_add_lbl, new Control());
                    }

                    TextBox to_add_tb;
                    IdentityStruct local_identity;
                    object local_obj;
                    {
                        // The identity names the coefficient, with both other arguments passed as
                        // -1. The same struct instance then goes into the text box's Tag, so the
                        // lookup key and the tag match exactly.
                        local_identity = new IdentityStruct(Device_t.t_lpa_work_manager_settings_nt_enum.U_LPA_coeff, -1, -1);
                        // A row is added only when the field exists and its boxed value is exactly
                        // float; a value boxed as double or int fails the is-check, and the row is
                        // silently left out.
                        if (local_hwrp_struct.GetSettingsField(local_identity, out local_obj) && local_obj is float)
                        {
                            to_add_lbl = new Label();
                            to_add_lbl.Text = "  Коэффициент напряжения ЛУМ";
                            to_add_tb = new TextBox();
                            // float.ToString() follows the current culture, so 1.5 may show as
                            // "1,5".
                            to_add_tb.Text = ((float)local_obj).ToString();
                            to_add_tb.TextAlign = HorizontalAlignment.Right;
                            // UpdateLpaHWRP uses this Tag to match the box to its settings field.
                            to_add_tb.Tag = local_identity;
                            to_add_tb.KeyPress += TextUtils.textBoxFloatFormat_TextChanged;
                            _settingsHolder.LineAdd(to_add_lbl, to_add_tb);
                        }

                        // Same pattern for the current coefficient; each block that follows
                        // differs only in the enum member and the caption.
                        local_identity = new IdentityStruct(Device_t.t_lpa_work_manager_settings_nt_enum.I_LPA_coeff, -1, -1);
                        if (local_hwrp_struct.GetSettingsField(local_identity, out local_obj) && local_obj is float)
                        {
                            to_add_lbl = new Label();
                            to_add_lbl.Text = "  Коэффициент тока ЛУМ";
                            to_add_tb = new TextBox();
                            to_add_tb.Text = ((float)local_obj).ToString();
                            to_add_tb.TextAlign = HorizontalAlignment.Right;
                            to_add_tb.Tag = local_identity;
                            to_add_tb.KeyPress += TextUtils.textBoxFloatFormat_TextChanged;
                            _settingsHolder.LineAdd(to_add_lbl, to_add_tb);
                        }
                    }

                    {
                        to_add_lbl = new Label();
                        to_add_lbl.Font = new System.Drawing.Font(to_add_lbl.Font, System.Drawing.FontStyle.Bold);
                        to_add_lbl.Text = "Калибровка датчиков ЛФ";
                        // The returned line is kept so that each LF coefficient row added below
                        // can set this header's Visible to true.
                        settingsHolderLine = _settingsHolder.LineAdd(to_add_lbl, new Control());
                    }

                    {
                        local_identity = new IdentityStruct(Device_t.t_lpa_work_manager_settings_nt_enum.U_LF_coeff_1, -1, -1);
                        if (local_hwrp_struct.GetSettingsField(local_identity, out local_obj) && local_obj is float)
                        {
                            to_add_lbl = new Label();
                            to_add_lbl.Text = "  Коэффициент Uлф1";
                            to_add_tb = new TextBox();
                            to_add_tb.Text = ((float)local_obj).ToString();
                            to_add_tb.TextAlign = HorizontalAlignment.Right;
                            to_add_tb.Tag = local_identity;
                            to_add_tb.KeyPress += TextUtils.textBoxFloatFormat_TextChanged;
                            _settingsHolder.LineAdd(to_add_lbl, to_add_tb);
                            // Runs after every LF row that is added, so the header is made visible
                            // as soon as one LF coefficient is found; if none is found, the header
                            // keeps whatever visibility LineAdd gave it.
                            settingsHolderLine.Visible = true;
                        }

                        local_identity = new IdentityStruct(Device_t.t_lpa_work_manager_settings_nt_enum.U_LF_coeff_2, -1, -1);
                        if (local_hwrp_struct.GetSettingsField(local_identity, out local_obj) && local_obj is float)
                        {
                            to_add_lbl = new Label();
                            to_add_lbl.Text = "  Коэффициент Uлф2";
                            to_add_tb = new TextBox();
                            to_add_tb.Text = ((float)local_obj).ToString();
                            to_add_tb.TextAlign = HorizontalAlignment.Right;
                            to_add_tb.Tag = local_identity;
                            to_add_tb.KeyPress += TextUtils.textBoxFloatFormat_TextChanged;
                            _settingsHolder.LineAdd(to_add_lbl, to_add_tb);
                            settingsHolderLine.Visible = true;
                        }

                        local_identity = new IdentityStruct(Device_t.t_lpa_work_manager_settings_nt_enum.I_LF_coeff, -1, -1);
                        if (local_hwrp_struct.GetSettingsField(local_identity, out local_obj) && local_obj is float)
                        {
                            to_add_lbl = new Label();
                            to_add_lbl.Text = "  Коэффициент Iлф";
                            to_add_tb = new TextBox();
                            to_add_tb.Text = ((float)local_obj).ToString();
                            to_add_tb.TextAlign = HorizontalAlignment.Right;
                            to_add_tb.Tag = local_identity;
                            to_add_tb.KeyPress += TextUtils.textBoxFloatFormat_TextChanged;
                            _settingsHolder.LineAdd(to_add_lbl, to_add_tb);
                            settingsHolderLine.Visible = true;
                        }

                        local_identity = new IdentityStruct(Device_t.t_lpa_work_manager_settings_nt_enum.I_LF_coeff_0, -1, -1);
                        if (local_hwrp_struct.GetSettingsField(local_identity, out local_obj) && local_obj is float)
                        {
                            to_add_lbl = new Label();
                            to_add_lbl.Text = "  Коэффициент Iлф0";
                            to_add_tb = new TextBox();
                            to_add_tb.Text = ((float)local_obj).ToString();
                            to_add_tb.TextAlign = HorizontalAlignment.Right;
                            to_add_tb.Tag = local_identity;
                            to_add_tb.KeyPress += TextUtils.textBoxFloatFormat_TextChanged;
                            _settingsHolder.LineAdd(to_add_lbl, to_add_tb);
                            settingsHolderLine.Visible = true;
                        }

                        local_identity = new IdentityStruct(Device_t.t_lpa_work_manager_settings_nt_enum.U_in_coeff, -1, -1);
                        if (local_hwrp_struct.GetSettingsField(local_identity, out local_obj) && local_obj is float)
                        {
                            to_add_lbl = new Label();
                            to_add_lbl.Text = "  Коэффициент Uвх";
                            to_add_tb = new TextBox();
                            to_add_tb.Text = ((float)local_obj).ToString();
                            to_add_tb.TextAlign = HorizontalAlignment.Right;
                            to_add_tb.Tag = local_identity;
                            to_add_tb.KeyPress += TextUtils.textBoxFloatFormat_TextChanged;
                            _settingsHolder.LineAdd(to_add_lbl, to_add_tb);
                            settingsHolderLine.Visible = true;
                        }

                        local_identity = new IdentityStruct(Device_t.t_lpa_work_manager_settings_nt_enum.U_in_coeff_0, -1, -1);
                        if (local_hwrp_struct.GetSettingsField(local_identity, out local_obj) && local_obj is float)
                        {
                            to_add_lbl = new Label();
                            to_add_lbl.Text = "  Коэффициент Uвх0";
                            to_add_tb = new TextBox();
                            to_add_tb.Text = ((float)local_obj).ToString();
                            to_add_tb.TextAlign = HorizontalAlignment.Right;
                            to_add_tb.Tag = local_identity;
                            to_add_tb.KeyPress += TextUtils.textBoxFloatFormat_TextChanged;
                            _settingsHolder.LineAdd(to_add_lbl, to_add_tb);
                            settingsHolderLine.Visible = true;
                        }

                        // The button is added even when none of the LF coefficients were found.
                        // Its Tag holds dev_addr so the shared click handler can tell which block
                        // it belongs to, and an empty label fills the caption column.
                        to_add_lbl = new Label();
                        var to_add_btn = new Button();
                        to_add_btn.Text = "Калибровка датчиков ЛФ";
                        to_add_btn.Tag = dev_addr;
                        to_add_btn.Click += ButtonCalibLPA_Click;
                        _settingsHolder.LineAdd(to_add_lbl, to_add_btn);

                    }
                }
            }
            else
            {
                // Message label paired with an empty label; no tagged boxes are created, so a
                // later UpdateLpaHWRP has nothing to refresh.
                Label to_add_lbl = new Label();
                to_add_lbl.Text = "Состояния и калибровки не получены";
                _settingsHolder.LineAdd(to_add_lbl, new Label());
            }
        }

        /// <summary>
        /// Rewrites the text of boxes that FillRxLPAHWRP created for this block, using the settings
        /// object picked by the same version rule. Nothing happens when _settingsHolder is null or
        /// no settings object is found.
        /// </summary>
        public static void UpdateLpaHWRP(SettingsHolder _settingsHolder, byte dev_addr, Device_t device)
        {
            BlockSettingsAbstract local_hwrp_struct = null;
            Device_t.StructuresVersion currentDevStructVersion;
            Dictionary<byte, BlockSettingsAbstract> dictHWRPAllDevs = device.GetActualSettings();
            if (device.DictBlockStructureVersion.ContainsKey(dev_addr))
            {
                currentDevStructVersion = device.DictBlockStructureVersion[dev_addr];
                if (currentDevStructVersion.GetGeneralizedSettingsVer() == (int)Device_t.GeneralizedSettingsVer.SETTINGS_VER_N0)
                {
                    if (dictHWRPAllDevs.ContainsKey(dev_addr))
                        local_hwrp_struct = dictHWRPAllDevs[dev_addr];
                }
                else if (currentDevStructVersion.GetGeneralizedSettingsVer() == (int)Device_t.GeneralizedSettingsVer.SETTINGS_VER_N1)
                {
                    if (device.BlockHWRParametersDict.ContainsKey(dev_addr))
                    {
                        local_hwrp_struct = device.BlockHWRParametersDict[dev_addr];
                    }
                }
            }

            if ((_settingsHolder != null) && (local_hwrp_struct != null))
            {
                int cnt = _settingsHolder.GetCntrlsNum();

                // Walks every control by index. Controls without an IdentityStruct Tag, such as
                // headers, captions and the calibration button (whose Tag is a byte), fall through
                // both branches.
                for (int i = 0; i < cnt; i++)
                {
                    var local_cntrl = _settingsHolder.GetCntrl(i);

                    // The is-check on PoleIdentity must come before the enum cast, because a tag
                    // may hold a member of a different enum and unboxing it to the wrong enum type
                    // would throw. Only the four timing members listed in the switch are refreshed
                    // here; other members of this enum are left untouched.
                    if (local_cntrl.Tag is IdentityStruct && ((IdentityStruct)local_cntrl.Tag).PoleIdentity is Device_t.t_lpa_work_manager_state_cond)
                    {
                        var local_identity_enum_val = (Device_t.t_lpa_work_manager_state_cond)((IdentityStruct)local_cntrl.Tag).PoleIdentity;

                        switch (local_identity_enum_val)
                        {
                            case Device_t.t_lpa_work_manager_state_cond.t_1_ton_1:
                            case Device_t.t_lpa_work_manager_state_cond.t_1_tpause:
                            case Device_t.t_lpa_work_manager_state_cond.t_2_ton_2:
                            case Device_t.t_lpa_work_manager_state_cond.t_2_tpause:
                                {
                                    string str = null;
                                    // The text comes from the settings object's own formatter
                                    // rather than float.ToString(). The control is cast to
                                    // TextBox, so every control tagged with one of these
                                    // identities must be a TextBox, or the cast throws
                                    // InvalidCastException.
                                    local_hwrp_struct.GetSettingsValueToString((IdentityStruct)local_cntrl.Tag, out str);

                                    ((TextBox)local_cntrl).Text = str;
                                }
                                break;
                        }
                    }
                    else if (local_cntrl.Tag is IdentityStruct && ((IdentityStruct)local_cntrl.Tag).PoleIdentity is Device_t.t_lpa_work_manager_settings_nt_enum)
                    {
                        var local_identity_enum_val = (Device_t.t_lpa_work_manager_settings_nt_enum)((IdentityStruct)local_cntrl.Tag).PoleIdentity;

                        // All eight coefficient identities that FillRxLPAHWRP can create are
                        // listed, so every coefficient box it added gets refreshed.
                        switch (local_identity_enum_val)
                        {
                            case Device_t.t_lpa_work_manager_settings_nt_enum.U_LPA_coeff:
                            case Device_t.t_lpa_work_manager_settings_nt_enum.I_LPA_coeff:
                            case Device_t.t_lpa_work_manager_settings_nt_enum.U_LF_coeff_1:
                            case Device_t.t_lpa_work_manager_settings_nt_enum.I_LF_coeff:
                            case Device_t.t_lpa_work_manager_settings_nt_enum.I_LF_coeff_0:
                            case Device_t.t_lpa_work_manager_settings_nt_enum.U_LF_coeff_2:
                            case Device_t.t_lpa_work_manager_settings_nt_enum.U_in_coeff:
                            case Device_t.t_lpa_work_manager_settings_nt_enum.U_in_coeff_0:
                                {
                                    string str = null;
                                    local_hwrp_struct.GetSettingsValueToString((IdentityStruct)local_cntrl.Tag, out str);

                                    ((TextBox)local_cntrl).Text = str;
                                }
                                break;
                        }
                    }
                }
            }
        }
    }
}

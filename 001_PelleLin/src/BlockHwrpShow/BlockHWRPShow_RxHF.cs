/*
 * Builds and refreshes the transmitter and receiver HF tuning rows of a SettingsHolder for one
 * block address. Both methods select the block's settings object by its recorded structure
 * version: from GetActualSettings() for version N0, or from BlockHWRParametersDict for version N1.
 * FillRxHfHWRP adds a bold header for each section and a label and text box for each field it
 * finds, tagging each box with its IdentityStruct. UpdateLPAHWRP later walks the holder's controls
 * and rewrites the text of boxes whose tags name an HF identity, so Fill has to populate the
 * holder before Update has anything to change.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using CommClassLib.Device;
using CommClassLib.Utils;
using PelleLin.Controls;
using PelleLin.Properties;

namespace PelleLin.BlockHwrpShow
{
    public static class BlockHWRPShow_RxHF
    {
        /// <summary>
        /// Appends rows to _settingsHolder, which must be non-null because LineAdd is called on it
        /// on every path. The transmitter section comes first, then the receiver section; when no
        /// settings object exists for the address, both are replaced by a single message line.
        /// </summary>
        public static void FillRxHfHWRP(SettingsHolder _settingsHolder, byte dev_addr, Device_t device)

        {
            // Null unless dev_addr has a structure version of N0 or N1 and the matching dictionary
            // holds the address. For example, an N0 block missing from GetActualSettings() ends up
            // on the message line.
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

            if (local_hwrp_struct != null)
            {
                {

                    {
                        IdentityStruct local_identity;
                        object local_obj;
                        {
                            // Section headers are added whenever settings exist, so a header can
                            // appear with no rows under it if none of its fields are found.
                            Label to_add_lbl = new Label();
                            to_add_lbl.Text = "Передатчик";
                            // The bold font is rebuilt from the default font's family and size,
                            // with only the style changed.
                            var lbl_font = new System.Drawing.Font(to_add_lbl.Font.FontFamily, to_add_lbl.Font.Size, System.Drawing.FontStyle.Bold);
                            to_add_lbl.Font = lbl_font;
                            // An empty Control occupies the value column of the header line.
                            Control to_add_control = new Control();
                            _settingsHolder.LineAdd(to_add_lbl, to_add_control);
                        }

                        // The -1 arguments are passed unchanged for every identity here. The same
                        // struct instance is stored in the text box's Tag so that later updates
                        // can match it.
                        local_identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.TX_SCALE_I, -1, -1);
                        // The scale factors must be boxed as float; any other boxed type, even
                        // double, fails the is-check and skips the row.
                        if (local_hwrp_struct.GetSettingsField(local_identity, out local_obj) && local_obj is float)
                        {
                            Label to_add_lbl = new Label();
                            to_add_lbl.Text = "  Усиление в канале I ";
                            TextBox to_add_tb = new TextBox();
                            to_add_tb.AutoSize = true;
                            to_add_tb.Text = ((float)local_obj).ToString();
                            to_add_tb.TextAlign = HorizontalAlignment.Right;
                            to_add_tb.Tag = local_identity;
                            // Float fields get TextUtils' float key handler, while the shift and
                            // phase fields below get the numeric one.
                            to_add_tb.KeyPress += TextUtils.textBoxFloatFormat_TextChanged;
                            _settingsHolder.LineAdd(to_add_lbl, to_add_tb);
                        }

                        local_identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.TX_SCALE_Q, -1, -1);
                        if (local_hwrp_struct.GetSettingsField(local_identity, out local_obj) && local_obj is float)
                        {
                            Label to_add_lbl = new Label();
                            to_add_lbl.Text = "  Усиление в канале Q ";
                            TextBox to_add_tb = new TextBox();
                            to_add_tb.Text = ((float)local_obj).ToString();
                            to_add_tb.TextAlign = HorizontalAlignment.Right;
                            to_add_tb.Tag = local_identity;
                            to_add_tb.KeyPress += TextUtils.textBoxFloatFormat_TextChanged;
                            _settingsHolder.LineAdd(to_add_lbl, to_add_tb);
                        }

                        local_identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.TX_FREQ_SHIFT, -1, -1);
                        // Frequency shift and phase-register corrections are read as short, so a
                        // value boxed as int or ushort would not match and the row would be
                        // omitted. short.ToString() gives plain digits with a leading minus for
                        // negatives, such as -120.
                        if (local_hwrp_struct.GetSettingsField(local_identity, out local_obj) && local_obj is short)
                        {
                            Label to_add_lbl = new Label();
                            to_add_lbl.Text = "  Частотный сдвиг";
                            TextBox to_add_tb = new TextBox();
                            to_add_tb.Text = ((short)local_obj).ToString();
                            to_add_tb.TextAlign = HorizontalAlignment.Right;
                            to_add_tb.Tag = local_identity;
                            to_add_tb.KeyPress += TextUtils.textBoxNumericFormat_TextChanged;
                            _settingsHolder.LineAdd(to_add_lbl, to_add_tb);
                        }

                        // Tx and Rx rows reuse the same captions, so rows are told apart only by
                        // their Tag identity, not by the label text.
                        local_identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.TX_DDS_PHASE_REG0CORR, -1, -1);
                        if (local_hwrp_struct.GetSettingsField(local_identity, out local_obj) && local_obj is short)
                        {
                            Label to_add_lbl = new Label();
                            to_add_lbl.Text = "  Регистр фазы 1 ";
                            TextBox to_add_tb = new TextBox();
                            to_add_tb.Text = ((short)local_obj).ToString();
                            to_add_tb.TextAlign = HorizontalAlignment.Right;
                            to_add_tb.Tag = local_identity;
                            to_add_tb.KeyPress += TextUtils.textBoxNumericFormat_TextChanged;
                            _settingsHolder.LineAdd(to_add_lbl, to_add_tb);
                        }

                        local_identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.TX_DDS_PHASE_REG2CORR, -1, -1);
                        if (local_hwrp_struct.GetSettingsField(local_identity, out local_obj) && local_obj is short)
                        {
                            Label to_add_lbl = new Label();
                            to_add_lbl.Text = "  Регистр фазы 2 ";
                            TextBox to_add_tb = new TextBox();
                            to_add_tb.Text = ((short)local_obj).ToString();
                            to_add_tb.TextAlign = HorizontalAlignment.Right;
                            to_add_tb.Tag = local_identity;
                            to_add_tb.KeyPress += TextUtils.textBoxNumericFormat_TextChanged;
                            _settingsHolder.LineAdd(to_add_lbl, to_add_tb);
                        }

                    }

                    {
                        {
                            Label to_add_lbl = new Label();
                            to_add_lbl.Text = "Приемник";
                            var lbl_font = new System.Drawing.Font(to_add_lbl.Font.FontFamily, to_add_lbl.Font.Size, System.Drawing.FontStyle.Bold);
                            to_add_lbl.Font = lbl_font;
                            Control to_add_control = new Control();
                            _settingsHolder.LineAdd(to_add_lbl, to_add_control);
                        }

                        // Declared again because the transmitter block's variables went out of
                        // scope when that block ended.
                        IdentityStruct local_identity;
                        {
                            object local_obj;
                            {
                                // Same short-typed pattern as the transmitter fields, keyed by the
                                // RX_ members; the receiver section has no scale fields.
                                local_identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.RX_FREQ_SHIFT, -1, -1);
                                if (local_hwrp_struct.GetSettingsField(local_identity, out local_obj) && local_obj is short)
                                {
                                    Label to_add_lbl = new Label();
                                    to_add_lbl.Text = "  Частотный сдвиг";
                                    TextBox to_add_tb = new TextBox();
                                    to_add_tb.Text = ((short)local_obj).ToString();
                                    to_add_tb.TextAlign = HorizontalAlignment.Right;
                                    to_add_tb.Tag = local_identity;
                                    to_add_tb.KeyPress += TextUtils.textBoxNumericFormat_TextChanged;
                                    _settingsHolder.LineAdd(to_add_lbl, to_add_tb);
                                }

                                local_identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.RX_DDS_PHASE_REG0CORR, -1, -1);
                                if (local_hwrp_struct.GetSettingsField(local_identity, out local_obj) && local_obj is short)
                                {
                                    Label to_add_lbl = new Label();
                                    to_add_lbl.Text = "  Регистр фазы 1 ";
                                    TextBox to_add_tb = new TextBox();
                                    to_add_tb.Text = ((short)local_obj).ToString();
                                    to_add_tb.TextAlign = HorizontalAlignment.Right;
                                    to_add_tb.Tag = local_identity;
                                    to_add_tb.KeyPress += TextUtils.textBoxNumericFormat_TextChanged;
                                    _settingsHolder.LineAdd(to_add_lbl, to_add_tb);
                                }

                                local_identity = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.RX_DDS_PHASE_REG2CORR, -1, -1);
                                if (local_hwrp_struct.GetSettingsField(local_identity, out local_obj) && local_obj is short)
                                {
                                    Label to_add_lbl = new Label();
                                    to_add_lbl.Text = "  Регистр фазы 2 ";
                                    TextBox to_add_tb = new TextBox();
                                    to_add_tb.Text = ((short)local_obj).ToString();
                                    to_add_tb.TextAlign = HorizontalAlignment.Right;
                                    to_add_tb.Tag = local_identity;
                                    to_add_tb.KeyPress += TextUtils.textBoxNumericFormat_TextChanged;
                                    _settingsHolder.LineAdd(to_add_lbl, to_add_tb);
                                }
                            }

                        }
                    }
                }
            }
            else
            {
                // Message line with an empty label in the value column; no tagged boxes are
                // created, so UpdateLPAHWRP finds nothing to refresh afterward.
                Label to_add_lbl = new Label();
                to_add_lbl.Text = "Состояния и калибровки не получены";
                _settingsHolder.LineAdd(to_add_lbl, new Label());
            }
        }

        /// <summary>
        /// Refreshes the HF boxes created by FillRxHfHWRP from the current settings, chosen by the
        /// same version rule. It does nothing when the holder is null or no settings object is
        /// found.
        /// </summary>
        public static void UpdateLPAHWRP(SettingsHolder _settingsHolder, byte dev_addr, Device_t device)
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

                // Every control is checked by index; only those whose Tag is an IdentityStruct
                // with an enum_rxtx_hf_settings_identity PoleIdentity go further, and that
                // is-check comes before the enum cast so the cast cannot fail.
                for (int i = 0; i < cnt; i++)
                {
                    var local_cntrl = _settingsHolder.GetCntrl(i);

                    if (local_cntrl.Tag is IdentityStruct && ((IdentityStruct)local_cntrl.Tag).PoleIdentity is Device_t.enum_rxtx_hf_settings_identity)
                    {
                        var local_identity_enum_val = (Device_t.enum_rxtx_hf_settings_identity)((IdentityStruct)local_cntrl.Tag).PoleIdentity;

                        // The eight identities the fill method can create are listed, plus
                        // tx_save_eeprom_en; controls tagged with unlisted members keep their
                        // current text.
                        switch (local_identity_enum_val)
                        {
                            case Device_t.enum_rxtx_hf_settings_identity.RX_DDS_PHASE_REG0CORR:
                            case Device_t.enum_rxtx_hf_settings_identity.RX_DDS_PHASE_REG2CORR:
                            case Device_t.enum_rxtx_hf_settings_identity.RX_FREQ_SHIFT:
                            case Device_t.enum_rxtx_hf_settings_identity.TX_SCALE_I:
                            case Device_t.enum_rxtx_hf_settings_identity.TX_SCALE_Q:
                            case Device_t.enum_rxtx_hf_settings_identity.TX_DDS_PHASE_REG0CORR:
                            case Device_t.enum_rxtx_hf_settings_identity.TX_DDS_PHASE_REG2CORR:
                            case Device_t.enum_rxtx_hf_settings_identity.TX_FREQ_SHIFT:
                            case Device_t.enum_rxtx_hf_settings_identity.tx_save_eeprom_en:
                                {
                                    string str = null;
                                    // The value text comes from the settings object's own
                                    // formatter, and the control must be a TextBox, or the cast
                                    // throws InvalidCastException.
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

/*
 * Copies the values a user has edited in a block group's settings controls back into the device's
 * current settings objects, one settings holder per block address. For each address the matching
 * settings object is taken from the device. Every control of the paired holder is then examined
 * through the IdentityStruct in its Tag. The enum type of that identity, and for the first chain
 * the device subtype derived from the address, decides how the control's text, number, check state
 * or viewer array is parsed, converted and stored. A successful write gives the control its
 * parent's background, while a failed parse or a rejected write paints it red; some cases change
 * no color at all. Several controls share one stored byte or array (DP2Speed, RX_TX_MODE_KEY,
 * CodingSettings, the APK mode byte, the loop-test Params byte), and each updates it by
 * read-modify-write so that it touches only its own bits. UpdateDataObj is called on each settings
 * object once all of its holder's controls are done.
 */
using System;
using System.Linq;
using PelleLin.BlockSettings.BlockSettingsShow;
using PelleLin.Controls;
using CommClassLib.UserControls;
using CommClassLib.Device;
using CommClassLib.Utils;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using CommClassLib;

namespace PelleLin.BlockSettings.BlockSettingsRead
{
    /// <summary>
    /// Stateless helper with a single routine and no fields. Everything it reads or changes comes
    /// in through the group and device passed to it, or through Device_t.Instance.
    /// </summary>
    public static class BlockSettingsRead_RXSettings
    {
        /// <summary>
        /// Walks the group's holders by index and writes each holder's control values into the
        /// settings object stored under the address at the same index. A holder is skipped without
        /// any color change when it is null or when its address has no settings object. The device
        /// parameter supplies the settings map and the firmware version string used by the channel
        /// table. The analog and output cases instead look up versions through Device_t.Instance.
        /// </summary>
        public static void ReadAllRxUfValues(BlocksGroup bg, Device_t device)
        {
            // Index k of this list must line up with index k of lst_settingsHolder. The loop is
            // bounded by the holder count, so the address list needs at least as many entries or
            // the list indexer throws.
            List<byte> addrList = bg.GetAddrLst();                             // читаем адреса в группе
            // Keyed by block address. Every Get and Set call below goes through an object found in
            // this map.
            Dictionary<byte, BlockSettingsAbstract> curSettingsHolders = device.GetActualSettings();
            // Iterates over holders, not addresses, so any addresses beyond the holder count are
            // never visited.
            for (int k = 0, loopTo = bg.lst_settingsHolder.Count - 1; k <= loopTo; k++)
            {
                byte addr = addrList[k];
                BlockSettingsAbstract curSettings = null;
                // When the address is missing, TryGetValue leaves curSettings null, and the check
                // below then skips the whole holder.
                curSettingsHolders.TryGetValue(addr, out curSettings);
                // A null entry in the holder list is tolerated here and filtered out by the check
                // that follows.
                SettingsHolder settHolder = bg.lst_settingsHolder[k];                            // текущий блок параметров
                // The non-short-circuit operator evaluates both sides. The body runs only when the
                // settings object and the holder both exist.
                if (curSettings is not null & settHolder is not null)
                {
                    // Controls are addressed by position from 0 to GetCntrlsNum() - 1. A count of
                    // zero makes lim -1, so the inner loop does nothing, but UpdateDataObj is
                    // still called for the holder.
                    int lim = settHolder.GetCntrlsNum() - 1;
                    for (int i = 0, loopTo1 = lim; i <= loopTo1; i++)
                    {
                        // Every case below works through this control's Tag and then casts the
                        // control to the concrete type it expects. A control of another type for
                        // its identity makes that cast throw InvalidCastException, which leaves
                        // the method.
                        var cntrl = settHolder.GetCntrl(i);

                        // часть потоков настроек, специализированные под блочные особенности (применяется для вычислительной модели) ------------
                        if (cntrl.Tag is IdentityStruct)
                        {
                            // id starts out as the control's own identity. Several cases replace
                            // it with another identity before reading and writing, such as the
                            // shared DP2Speed or CodingSettings field, or a whole-array form of
                            // the same identity.
                            IdentityStruct id = (IdentityStruct)cntrl.Tag;
                            // The subtype is derived from the address alone. Only RR blocks take
                            // this first chain; every other subtype falls through to the profile
                            // and digital-settings chains further down. The loop-test handling
                            // after those chains runs for every subtype.
                            if (Device_t.GetDeviceSubTypeFromDevAdd(addr) == CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype.RR)
                            {
                                if (id.PoleIdentity is Device_t.enum_profile_exe_pa_identity)
                                {
                                    // Only the profile identity whose integer value is 1 is
                                    // written here, as a byte parsed from a text box. Other
                                    // profile identities are left untouched for this subtype.
                                    if ((int)(Device_t.enum_profile_exe_pa_identity)id.PoleIdentity == 1)
                                    {
                                        // byte.TryParse accepts 0 to 255. Out-of-range or
                                        // non-numeric text fails the parse, the setter is not
                                        // called, and the box turns red. A false return from the
                                        // setter also turns it red.
                                        if (byte.TryParse(((TextBox)cntrl).Text, out byte value) && curSettings.SetSettingsValueFromObject((IdentityStruct)cntrl.Tag, value))
                                        {
                                            // Restoring the parent's background clears a red mark
                                            // left by an earlier failed attempt. A control without
                                            // a parent keeps whatever color it already had.
                                            if (cntrl.Parent is not null)
                                                cntrl.BackColor = cntrl.Parent.BackColor;
                                        }
                                        else
                                            cntrl.BackColor = Color.Red;
                                    }
                                }

                                // настройки общие для двух каналов -------------------------------------
                                else if (id.PoleIdentity is Device_t.CommonPartSettingsEnum)
                                {
                                    // As with the profile identity, only the common-part identity
                                    // whose integer value is 1 is handled, and it is stored as a
                                    // byte.
                                    if ((int)((IdentityStruct)cntrl.Tag).PoleIdentity == 1)
                                    {
                                        if (byte.TryParse(((TextBox)cntrl).Text, out byte value) && curSettings.SetSettingsValueFromObject((IdentityStruct)cntrl.Tag, value))
                                        {
                                            if (cntrl.Parent is not null)
                                                cntrl.BackColor = cntrl.Parent.BackColor;
                                        }
                                        else
                                            cntrl.BackColor = Color.Red;
                                    }
                                }

                                // параметры, упакованные в битовые структуры ____________________________
                                else if (id.PoleIdentity is Device_t.enum_rxtx_hf_settings_identity)
                                {
                                    // The original Tag identity is switched on here, so cases that
                                    // later reassign id still match on the control's own identity.
                                    switch (((IdentityStruct)cntrl.Tag).PoleIdentity)
                                    {
                                        case Device_t.enum_rxtx_hf_settings_identity.LenIntervIPStr:
                                            {
                                                // The stored field must already be an array. The
                                                // viewer's values are copied into it element by
                                                // element, so the stored array's length sets how
                                                // many entries are copied, and the viewer must have
                                                // at least that many.
                                                if (curSettings.GetSettingsField(id, out object val) && val is Array)
                                                {
                                                    decimal[] tempfield = ((ArrayNudViewer)cntrl).Array_to_view;
                                                    for (int j = 0, loopTo4 = ((Array)val).Length - 1; j <= loopTo4; j++)
                                                    {
                                                        // Each viewer value is reduced by one before
                                                        // storing; for example, a shown 5 is stored as 4. A
                                                        // shown 0 would give -1, and the explicit
                                                        // decimal-to-byte conversion throws
                                                        // OverflowException for any result outside 0 to 255.
                                                        byte tByte = (byte)(tempfield[j] - 1M);
                                                        ((Array)val).SetValue(tByte, j);
                                                    }
                                                }

                                                // This case leaves the control's color unchanged.
                                                curSettings.SetSettingsValueFromObject(id, val);
                                                break;
                                            }

                                        // Both frequency identities share this code and differ
                                        // only in which shift is added to the typed value.
                                        case Device_t.enum_rxtx_hf_settings_identity.TxFrequency:
                                        case Device_t.enum_rxtx_hf_settings_identity.RxTxchFrequencyBitF:
                                            {
                                                uint frShift;
                                                // The identity whose integer value is 10 takes the
                                                // receive shift; any other identity reaching this
                                                // case takes the transmit shift.
                                                if ((int)((IdentityStruct)cntrl.Tag).PoleIdentity == 10)
                                                    frShift = BlockSettingsShow_RXSettings.GetRxFrequencyShift(curSettings);
                                                else
                                                    frShift = BlockSettingsShow_RXSettings.GetTxFrequencyShift(curSettings);
                                                // The shift is added to the parsed number; for
                                                // example, text 1000 with a shift of 200 stores
                                                // 1200. If parsing fails, value is 0 and res is
                                                // false, so the sum is never stored and the box
                                                // turns red.
                                                bool res = uint.TryParse(((TextBox)cntrl).Text, out uint value); value = value + frShift;
                                                if (res && curSettings.SetSettingsValueFromObject((IdentityStruct)cntrl.Tag, value))
                                                {
                                                    if (cntrl.Parent is not null)
                                                        cntrl.BackColor = cntrl.Parent.BackColor;
                                                }
                                                else
                                                    cntrl.BackColor = Color.Red;
                                                break;
                                            }

                                        case Device_t.enum_rxtx_hf_settings_identity.IdentRXstr:
                                            {
                                                // Values from this viewer are stored into the
                                                // DP2Speed array, not under IdentRXstr. The
                                                // control's Param1 and Param2 address that array.
                                                id = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.DP2Speed, ((IdentityStruct)cntrl.Tag).Param1, ((IdentityStruct)cntrl.Tag).Param2);
                                                bool res = curSettings.GetSettingsField(id, out object val);
                                                var viewer = (ArrayCbViewer)cntrl;
                                                // Nothing is written and no color is set when the
                                                // field is missing or is not an array.
                                                if (res & val is Array)
                                                {
                                                    var tempfield = viewer.Array_to_view;
                                                    for (int j = 0, loopTo6 = ((Array)val).Length - 1; j <= loopTo6; j++)
                                                    {
                                                        // Keeps the upper four bits of each stored byte and
                                                        // ORs the viewer entry into the lower ones; for
                                                        // example, stored 0xA3 with viewer value 5 gives
                                                        // 0xA5. Bits 4 and 5, which the next two cases
                                                        // manage in the same bytes, are carried over. The
                                                        // entry is not masked, so values are expected to
                                                        // stay within 0 to 15; a larger one also sets upper
                                                        // bits.
                                                        byte tByte = (byte)((byte)((Array)val).GetValue(j) & unchecked((int)0xF0) | tempfield[j]);
                                                        ((Array)val).SetValue(tByte, j);
                                                    }

                                                    curSettings.SetSettingsValueFromObject(id, val);
                                                }

                                                break;
                                            }

                                        case Device_t.enum_rxtx_hf_settings_identity.EnableAutoByteISp:
                                            {
                                                // Also targets the DP2Speed array, but changes only
                                                // bit 5 (0x20) of each byte. All other bits are
                                                // written back as they were read.
                                                id = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.DP2Speed, ((IdentityStruct)cntrl.Tag).Param1, ((IdentityStruct)cntrl.Tag).Param2);
                                                bool resb = curSettings.GetSettingsField(id, out object val);
                                                var viewer = (ArrayTwoPosViewer)cntrl;
                                                if (resb & val is Array)
                                                {
                                                    var tempfield = viewer.Array_to_view;
                                                    for (int j = 0, loopTo8 = ((Array)val).Length - 1; j <= loopTo8; j++)
                                                    {
                                                        byte tbyte;
                                                        // A true entry sets 0x20 and a false one clears it.
                                                        // For example, 0x07 becomes 0x27 when set, and 0x27
                                                        // becomes 0x07 when cleared.
                                                        if (tempfield[j])
                                                            tbyte = (byte)((byte)((Array)val).GetValue(j) | 0x20);
                                                        else
                                                            tbyte = (byte)((byte)((Array)val).GetValue(j) & unchecked((int)~0x20));
                                                        ((Array)val).SetValue(tbyte, j);
                                                    }

                                                    curSettings.SetSettingsValueFromObject(id, val);
                                                }

                                                break;
                                            }

                                        case Device_t.enum_rxtx_hf_settings_identity.AutoReplyEnableBM:
                                            {
                                                // The same read-modify-write on DP2Speed as the
                                                // previous case, but for bit 4 (0x10).
                                                id = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.DP2Speed, ((IdentityStruct)cntrl.Tag).Param1, ((IdentityStruct)cntrl.Tag).Param2);
                                                bool resb = curSettings.GetSettingsField(id, out object val);
                                                var viewer = (ArrayTwoPosViewer)cntrl;
                                                if (resb & val is Array)
                                                {
                                                    var tempfield = viewer.Array_to_view;
                                                    for (int j = 0, loopTo10 = ((Array)val).Length - 1; j <= loopTo10; j++)
                                                    {
                                                        byte tbyte;
                                                        // For example, 0x25 becomes 0x35 when the entry is
                                                        // true and stays 0x25 when it is false.
                                                        if (tempfield[j])
                                                            tbyte = (byte)((byte)((Array)val).GetValue(j) | 0x10);
                                                        else
                                                            tbyte = (byte)((byte)((Array)val).GetValue(j) & unchecked((int)~0x10));
                                                        ((Array)val).SetValue(tbyte, j);
                                                    }

                                                    curSettings.SetSettingsValueFromObject(id, val);
                                                }

                                                break;
                                            }

                                        case Device_t.enum_rxtx_hf_settings_identity.IdentTXstr:
                                            {
                                                // The text is parsed as a float using the current
                                                // culture's number format. It is then scaled by
                                                // 47/100 and rounded with Math.Round, whose default
                                                // rounds halves to the even neighbour. So 100 gives
                                                // 47, and 50 gives 23.5, which rounds to 24.
                                                bool res = float.TryParse(((TextBox)cntrl).Text, out float fvalue);
                                                byte value = (byte)Math.Round(fvalue * 47F / 100F);
                                                // A failed parse leaves fvalue at 0, so value is 0,
                                                // but res keeps it from being stored and the box
                                                // turns red.
                                                if (res && curSettings.SetSettingsValueFromObject((IdentityStruct)cntrl.Tag, value))
                                                {
                                                    if (cntrl.Parent is not null)
                                                        cntrl.BackColor = cntrl.Parent.BackColor;
                                                }
                                                else
                                                    cntrl.BackColor = Color.Red;
                                                break;
                                            }

                                        // These four identities are all combo boxes whose values
                                        // are stored through their enum's string form.
                                        case Device_t.enum_rxtx_hf_settings_identity.Mode_P:
                                        case Device_t.enum_rxtx_hf_settings_identity.en_rs422v_RX:
                                        case Device_t.enum_rxtx_hf_settings_identity.eip_stat_ip_dhcp:
                                        case Device_t.enum_rxtx_hf_settings_identity.mas_identity:
                                            // The combo box text, not its selected index, is
                                            // passed to SetStringToEnum, and a false return turns
                                            // the box red.
                                            if (curSettings.SetStringToEnum((IdentityStruct)cntrl.Tag, ((ComboBox)cntrl).Text))
                                            {
                                                if (cntrl.Parent is not null)
                                                    cntrl.BackColor = cntrl.Parent.BackColor;
                                            }
                                            else
                                                cntrl.BackColor = Color.Red;
                                            break;
                                        case Device_t.enum_rxtx_hf_settings_identity.OwnAdrIP:
                                        case Device_t.enum_rxtx_hf_settings_identity.OwnAdrMAC:
                                        case Device_t.enum_rxtx_hf_settings_identity.SignalStateDeflectionAngle:
                                        case Device_t.enum_rxtx_hf_settings_identity.byte_time_:
                                        case Device_t.enum_rxtx_hf_settings_identity.bit_level:
                                            {
                                                // All five identities take a single byte from 0 to
                                                // 255 per control, including the address identities,
                                                // which are written one byte per control here.
                                                bool res = byte.TryParse(((TextBox)cntrl).Text, out byte bvalue);
                                                if (res && curSettings.SetSettingsValueFromObject((IdentityStruct)cntrl.Tag, bvalue))
                                                {
                                                    if (cntrl.Parent is not null)
                                                        cntrl.BackColor = cntrl.Parent.BackColor;
                                                }
                                                else
                                                    cntrl.BackColor = Color.Red;
                                                break;
                                            }

                                        case Device_t.enum_rxtx_hf_settings_identity.port_udp_proto:
                                            {
                                                // The port value accepts 0 to 65535. Anything else
                                                // fails the parse and turns the box red.
                                                bool res = ushort.TryParse(((TextBox)cntrl).Text, out ushort bvalue);
                                                if (res && curSettings.SetSettingsValueFromObject((IdentityStruct)cntrl.Tag, bvalue))
                                                {
                                                    if (cntrl.Parent is not null)
                                                        cntrl.BackColor = cntrl.Parent.BackColor;
                                                }
                                                else
                                                    cntrl.BackColor = Color.Red;
                                                break;
                                            }

                                        case Device_t.enum_rxtx_hf_settings_identity.NtpServersIpAdr:
                                            {
                                                // The viewer produces the byte array itself, so
                                                // there is no parse step. Only the setter's result
                                                // decides the color.
                                                byte[] bvalue = ((ArrayViewer)cntrl).GetByteArrToView();
                                                if (curSettings.SetSettingsValueFromObject((IdentityStruct)cntrl.Tag, bvalue))
                                                {
                                                    if (cntrl.Parent is not null)
                                                        cntrl.BackColor = cntrl.Parent.BackColor;
                                                }
                                                else
                                                    cntrl.BackColor = Color.Red;
                                                break;
                                            }

                                        // Both analog identities are written from a NumericUpDown
                                        // with a fixed offset added.
                                        case Device_t.enum_rxtx_hf_settings_identity.RyF1_analog:
                                        case Device_t.enum_rxtx_hf_settings_identity.RyF2_analog:
                                            {
                                                // Proceeds only when the settings object already
                                                // holds this field. Otherwise the control is left as
                                                // it is.
                                                if (curSettings.GetSettingsField(id, out object val) == false)
                                                {
                                                    break;
                                                }

                                                Device_t.FirmwareVersion ver;
                                                // Any exception from the lookup, such as a missing
                                                // address key, is caught, and a default-constructed
                                                // FirmwareVersion is used instead.
                                                try
                                                {
                                                    ver = Device_t.Instance.BlocksFirmwareDict[curSettings.GetAddr()];
                                                }
                                                catch
                                                {
                                                    ver = new Device_t.FirmwareVersion();
                                                }

                                                ver.CompareFirmwareVer("1.0.2-2.11.0.0/0");
                                                var rff2targ = (ushort)val; // Не используется

                                                var nud = (NumericUpDown)cntrl;
                                                // Adds 32768 to the box value before storing it as a
                                                // ushort; for example, -1000 becomes 31768 and 0
                                                // becomes 32768. The decimal-to-ushort conversion
                                                // throws OverflowException unless the sum lies
                                                // within 0 to 65535, so the box must stay within
                                                // -32768 to 32767.
                                                ushort value = (ushort)(nud.Value + 32768M);
                                                if (curSettings.SetSettingsValueFromObject(id, value))
                                                {
                                                    // Success here sets white rather than the parent's
                                                    // color used by most other cases.
                                                    nud.BackColor = Color.White;
                                                }
                                                else
                                                {
                                                    nud.BackColor = Color.Red;
                                                }

                                                break;
                                            }

                                        case Device_t.enum_rxtx_hf_settings_identity.Rdctn_msg_rscl:
                                            {
                                                // Handled exactly like the other byte text boxes: 0
                                                // to 255 is stored, anything else turns the box red.
                                                bool res = byte.TryParse(((TextBox)cntrl).Text, out byte bvalue);
                                                if (res && curSettings.SetSettingsValueFromObject((IdentityStruct)cntrl.Tag, bvalue))
                                                {
                                                    if (cntrl.Parent is not null)
                                                        cntrl.BackColor = cntrl.Parent.BackColor;
                                                }
                                                else
                                                    cntrl.BackColor = Color.Red;
                                                break;
                                            }

                                        case Device_t.enum_rxtx_hf_settings_identity.reset_ber_len:
                                        case Device_t.enum_rxtx_hf_settings_identity.log2_time_to_ber_err_rank_sec:
                                        case Device_t.enum_rxtx_hf_settings_identity.log2_time_to_byte_err_rank_sec:
                                        case Device_t.enum_rxtx_hf_settings_identity.MinPauseBeginSendingTM:
                                        case Device_t.enum_rxtx_hf_settings_identity.MinPauseEndSendingTM:
                                        case Device_t.enum_rxtx_hf_settings_identity.LevelFromTxToRx:
                                            {
                                                // These six identities take a signed 16-bit value
                                                // from -32768 to 32767, so negative text is accepted
                                                // here.
                                                bool res = short.TryParse(((TextBox)cntrl).Text, out short bvalue);
                                                if (res && curSettings.SetSettingsValueFromObject((IdentityStruct)cntrl.Tag, bvalue))
                                                {
                                                    if (cntrl.Parent is not null)
                                                        cntrl.BackColor = cntrl.Parent.BackColor;
                                                }
                                                else
                                                    cntrl.BackColor = Color.Red;
                                                break;
                                            }

                                        case Device_t.enum_rxtx_hf_settings_identity.AutoThresholdPorog:
                                        case Device_t.enum_rxtx_hf_settings_identity.TimeAutoThreshold:
                                        case Device_t.enum_rxtx_hf_settings_identity.DelayAutoThreshold:
                                            {
                                                // Parsed as a float with the current culture, so
                                                // which decimal separator the user must type depends
                                                // on the machine's regional settings.
                                                bool res = float.TryParse(((TextBox)cntrl).Text, out float bvalue);
                                                if (res && curSettings.SetSettingsValueFromObject((IdentityStruct)cntrl.Tag, bvalue))
                                                {
                                                    if (cntrl.Parent is not null)
                                                        cntrl.BackColor = cntrl.Parent.BackColor;
                                                }
                                                else
                                                    cntrl.BackColor = Color.Red;
                                                break;
                                            }

                                        case Device_t.enum_rxtx_hf_settings_identity.RX_TX_MODE_KEY:
                                            {
                                                // The mode key is one byte shared by both channel
                                                // controls. It is read with Param1 and Param2 set to
                                                // -1 rather than the control's own parameters. The
                                                // case stops without writing if the field is missing
                                                // or is not a byte.
                                                bool res = curSettings.GetSettingsField(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.RX_TX_MODE_KEY, -1, -1), out object val);
                                                if (res == false || val is not byte)
                                                {
                                                    break;
                                                }

                                                // Отдельные цепочки для двух каналов

                                                // Канал-1
                                                if (cntrl is ArrayTwoPosViewer)
                                                {
                                                    // A two-position viewer rebuilds the whole byte from
                                                    // scratch: element i sets bit i, so [true, false,
                                                    // true] gives 5. Bits not covered by the viewer end
                                                    // up cleared, and the byte read above plays no part
                                                    // on this path. Elements from index 8 on contribute
                                                    // nothing, because the shifted bit truncates to 0 in
                                                    // the byte cast.
                                                    var viewer = (ArrayTwoPosViewer)cntrl;
                                                    byte val_1 = 0;
                                                    var temparr = viewer.Array_to_view;
                                                    for (int bit = 0, loopTo11 = temparr.Length - 1; bit <= loopTo11; bit++)
                                                    {
                                                        if (temparr[bit])
                                                            val_1 |= (byte)(1 << bit);
                                                    }

                                                    curSettings.SetSettingsValueFromObject(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.RX_TX_MODE_KEY, -1, -1), val_1);
                                                    break;
                                                }

                                                // Канал 2
                                                var channel = (byte)id.Param1;
                                                var value = (byte)val;
                                                byte val_2 = 0;
                                                var cbx = (ComboBox)cntrl;

                                                // Channel 7 replaces the low three bits with 1, 2 or
                                                // 6, matched by the selected item's text. For
                                                // example, stored 0x0D with the third text gives
                                                // (0x0D & ~7) | 6 = 0x0E. An item matching none of
                                                // the three texts leaves val_2 at 0, which clears
                                                // those bits.
                                                if (channel == 7) // ТМ выбора скорости
                                                {
                                                    if ((string)cbx.SelectedItem == "ТМ выключена")
                                                        val_2 = 1;
                                                    else if ((string)cbx.SelectedItem == "ТМ включена без инверсии входных данных")
                                                        val_2 = 2;
                                                    else if ((string)cbx.SelectedItem == "ТМ включена с инверсией входных данных")
                                                        val_2 = 6;

                                                    value = (byte)(value & unchecked((int)~0x7));        // убираем биты выбора скорости
                                                    value = (byte)(value | val_2);
                                                }

                                                // Channel 8 uses the selected index for bit 3 (0x8):
                                                // index 0 clears it and index 1 sets it. Any other
                                                // index, including -1 for no selection (which casts
                                                // to 255), leaves the bit as it was.
                                                if (channel == 8) // ТМ выбора диапазонов
                                                {
                                                    val_2 = (byte)cbx.SelectedIndex;
                                                    if (val_2 == 0)
                                                        value = (byte)(value & unchecked((int)~0x8));
                                                    else if (val_2 == 1)
                                                    {
                                                        value = (byte)(value & unchecked((int)~0x8));
                                                        value = (byte)(value | 0x8);
                                                    }
                                                }

                                                // Any Param1 other than 7 or 8 reaches this write
                                                // with the byte unchanged.
                                                curSettings.SetSettingsValueFromObject(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.RX_TX_MODE_KEY, -1, -1), value);
                                                break;
                                            }

                                        case Device_t.enum_rxtx_hf_settings_identity.mgnt_prmt_rx_val:
                                            {
                                                // Only a CheckBox is handled here. Checked stores 1
                                                // and unchecked stores 0, as a uint, and the color
                                                // is not touched.
                                                if ((object)cntrl is System.Windows.Forms.CheckBox)
                                                {
                                                    uint val = (uint)(((CheckBox)cntrl).Checked ? 1 : 0);
                                                    curSettings.SetSettingsValueFromObject((IdentityStruct)cntrl.Tag, val);
                                                }

                                                break;
                                            }

                                        case Device_t.enum_rxtx_hf_settings_identity.CjcWriteAllowRy:
                                            {
                                                var nud = (NumericUpDown)cntrl;
                                                // The box value is truncated toward zero into a
                                                // ushort, and a value outside 0 to 65535 makes the
                                                // conversion throw. The control is set white before
                                                // the write and stays white whatever the setter
                                                // returns.
                                                ushort val = (ushort)nud.Value;
                                                nud.BackColor = Color.White;
                                                curSettings.SetSettingsValueFromObject((IdentityStruct)cntrl.Tag, val);
                                                break;
                                            }
                                    }
                                }

                                // параметры автоконтроля _________________________________________
                                else if (id.PoleIdentity is Device_t.enum_apk_intervals_identity)
                                {
                                    // The uint cast turns a negative identity value into a large
                                    // number. So only interval identities whose integer value is 0
                                    // to 4 are written, each as a byte from the text box.
                                    if ((uint)(int)(Device_t.enum_apk_intervals_identity)id.PoleIdentity <= 4U)
                                    {
                                        if (byte.TryParse(((TextBox)cntrl).Text, out byte value) && curSettings.SetSettingsValueFromObject((IdentityStruct)cntrl.Tag, value))
                                        {
                                            if (cntrl.Parent is not null)
                                                cntrl.BackColor = cntrl.Parent.BackColor;
                                        }
                                        else
                                            cntrl.BackColor = Color.Red;
                                    }
                                }
                                else if (id.PoleIdentity is Device_t.enum_apk_settings_identity)
                                {
                                    switch ((Device_t.enum_apk_settings_identity)id.PoleIdentity)
                                    {
                                        case Device_t.enum_apk_settings_identity.apk_intrfc:
                                            {
                                                var cbx = (ComboBox)cntrl;
                                                // apk_intrfc, apk_on and apkPeriod each turn the
                                                // combo box text into their own value through that
                                                // type's Parse helper and store the result.
                                                if (curSettings.SetSettingsValueFromObject(id, Device_t.ApkProtocolTypeEx.Parse(cbx.Text)))
                                                {
                                                    if (cntrl.Parent is not null)
                                                        cntrl.BackColor = cntrl.Parent.BackColor;
                                                }
                                                else
                                                    cntrl.BackColor = Color.Red;
                                                break;
                                            }

                                        case Device_t.enum_apk_settings_identity.apk_on:
                                            {
                                                var cbx = (ComboBox)cntrl;
                                                if (curSettings.SetSettingsValueFromObject(id, Device_t.ApkAutocontrolTypeEx.Parse(cbx.Text)))
                                                {
                                                    if (cntrl.Parent is not null)
                                                        cntrl.BackColor = cntrl.Parent.BackColor;
                                                }
                                                else
                                                    cntrl.BackColor = Color.Red;
                                                break;
                                            }

                                        case Device_t.enum_apk_settings_identity.apkPeriod:
                                            {
                                                var cbx = (ComboBox)cntrl;
                                                if (curSettings.SetSettingsValueFromObject(id, Device_t.ApkAutocontrolPeriodEx.Parse(cbx.Text)))
                                                {
                                                    if (cntrl.Parent is not null)
                                                        cntrl.BackColor = cntrl.Parent.BackColor;
                                                }
                                                else
                                                    cntrl.BackColor = Color.Red;
                                                break;
                                            }

                                        case Device_t.enum_apk_settings_identity.pu_type:
                                        case Device_t.enum_apk_settings_identity.Tus:
                                        case Device_t.enum_apk_settings_identity.Teh:
                                            {
                                                // These three identities are plain byte text boxes
                                                // that accept 0 to 255.
                                                if (byte.TryParse(((TextBox)cntrl).Text, out byte value) && curSettings.SetSettingsValueFromObject((IdentityStruct)cntrl.Tag, value))
                                                {
                                                    if (cntrl.Parent is not null)
                                                        cntrl.BackColor = cntrl.Parent.BackColor;
                                                }
                                                else
                                                    cntrl.BackColor = Color.Red;
                                                break;
                                            }

                                        case Device_t.enum_apk_settings_identity.mode:
                                            {
                                                // Param1 is a bit mask inside the shared mode byte,
                                                // which is read and written under the identity with
                                                // -1 parameters. Index 0 clears the mask bits and
                                                // index 1 sets them; for example, stored 0x05 with
                                                // mask 0x02 becomes 0x07 at index 1. Any other index
                                                // writes the byte back unchanged.
                                                byte bitnum = (byte)id.Param1;
                                                var cbx = (ComboBox)cntrl;
                                                id = new IdentityStruct(Device_t.enum_apk_settings_identity.mode, -1, -1);
                                                byte val = curSettings.GetSettingsByte(id);
                                                if (cbx.SelectedIndex == 0)
                                                    val = (byte)(val & ~bitnum);
                                                else if (cbx.SelectedIndex == 1)
                                                    val = (byte)(val | bitnum);
                                                if (curSettings.SetSettingsValueFromObject(id, val))
                                                {
                                                    if (cntrl.Parent is not null)
                                                        cntrl.BackColor = cntrl.Parent.BackColor;
                                                }
                                                else
                                                    cntrl.BackColor = Color.Red;
                                                break;
                                            }
                                    }
                                }
                                else if (id.PoleIdentity is Device_t.enum_apk_params_identity)
                                {
                                    // The same 0-to-4 filter as the interval identities, here
                                    // applied to the parameter identities, each stored as a byte.
                                    if ((uint)(int)(Device_t.enum_apk_params_identity)id.PoleIdentity <= 4U)
                                    {
                                        if (byte.TryParse(((TextBox)cntrl).Text, out byte value) && curSettings.SetSettingsValueFromObject((IdentityStruct)cntrl.Tag, value))
                                        {
                                            if (cntrl.Parent is not null)
                                                cntrl.BackColor = cntrl.Parent.BackColor;
                                        }
                                        else
                                            cntrl.BackColor = Color.Red;
                                    }
                                }
                                else if (id.PoleIdentity is Device_t.enum_apk_standard_proto_identity)
                                {
                                    switch ((Device_t.enum_apk_standard_proto_identity)id.PoleIdentity)
                                    {
                                        // These pattern cases with a when clause match exactly the
                                        // listed values, just like constant cases. All six store
                                        // one byte from the text box.
                                        case var case8 when case8 == Device_t.enum_apk_standard_proto_identity.Ph:
                                        case var case9 when case9 == Device_t.enum_apk_standard_proto_identity.TimeBetween:
                                        case var case10 when case10 == Device_t.enum_apk_standard_proto_identity.TimeDelayPh:
                                        case var case11 when case11 == Device_t.enum_apk_standard_proto_identity.TimeDelayTh:
                                        case var case12 when case12 == Device_t.enum_apk_standard_proto_identity.DurationSignTh:
                                        case var case13 when case13 == Device_t.enum_apk_standard_proto_identity.IntervalSignTh:
                                            {
                                                if (byte.TryParse(((TextBox)cntrl).Text, out byte value) && curSettings.SetSettingsValueFromObject((IdentityStruct)cntrl.Tag, value))
                                                {
                                                    if (cntrl.Parent is not null)
                                                        cntrl.BackColor = cntrl.Parent.BackColor;
                                                }
                                                else
                                                    cntrl.BackColor = Color.Red;
                                                break;
                                            }
                                    }
                                }
                            } // потоки, специализированные под модель УЗС-0409 ______________________________________________

                            else if (cntrl.Tag is IdentityStruct && ((IdentityStruct)cntrl.Tag).PoleIdentity is Device_t.enum_profile_exe_pa_identity)
                            {
                                if ((int)(Device_t.enum_profile_exe_pa_identity)((IdentityStruct)cntrl.Tag).PoleIdentity == 1)
                                {
                                    if (byte.TryParse(((TextBox)cntrl).Text, out byte value) && curSettings.SetSettingsValueFromObject((IdentityStruct)cntrl.Tag, value))
                                    {
                                        if (cntrl.Parent is not null)
                                            cntrl.BackColor = cntrl.Parent.BackColor;
                                    }
                                    else
                                        cntrl.BackColor = Color.Red;
                                }
                            }

                            // специфические настройки блока передачи УЗС-0409 в группе УЗП --------------------------------------
                            else if (cntrl.Tag is IdentityStruct && ((IdentityStruct)cntrl.Tag).PoleIdentity is CommClassLib.Device.Device_t.enum_rxtx_dgtl_settings_identity)
                            {
                                // Also reached only for non-RR subtypes. The cases mix combo
                                // boxes, numeric boxes, viewers, check boxes and one signed text
                                // box.
                                switch ((CommClassLib.Device.Device_t.enum_rxtx_dgtl_settings_identity)((IdentityStruct)cntrl.Tag).PoleIdentity)
                                {
                                    case CommClassLib.Device.Device_t.enum_rxtx_dgtl_settings_identity.TypeChR:
                                    case CommClassLib.Device.Device_t.enum_rxtx_dgtl_settings_identity.TypeIntf:
                                    case CommClassLib.Device.Device_t.enum_rxtx_dgtl_settings_identity.Mode_P:
                                    case CommClassLib.Device.Device_t.enum_rxtx_dgtl_settings_identity.decrypt_mode:
                                    case CommClassLib.Device.Device_t.enum_rxtx_dgtl_settings_identity.eIPst_ip_dhcp:
                                        // As in the RR chain, these combo boxes go through
                                        // SetStringToEnum by their text.
                                        if (curSettings.SetStringToEnum((IdentityStruct)cntrl.Tag, ((ComboBox)cntrl).Text))
                                        {
                                            if (cntrl.Parent is not null)
                                                cntrl.BackColor = cntrl.Parent.BackColor;
                                        }
                                        else
                                            cntrl.BackColor = Color.Red;
                                        break;
                                    case CommClassLib.Device.Device_t.enum_rxtx_dgtl_settings_identity.TableChan:
                                        {
                                            // The channel table must be stored as a uint array.
                                            // Otherwise nothing is written, neither the table nor
                                            // its CRC.
                                            if (curSettings.GetSettingsField(id, out object val) == false || val is not uint[])
                                            {
                                                break;
                                            }

                                            // A fresh zeroed array of the same length is filled
                                            // entirely from the viewer, so the previously stored
                                            // bits are replaced, not merged.
                                            var rval = new uint[((uint[])val).Length];
                                            ushort resval = 0;
                                            var view = (ArrayCbViewer)cntrl;
                                            byte len;
                                            // The version test is a substring match on the string
                                            // returned by the device. Any version text containing
                                            // that fragment limits the table to 32 channels, and
                                            // words 2 and 3 then stay zero.
                                            if (device.GetFirmwareVerString(curSettings.GetAddr()).Contains("2.9.17"))
                                                len = 32;              // версия 2.9.17 ограничена 32 каналами
                                            else
                                                len = 64;
                                            var views = view.Array_to_view;
                                            // Only bits 0 and 1 of each viewer entry are used. The
                                            // viewer must hold at least len entries, and the
                                            // stored array needs at least four words for 64
                                            // channels or two for 32.
                                            for (int ch = 0, loopTo14 = len - 1; ch <= loopTo14; ch++)
                                            {
                                                int objnum, bitnum;
                                                objnum = 0;
                                                bitnum = 1;
                                                int shift = ch;
                                                // Channels 0 to 31 put bit 0 into word 0 and bit 1
                                                // into word 1. Channels 32 to 63 use words 2 and 3
                                                // with the shift reduced by 32. For example, channel
                                                // 35 with view value 3 sets bit 3 of both word 2 and
                                                // word 3.
                                                if (shift >= 32)
                                                {
                                                    objnum = objnum + 2;
                                                    bitnum = bitnum + 2;
                                                    shift = shift - 32;
                                                }
                                                byte rbyte = (byte)(views[ch] & 1);
                                                byte ibyte = (byte)((views[ch] & 2) >> 1);

                                                rval[objnum] = rval[objnum] | (uint)((uint)rbyte << shift);    // бит-упакованность (каждой параметр использует только 1 бит)
                                                rval[bitnum] = rval[bitnum] | (uint)((uint)ibyte << shift);

                                                // контрольная сумма
                                                var cbyte = new byte[rval.Length * 4]; // 4 = sizeof(UInt32)
                                                // The CRC input is every word of the table laid out
                                                // in BitConverter's byte order, four bytes per word,
                                                // one after another.
                                                int strt;
                                                strt = 0;
                                                var loopTo15 = rval.Length - 1;
                                                for (int irval = 0; irval <= loopTo15; irval++)
                                                {
                                                    var cbuff = BitConverter.GetBytes(rval[irval]);
                                                    cbuff.CopyTo(cbyte, strt);      // объединяем части
                                                    strt += cbuff.Length;
                                                }

                                                // Recomputed after each channel. The value left
                                                // after the last channel is the one that covers the
                                                // fully packed table and gets stored.
                                                resval = (ushort)CrcTool.CRC16ArrTable(cbyte, cbyte.Length);
                                            }

                                            curSettings.SetSettingsValueFromObject(id, rval);
                                            // The CRC is stored under TableChanCRC with the same
                                            // Param1 and Param2 as the table control, and is
                                            // written after the table itself.
                                            curSettings.SetSettingsValueFromObject(new IdentityStruct(Device_t.enum_rxtx_dgtl_settings_identity.TableChanCRC, ((IdentityStruct)cntrl.Tag).Param1, ((IdentityStruct)cntrl.Tag).Param2), resval);
                                            break;
                                        }

                                    case CommClassLib.Device.Device_t.enum_rxtx_dgtl_settings_identity.Ry1_out:
                                    case CommClassLib.Device.Device_t.enum_rxtx_dgtl_settings_identity.Ry2_out:
                                        {
                                            // Stops without any write when this output identity
                                            // has no stored value.
                                            if (curSettings.GetSettingsField(id, out object val) == false)
                                            {
                                                break;
                                            }

                                            Device_t.FirmwareVersion ver;
                                            try
                                            {
                                                // As in the analog case, a failed firmware lookup
                                                // falls back to a default FirmwareVersion, and is417
                                                // then reflects the comparison made with that
                                                // default.
                                                ver = Device_t.Instance.BlocksFirmwareDict[curSettings.GetAddr()];
                                            }
                                            catch
                                            {
                                                ver = new Device_t.FirmwareVersion();
                                            }

                                            bool is417 = ver.CompareFirmwareVer("1.0.2-2.11.0.0/0") >= 0;
                                            // The stored value must be a boxed ushort for this
                                            // unboxing to succeed.
                                            var defval = (ushort)val;
                                            var nud = (NumericUpDown)cntrl;
                                            // Truncates the box value to a ushort. A negative or
                                            // too large box value makes the decimal conversion
                                            // throw OverflowException.
                                            var value = (ushort)nud.Value;
                                            // The offset is kept only if the stored value is
                                            // already above 32768 and the firmware qualifies; in
                                            // every other case the box value is written as
                                            // entered.
                                            if (defval > 32768 & is417)
                                            {
                                                // For example, stored 40000 on qualifying firmware
                                                // with a box value of 100 stores 32868. Stored 100
                                                // stores the box value 100 as it is.
                                                value = (ushort)(value + 32768);
                                            }
                                            else
                                            {
                                                value = (ushort)nud.Value;
                                            }
                                            if (curSettings.SetSettingsValueFromObject(id, value))
                                            {
                                                nud.BackColor = Color.White;
                                            }
                                            else
                                            {
                                                nud.BackColor = Color.Red;
                                            }

                                            break;
                                        }

                                    case CommClassLib.Device.Device_t.enum_rxtx_dgtl_settings_identity.modem_siml_fdbckLvl:
                                    case CommClassLib.Device.Device_t.enum_rxtx_dgtl_settings_identity.crptd_wtdg_rplyDlyVar:
                                        {
                                            var nud = (NumericUpDown)cntrl;
                                            // Both identities store the numeric box value as a
                                            // byte. Fractions are dropped, and a value outside 0
                                            // to 255 makes the conversion throw.
                                            byte value = (byte)nud.Value;
                                            if (curSettings.SetSettingsValueFromObject((IdentityStruct)cntrl.Tag, value))
                                            {
                                                if (cntrl.Parent is not null)
                                                    cntrl.BackColor = cntrl.Parent.BackColor;
                                            }
                                            else
                                                cntrl.BackColor = Color.Red;
                                            break;
                                        }

                                    case CommClassLib.Device.Device_t.enum_rxtx_dgtl_settings_identity.crptd_wtdg_flags:
                                        {
                                            uint value = 0U;
                                            var av = (ArrayTwoPosViewer)cntrl;
                                            var view = av.Array_to_view;
                                            // Each true element sets the matching bit of a 32-bit
                                            // mask; for example, [true, true, false, true] gives
                                            // 11.
                                            for (int bit = 0, loopTo16 = view.Length - 1; bit <= loopTo16; bit++)
                                            {
                                                if (view[bit])
                                                    value |= 1U << bit;
                                            }

                                            // Replacing Param2 with -1 fetches the whole array.
                                            // The control's own Param2 is then the index at which
                                            // its mask is placed.
                                            id = new IdentityStruct(((IdentityStruct)cntrl.Tag).PoleIdentity, ((IdentityStruct)cntrl.Tag).Param1, -1);

                                            // A missing or non-array field turns the control red
                                            // here, rather than leaving its color alone.
                                            if (curSettings.GetSettingsField(id, out object val) == false || val is not Array)
                                            {
                                                cntrl.BackColor = Color.Red;
                                                break;
                                            }

                                            ((Array)val).SetValue(value, (int)((IdentityStruct)cntrl.Tag).Param2);
                                            // The whole array, with this control's element
                                            // replaced, is written back under the whole-array
                                            // identity.
                                            if (curSettings.SetSettingsValueFromObject(id, val))
                                            {
                                                if (cntrl.Parent is not null)
                                                    cntrl.BackColor = cntrl.Parent.BackColor;
                                            }
                                            else
                                                cntrl.BackColor = Color.Red;
                                            break;
                                        }

                                    case CommClassLib.Device.Device_t.enum_rxtx_dgtl_settings_identity.ParityBit_P1:
                                    case CommClassLib.Device.Device_t.enum_rxtx_dgtl_settings_identity.ParityBit_P_IP:
                                    case CommClassLib.Device.Device_t.enum_rxtx_dgtl_settings_identity.ParityBit_P_PT:
                                        {
                                            // Parity bits use a 64-bit mask built the same way, so
                                            // viewer positions 0 to 63 map to bits 0 to 63.
                                            ulong value = 0UL;
                                            var av = (ArrayTwoPosViewer)cntrl;
                                            var view = av.Array_to_view;
                                            for (int bit = 0, loopTo17 = view.Length - 1; bit <= loopTo17; bit++)
                                            {
                                                if (view[bit])
                                                    value |= 1UL << bit;
                                            }

                                            if (curSettings.SetSettingsValueFromObject((IdentityStruct)cntrl.Tag, value))
                                            {
                                                if (cntrl.Parent is not null)
                                                    cntrl.BackColor = cntrl.Parent.BackColor;
                                            }
                                            else
                                                cntrl.BackColor = Color.Red;
                                            break;
                                        }

                                    case CommClassLib.Device.Device_t.enum_rxtx_dgtl_settings_identity.ParityTransform:
                                        {
                                            // The parity-transform and reset-request flags both
                                            // live in the CodingSettings byte for the control's
                                            // Param1, read as a whole with Param2 set to -1. This
                                            // case changes only bit 7 (0x80).
                                            id = new IdentityStruct(CommClassLib.Device.Device_t.enum_rxtx_dgtl_settings_identity.CodingSettings, ((IdentityStruct)cntrl.Tag).Param1, -1);

                                            if (curSettings.GetSettingsField(id, out object val) && val is byte)
                                            {
                                                var withBlock = (CheckBox)cntrl;
                                                // Clears bit 7 and sets it again only when checked.
                                                // For example, 0x05 checked becomes 0x85, and 0x85
                                                // unchecked becomes 0x05.
                                                val = (byte)((byte)val & unchecked((int)~0x80) | (withBlock.Checked ? 0x80 : 0));
                                            }
                                            curSettings.SetSettingsValueFromObject(id, val);
                                            break;
                                        }

                                    case CommClassLib.Device.Device_t.enum_rxtx_dgtl_settings_identity.Rst_ReqAdr_flag:
                                        {
                                            // Same shared CodingSettings byte, but this flag
                                            // changes only bit 6 (0x40). Each of the two check
                                            // boxes re-reads the byte before changing its own bit,
                                            // so the other flag's bit is carried over.
                                            id = new IdentityStruct(CommClassLib.Device.Device_t.enum_rxtx_dgtl_settings_identity.CodingSettings, ((IdentityStruct)cntrl.Tag).Param1, -1);

                                            if (curSettings.GetSettingsField(id, out object val) && val is byte)
                                            {
                                                var withBlock = (CheckBox)cntrl;
                                                // For example, 0x85 checked becomes 0xC5, and 0xC5
                                                // unchecked becomes 0x85.
                                                val = (byte)((byte)val & unchecked((int)~0x40) | (withBlock.Checked ? 0x40 : 0));
                                            }
                                            curSettings.SetSettingsValueFromObject(id, val);
                                            break;
                                        }

                                    case CommClassLib.Device.Device_t.enum_rxtx_dgtl_settings_identity.DemolatorShiftValue:
                                        {
                                            // This value is parsed as a signed byte, so the text
                                            // must lie within -128 to 127.
                                            bool res = sbyte.TryParse(((TextBox)cntrl).Text, out sbyte value);
                                            if (res && curSettings.SetSettingsValueFromObject((IdentityStruct)cntrl.Tag, value))
                                            {
                                                if (cntrl.Parent is not null)
                                                    cntrl.BackColor = cntrl.Parent.BackColor;
                                            }
                                            else
                                                cntrl.BackColor = Color.Red;
                                            break;
                                        }
                                }
                            } // __________________________________________________________________________________________________


                            // общие потоки настроек (применяется для каждой модели + вычислительной модели) ---------------

                            // настройки, упакованные в битовые структуры ___________________________________________
                            if (cntrl.Tag is IdentityStruct && ((IdentityStruct)cntrl.Tag).PoleIdentity is Device_t.t_loop_test_enum)
                            {
                                // id still equals the control's Tag here, because the branches
                                // that reassign id only run for other identity types, so the
                                // repeated type test passes.
                                var vartype0 = id.PoleIdentity;
                                if (vartype0 is Device_t.t_loop_test_enum)
                                {
                                    switch ((Device_t.t_loop_test_enum)vartype0)
                                    {
                                        case Device_t.t_loop_test_enum.Params:
                                            {
                                                // Param1 is a bit mask inside the shared Params
                                                // byte. The check box sets or clears those bits and
                                                // leaves the rest; for example, 0x03 with mask 0x04
                                                // checked gives 0x07.
                                                byte strLed = (byte)id.Param1;
                                                var val = curSettings.GetSettingsByte(Device_t.t_loop_test_enum.Params, -1, -1);
                                                var cb = (CheckBox)cntrl;
                                                val = (byte)(val & ~strLed | (!cb.Checked ? 0 : strLed));
                                                // This overload takes the value first, followed by
                                                // the identity and its two parameters separately.
                                                // This case sets no color.
                                                curSettings.SetSettingsValueFromObject(val, Device_t.t_loop_test_enum.Params, -1, -1);
                                                break;
                                            }

                                        case Device_t.t_loop_test_enum.TestCmd:
                                            {
                                                // Numeric box values are truncated: TestCmd to a
                                                // byte and PeriodM below to a ushort. A value out of
                                                // the target range makes the conversion throw.
                                                var val = (byte)((NumericUpDown)cntrl).Value;
                                                if (curSettings.SetSettingsValueFromObject(id, val))
                                                {
                                                    if (cntrl.Parent is not null)
                                                        cntrl.BackColor = cntrl.Parent.BackColor;
                                                }
                                                else
                                                    cntrl.BackColor = Color.Red;
                                                break;
                                            }

                                        case Device_t.t_loop_test_enum.PeriodM:
                                            {
                                                // For example, a box value of 1500 is stored as
                                                // 1500, while 70000 would throw instead of being
                                                // stored.
                                                var val = (ushort)((NumericUpDown)cntrl).Value;
                                                if (curSettings.SetSettingsValueFromObject(id, val))
                                                {
                                                    if (cntrl.Parent is not null)
                                                        cntrl.BackColor = cntrl.Parent.BackColor;
                                                }
                                                else
                                                    cntrl.BackColor = Color.Red;
                                                break;
                                            }
                                    }
                                }
                            } // __________________________________________________________________________________________
                        }

                    }

                    // Called once per holder, after every one of its controls has been processed,
                    // and only when both the holder and its settings object exist.
                    curSettings.UpdateDataObj();
                }
            }
        }
    }
}

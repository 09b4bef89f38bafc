/*
 * Writes one field of a digital receive/transmit settings record, chosen by an identity enum, into
 * whichever of three in-memory settings arrays matches the block's structure version (0, 1 or 2),
 * then recomputes that record's CRC16. The address gives both the version entry in
 * DictBlockStructureVersion and the record's slot, and the switch converts the object value by its
 * runtime type before storing it. For versions 1 and 2 both channels are then forced to master
 * mode. The CRC is computed last, so the checksum always covers the freshly written field and the
 * forced master setting. Returns whether a value was actually stored.
 */
using System;

namespace CommClassLib.Device
{
    using CommClassLib.Utils;
    public partial class Device_t
    {
        #region --------------- Структуры настроек CBNT --------------------
        /// <summary>
        /// _addr selects the version entry and the record; enumViewDescriptor picks the field;
        /// _index1 selects a channel (in version 0, a slot of channels_types) and _index2 a word of
        /// allwd2exe_com. val is matched by its exact runtime type, so a boxed int passed for a
        /// UInt16 or byte field matches no branch. Returns true only when a value was stored, yet
        /// the CRC is refreshed whenever the record exists for a known version, even on a false
        /// result.
        /// </summary>
        public bool SetRxTxDgtlSettingsValue(byte _addr, enum_rxtx_dgtl_settings_identity enumViewDescriptor,
                                                             Int32 _index1, Int32 _index2, object val)
        {
            // Stays false for an unknown version, a missing record, a null reserve, an identity
            // with no handling, a val of the wrong type, an unmatched string or a failed parse.
            bool isSetted = false;
            // Records are numbered from address 52: address 52 maps to slot 0, address 53 to slot
            // 1. The result is cast to byte, so the Length checks below are what decide whether
            // the slot exists.
            byte index = (byte)(_addr - 52);
            // The version number stored for this address chooses which settings array is edited;
            // any other version skips every branch, touches no record and returns false.
            if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 0)
            {
                // Fields are written only when the array exists, has a slot at index and that
                // record's reserve array is non-null; a null reserve skips the switch but not the
                // CRC step below.
                if (dev_rx_dgtl_v000_settings != null && dev_rx_dgtl_v000_settings.Length > index &&
                    dev_rx_dgtl_v000_settings[index].reserve != null)
                {
                    switch (enumViewDescriptor)
                    {
                        // Takes a boxed UInt16 or a decimal string. TryParse writes its out
                        // argument even on failure, so "abc" or "70000" (above 65535) leaves
                        // dev_version at 0 and returns false.
                        case enum_rxtx_dgtl_settings_identity.DEV_VERSION:
                            // тут только число
                            if (val is UInt16) { dev_rx_dgtl_v000_settings[index].dev_version = (UInt16)val; isSetted = true; }
                            else if (val is string) isSetted = UInt16.TryParse((string)val, out dev_rx_dgtl_v000_settings[index].dev_version);
                            break;
                        // Same pattern for a byte: "0" to "255" parse, while "256" fails, zeroes
                        // location_in_cbnt and returns false.
                        case enum_rxtx_dgtl_settings_identity.LOCATION:
                            if (val is byte) { dev_rx_dgtl_v000_settings[index].location_in_cbnt = (byte)val; isSetted = true; }
                            else if (val is string) isSetted = byte.TryParse((string)val, out dev_rx_dgtl_v000_settings[index].location_in_cbnt);
                            break;
                        // In version 0 the channel type is a raw byte in channels_types, and
                        // _index1 is used as given, so the caller must pass a valid slot.
                        case enum_rxtx_dgtl_settings_identity.CHN_TYPE: // rx_tx_dgtl.channels_types[2]
                            if (val is byte) { dev_rx_dgtl_v000_settings[index].rx_tx_dgtl.channels_types[_index1] = (byte)val; isSetted = true; }
                            else if (val is string) isSetted = byte.TryParse((string)val, out dev_rx_dgtl_v000_settings[index].rx_tx_dgtl.channels_types[_index1]);

                            break;
                        // Stores the caller's array reference, not a copy, so later changes to
                        // that array show up in this record. A null val fails the type test and
                        // nothing is stored.
                        case enum_rxtx_dgtl_settings_identity.RESERVE:
                            if (val is byte[]) { dev_rx_dgtl_v000_settings[index].reserve = (byte[])val; isSetted = true; }
                            break;
                    };
                };
                // isSetted is already decided here; this guard only stops the CRC step when no
                // record exists at index.
                if (dev_rx_dgtl_v000_settings == null || dev_rx_dgtl_v000_settings.Length <= index) return isSetted;
                // The CRC covers the marshalled record minus its last two bytes, which the code
                // treats as the crc field itself: for a 40-byte image the checksum is taken over
                // bytes 0 to 37. It must come after the field write, or the stored CRC would
                // describe the old contents.
                byte[] block = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v000_settings[index]);
                Array.Resize(ref block, block.Length - sizeof(UInt16));
                // The CRC result is narrowed to UInt16; writing it changes only the excluded tail,
                // so the covered bytes and their checksum stay consistent.
                dev_rx_dgtl_v000_settings[index].crc = (UInt16)CrcTool.CRC16ArrTable(block, block.Length);
            }
            else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 1)
            {
                // Version 1 applies the same guard to its own array; per-channel fields sit under
                // rx_tx_dgtl.by_channel[_index1].
                if (dev_rx_dgtl_v001_settings != null && dev_rx_dgtl_v001_settings.Length > index &&
                    dev_rx_dgtl_v001_settings[index].reserve != null)
                {
                    switch (enumViewDescriptor)
                    {
                        // As in version 0: a boxed UInt16 or a string, and a failed parse leaves
                        // the field at 0.
                        case enum_rxtx_dgtl_settings_identity.DEV_VERSION:
                            // тут только число
                            if (val is UInt16) { dev_rx_dgtl_v001_settings[index].dev_version = (UInt16)val; isSetted = true; }
                            else if (val is string) isSetted = UInt16.TryParse((string)val, out dev_rx_dgtl_v001_settings[index].dev_version);
                            break;
                        case enum_rxtx_dgtl_settings_identity.LOCATION:
                            if (val is byte) { dev_rx_dgtl_v001_settings[index].location_in_cbnt = (byte)val; isSetted = true; }
                            else if (val is string) isSetted = byte.TryParse((string)val, out dev_rx_dgtl_v001_settings[index].location_in_cbnt);
                            break;
                        // Rebuilds relaying_mask from scratch. It is cleared first so no bit of
                        // the old value survives, then element j sets bit j: {true,false,true}
                        // gives 0b101 = 5. An empty array gives 0 and still counts as set. C#
                        // takes a ulong shift count modulo 64, so only the first 64 entries map to
                        // distinct bits.
                        case enum_rxtx_dgtl_settings_identity.RELAYING_MASK:
                            if (val is bool[])
                            {
                                bool[] tmp = (bool[])val;
                                dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_mask = 0;
                                for (Int32 j = 0; j < tmp.Length; j++)
                                {
                                    if (tmp[j])
                                        dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_mask |= (UInt64)(1UL << j);
                                }
                                isSetted = true;
                            }
                            break;
                        // Bit 7 of relaying_dir holds this flag and the low bits hold the
                        // direction written by TRANSL_DIR. The flag is cleared with 0x7f and, for
                        // true, set with 0x80: a value of 0x02 becomes 0x82 for true and stays
                        // 0x02 for false.
                        case enum_rxtx_dgtl_settings_identity.SHOW_RETRANSL_CMD:
                            if (val is bool)
                            {
                                var tmp_val = dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir;
                                // очищаем
                                dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir = (byte)
                                                    (tmp_val & 0x7f);
                                // записываем
                                if ((bool)val)
                                    dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.
                                        by_channel[_index1].cmds_func_sett.relaying_dir = (byte)(dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.
                                                                        by_channel[_index1].cmds_func_sett.relaying_dir | 0x80);
                                isSetted = true;
                            }
                            break;
                        // Keeps only bit 7 of the old value and puts 0, 1 or 2 into the low bits:
                        // 0x81 with the CH2 string becomes 0x82, and with the NONE string becomes
                        // 0x80. The == comparisons are ordinal and case-sensitive; any other
                        // string changes nothing and returns false.
                        case enum_rxtx_dgtl_settings_identity.TRANSL_DIR:
                            if (val is string)
                            {
                                var tmp_val = dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir;
                                // очищаем
                                if ((string)val == Device_t.DGTL_RX_TRANSL_DIR_NONE)
                                { dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir = (byte)((tmp_val & 0x80) | 0); isSetted = true; }
                                else if ((string)val == Device_t.DGTL_RX_TRANSL_DIR_CH1)
                                { dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir = (byte)((tmp_val & 0x80) | 1); isSetted = true; }
                                if ((string)val == Device_t.DGTL_RX_TRANSL_DIR_CH2)
                                { dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir = (byte)((tmp_val & 0x80) | 2); isSetted = true; }
                            }
                            break;
                        // Same clear-then-set construction as relaying_mask, applied to
                        // rx_own_use_mask; bit j is true when element j is.
                        case enum_rxtx_dgtl_settings_identity.RX_OWN_USE:
                            if (val is bool[])
                            {
                                bool[] tmp = (bool[])val;
                                dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.rx_own_use_mask = 0;
                                for (Int32 j = 0; j < tmp.Length; j++)
                                {
                                    if (tmp[j])
                                        dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.rx_own_use_mask |= (UInt64)(1UL << j);
                                }
                                isSetted = true;
                            }
                            break;
                        // Same construction again for tx_own_use_mask; {false,true} gives 2.
                        case enum_rxtx_dgtl_settings_identity.TX_OWN_USE:
                            if (val is bool[])
                            {
                                bool[] tmp = (bool[])val;
                                dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.tx_own_use_mask = 0;
                                for (Int32 j = 0; j < tmp.Length; j++)
                                {
                                    if (tmp[j])
                                        dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.tx_own_use_mask |= (UInt64)(1UL << j);
                                }
                                isSetted = true;
                            }
                            break;
                        // Signed field: takes a boxed sbyte or a string in -128..127. "-5" parses;
                        // "200" fails, sets relaying_shift to 0 and returns false.
                        case enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT:
                            if (val is sbyte) { dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_shift = (sbyte)val; isSetted = true; }
                            else if (val is string) isSetted = sbyte.TryParse((string)val, out dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_shift);
                            break;
                        // Unlike version 0, the channel type comes only from four fixed strings
                        // mapped onto ch_service_usage_t; a byte val is not accepted here.
                        case enum_rxtx_dgtl_settings_identity.CHN_TYPE:
                            if (val is string)
                            {
                                if ((string)val == Device_t.DGTL_RX_CHN_TYPE_TRANSL_OFF)
                                { dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].channel_type = ch_service_usage_t.CH_DISABLED; isSetted = true; }
                                else if ((string)val == Device_t.DGTL_RX_CHN_TYPE_RX)
                                { dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].channel_type = ch_service_usage_t.CH_RX; isSetted = true; }
                                else if ((string)val == Device_t.DGTL_RX_CHN_TYPE_TX)
                                { dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].channel_type = ch_service_usage_t.CH_TX; isSetted = true; }
                                else if ((string)val == Device_t.DGTL_RX_CHN_TYPE_RXTX)
                                { dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].channel_type = ch_service_usage_t.CH_RX_TX; isSetted = true; }

                            }
                            break;
                        // Four protocol strings map onto t_d_ch_proto values; an unmatched string
                        // leaves channel_proto unchanged and returns false.
                        case enum_rxtx_dgtl_settings_identity.CHN_PROTO:
                            if (val is string)
                            {
                                if ((string)val == Device_t.DGTL_RX_PROTO_STR_CEDAR1DOCL_PROTO)
                                { dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].channel_proto = t_d_ch_proto.DGTL_CH_CEDAR1DOCL_PROTO; isSetted = true; }
                                else if ((string)val == Device_t.DGTL_RX_PROTO_STR_CEDAR2DOCL_PROTO)
                                { dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].channel_proto = t_d_ch_proto.DGTL_CH_CEDAR2DOCL_PROTO; isSetted = true; }
                                else if ((string)val == Device_t.DGTL_RX_PROTO_STR_FRAMER_PROTO)
                                { dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].channel_proto = t_d_ch_proto.DGTL_CH_FRAMER_PROTO; isSetted = true; }
                                else if ((string)val == Device_t.DGTL_RX_PROTO_STR_CH1CEDAR1DOCL_CH2FRAMER_PROTO)
                                { dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].channel_proto = t_d_ch_proto.DGTL_CH_CH1CEDAR1DOCL_CH2FRAMER_PROTO; isSetted = true; }
                            }
                            break;
                        // Four coding strings map onto t_d_ch_coding_types; anything else leaves
                        // channel_coding_type as it was.
                        case enum_rxtx_dgtl_settings_identity.CHN_CODING_TYPE:
                            if (val is string)
                            {
                                if ((string)val == Device_t.DGTL_RX_CODING_STR_HDB3)
                                { dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].channel_coding_type = t_d_ch_coding_types.S_PDH_CODING_TYPE_HDB3; isSetted = true; }
                                else if ((string)val == Device_t.DGTL_RX_CODING_STR_AMI)
                                { dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].channel_coding_type = t_d_ch_coding_types.S_PDH_CODING_TYPE_AMI; isSetted = true; }
                                else if ((string)val == Device_t.DGTL_RX_CODING_STR_CMI)
                                { dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].channel_coding_type = t_d_ch_coding_types.S_PDH_CODING_TYPE_CMI; isSetted = true; }
                                else if ((string)val == Device_t.DGTL_RX_CODING_STR_NRZ)
                                { dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].channel_coding_type = t_d_ch_coding_types.S_PDH_CODING_TYPE_NRZ; isSetted = true; }

                            }
                            break;
                        // Only the copper and optic strings are recognised for line_type.
                        case enum_rxtx_dgtl_settings_identity.LINE_TYPE:
                            if (val is string)
                            {
                                if ((string)val == Device_t.DGTL_RX_PROTO_STR_LINETYPE_COOPER)
                                { dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].line_type = t_d_ch_line_types.S_PDH_LINE_TYPE_COOPPER; isSetted = true; }
                                else if ((string)val == Device_t.DGTL_RX_PROTO_STR_LINETYPE_OPTIC)
                                { dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].line_type = t_d_ch_line_types.S_PDH_LINE_TYPE_OPTIC; isSetted = true; }

                            }
                            break;
                        // Stores nothing and returns false; mstr_slv_conf is overwritten for both
                        // channels after the switch in any case.
                        case enum_rxtx_dgtl_settings_identity.MSTR_SLV_CONFC:
                            break;
                        // Only the transmit-side addresses are written; RX_ADD leaves the record
                        // as is and returns false.
                        case enum_rxtx_dgtl_settings_identity.RX_ADD:
                            break;
                        case enum_rxtx_dgtl_settings_identity.TX_ADD:
                            // A boxed byte or a string "0" to "255"; a failed parse zeroes tx_add.
                            if (val is byte) { dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].tx_add = (byte)val; isSetted = true; }
                            else if (val is string) isSetted = byte.TryParse((string)val, out dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].tx_add);
                            break;
                        // Like RX_ADD, the receive-side opposite address is not written here.
                        case enum_rxtx_dgtl_settings_identity.RX_ADD_OPPOSITE:
                            break;
                        case enum_rxtx_dgtl_settings_identity.TX_ADD_OPPOSITE:
                            // Same byte-or-string handling as TX_ADD, stored in tx_add_opposite.
                            if (val is byte) { dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].tx_add_opposite = (byte)val; isSetted = true; }
                            else if (val is string) isSetted = byte.TryParse((string)val, out dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].tx_add_opposite);
                            break;
                        // The only identity that uses _index2, which picks one UInt32 word of
                        // allwd2exe_com for the channel. The word is cleared and rebuilt with bit
                        // j for element j: {false,true,true,true} gives 0b1110 = 14. The shift
                        // count is taken modulo 32, so only 32 entries per word map to distinct
                        // bits.
                        case enum_rxtx_dgtl_settings_identity.ALLWD2EXE_COM:
                            if (val is bool[])
                            {
                                bool[] tmp = (bool[])val;
                                dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].allwd2exe_com[_index2] = 0;
                                for (Int32 j = 0; j < tmp.Length; j++)
                                {
                                    if (tmp[j])
                                        dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[_index1].allwd2exe_com[_index2] |= (UInt32)(1U << j);
                                }
                                isSetted = true;
                            }
                            break;
                        // Same reference store as the version 0 RESERVE case.
                        case enum_rxtx_dgtl_settings_identity.RESERVE:
                            if (val is byte[]) { dev_rx_dgtl_v001_settings[index].reserve = (byte[])val; isSetted = true; }
                            break;
                        // These three identities go straight to break and report false, though the
                        // steps after the switch still run.
                        case enum_rxtx_dgtl_settings_identity.CMDS_PROCESS_SCENARIO:
                            break;
                        case enum_rxtx_dgtl_settings_identity.GLOBAL_ALRM_SETT:
                            break;
                        case enum_rxtx_dgtl_settings_identity.DEV_STATE:
                            break;
                    };
                };
                // Same guard as in version 0; when it passes, the steps below run whether or not a
                // field was written.
                if (dev_rx_dgtl_v001_settings == null || dev_rx_dgtl_v001_settings.Length <= index) return isSetted;
                // Both channel entries, by_channel[0] and by_channel[1], are set to master on
                // every call, replacing any value already there. This runs before the CRC so the
                // checksum covers it.
                for (Int32 j = 0; j < 2; j++ )
                dev_rx_dgtl_v001_settings[index].rx_tx_dgtl.by_channel[j].mstr_slv_conf = Device_t.t_d_ch_mstr_slv_conf.S_PDH_MSTR_SLV_CONF_MSTR;

                // CRC over the record minus its two-byte tail, as in version 0, now including the
                // forced master setting.
                byte[] block = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v001_settings[index]);
                Array.Resize(ref block, block.Length - sizeof(UInt16));
                dev_rx_dgtl_v001_settings[index].crc = (UInt16)CrcTool.CRC16ArrTable(block, block.Length);
            }
            else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 2)
            {
                // Version 2 repeats version 1's handling on dev_rx_dgtl_v002_settings; a change to
                // one branch must be made in the other to keep them behaving alike.
                if (dev_rx_dgtl_v002_settings != null && dev_rx_dgtl_v002_settings.Length > index &&
                    dev_rx_dgtl_v002_settings[index].reserve != null)
                {
                    switch (enumViewDescriptor)
                    {
                        // Boxed UInt16 or string; a failed parse leaves dev_version at 0.
                        case enum_rxtx_dgtl_settings_identity.DEV_VERSION:
                            // тут только число
                            if (val is UInt16) { dev_rx_dgtl_v002_settings[index].dev_version = (UInt16)val; isSetted = true; }
                            else if (val is string) isSetted = UInt16.TryParse((string)val, out dev_rx_dgtl_v002_settings[index].dev_version);
                            break;
                        case enum_rxtx_dgtl_settings_identity.LOCATION:
                            if (val is byte) { dev_rx_dgtl_v002_settings[index].location_in_cbnt = (byte)val; isSetted = true; }
                            else if (val is string) isSetted = byte.TryParse((string)val, out dev_rx_dgtl_v002_settings[index].location_in_cbnt);
                            break;
                        // Cleared, then rebuilt bit by bit from the bool array, exactly as in
                        // version 1.
                        case enum_rxtx_dgtl_settings_identity.RELAYING_MASK:
                            if (val is bool[])
                            {
                                bool[] tmp = (bool[])val;
                                dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_mask = 0;
                                for (Int32 j = 0; j < tmp.Length; j++)
                                {
                                    if (tmp[j])
                                        dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_mask |= (UInt64)(1UL << j);
                                }
                                isSetted = true;
                            }
                            break;
                        // Toggles only bit 7 of relaying_dir, leaving the direction bits
                        // untouched.
                        case enum_rxtx_dgtl_settings_identity.SHOW_RETRANSL_CMD:
                            if (val is bool)
                            {
                                var tmp_val = dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir;
                                // очищаем
                                dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir = (byte)
                                                    (tmp_val & 0x7f);
                                // записываем
                                if ((bool)val)
                                    dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.
                                        by_channel[_index1].cmds_func_sett.relaying_dir = (byte)(dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.
                                                                        by_channel[_index1].cmds_func_sett.relaying_dir | 0x80);
                                isSetted = true;
                            }
                            break;
                        // Writes direction 0, 1 or 2 into the low bits while preserving bit 7 from
                        // the old value.
                        case enum_rxtx_dgtl_settings_identity.TRANSL_DIR:
                            if (val is string)
                            {
                                var tmp_val = dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir;
                                // очищаем
                                if ((string)val == Device_t.DGTL_RX_TRANSL_DIR_NONE)
                                { dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir = (byte)((tmp_val & 0x80) | 0); isSetted = true; }
                                else if ((string)val == Device_t.DGTL_RX_TRANSL_DIR_CH1)
                                { dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir = (byte)((tmp_val & 0x80) | 1); isSetted = true; }
                                if ((string)val == Device_t.DGTL_RX_TRANSL_DIR_CH2)
                                { dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir = (byte)((tmp_val & 0x80) | 2); isSetted = true; }
                            }
                            break;
                        // Clear-then-set bitmask build for rx_own_use_mask.
                        case enum_rxtx_dgtl_settings_identity.RX_OWN_USE:
                            if (val is bool[])
                            {
                                bool[] tmp = (bool[])val;
                                dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.rx_own_use_mask = 0;
                                for (Int32 j = 0; j < tmp.Length; j++)
                                {
                                    if (tmp[j])
                                        dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.rx_own_use_mask |= (UInt64)(1UL << j);
                                }
                                isSetted = true;
                            }
                            break;
                        // Clear-then-set bitmask build for tx_own_use_mask.
                        case enum_rxtx_dgtl_settings_identity.TX_OWN_USE:
                            if (val is bool[])
                            {
                                bool[] tmp = (bool[])val;
                                dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.tx_own_use_mask = 0;
                                for (Int32 j = 0; j < tmp.Length; j++)
                                {
                                    if (tmp[j])
                                        dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.tx_own_use_mask |= (UInt64)(1UL << j);
                                }
                                isSetted = true;
                            }
                            break;
                        // sbyte or string in -128..127; a failed parse sets relaying_shift to 0.
                        case enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT:
                            if (val is sbyte) { dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_shift = (sbyte)val; isSetted = true; }
                            else if (val is string) isSetted = sbyte.TryParse((string)val, out dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_shift);
                            break;
                        // Four fixed strings select the ch_service_usage_t value; no other type or
                        // string is stored.
                        case enum_rxtx_dgtl_settings_identity.CHN_TYPE:
                            if (val is string)
                            {
                                if ((string)val == Device_t.DGTL_RX_CHN_TYPE_TRANSL_OFF)
                                { dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].channel_type = ch_service_usage_t.CH_DISABLED; isSetted = true; }
                                else if ((string)val == Device_t.DGTL_RX_CHN_TYPE_RX)
                                { dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].channel_type = ch_service_usage_t.CH_RX; isSetted = true; }
                                else if ((string)val == Device_t.DGTL_RX_CHN_TYPE_TX)
                                { dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].channel_type = ch_service_usage_t.CH_TX; isSetted = true; }
                                else if ((string)val == Device_t.DGTL_RX_CHN_TYPE_RXTX)
                                { dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].channel_type = ch_service_usage_t.CH_RX_TX; isSetted = true; }

                            }
                            break;
                        // Protocol strings map onto t_d_ch_proto as in version 1.
                        case enum_rxtx_dgtl_settings_identity.CHN_PROTO:
                            if (val is string)
                            {
                                if ((string)val == Device_t.DGTL_RX_PROTO_STR_CEDAR1DOCL_PROTO)
                                { dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].channel_proto = t_d_ch_proto.DGTL_CH_CEDAR1DOCL_PROTO; isSetted = true; }
                                else if ((string)val == Device_t.DGTL_RX_PROTO_STR_CEDAR2DOCL_PROTO)
                                { dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].channel_proto = t_d_ch_proto.DGTL_CH_CEDAR2DOCL_PROTO; isSetted = true; }
                                else if ((string)val == Device_t.DGTL_RX_PROTO_STR_FRAMER_PROTO)
                                { dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].channel_proto = t_d_ch_proto.DGTL_CH_FRAMER_PROTO; isSetted = true; }
                                else if ((string)val == Device_t.DGTL_RX_PROTO_STR_CH1CEDAR1DOCL_CH2FRAMER_PROTO)
                                { dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].channel_proto = t_d_ch_proto.DGTL_CH_CH1CEDAR1DOCL_CH2FRAMER_PROTO; isSetted = true; }

                            }
                            break;
                        // Copper or optic only; other strings leave line_type unchanged.
                        case enum_rxtx_dgtl_settings_identity.LINE_TYPE:
                            if (val is string)
                            {
                                if ((string)val == Device_t.DGTL_RX_PROTO_STR_LINETYPE_COOPER)
                                { dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].line_type = t_d_ch_line_types.S_PDH_LINE_TYPE_COOPPER; isSetted = true; }
                                else if ((string)val == Device_t.DGTL_RX_PROTO_STR_LINETYPE_OPTIC)
                                { dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].line_type = t_d_ch_line_types.S_PDH_LINE_TYPE_OPTIC; isSetted = true; }

                            }
                            break;
                        // Coding strings map onto t_d_ch_coding_types as in version 1.
                        case enum_rxtx_dgtl_settings_identity.CHN_CODING_TYPE:
                            if (val is string)
                            {
                                if ((string)val == Device_t.DGTL_RX_CODING_STR_HDB3)
                                { dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].channel_coding_type = t_d_ch_coding_types.S_PDH_CODING_TYPE_HDB3; isSetted = true; }
                                else if ((string)val == Device_t.DGTL_RX_CODING_STR_AMI)
                                { dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].channel_coding_type = t_d_ch_coding_types.S_PDH_CODING_TYPE_AMI; isSetted = true; }
                                else if ((string)val == Device_t.DGTL_RX_CODING_STR_CMI)
                                { dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].channel_coding_type = t_d_ch_coding_types.S_PDH_CODING_TYPE_CMI; isSetted = true; }
                                else if ((string)val == Device_t.DGTL_RX_CODING_STR_NRZ)
                                { dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].channel_coding_type = t_d_ch_coding_types.S_PDH_CODING_TYPE_NRZ; isSetted = true; }

                            }
                            break;
                        // No write here; the master setting below replaces this field on every
                        // call.
                        case enum_rxtx_dgtl_settings_identity.MSTR_SLV_CONFC:
                            break;
                        case enum_rxtx_dgtl_settings_identity.RX_ADD:
                            break;
                        // Byte or string "0" to "255" into tx_add.
                        case enum_rxtx_dgtl_settings_identity.TX_ADD:
                            if (val is byte) { dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].tx_add = (byte)val; isSetted = true; }
                            else if (val is string) isSetted = byte.TryParse((string)val, out dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].tx_add);
                            break;
                        case enum_rxtx_dgtl_settings_identity.RX_ADD_OPPOSITE:
                            break;
                        case enum_rxtx_dgtl_settings_identity.TX_ADD_OPPOSITE:
                            if (val is byte) { dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].tx_add_opposite = (byte)val; isSetted = true; }
                            else if (val is string) isSetted = byte.TryParse((string)val, out dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].tx_add_opposite);
                            break;
                        // _index2 picks the allwd2exe_com word, which is rebuilt from the bool
                        // array with 32 distinct bit positions.
                        case enum_rxtx_dgtl_settings_identity.ALLWD2EXE_COM:
                            if (val is bool[])
                            {
                                bool[] tmp = (bool[])val;
                                dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].allwd2exe_com[_index2] = 0;
                                for (Int32 j = 0; j < tmp.Length; j++)
                                {
                                    if (tmp[j])
                                        dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[_index1].allwd2exe_com[_index2] |= (UInt32)(1U << j);
                                }
                                isSetted = true;
                            }
                            break;
                        // Stores the caller's reserve array reference without copying.
                        case enum_rxtx_dgtl_settings_identity.RESERVE:
                            if (val is byte[]) { dev_rx_dgtl_v002_settings[index].reserve = (byte[])val; isSetted = true; }
                            break;
                        // No handling for these identities; they return false.
                        case enum_rxtx_dgtl_settings_identity.CMDS_PROCESS_SCENARIO:
                            break;
                        case enum_rxtx_dgtl_settings_identity.GLOBAL_ALRM_SETT:
                            break;
                        case enum_rxtx_dgtl_settings_identity.DEV_STATE:
                            break;
                    };
                };
                // Stops only when no version 2 record exists at index.
                if (dev_rx_dgtl_v002_settings == null || dev_rx_dgtl_v002_settings.Length <= index) return isSetted;
                // Forces master mode on both channels before the checksum, as in version 1.
                for (Int32 j = 0; j < 2; j++)
                    dev_rx_dgtl_v002_settings[index].rx_tx_dgtl.by_channel[j].mstr_slv_conf = Device_t.t_d_ch_mstr_slv_conf.S_PDH_MSTR_SLV_CONF_MSTR;

                // The CRC is computed over all but the trailing two bytes and written into crc,
                // keeping the record self-consistent after the edit.
                byte[] block = CommonUtils.MarshallStructToArray(dev_rx_dgtl_v002_settings[index]);
                Array.Resize(ref block, block.Length - sizeof(UInt16));
                dev_rx_dgtl_v002_settings[index].crc = (UInt16)CrcTool.CRC16ArrTable(block, block.Length);
            }

            // -------------------------------------------------------------
            return isSetted;
        }
        #endregion
    }
}

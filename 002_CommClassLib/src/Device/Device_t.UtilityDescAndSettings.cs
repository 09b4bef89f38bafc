/*
 * Converts device utility state, description and settings blocks between packed byte form and
 * typed objects. Relay-driver and input-scan state blocks are written with a two-short header
 * followed by fixed-order fields, and the relay-driver block can be parsed back in that same
 * order. CommonDevUtilityDesc holds a 32-entry utility list, 32 sixteen-byte description slots and
 * a CRC16. A utility's slot is found by counting the implemented utilities listed before it, and
 * the implemented set for each device subtype comes from UtilitiesListConsts. t_CommonDevSetting
 * keeps an editable copy and an as-read copy of the settings struct, splits its packed utility
 * bytes into CommonDevUtilitySettings using per-type lengths taken from the description, and
 * writes an edited utility back at the same offset.
 */
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        public partial class InputStateScanStates_t : UtilityStates
        {
            /// <summary>
            /// Builds the wire form of the input scan state: UtilityNum and Length as 2-byte shorts
            /// in BitConverter byte order, then the flags bytes, then the binary indication cut to
            /// the bytes the input count needs. Any exception shows a message box, and the partly
            /// filled buffer is still returned, so callers get no failure signal.
            /// </summary>
            public override byte[] ToArray()
            {
                // The buffer size is Length plus the marshaled sizes of the runtime types of
                // Length and UtilityNum. If the fields written below overrun it, CopyTo throws and
                // the catch block handles it.
                byte[] arr = new byte[((Length) + Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType()))];
                int idx = 0;
                try
                {
                    // The cast to short fixes this header field at two bytes, whatever the
                    // declared type of UtilityNum.
                    byte[] UtilityNum_arr = BitConverter.GetBytes(((short)UtilityNum));
                    UtilityNum_arr.CopyTo(arr, idx);
                    idx += UtilityNum_arr.Length;

                    byte[] Length_arr = BitConverter.GetBytes(((short)Length));
                    Length_arr.CopyTo(arr, idx);
                    idx += Length_arr.Length;

                    // The same InputStateScan_state.flags array is copied once for each counted
                    // input, at consecutive offsets.
                    for (int i = 0; i < inputs_for_state_scan_amnt; i++)
                    {
                        InputStateScan_state.flags.CopyTo(arr, idx);
                        idx += InputStateScan_state.flags.Length;
                    }

                    // The length of the BitConverter output depends on the declared type of
                    // binary_indication. The resize below keeps its leading bytes, which on
                    // little-endian hardware hold the low-order bits.
                    byte[] binary_indication_arr = BitConverter.GetBytes(InputStateScan_state.binary_indication);
                    int binary_indication_actualy_used_bytes;
                    // One bit per input: up to 8 inputs use 1 byte, 9 to 16 use 2, and more use 3.
                    // For example, 12 inputs give 2 bytes. Array.Resize then cuts or zero-pads the
                    // array to that count.
                    if (inputs_for_state_scan_amnt < 9)
                    {
                        binary_indication_actualy_used_bytes = 1;
                    }
                    else if (inputs_for_state_scan_amnt < 17)
                    {
                        binary_indication_actualy_used_bytes = 2;
                    }
                    else
                    {
                        binary_indication_actualy_used_bytes = 3;
                    }
                    Array.Resize(ref binary_indication_arr, binary_indication_actualy_used_bytes);
                    binary_indication_arr.CopyTo(arr, idx);
                    idx += binary_indication_arr.Length;
                }
                catch
                {
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }
                return arr;
            }

            /// <summary>
            /// Returns the stored Length field unchanged.
            /// </summary>
            public int  GetLength()
            {
                int length = this.Length;
                return (length);
            }
        }
        /// <summary>
        /// State block of the relay SPI driver utility. Driver and relay counts come from the
        /// matching properties entry or from the received Length, and TryParse and ToArray walk the
        /// fields in the same order.
        /// </summary>
        public class RelayDriverStates_t : UtilityStates
        {
            /// <summary>
            /// Parsed or freshly allocated state arrays. Their dimensions follow relay_drivers_amnt
            /// and relay_on_driver_amnt.
            /// </summary>
            public t_relay_driver_state Relay_driver_state;

            /// <summary>
            /// Properties entry found by SetProperties. It is left unset when no parsed entry with
            /// this UtilityNum exists.
            /// </summary>
            public RelayDriverProps_t Properties;
            /// <summary>
            /// Readonly, so only the constructors can set it. It is false when the properties
            /// lookup or parsing failed.
            /// </summary>
            public readonly bool isParsed = false;

            /// <summary>
            /// Number of driver chips, and relays per driver. SetProperties sets them, and TryParse
            /// overrides them from Length.
            /// </summary>
            public byte relay_drivers_amnt;
            public byte relay_on_driver_amnt;

            /// <summary>
            /// Looks up the first properties entry whose UtilityNum equals this block's UtilityNum.
            /// It adopts that entry only if it was itself parsed successfully, and returns whether
            /// one was adopted.
            /// </summary>
            private bool SetProperties(CommonDevProperties _dev_properties)
            {
                Predicate<UtilityProperties> predicate = delegate (UtilityProperties p)
                {
                    return p.UtilityNum == this.UtilityNum;
                };
                // List.Find returns null when nothing matches. A match of some other properties
                // type makes the cast throw InvalidCastException.
                RelayDriverProps_t properties_tmp = (RelayDriverProps_t)_dev_properties.BlockUtilityPropertiesLst.Find(predicate);
                if ((properties_tmp != null) && (properties_tmp.is_parsed))
                {
                    this.Properties = properties_tmp;
                    this.relay_drivers_amnt = (properties_tmp.Relay_driver_prop.relay_drivers_amnt);
                    // A single driver implies 5 relays; any other driver count implies 8 relays
                    // per driver.
                    if (this.relay_drivers_amnt == 1)
                    {
                        this.relay_on_driver_amnt = 5;
                    }
                    else
                    {
                        this.relay_on_driver_amnt = 8;
                    }
                    return (true);
                }
                else
                {
                    return (false);
                }
            }

            /// <summary>
            /// Builds the state from a received block: header values plus payload bytes. Parsing
            /// happens only when matching properties are found.
            /// </summary>
            public RelayDriverStates_t(byte _util_num, byte _length, byte[] _data, CommonDevProperties _dev_properties)
            {
                // UtilityNum must be assigned before SetProperties, because the lookup predicate
                // compares against it.
                UtilityNum = _util_num;
                Length = _length;
                data = _data;

                // When no parsed properties entry is found, TryParse is skipped and isParsed keeps
                // its false initializer.
                if (SetProperties(_dev_properties))
                {
                    isParsed = TryParse();
                }
            }

            /// <summary>
            /// Builds an empty state block, sized from the device properties, for later filling and
            /// serialization. No byte payload is involved.
            /// </summary>
            public RelayDriverStates_t(CommonDevProperties _dev_properties)
            {
                // Set before SetProperties for the same reason as in the other constructor, since
                // the lookup matches on this value.
                UtilityNum = 4;
                if (SetProperties(_dev_properties))
                {
                    Relay_driver_state = new t_relay_driver_state();
                    Relay_driver_state.bRelay_state = new byte[relay_drivers_amnt][];
                    Relay_driver_state.relay_on_cnt = new UInt16[relay_drivers_amnt][];
                    Relay_driver_state.relay_off_cnt = new UInt16[relay_drivers_amnt][];
                    // relay_flags is indexed by relay position, not by driver. Each position gets
                    // 5 flag bytes.
                    Relay_driver_state.relay_flags = new byte[relay_on_driver_amnt][];
                    Relay_driver_state.bCoil_state = new byte[relay_drivers_amnt];
                    // The alarm array holds drivers*3+1 bytes here; for example, 4 drivers give
                    // 13. ToArray writes whatever length this array has.
                    Relay_driver_state.self_test_relay_alarm = new byte[relay_drivers_amnt * 3 + 1];
                    
                    for (int i = 0; i < this.relay_drivers_amnt; i++)
                    {
                        this.Relay_driver_state.bRelay_state[i] = new byte[2];
                    }
                    for (int i = 0; i < this.relay_drivers_amnt; i++)
                    {
                        this.Relay_driver_state.relay_on_cnt[i] = new UInt16[this.relay_on_driver_amnt];
                    }
                    for (int i = 0; i < this.relay_drivers_amnt; i++)
                    {
                        this.Relay_driver_state.relay_off_cnt[i] = new UInt16[this.relay_on_driver_amnt];
                    }
                    for (int i = 0; i < this.relay_on_driver_amnt; i++)
                    {
                        this.Relay_driver_state.relay_flags[i] = new byte[5];
                    }
                }


                // isParsed becomes true even when the properties lookup failed. In that case
                // Relay_driver_state was not filled in by this constructor.
                data = null;
                isParsed = true;
            }

            /// <summary>
            /// Decodes data into Relay_driver_state and returns true only if the payload size
            /// matches, Length maps to a known layout and every read succeeds.
            /// </summary>
            public override bool TryParse()
            {
                bool parse_result = false;
                if (data != null)
                {
                    // Length counts the header as well as the payload. The payload must be exactly
                    // Length minus the marshaled sizes of the Length and UtilityNum types.
                    if (data.Length == (Length - (Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType()))))
                    {
                        try
                        {
                            // Length alone selects the layout and overrides the counts set by
                            // SetProperties. An unlisted Length returns false before
                            // Relay_driver_state is touched.
                            switch (Length)
                            {
                                case 157:
                                    {
                                        this.relay_drivers_amnt = 3;
                                        this.relay_on_driver_amnt = 8;
                                        break;
                                    }
                                case 195:
                                    {
                                        this.relay_drivers_amnt = 4;
                                        this.relay_on_driver_amnt = 8;
                                        break;
                                    }
                                case 54:
                                    {
                                        this.relay_drivers_amnt = 1;
                                        this.relay_on_driver_amnt = 5;
                                        break;
                                    }
                                default:
                                    {
                                        return (false);
                                    }
                            }
                            // From here Relay_driver_state is replaced and read field by field. A
                            // failure partway leaves it partly filled.
                            using (MemoryStream stream = new MemoryStream(data))
                            {
                                Relay_driver_state = new t_relay_driver_state();
                                Relay_driver_state.bRelay_state = new byte[relay_drivers_amnt][];
                                Relay_driver_state.relay_on_cnt = new UInt16[relay_drivers_amnt][];
                                Relay_driver_state.relay_off_cnt = new UInt16[relay_drivers_amnt][];
                                Relay_driver_state.relay_flags = new byte[relay_on_driver_amnt][];
                                Relay_driver_state.bCoil_state = new byte[relay_drivers_amnt];
                                // The alarm block is drivers*2+1 bytes. For example, 3 drivers
                                // read 7 bytes and 4 drivers read 9.
                                Relay_driver_state.self_test_relay_alarm = new byte[(this.relay_drivers_amnt * 2 + 1)];
                                for (int i = 0; i < this.relay_drivers_amnt; i++)
                                {
                                    this.Relay_driver_state.bRelay_state[i] = new byte[2];
                                    for (int j = 0; j < 2; j++)
                                    {
                                        // Each driver has two relay state bytes, read in driver
                                        // order.
                                        this.Relay_driver_state.bRelay_state[i][j] = MemStreamUtils.MemStreamReadByte(stream);
                                    }
                                }


                                for (int i = 0; i < this.relay_drivers_amnt; i++)
                                {
                                    this.Relay_driver_state.relay_on_cnt[i] = new UInt16[this.relay_on_driver_amnt];
                                    for (int j = 0; j < this.relay_on_driver_amnt; j++)
                                    {
                                        // The on-counters are one UInt16 per relay, grouped by
                                        // driver: all relays of driver 0 first, then driver 1, and
                                        // so on.
                                        this.Relay_driver_state.relay_on_cnt[i][j] = MemStreamUtils.MemStreamReadUInt16(stream);
                                    }
                                }

                                for (int i = 0; i < this.relay_drivers_amnt; i++)
                                {
                                    this.Relay_driver_state.relay_off_cnt[i] = new UInt16[this.relay_on_driver_amnt];
                                    for (int j = 0; j < this.relay_on_driver_amnt; j++)
                                    {
                                        this.Relay_driver_state.relay_off_cnt[i][j] = MemStreamUtils.MemStreamReadUInt16(stream);
                                    }
                                }
                                // The flags come after both counter tables, as 5 bytes for each
                                // relay position.
                                for (int i = 0; i < this.relay_on_driver_amnt; i++)
                                {
                                    this.Relay_driver_state.relay_flags[i] = new byte[5];
                                    for (int j = 0; j < 5; j++)
                                    {
                                        this.Relay_driver_state.relay_flags[i][j] = MemStreamUtils.MemStreamReadByte(stream);
                                    }
                                }
                                for (int i = 0; i < this.relay_drivers_amnt; i++)
                                {
                                    this.Relay_driver_state.bCoil_state[i] = MemStreamUtils.MemStreamReadByte(stream);
                                }
                                // The loop is bounded by the array allocated above, so the alarm
                                // byte count follows the drivers*2+1 rule.
                                for (int i = 0; i < this.Relay_driver_state.self_test_relay_alarm.Length; i++)
                                {
                                    this.Relay_driver_state.self_test_relay_alarm[i] = MemStreamUtils.MemStreamReadByte(stream);
                                }
                            }
                            parse_result = true;
                        }
                        catch (Exception)
                        {
                            // Any read or conversion exception is reported as false. It is not
                            // rethrown.
                            parse_result = false;
                        }

                    }
                }
                return (parse_result);
            }

            /// <summary>
            /// Writes the header and then the state fields in the exact order TryParse reads them,
            /// so a parsed block can be serialized back. Errors show a message box, and the partial
            /// buffer is returned.
            /// </summary>
            public override byte[] ToArray()
            {
                // Sized from Length the same way as in the input scan block. If the fields overrun
                // it, CopyTo throws into the catch block.
                byte[] arr = new byte[((Length) + Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType()))];
                int idx = 0;
                try
                {
                    byte[] UtilityNum_arr = BitConverter.GetBytes(((short)UtilityNum));
                    UtilityNum_arr.CopyTo(arr, idx);
                    idx += UtilityNum_arr.Length;

                    byte[] Length_arr = BitConverter.GetBytes(((short)Length));
                    Length_arr.CopyTo(arr, idx);
                    idx += Length_arr.Length;

                    for (int i = 0; i < this.relay_drivers_amnt; i++)
                    {
                        Relay_driver_state.bRelay_state[i].CopyTo(arr, idx);
                        idx += Relay_driver_state.bRelay_state[i].Length;
                    }

                    for (int i = 0; i < this.relay_drivers_amnt; i++)
                    {
                        // Each driver's UInt16 counters are turned into bytes by
                        // CommonUtils.ToByteArrayConv and appended in driver order.
                        byte[] relay_on_cnt_arr = CommonUtils.ToByteArrayConv(Relay_driver_state.relay_on_cnt[i]);
                        relay_on_cnt_arr.CopyTo(arr, idx);
                        idx += relay_on_cnt_arr.Length;
                    }

                    for (int i = 0; i < this.relay_drivers_amnt; i++)
                    {
                        byte[] relay_off_cnt_arr = CommonUtils.ToByteArrayConv(Relay_driver_state.relay_off_cnt[i]);
                        relay_off_cnt_arr.CopyTo(arr, idx);
                        idx += relay_off_cnt_arr.Length;
                    }

                    // The flags are written per relay position, matching the read order in
                    // TryParse.
                    for (int i = 0; i < this.relay_on_driver_amnt; i++)
                    {
                        Relay_driver_state.relay_flags[i].CopyTo(arr, idx);
                        idx += Relay_driver_state.relay_flags[i].Length;
                    }

                    Relay_driver_state.bCoil_state.CopyTo(arr, idx);
                    idx += Relay_driver_state.bCoil_state.Length;

                    // The whole alarm array is written, whatever its length.
                    Relay_driver_state.self_test_relay_alarm.CopyTo(arr, idx);
                    idx += Relay_driver_state.self_test_relay_alarm.Length;
                }
                catch
                {
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }
                return arr;
            }

            /// <summary>
            /// Returns the stored Length field unchanged.
            /// </summary>
            public int GetLength()
            {
                int length = this.Length;
                return (length);
            }

        }




        /// <summary>
        /// Static tables of utility numbers for each device subtype. The Desired lists feed
        /// GetDefaultDesc, and the Implemented lists feed isUtilityImplemented.
        /// </summary>
        public static class UtilitiesListConsts
        {
            /// <summary>
            /// All Desired lists are empty as shown, so the GetDefaultDesc loops copy nothing and
            /// UtilitiesList keeps its zero-filled bytes.
            /// </summary>
            public static t_CommonDevUtilityNum[] Desired_Output_Utilities = new t_CommonDevUtilityNum[]
            {

            };
            public static t_CommonDevUtilityNum[] Desired_Input_Utilities = new t_CommonDevUtilityNum[]
            {

            };
            public static t_CommonDevUtilityNum[] Desired_Amplifier_Utilities = new t_CommonDevUtilityNum[]
            {
                
            };
            public static t_CommonDevUtilityNum[] Desired_FPA_Utilities = new t_CommonDevUtilityNum[]
            {
                
            };
            public static t_CommonDevUtilityNum[] Desired_PowerSupply_Utilities = new t_CommonDevUtilityNum[]
            {
                
            };
            public static t_CommonDevUtilityNum[] Desired_Dummy_Utilities = new t_CommonDevUtilityNum[]
            {

            };

            /// <summary>
            /// isUtilityImplemented consults these lists for the Input, Output, LPA, FPA and power
            /// supply subtypes. Implemented_Dummy_Utilities is not referenced there.
            /// </summary>
            public static t_CommonDevUtilityNum[] Implemented_Output_Utilities = new t_CommonDevUtilityNum[]
            {
                t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER
            };
            public static t_CommonDevUtilityNum[] Implemented_Input_Utilities = new t_CommonDevUtilityNum[]
            {
                t_CommonDevUtilityNum.U_ENUM_INPUTS_STATE_SCAN,
                t_CommonDevUtilityNum.U_ENUM_INPUTS_SELFTEST
            };
            public static t_CommonDevUtilityNum[] Implemented_Amplifier_Utilities = new t_CommonDevUtilityNum[]
            {
                t_CommonDevUtilityNum.U_ENUM_LPA_WORK_MANAGER
            };
            public static t_CommonDevUtilityNum[] Implemented_FPA_Utilities = new t_CommonDevUtilityNum[]
            {

            };
            public static t_CommonDevUtilityNum[] Implemented_PowerSupply_Utilities = new t_CommonDevUtilityNum[]
            {

            };
            public static t_CommonDevUtilityNum[] Implemented_Dummy_Utilities = new t_CommonDevUtilityNum[]
            {

            };
        }
        /// <summary>
        /// Device-wide utility descriptor: which utilities exist, and a 16-byte description for
        /// each implemented one. It is parsed from bytes or built as a default for a subtype.
        /// </summary>
        public class CommonDevUtilityDesc
        {
            /// <summary>
            /// Packed layout with no padding: 32 bytes of list, then 512 bytes of descriptions,
            /// then a 2-byte CRC, 546 bytes in total.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct t_common_device_desc
            {
                /// <summary>
                /// Each byte is a t_CommonDevUtilityNum value. The order of these bytes decides the
                /// order of the description slots.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U1)]  public byte[] UtilitiesList;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = UTILITIES_DESCRIPTION_TOTAL_BYTESIZE)] public byte[] UtilitiesDescriptions;
                /// <summary>
                /// GetDefaultDesc computes this CRC over the 544 bytes before it.
                /// </summary>
                public UInt16 crc;
            }           

            /// <summary>
            /// 512 bytes divided into 16-byte descriptions gives 32 slots, one for each possible
            /// list entry.
            /// </summary>
            const int UTILITIES_DESCRIPTION_TOTAL_BYTESIZE = 512;
            const int UTILITY_DESCRIPTION_BYTESIZE = 16;

            /// <summary>
            /// Defaults for a generated output descriptor: 4 drivers with 8 relays each.
            /// </summary>
            const int DEFAULT_UTILITY_OUTPUT_RELAY_DRIVERS_COUNT = 4;
            const int DEFAULT_UTILITY_OUTPUT_RELAY_BY_DRIVER = 8;

            /// <summary>
            /// Default input count for a generated input descriptor.
            /// </summary>
            const int DEFAULT_UTILITY_INPUTS_AMOUNT = 16;

            /// <summary>
            /// Subtype used by isUtilityImplemented, and through it by slot numbering.
            /// </summary>
            CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype subtype;

            t_common_device_desc data;

            /// <summary>
            /// Parses from raw bytes. TryParse's CRC result is not used here, so data is filled
            /// whether or not the CRC matches.
            /// </summary>
            public CommonDevUtilityDesc(byte[] _arr, t_cbnt_ntwrk_dev_subtype _subtype)
            {
                subtype = _subtype;
                this.TryParse(_arr);
            }
            public CommonDevUtilityDesc(t_common_device_desc _data, t_cbnt_ntwrk_dev_subtype _subtype)
            {
                data = _data;
                subtype = _subtype;
            }

            /// <summary>
            /// Creates a zero-filled descriptor for the subtype, fills in the subtype's default
            /// descriptions, and then computes the CRC over everything except the CRC field.
            /// </summary>
            public static CommonDevUtilityDesc GetDefaultDesc(t_cbnt_ntwrk_dev_subtype _subtype)
            {
                CommonDevUtilityDesc common_util_desc = new CommonDevUtilityDesc(new t_common_device_desc(), _subtype);

                //  Create default common utility descriptions from fields, initialized below:
                t_common_device_desc common_dev_desc = common_util_desc.data;
                common_dev_desc.UtilitiesList = new byte[32];
                common_dev_desc.UtilitiesDescriptions = new byte[UTILITIES_DESCRIPTION_TOTAL_BYTESIZE];
                // Writing the copy back gives data the same array objects. Without it, data's
                // arrays would stay null and UtilDescriptionSet would write nothing.
                common_util_desc.data = common_dev_desc;

                // Subtypes with no case keep an all-zero list and descriptions, but still get a
                // CRC below.
                switch (_subtype)
                {
                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
                        {

                            for (int i = 0; i < UtilitiesListConsts.Desired_Output_Utilities.Length; i++)
                            {
                                common_dev_desc.UtilitiesList[i] = (byte)(UtilitiesListConsts.Desired_Output_Utilities[i]);
                            }
                            t_util_desc_relay_spi_driver output_desc = new t_util_desc_relay_spi_driver();
                            output_desc.RelayDriverAmount = DEFAULT_UTILITY_OUTPUT_RELAY_DRIVERS_COUNT;
                            output_desc.RelaysOnDriver = DEFAULT_UTILITY_OUTPUT_RELAY_BY_DRIVER;

                            // UtilDescriptionSet writes only if this utility's byte value is
                            // present in UtilitiesList; otherwise the slot stays zero.
                            common_util_desc.UtilDescriptionSet(output_desc, t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER);
                        }
                        break;

                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
                        {
                            for (int i = 0; i < UtilitiesListConsts.Desired_Input_Utilities.Length; i++)
                            {
                                common_dev_desc.UtilitiesList[i] = (byte)(UtilitiesListConsts.Desired_Input_Utilities[i]);
                            }
                            t_util_desc_inputs_state_scan input_state_desc = new t_util_desc_inputs_state_scan();
                            input_state_desc.InputsAmount = DEFAULT_UTILITY_INPUTS_AMOUNT;
                            common_util_desc.UtilDescriptionSet(input_state_desc, t_CommonDevUtilityNum.U_ENUM_INPUTS_STATE_SCAN);

                            // Self-test has no parameters of its own, so it gets a placeholder
                            // description.
                            common_util_desc.UtilDescriptionSet(new t_util_desc_dummy(), t_CommonDevUtilityNum.U_ENUM_INPUTS_SELFTEST);
                        }
                        break;

                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
                        {
                            for (int i = 0; i < UtilitiesListConsts.Desired_Amplifier_Utilities.Length; i++)
                            {
                                common_dev_desc.UtilitiesList[i] = (byte)(UtilitiesListConsts.Desired_Amplifier_Utilities[i]);
                            }
                            common_util_desc.UtilDescriptionSet(new t_util_desc_dummy(), t_CommonDevUtilityNum.U_ENUM_LPA_WORK_MANAGER);
                        }
                        break;

                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                        {
                            for (int i = 0; i < UtilitiesListConsts.Desired_FPA_Utilities.Length; i++)
                            {
                                common_dev_desc.UtilitiesList[i] = (byte)(UtilitiesListConsts.Desired_FPA_Utilities[i]);
                            }
                            // FPA and power supply register a placeholder description under
                            // U_ENUM_NONE.
                            common_util_desc.UtilDescriptionSet(new t_util_desc_dummy(), t_CommonDevUtilityNum.U_ENUM_NONE);
                        }
                        break;

                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY:
                        {
                            for (int i = 0; i < UtilitiesListConsts.Desired_PowerSupply_Utilities.Length; i++)
                            {
                                common_dev_desc.UtilitiesList[i] = (byte)(UtilitiesListConsts.Desired_PowerSupply_Utilities[i]);
                            }
                            common_util_desc.UtilDescriptionSet(new t_util_desc_dummy(), t_CommonDevUtilityNum.U_ENUM_NONE);
                        }
                        break;

                }

                // The struct is marshaled to its 546-byte form and cut by 2 bytes, so the CRC
                // covers only the list and the descriptions.
                byte[] common_dev_desc_arr = CommonUtils.MarshallStructToArray(common_dev_desc);

                Array.Resize(ref common_dev_desc_arr, (common_dev_desc_arr.Length - Marshal.SizeOf(typeof(UInt16))));
                common_dev_desc.crc = (UInt16)(CrcTool.CRC16ArrTable(common_dev_desc_arr, common_dev_desc_arr.Length));
                // crc was set on the local struct copy, so it must be written back to data to take
                // effect.
                common_util_desc.data = common_dev_desc;

                return (common_util_desc);
            }

            /// <summary>
            /// True when the utility appears in the Implemented list for this descriptor's subtype.
            /// Subtypes with no case always give false.
            /// </summary>
            public bool isUtilityImplemented(t_CommonDevUtilityNum _util)
            {
                bool result = false;

                switch (this.subtype)
                {
                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
                        {
                            result = Array.Exists(UtilitiesListConsts.Implemented_Input_Utilities, (x => x == _util));
                        }
                        break;

                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
                        {
                            result = Array.Exists(UtilitiesListConsts.Implemented_Output_Utilities, (x => x == _util));
                        }
                        break;

                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
                        {
                            result = Array.Exists(UtilitiesListConsts.Implemented_Amplifier_Utilities, (x => x == _util));
                        }
                        break;

                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                        {
                            result = Array.Exists(UtilitiesListConsts.Implemented_FPA_Utilities, (x => x == _util));
                        }
                        break;

                    case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY:
                        {
                            result = Array.Exists(UtilitiesListConsts.Implemented_PowerSupply_Utilities, (x => x == _util));
                        }
                        break;
                }
                return (result);
            }
            /// <summary>
            /// Linear scan for the utility's byte value in the 32-entry list. A null list gives
            /// false, and duplicates make no difference.
            /// </summary>
            public bool ContainsDescription(t_CommonDevUtilityNum _util)
            {
                bool result = false;
                if (data.UtilitiesList != null)
                {
                    foreach (byte item in data.UtilitiesList)
                    {
                        if (((byte)_util) == item)
                        {
                            result = true;
                            break;
                        }
                    }
                }
                return (result);
            }

            /// <summary>
            /// Returns the description slot of the utility, or -1 when it is absent or the arrays
            /// are null. Only implemented utilities listed before it advance the slot count, so
            /// unimplemented entries take no slot.
            /// </summary>
            public int GetDescriptionIndex(t_CommonDevUtilityNum _util)
            {
                int result = -1;
                if (this.ContainsDescription(_util))
                {
                    if ((data.UtilitiesDescriptions != null) && (data.UtilitiesList != null))
                    {
                        int i = 0;
                        foreach (byte item in data.UtilitiesList)
                        {
                            if (((byte)_util) == item)
                            {
                                result = i;
                                break;
                            }
                            else
                            {
                                // For example, on an input device with the list [X,
                                // INPUTS_STATE_SCAN, INPUTS_SELFTEST] and X not implemented,
                                // STATE_SCAN gets slot 0 and SELFTEST gets slot 1.
                                if (this.isUtilityImplemented((t_CommonDevUtilityNum)item))
                                {
                                    i++;
                                }
                            }
                        }
                    }
                }
                return (result);
            }

            /// <summary>
            /// Returns the struct by value. Its arrays are still the same objects as in data.
            /// </summary>
            public t_common_device_desc Data
            {
                get { return (data); }
            }

            /// <summary>
            /// Replaces data with the unmarshaled bytes even on a CRC mismatch, and returns whether
            /// the struct's CRC checks out.
            /// </summary>
            private bool TryParse(byte[] _arr)
            {
                bool result = false;
                t_common_device_desc parsed_comm_dev_desc = (t_common_device_desc)CommonUtils.MarshallArrayToStruct(_arr, typeof(t_common_device_desc));
                data = parsed_comm_dev_desc;

                if (CrcTool.CheckStructCRC(parsed_comm_dev_desc))
                {
                    result = true;
                }
                return (result);
            }


            /// <summary>
            /// The relay driver description: 2 count bytes plus 14 reserved bytes, 16 in total.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct t_util_desc_relay_spi_driver
            {
                public byte RelayDriverAmount;
                public byte RelaysOnDriver;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = (UTILITY_DESCRIPTION_BYTESIZE - 2))] public byte[] reserve;
            }
            /// <summary>
            /// The input scan description: 1 count byte plus 15 reserved bytes, 16 in total.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct t_util_desc_inputs_state_scan
            {
                public byte InputsAmount;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = (UTILITY_DESCRIPTION_BYTESIZE - 1))] public byte[] reserve;
            }

            /// <summary>
            /// Placeholder description for utilities with no parameters. It is entirely reserved
            /// bytes.
            /// </summary>
            public struct t_util_desc_dummy
            {
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = UTILITY_DESCRIPTION_BYTESIZE)] public byte[] reserve;
            }

            /// <summary>
            /// Maps a utility to the struct type used to decode its slot. Anything unlisted decodes
            /// as t_util_desc_dummy.
            /// </summary>
            public Type GetDescriptionStructType(t_CommonDevUtilityNum _util)
            {
                Type result = typeof(t_util_desc_dummy);
                switch (_util)
                {
                    case t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER:
                        {
                            result = typeof(t_util_desc_relay_spi_driver);
                        }
                        break;

                    case t_CommonDevUtilityNum.U_ENUM_INPUTS_STATE_SCAN:
                        {
                            result = typeof(t_util_desc_inputs_state_scan);
                        }
                        break;

                    case t_CommonDevUtilityNum.U_ENUM_INPUTS_SELFTEST:
                        {
                            result = typeof(t_util_desc_dummy);
                        }
                        break;
                }
                return result;
            }


            /// <summary>
            /// Marshals the given description struct and stores it in the utility's slot. It does
            /// nothing when the utility is not in UtilitiesList, and it does not recompute crc.
            /// </summary>
            public void UtilDescriptionSet(object _desc, t_CommonDevUtilityNum _util)
            {
                if (ContainsDescription(_util))
                {
                    int desc_index = GetDescriptionIndex(_util);
                    if (desc_index >= 0)
                    {
                        byte[] desc_arr = CommonUtils.MarshallStructToArray(_desc);
                        // The slot offset is index*16; for example, slot 2 starts at byte 32.
                        // Exactly 16 bytes are copied, so a marshaled struct shorter than that
                        // makes Array.Copy throw ArgumentException.
                        Array.Copy(desc_arr, 0, data.UtilitiesDescriptions, (desc_index * UTILITY_DESCRIPTION_BYTESIZE), UTILITY_DESCRIPTION_BYTESIZE);
                    }
                }
            }

            /// <summary>
            /// Copies the utility's 16-byte slot and unmarshals it into the type from
            /// GetDescriptionStructType. It returns the boxed struct, or null when the utility has
            /// no slot.
            /// </summary>
            public object UtilDescriptionGet(t_CommonDevUtilityNum _util)
            {
                object result = null;
                int desc_index = GetDescriptionIndex(_util);
                if (desc_index >= 0)
                {
                    byte[] util_desc_raw_arr = new byte[UTILITY_DESCRIPTION_BYTESIZE];
                    Array.Copy(data.UtilitiesDescriptions, (desc_index * UTILITY_DESCRIPTION_BYTESIZE), util_desc_raw_arr, 0, UTILITY_DESCRIPTION_BYTESIZE);
                    result = CommonUtils.MarshallArrayToStruct(util_desc_raw_arr, this.GetDescriptionStructType(_util));
                }
                return (result);
            }

        }
        /// <summary>
        /// Device settings paired with the descriptor that defines how long each utility's packed
        /// settings are. Edits go into data, and data_rd keeps the as-read state for change
        /// detection.
        /// </summary>
        public class t_CommonDevSetting
        {
            CommonDevUtilityDesc description;
            /// <summary>
            /// data is the editable settings, and data_rd is the reference copy that isChanged
            /// compares against.
            /// </summary>
            t_cmmn_dev_settings data, data_rd;


            public CommonDevUtilityDesc Description
            {
                get { return (description); }
            }
            /// <summary>
            /// Leaves description null, so Description-based calls such as GetUtilities and
            /// DataSerializable throw NullReferenceException until one is supplied.
            /// </summary>
            public t_CommonDevSetting()
            {

            }
            /// <summary>
            /// Does nothing when _desc is null. Otherwise it parses the bytes, and the CRC result
            /// is not kept.
            /// </summary>
            public t_CommonDevSetting(byte[] _arr, CommonDevUtilityDesc _desc)
            {
                if (_desc != null)
                {
                    description = _desc;
                    if (TryParse(_arr))
                    {
                        
                    }
                }
                
            }

            /// <summary>
            /// Both the edited and reference copies start from the same value, so isChanged starts
            /// out false.
            /// </summary>
            public t_CommonDevSetting(t_cmmn_dev_settings data, CommonDevUtilityDesc _desc)
            {
                if (_desc != null)
                {
                    this.description = _desc;
                    this.data = data;
                    this.data_rd = data;
                }
            }


            public t_cmmn_dev_settings Data
            {
                get { return (data); }
                set { data = value; }
            }

            public t_common_dev_settings_serializable DataSerializable
            {
                // Packs the current settings with the descriptor's raw struct. Throws
                // NullReferenceException when no description was given.
                get { return (new t_common_dev_settings_serializable() { data = Data, description = this.description.Data }); }
            }

            /// <summary>
            /// Compares the marshaled bytes of data and data_rd, so any byte-level difference,
            /// including in crc, counts as a change.
            /// </summary>
            public bool isChanged
            {
                get 
                {
                    byte[] data_arr = CommonUtils.MarshallStructToArray(this.data);
                    byte[] data_rd_arr = CommonUtils.MarshallStructToArray(this.data_rd);
                    return (!(CommonUtils.ByteArraysAreEqual(data_arr, data_rd_arr)));
                }                
            }

            /// <summary>
            /// Splits Utilities.ByteArr into one CommonDevUtilitySettings per implemented utility
            /// in list order. Each one takes the next GetLength bytes, packed back to back from
            /// offset 0.
            /// </summary>
            public List<CommonDevUtilitySettings> GetUtilities()
            {
                List<CommonDevUtilitySettings> result = new List<CommonDevUtilitySettings>();
                t_cmmn_dev_settings current_settings = this.data;
                if (current_settings.Utilities_list != null)
                {
                    if (current_settings.Utilities.ByteArr != null)
                    {
                        int idx = 0;
                        for (int i = 0; i < current_settings.Utilities_list.Length; i++)
                        {
                            
                            t_CommonDevUtilityNum util_type = (t_CommonDevUtilityNum)current_settings.Utilities_list[i];
                            // Unimplemented entries are skipped and take no bytes. This is the
                            // same rule GetDescriptionIndex uses for description slots.
                            if (this.Description.isUtilityImplemented(util_type))
                            {
                                int util_settings_length = CommonDevUtilitySettings.GetLength(util_type, this.description);
                                // GetLength returns -1 for unknown types, so such entries are
                                // skipped without advancing idx. Too few remaining bytes make
                                // Array.Copy throw.
                                if (util_settings_length > 0)
                                {
                                    byte[] util_settings_byte_line = new byte[util_settings_length];
                                    Array.Copy(current_settings.Utilities.ByteArr, idx, util_settings_byte_line, 0, util_settings_byte_line.Length);
                                    
                                    using (MemoryStream localStream = new MemoryStream(util_settings_byte_line))
                                    {
                                        CommonDevUtilitySettings dev_util_parsed = new CommonDevUtilitySettings(localStream, util_type, this.description);
                                        result.Add(dev_util_parsed);
                                        // idx advances only after a successful split. For example,
                                        // lengths a and b place the second utility at offset a.
                                        idx = idx + util_settings_length;
                                    }
                                }
                            }
                        }
                    }
                }
                return (result);
            }
            /// <summary>
            /// Finds the byte offset of _util's type with the same walk as GetUtilities and
            /// overwrites that region of data.Utilities.ByteArr in place with _util.ToArray().
            /// </summary>
            public void SetUtility(CommonDevUtilitySettings _util)
            {
                if (data.Utilities_list != null)
                {
                    if (data.Utilities.ByteArr != null)
                    {
                        int idx = 0;
                        for (int i = 0; i < data.Utilities_list.Length; i++)
                        {

                            t_CommonDevUtilityNum util_type = (t_CommonDevUtilityNum)data.Utilities_list[i];
                            if (this.Description.isUtilityImplemented(util_type))
                            {
                                // On a match idx is not advanced, so a second entry of the same
                                // type would be written at the same offset.
                                if (util_type == _util.Type)
                                {
                                    var bytes = _util.ToArray();
                                    bytes.CopyTo(data.Utilities.ByteArr, idx);
                                }
                                else
                                {
                                    // Non-matching implemented utilities move the offset past
                                    // their packed length.
                                    idx = idx + CommonDevUtilitySettings.GetLength(util_type, this.description);
                                }
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// Unmarshals the bytes into data even when the CRC fails, and returns whether the CRC
            /// is valid.
            /// </summary>
            public bool TryParse(byte[] _arr)
            {
                bool result = false;
                data = (t_cmmn_dev_settings)CommonUtils.MarshallArrayToStruct(_arr, typeof(t_cmmn_dev_settings));

                if (CrcTool.CheckStructCRC(data))
                {
                    result = true;
                }
                // data_rd is unmarshaled a second time rather than assigned from data, so that
                // in-place writes into data's arrays, as SetUtility does, do not also appear in
                // data_rd and hide the change from isChanged.
                data_rd = (t_cmmn_dev_settings)CommonUtils.MarshallArrayToStruct(_arr, typeof(t_cmmn_dev_settings));


                return (result);
            }


        }
        /// <summary>
        /// Base type for one utility's settings. TryParse reads from a stream using the descriptor,
        /// and ToArray produces the packed bytes that SetUtility writes back.
        /// </summary>
        public abstract class UtilitySetting
        {
            public abstract bool TryParse(MemoryStream _stream, CommonDevUtilityDesc _desc);
            public abstract byte[] ToArray();
        }
        public partial class CommonDevUtilitySettings
        {
            /// <summary>
            /// The utility type. The stream constructor sets it only when parsing succeeds;
            /// otherwise it keeps the enum's default value.
            /// </summary>
            public t_CommonDevUtilityNum Type;
            protected CommonDevUtilityDesc Description;
            protected UtilitySetting data;

            /// <summary>
            /// Packed settings length for a utility type, taken from the type-specific class and
            /// the descriptor. Types without a case give -1, which GetUtilities treats as nothing
            /// to parse.
            /// </summary>
            public static int GetLength(t_CommonDevUtilityNum _util_type, CommonDevUtilityDesc _desc)
            {
                int result = -1;
                switch (_util_type)
                {
                    case t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER:
                        {
                            result = RelayDriverSettings_t.GetLength(_desc);
                        }
                        break;

                    case t_CommonDevUtilityNum.U_ENUM_INPUTS_STATE_SCAN:
                        {
                            result = InputsStateScanSettings.GetLength(_desc);
                        }
                        break;

                    case t_CommonDevUtilityNum.U_ENUM_INPUTS_SELFTEST:
                        {
                            result = SelfTestSettings.GetLength(_desc);
                        }
                        break;

                    case t_CommonDevUtilityNum.U_ENUM_LPA_WORK_MANAGER:
                        {
                            result = LinearPowerAmplSettings.GetLength(_desc);
                        }
                        break;
                }
                    return (result);
            }

            public UtilitySetting Data { get { return (this.data); } }

            /// <summary>
            /// Parses one utility's settings from a stream holding exactly its bytes. Description
            /// is set first so parsing can use it.
            /// </summary>
            public CommonDevUtilitySettings(MemoryStream _stream, t_CommonDevUtilityNum _util_type, CommonDevUtilityDesc _desc)
            {
                this.Description = _desc;
                if (TryParse(_stream, _util_type))
                {
                    this.Type = _util_type;
                }
            }
           

            /// <summary>
            /// Delegates to the wrapped setting. Throws NullReferenceException when no setting
            /// object is held.
            /// </summary>
            public byte [] ToArray()
            {
                return (data.ToArray());
            }


            /// <summary>
            /// Wraps an already built setting object without parsing, for example to pass to
            /// SetUtility.
            /// </summary>
            public CommonDevUtilitySettings(UtilitySetting _data, t_CommonDevUtilityNum _util_type, CommonDevUtilityDesc _desc)
            {
                Description = _desc;
                Type = _util_type;
                data = _data;
            }

            
        }
    }
}

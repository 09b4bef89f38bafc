/*
 * Models a device's utility records as byte records of the form [utility number, length, payload],
 * and serializes the device's common settings block with a trailing CRC16. CommonDevProperties
 * gets its record list in one of two ways. Its constructor seeds a default list from the device
 * type and subtype. Its TryParse walks the data buffer and hands each record to the matching
 * UtilityProperties subclass, whose own TryParse decodes the payload and whose ToArray writes the
 * record back. CommonDevSettings_nt built from raw bytes runs TryParse and then re-serializes
 * through GetByteArray, which gives IsChanged its baseline. When it is built from an older
 * settings object, it wraps some of the utilities and serializes to an empty array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;
using CommClassLib.Utils;
using CommClassLib.Reflection;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        public partial class CommonDevProperties
        {
            /// <summary>
            /// Seeds BlockUtilityPropertiesLst with the default utility set for the device kind
            /// instead of reading bytes, so the instance counts as parsed without any data. A CCM
            /// type or a CCM subtype takes priority over the COMMON branch. A COMMON device whose
            /// subtype is not INPUT, OUTPUT or FPA gets an empty list, and so does any other type.
            /// </summary>
            public CommonDevProperties(CommClassLib.Utils.t_cbnt_ntwrk_dev_type _block_type,
                                        CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype _block_subtype)
            {
                block_subtype = _block_subtype;
                block_type = _block_type;
                BlockUtilityPropertiesLst = new List<UtilityProperties>();

                // Either test alone is enough, so a COMMON type with the CCM subtype also takes
                // this branch.
                if (_block_type == CommClassLib.Utils.t_cbnt_ntwrk_dev_type.CCM || _block_subtype == CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_CCM)
                {
                    // CCM defaults are one relay driver, five scanned inputs and five self-test
                    // inputs. Each record is built by its amount-only constructor, which leaves
                    // data null.
                    RelayDriverProps_t relay_prop = new RelayDriverProps_t(1);
                    InputStateScanProps_t input_scan_prop = new InputStateScanProps_t(5);
                    InputForSelftestProps_t selftest_prop = new InputForSelftestProps_t(5);
                    BlockUtilityPropertiesLst.Add(relay_prop);
                    BlockUtilityPropertiesLst.Add(input_scan_prop);
                    BlockUtilityPropertiesLst.Add(selftest_prop);
                }
                else if (_block_type == CommClassLib.Utils.t_cbnt_ntwrk_dev_type.COMMON)
                {
                    if (_block_subtype == CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT)
                    {
                        // Input blocks report sixteen inputs to each of the three input-related
                        // utilities.
                        InputStateScanProps_t input_scan_prop = new InputStateScanProps_t(16);
                        InputForSelftestProps_t selftest_prop = new InputForSelftestProps_t(16);
                        InputForVolCntrlProps_t vol_cntrl_prop = new InputForVolCntrlProps_t(16);
                        BlockUtilityPropertiesLst.Add(input_scan_prop);
                        BlockUtilityPropertiesLst.Add(selftest_prop);
                        BlockUtilityPropertiesLst.Add(vol_cntrl_prop);
                    }
                    else if (_block_subtype == CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT)
                    {
                        // Output blocks get a single relay record with an amount of four.
                        RelayDriverProps_t relay_prop = new RelayDriverProps_t(4);
                        BlockUtilityPropertiesLst.Add(relay_prop);
                    }
                    else if (_block_subtype == CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA)
                    {
                        // The FPA record starts with both of its amounts at zero.
                        FpaIndiDriverProps_t fpa_indi_props = new FpaIndiDriverProps_t();
                        BlockUtilityPropertiesLst.Add(fpa_indi_props);
                    }
                }

                // A default-built list counts as a parsed state, and data is not touched here.
                is_parsed = true;
            }

            /// <summary>
            /// Reads data as consecutive records, each made of a utility number byte, a length byte
            /// that counts both header bytes plus the payload, and the payload. Decoded records are
            /// appended after whatever the list already holds, including any defaults. Returns
            /// false only when an exception escapes, for example with null data or a length byte
            /// below 2 (a negative array size). Records appended before the exception stay in the
            /// list.
            /// </summary>
            public bool TryParse()
            {
                bool is_ok = true;
                try
                {
                    using (MemoryStream BufferStream = new MemoryStream(data))
                    {
                        // The first byte is read as the total size including itself, so one is
                        // subtracted. A first byte of 0 wraps to 255 through the byte cast.
                        data_length = (byte)(MemStreamUtils.MemStreamReadByte(BufferStream) - 1);

                        // Example: a first byte of 7 gives data_length 6, so a new header is read
                        // only while Position is below 5.
                        while (BufferStream.Position < (data_length - 1))
                        {
                            byte util_num = MemStreamUtils.MemStreamReadByte(BufferStream);
                            byte util_len = MemStreamUtils.MemStreamReadByte(BufferStream);
                            // Only the payload length util_len - 2 is checked against the end of
                            // the stream. A record that would overrun it ends the loop quietly.
                            // For example, at Position 3 with util_len 6 and a 6-byte stream, 3 +
                            // 6 - 2 = 7 > 6, so the loop breaks and true is returned.
                            if (BufferStream.Position + util_len - 2 <= BufferStream.Length)
                            {
                                byte[] util_data = new byte[util_len - 2];
                                for (int i = 0; i < util_data.Length; i++)
                                {
                                    util_data[i] = MemStreamUtils.MemStreamReadByte(BufferStream);
                                }
                                UtilityProperties currUtilityProp = null;
                                // Unknown utility numbers leave currUtilityProp null, so their
                                // payload is consumed and skipped rather than stored.
                                switch ((t_CommonDevUtilityNum)util_num)
                                {
                                    case t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER:
                                        // These four constructors receive the full record length
                                        // and subtract the two header bytes themselves.
                                        // FpaIndiDriverProps_t keeps the full length instead.
                                        currUtilityProp = new RelayDriverProps_t(util_num, util_len, util_data);
                                        break;
                                    case t_CommonDevUtilityNum.U_ENUM_INPUTS_STATE_SCAN:
                                        currUtilityProp = new InputStateScanProps_t(util_num, util_len, util_data);
                                        break;
                                    case t_CommonDevUtilityNum.U_ENUM_INPUTS_SELFTEST:
                                        currUtilityProp = new InputForSelftestProps_t(util_num, util_len, util_data);
                                        break;
                                    case t_CommonDevUtilityNum.U_ENUM_INPUTS_VOL_CNTRL:
                                        currUtilityProp = new InputForVolCntrlProps_t(util_num, util_len, util_data);
                                        break;
                                    case t_CommonDevUtilityNum.U_ENUM_FPA_INDI:
                                        currUtilityProp = new FpaIndiDriverProps_t(util_num, util_len, util_data);
                                        break;
                                }
                                if (currUtilityProp != null)
                                {
                                    BlockUtilityPropertiesLst.Add(currUtilityProp);
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
                catch
                {
                    is_ok = false;
                }
                return is_ok;
            }
        }
        /// <summary>
        /// A utility record whose payload is the single inputs_for_vol_cntrl_amnt byte. Length is
        /// the payload size, and the serialized record is two bytes longer.
        /// </summary>
        public class InputForVolCntrlProps_t : UtilityProperties
        {
            public t_input_vol_cntrl_properties InputForVolCntrl_prop;

            /// <summary>
            /// Holds TryParse's result for parsed instances; the default constructor sets it to
            /// true directly.
            /// </summary>
            public bool is_parsed = false;
            /// <summary>
            /// _length is the full record length taken from the header, so subtracting 2 leaves the
            /// payload size that TryParse checks data against. A record length of 3 gives Length 1.
            /// </summary>
            public InputForVolCntrlProps_t(byte _util_num, byte _length, byte[] _data)
            {
                UtilityNum = _util_num;
                Length = (byte)(_length - 2);
                data = _data;

                is_parsed = TryParse();
            }
            public InputForVolCntrlProps_t(byte inputAmount)
            {
                // 0x0B is the utility number used for locally created records; the parsed
                // constructor takes the number from the stream instead.
                UtilityNum = 0x0B;
                // The default instance stores Length as the payload size, as the parsed
                // constructor does.
                Length = (byte)Marshal.SizeOf(typeof(t_input_vol_cntrl_properties));
                InputForVolCntrl_prop = new t_input_vol_cntrl_properties
                {
                    inputs_for_vol_cntrl_amnt = inputAmount
                };
                // A default instance has no raw payload, so ToArray serializes from the struct
                // field.
                data = null;
                is_parsed = true;
            }
            /// <summary>
            /// Decodes only when the payload size equals Length. Otherwise, including when data is
            /// null, the struct is left unchanged and true is still returned, so true means that no
            /// exception occurred.
            /// </summary>
            public override bool TryParse()
            {
                bool is_ok = true;
                if (data != null && data.Length == Length)
                {
                    try
                    {
                        using (MemoryStream BufferStream = new MemoryStream(data))
                        {
                            InputForVolCntrl_prop = new t_input_vol_cntrl_properties
                            {
                                inputs_for_vol_cntrl_amnt = MemStreamUtils.MemStreamReadByte(BufferStream)
                            };
                        }
                    }
                    catch (Exception e)
                    {
                        is_ok = false;
                    }
                }
                return is_ok;
            }
            /// <summary>
            /// Writes the utility number, the total record length and then the amount byte. With
            /// Length 1 the array is 1 + 1 + 1 = 3 bytes and the length byte is 3, matching the
            /// header layout CommonDevProperties.TryParse reads.
            /// </summary>
            public override byte[] ToArray()
            {
                // Marshal.SizeOf of the byte type is 1, so two header bytes are added to the
                // payload size. Payload bytes after the first stay zero.
                byte[] arr = new byte[Length + Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType())];
                int position = 0;
                try
                {
                    byte[] temp_bytes;

                    // Every field is written as a single byte, so each field takes one slot in
                    // the array.
                    temp_bytes = new byte[] { (byte)UtilityNum };
                    temp_bytes.CopyTo(arr, position);
                    position += temp_bytes.Length;

                    // arr.Length is written rather than Length, so the header value counts the
                    // number and length bytes as the reader expects.
                    temp_bytes = new byte[] { (byte)arr.Length };
                    temp_bytes.CopyTo(arr, position);
                    position += temp_bytes.Length;

                    temp_bytes = new byte[] { (byte)InputForVolCntrl_prop.inputs_for_vol_cntrl_amnt };
                    temp_bytes.CopyTo(arr, position);
                    position += temp_bytes.Length;
                }
                catch
                {
                    // A failure only shows a message box, and the partly filled array is still
                    // returned.
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }
                return arr;
            }
            /// <summary>
            /// Returns the payload size, not the serialized size, which is two bytes more.
            /// </summary>
            public int GetLength()
            {
                int ret_val = Length;
                return ret_val;
            }
        }
        /// <summary>
        /// A utility record whose payload is the single inputs_for_selftest_amnt byte. It uses the
        /// same layout and Length convention as the other single-byte records.
        /// </summary>
        public class InputForSelftestProps_t : UtilityProperties
        {
            public t_input_for_selftest_properties InputForSelftest_prop;

            public bool is_parsed = false;
            /// <summary>
            /// Subtracts the two header bytes from the record length, so a record length of 3
            /// leaves a 1-byte payload for TryParse to check.
            /// </summary>
            public InputForSelftestProps_t(byte _util_num, byte _length, byte[] _data)
            {
                UtilityNum = _util_num;
                Length = (byte)(_length - 2);
                data = _data;

                is_parsed = TryParse();
            }
            public InputForSelftestProps_t(byte inputAmount)
            {
                // Locally created self-test records use utility number 0x0A.
                UtilityNum = 0x0A;
                Length = (byte)Marshal.SizeOf(typeof(t_input_for_selftest_properties));
                InputForSelftest_prop = new t_input_for_selftest_properties
                {
                    inputs_for_selftest_amnt = inputAmount
                };
                data = null;
                is_parsed = true;
            }
            /// <summary>
            /// A payload whose size differs from Length, or a null one, is ignored, and true is
            /// still returned.
            /// </summary>
            public override bool TryParse()
            {
                bool is_ok = true;
                if (data != null && data.Length == Length)
                {
                    try
                    {
                        using (MemoryStream BufferStream = new MemoryStream(data))
                        {
                            InputForSelftest_prop = new t_input_for_selftest_properties
                            {
                                inputs_for_selftest_amnt = MemStreamUtils.MemStreamReadByte(BufferStream)
                            };
                        }
                    }
                    catch (Exception e)
                    {
                        is_ok = false;
                    }
                }
                return is_ok;
            }
            /// <summary>
            /// Serialized size is Length plus one byte each for the number and the length header.
            /// </summary>
            public override byte[] ToArray()
            {
                byte[] arr = new byte[Length + Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType())];
                int position = 0;
                try
                {
                    byte[] temp_bytes;

                    temp_bytes = new byte[] { (byte)UtilityNum };
                    temp_bytes.CopyTo(arr, position);
                    position += temp_bytes.Length;

                    // The total array length, header included, goes into the length byte.
                    temp_bytes = new byte[] { (byte)arr.Length };
                    temp_bytes.CopyTo(arr, position);
                    position += temp_bytes.Length;

                    // The byte count is written as a single byte in the output.
                    temp_bytes = new byte[] { (byte)InputForSelftest_prop.inputs_for_selftest_amnt };
                    temp_bytes.CopyTo(arr, position);
                    position += temp_bytes.Length;
                }
                catch
                {
                    // The message box is the only failure signal; callers still get the array.
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }
                return arr;
            }
            /// <summary>
            /// Payload size only; add 2 for the size ToArray produces.
            /// </summary>
            public int GetLength()
            {
                int ret_val = Length;
                return ret_val;
            }
        }
        /// <summary>
        /// A utility record whose payload is the single inputs_for_state_scan_amnt byte, laid out
        /// like the other single-byte records.
        /// </summary>
        public class InputStateScanProps_t : UtilityProperties
        {
            public t_input_state_scan_properties InputStateScan_prop;

            public bool is_parsed = false;
            /// <summary>
            /// Strips the two header bytes from the stream's record length so Length matches the
            /// payload array.
            /// </summary>
            public InputStateScanProps_t(byte _util_num, byte _length, byte[] _data)
            {
                UtilityNum = _util_num;
                Length = (byte)(_length - 2);
                data = _data;

                is_parsed = TryParse();
            }
            public InputStateScanProps_t(byte inputAmount)
            {
                // Locally created state-scan records use utility number 0x09.
                UtilityNum = 0x09;
                Length = (byte)Marshal.SizeOf(typeof(t_input_state_scan_properties));
                InputStateScan_prop = new t_input_state_scan_properties
                {
                    inputs_for_state_scan_amnt = inputAmount
                };
                data = null;
                is_parsed = true;
            }
            /// <summary>
            /// Reads the amount only when data is exactly Length bytes; any other size leaves
            /// InputStateScan_prop unchanged.
            /// </summary>
            public override bool TryParse()
            {
                bool is_ok = true;
                if (data != null && data.Length == Length)
                {
                    try
                    {
                        using (MemoryStream BufferStream = new MemoryStream(data))
                        {
                            InputStateScan_prop = new t_input_state_scan_properties
                            {
                                inputs_for_state_scan_amnt = MemStreamUtils.MemStreamReadByte(BufferStream)
                            };
                        }
                    }
                    catch (Exception e)
                    {
                        is_ok = false;
                    }
                }
                return is_ok;
            }
            /// <summary>
            /// The record is the number byte, the length byte and the amount byte; any further
            /// payload slots stay zero.
            /// </summary>
            public override byte[] ToArray()
            {
                byte[] arr = new byte[Length + Marshal.SizeOf((Length).GetType()) + Marshal.SizeOf(UtilityNum.GetType())];
                int position = 0;
                try
                {
                    byte[] temp_bytes;

                    temp_bytes = new byte[] { (byte)UtilityNum };
                    temp_bytes.CopyTo(arr, position);
                    position += temp_bytes.Length;

                    // The length written counts the whole record, e.g. 3 when Length is 1.
                    temp_bytes = new byte[] { (byte)arr.Length };
                    temp_bytes.CopyTo(arr, position);
                    position += temp_bytes.Length;

                    temp_bytes = new byte[] { (byte)InputStateScan_prop.inputs_for_state_scan_amnt };
                    temp_bytes.CopyTo(arr, position);
                    position += temp_bytes.Length;
                }
                catch
                {
                    // Errors are shown to the user, and the array is returned as filled so far.
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }
                return arr;
            }
            /// <summary>
            /// Returns Length, which in this class excludes the two header bytes.
            /// </summary>
            public int GetLength()
            {
                int ret_val = Length;
                return ret_val;
            }
        }
        /// <summary>
        /// Base for all utility records. UtilityNum identifies the record type and data holds the
        /// raw payload of a parsed record. Length is the payload size in most subclasses but the
        /// full record size in FpaIndiDriverProps_t.
        /// </summary>
        public abstract class UtilityProperties
        {
            public byte UtilityNum;
            public byte Length;
            /// <summary>
            /// Null for default-built instances, which turns their TryParse into a no-op that
            /// returns true.
            /// </summary>
            public byte[] data;
            public abstract bool TryParse();
            public abstract byte[] ToArray();

        }
        /// <summary>
        /// A utility record whose payload is read and written as two bytes, rx_cmd_leds_amnt then
        /// tx_cmd_leds_amnt. Unlike the other records, its Length includes the two header bytes.
        /// </summary>
        public class FpaIndiDriverProps_t : UtilityProperties
        {
            public t_fpa_indi_props FPA_Indi_driver_props;

            public bool is_parsed = false;
            /// <summary>
            /// _length is kept unchanged, so Length equals the header value from the stream, e.g. 4
            /// for a 2-byte payload.
            /// </summary>
            public FpaIndiDriverProps_t(byte _util_num, byte _length, byte[] _data)
            {
                UtilityNum = _util_num;
                Length = (byte)(_length);
                data = _data;

                is_parsed = TryParse();
            }
            public FpaIndiDriverProps_t()
            {
                UtilityNum = 0x10;
                // Adds the two header bytes so that Length is also the size ToArray allocates.
                Length =  (byte)(Marshal.SizeOf(typeof(t_fpa_indi_props)) + 2);
                FPA_Indi_driver_props = new t_fpa_indi_props
                {
                    tx_cmd_leds_amnt = 0,
                    rx_cmd_leds_amnt = 0,
                };
                data = null;
                is_parsed = true;
            }
            public override bool TryParse()
            {
                bool is_ok = true;
                // Marshal.SizeOf of each byte field is 1, so the payload must be Length - 2 bytes;
                // a record length of 4 accepts a 2-byte payload.
                if (data != null && data.Length == Length - (Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType())))
                {
                    try
                    {
                        using (MemoryStream BufferStream = new MemoryStream(data))
                        {
                            // rx is read before tx, the same order in which ToArray writes them.
                            FPA_Indi_driver_props.rx_cmd_leds_amnt = MemStreamUtils.MemStreamReadByte(BufferStream);
                            FPA_Indi_driver_props.tx_cmd_leds_amnt = MemStreamUtils.MemStreamReadByte(BufferStream);
                        }
                    }
                    catch (Exception e)
                    {
                        is_ok = false;
                    }
                }
                return is_ok;
            }
            /// <summary>
            /// Allocates exactly Length bytes and writes the number, Length, the rx amount and the
            /// tx amount. With Length 4 every byte of the array is filled.
            /// </summary>
            public override byte[] ToArray()
            {
                byte[] arr = new byte[Length];
                int position = 0;
                try
                {
                    byte[] temp_bytes;

                    temp_bytes = new byte[] { (byte)UtilityNum };
                    temp_bytes.CopyTo(arr, position);
                    position += temp_bytes.Length;

                    // Length already counts the header, so it equals the array size and goes out
                    // unchanged.
                    temp_bytes = new byte[] { (byte)Length };
                    temp_bytes.CopyTo(arr, position);
                    position += temp_bytes.Length;

                    temp_bytes = new byte[] { (byte)FPA_Indi_driver_props.rx_cmd_leds_amnt };
                    temp_bytes.CopyTo(arr, position);
                    position += temp_bytes.Length;

                    temp_bytes = new byte[] { (byte)FPA_Indi_driver_props.tx_cmd_leds_amnt };
                    temp_bytes.CopyTo(arr, position);
                    position += temp_bytes.Length;
                }
                catch
                {
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }
                return arr;
            }
            /// <summary>
            /// Static and based on the struct's marshalled size, so it ignores any instance's
            /// Length. That is two less than the Length of a default-built instance.
            /// </summary>
            static public int GetLength()
            {
                int ret_val = Marshal.SizeOf((new t_fpa_indi_props()).GetType());
                return ret_val;
            }
        }
        /// <summary>
        /// A utility record whose payload is the single relay_drivers_amnt byte, laid out like the
        /// other single-byte records.
        /// </summary>
        public class RelayDriverProps_t : UtilityProperties
        {
            public t_relay_driver_properties Relay_driver_prop;

            public bool is_parsed = false;
            /// <summary>
            /// The header length minus 2 becomes Length, so a record length of 3 expects a 1-byte
            /// payload.
            /// </summary>
            public RelayDriverProps_t(byte _util_num, byte _length, byte[] _data)
            {
                UtilityNum = _util_num;
                Length = (byte)(_length - 2);
                data = _data;

                is_parsed = TryParse();
            }
            public RelayDriverProps_t(byte relayAmount)
            {
                // Locally created relay records use utility number 0x04.
                UtilityNum = 0x04;
                Length = (byte)Marshal.SizeOf(typeof(t_relay_driver_properties));
                Relay_driver_prop = new t_relay_driver_properties
                {
                    relay_drivers_amnt = relayAmount
                };
                data = null;
                is_parsed = true;
            }
            /// <summary>
            /// An exact size match between data and Length is required before the amount is read;
            /// otherwise Relay_driver_prop keeps its value.
            /// </summary>
            public override bool TryParse()
            {
                bool is_ok = true;
                if (data != null && data.Length == Length)
                {
                    try
                    {
                        using (MemoryStream BufferStream = new MemoryStream(data))
                        {
                            Relay_driver_prop = new t_relay_driver_properties
                            {
                                relay_drivers_amnt = MemStreamUtils.MemStreamReadByte(BufferStream)
                            };
                        }
                    }
                    catch (Exception e)
                    {
                        is_ok = false;
                    }
                }
                return is_ok;
            }
            public override byte[] ToArray()
            {
                // Payload size plus one byte each for the number and the length header.
                byte[] arr = new byte[ Length + Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType())];
                int position = 0;
                try
                {
                    byte[] temp_bytes;

                    temp_bytes = new byte[] { (byte)UtilityNum };
                    temp_bytes.CopyTo(arr, position);
                    position += temp_bytes.Length;

                    // The length byte is the full record size, header included.
                    temp_bytes = new byte[] { (byte)arr.Length };
                    temp_bytes.CopyTo(arr, position);
                    position += temp_bytes.Length;

                    temp_bytes = new byte[] { (byte)Relay_driver_prop.relay_drivers_amnt };
                    temp_bytes.CopyTo(arr, position);
                    position += temp_bytes.Length;
                }
                catch
                {
                    // The failure is reported only through the message box, and the array is
                    // returned anyway.
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }
                return arr;
            }
            /// <summary>
            /// Returns the payload size held in Length.
            /// </summary>
            public int GetLength()
            {
                int ret_val = Length;
                return ret_val;
            }
        }
        public partial class CommonDevSettings_nt
        {
            public t_cbnt_ntwrk_dev_subtype block_subtype;
            public t_cbnt_ntwrk_dev_type block_type;
            public byte dev_addr;
            public t_cbnt_ntwrk_cmmn_dev_settings_ver cmmn_dev_settings_ver;
            private const int COMMON_OLD_UTIL_LIST_SIZE = 32;
            private const int OLD_UTILITIES_SETTINGS_BYTESIZE = 256;

            /// <summary>
            /// Set only by the constructor that takes an old-format settings object.
            /// </summary>
            private t_CommonDevSetting Settings;
            /// <summary>
            /// Utility settings, serialized by GetByteArray in list order.
            /// </summary>
            public List<UtilitySettings_nt> BlockUtilitySettingsLst;
            /// <summary>
            /// After a successful parse this holds GetByteArray's output, the baseline that
            /// IsChanged compares against.
            /// </summary>
            public byte[] data;
            public CommonDevProperties DevProps;
            /// <summary>
            /// Size of the utility area. GetByteArray allocates exactly this many bytes for it and
            /// writes data_length + 2 into the header length field.
            /// </summary>
            public ushort data_length;
            [attrFieldObj(enum_erm_settings_identity.DEV_VERSION)]
            public ushort dev_version;
            [attrFieldObj(enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO)]
            public byte cmds_process_scenario;
            [attrFieldObj(enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT)]
            public uint global_alrm_sett;
            public enum_common_settings_error_marker ErrorMarker = enum_common_settings_error_marker.NONE;

            public UInt16 Crc;
            public UInt16 Calc_crc;
            public t_profile_exe_pa_struct profile_exe_pa;
            [attrFieldObj(CommonPartSettingsEnum.FAULT_SCENARIO)]
            public byte fault_scenario;
            [attrFieldObj(CommonPartSettingsEnum.LOCATION)]
            public byte location_in_cbnt;
            public byte utility_amnt;
            public byte[] utility_type_lst;
            public long Calc_data_length = 0;

            /// <summary>
            /// Assigned only in the byte-array constructor. Instances built from old settings keep
            /// false, so GetByteArray returns an empty array for them.
            /// </summary>
            public readonly bool isParsed;

            /// <summary>
            /// Parses the raw settings bytes. On success it tags the instance as NEW_TYPE and
            /// replaces data with a fresh serialization; on failure data keeps the received bytes.
            /// </summary>
            public CommonDevSettings_nt(byte _dev_addr, t_cbnt_ntwrk_dev_type _block_type, t_cbnt_ntwrk_dev_subtype _block_subtype, byte[] _data, CommonDevProperties _dev_properties)
            {
                block_subtype = _block_subtype;
                block_type = _block_type;
                dev_addr = _dev_addr;
                data = _data;
                DevProps = _dev_properties;
                BlockUtilitySettingsLst = new List<UtilitySettings_nt>();

                isParsed = TryParse();
                if (isParsed)
                {
                    cmmn_dev_settings_ver = t_cbnt_ntwrk_cmmn_dev_settings_ver.NEW_TYPE;
                    // Because data is replaced here, IsChanged compares against this serialization
                    // rather than the received bytes, so differences caused by re-encoding alone
                    // are not reported.
                    data = GetByteArray();
                }
            }

            /// <summary>
            /// Serializes the current fields and returns true at the first byte that differs from
            /// data. An unparsed instance serializes to an empty array and returns false. data must
            /// be at least as long as the serialization, because each index of arr is also read
            /// from data.
            /// </summary>
            public bool IsChanged()
            {
                bool ret_val = false;
                byte[] arr = GetByteArray();
                for (int i = 0; i < arr.Length; i++)
                {
                    if (arr[i] != data[i])
                    {
                        ret_val = true;
                        break;
                    }
                }
                return ret_val;
            }
            /// <summary>
            /// Wraps an old-format settings object. Relay driver and input state scan utilities
            /// become their _nt settings classes, and every other utility type is dropped. data,
            /// DevProps and isParsed are not set, so this instance serializes to an empty array.
            /// </summary>
            public CommonDevSettings_nt(t_cbnt_ntwrk_dev_type _block_type, t_cbnt_ntwrk_dev_subtype _block_subtype, Device_t.t_CommonDevSetting _settings)
            {
                block_subtype = _block_subtype;
                block_type = _block_type;
                Settings = _settings;

                List<CommonDevUtilitySettings> dev_utilities_lst = Settings.GetUtilities();
                BlockUtilitySettingsLst = new List<UtilitySettings_nt>();
                for (int i = 0; i < dev_utilities_lst.Count; i++)
                {
                    switch (dev_utilities_lst[i].Type)
                    {
                        case t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER:
                            // Data is cast through object to the concrete settings type; a value
                            // of another type makes the constructor throw InvalidCastException.
                            RelayDriverSettings_nt_t relay_settings_nt = new RelayDriverSettings_nt_t((Device_t.RelayDriverSettings_t)(object)(dev_utilities_lst[i].Data));
                            BlockUtilitySettingsLst.Add(relay_settings_nt);
                            break;
                        case t_CommonDevUtilityNum.U_ENUM_INPUTS_STATE_SCAN:
                            InputStateScanSettings_nt_t inp_state_scan_settings_nt = new InputStateScanSettings_nt_t((Device_t.InputsStateScanSettings)(object)(dev_utilities_lst[i].Data));
                            BlockUtilitySettingsLst.Add(inp_state_scan_settings_nt);
                            break;
                        case t_CommonDevUtilityNum.U_ENUM_INPUTS_SELFTEST:
                            break;
                        case t_CommonDevUtilityNum.U_ENUM_LPA_WORK_MANAGER:
                            break;
                        default:
                            break;
                    }
                }
                // Marks the instance as built from the old format, in contrast to NEW_TYPE from
                // the byte-array constructor.
                cmmn_dev_settings_ver = t_cbnt_ntwrk_cmmn_dev_settings_ver.OLD_TYPE;
            }
            /// <summary>
            /// Builds the full settings image in this order: a header (dev_version, profile,
            /// pa_bit_mask, reserve, the profile crc, fault_scenario, location_in_cbnt, length
            /// field), the utility area, cmds_process_scenario, global_alrm_sett and a CRC16 over
            /// everything before it. Multi-byte values use BitConverter's machine byte order.
            /// Returns an empty array when isParsed is false.
            /// </summary>
            public byte[] GetByteArray()
            {
                int position = 0;
                int curr_dev_data_length = 0;
                byte[] ret_val = new byte[0];
                if (isParsed)
                {
                    for (int i = 0; i < BlockUtilitySettingsLst.Count; i++)
                    {
                        curr_dev_data_length += BlockUtilitySettingsLst[i].GetLength();
                    }
                    // The utility area is sized by data_length, not by the sum of the records.
                    // Records totalling more than data_length make CopyTo throw, and a smaller
                    // total leaves zero padding before cmds_process_scenario.
                    byte[] utilites_byte_arr = new byte[data_length];
                    for (int i = 0; i < BlockUtilitySettingsLst.Count; i++)
                    {
                        byte[] util_bytes = BlockUtilitySettingsLst[i].ToArray();
                        util_bytes.CopyTo(utilites_byte_arr, position);
                        position += util_bytes.Length;
                    }

                    position = 0;
                    // Header size: 2 bytes for dev_version, 1 for the profile byte, both array
                    // lengths, the size of the profile crc, 1 each for fault_scenario and
                    // location_in_cbnt, and 2 for the length field.
                    int temp_bytes_length = Marshal.SizeOf(dev_version.GetType()) + Marshal.SizeOf(profile_exe_pa.profile.GetType()) +
                                            profile_exe_pa.pa_bit_mask.Length + profile_exe_pa.reserve.Length +
                                            Marshal.SizeOf(profile_exe_pa.crc.GetType()) + Marshal.SizeOf(fault_scenario.GetType()) +
                                            Marshal.SizeOf(location_in_cbnt.GetType()) + Marshal.SizeOf(data_length.GetType());
                    byte[] dev_settings_byte_arr = new byte[temp_bytes_length];
                    byte[] temp_bytes;

                    temp_bytes = BitConverter.GetBytes(dev_version);
                    temp_bytes.CopyTo(dev_settings_byte_arr, position);
                    position += temp_bytes.Length;

                    dev_settings_byte_arr[position] = profile_exe_pa.profile;
                    position++;

                    profile_exe_pa.pa_bit_mask.CopyTo(dev_settings_byte_arr, position);
                    position += profile_exe_pa.pa_bit_mask.Length;

                    profile_exe_pa.reserve.CopyTo(dev_settings_byte_arr, position);
                    position += profile_exe_pa.reserve.Length;

                    temp_bytes = BitConverter.GetBytes(profile_exe_pa.crc);
                    temp_bytes.CopyTo(dev_settings_byte_arr, position);
                    position += temp_bytes.Length;

                    dev_settings_byte_arr[position] = fault_scenario;
                    position++;

                    dev_settings_byte_arr[position] = location_in_cbnt;
                    position++;

                    // The length field counts itself, so a data_length of 20 is written as 22.
                    temp_bytes = BitConverter.GetBytes((ushort)(data_length + Marshal.SizeOf(data_length.GetType())));
                    temp_bytes.CopyTo(dev_settings_byte_arr, position);
                    position += temp_bytes.Length;


                    // The tail adds 1 byte for cmds_process_scenario, 4 for global_alrm_sett and 2
                    // for the CRC.
                    ret_val = new byte[utilites_byte_arr.Length + dev_settings_byte_arr.Length + Marshal.SizeOf(cmds_process_scenario.GetType()) +
                                        Marshal.SizeOf(global_alrm_sett.GetType()) + Marshal.SizeOf(Crc.GetType())];
                    //Copy commom parts of device settings to return data array
                    dev_settings_byte_arr.CopyTo(ret_val, 0);

                    //Copy device's relay driver and input utility array to return data array
                    utilites_byte_arr.CopyTo(ret_val, dev_settings_byte_arr.Length);

                    // Writing resumes right after the utility area.
                    position = dev_settings_byte_arr.Length + utilites_byte_arr.Length;

                    ret_val[position] = cmds_process_scenario;
                    position++;

                    temp_bytes = BitConverter.GetBytes(global_alrm_sett);
                    temp_bytes.CopyTo(ret_val, position);
                    position += temp_bytes.Length;

                    // CRC16ArrTable is given the array length minus 2, so the still-zero CRC slot
                    // is left out of the checksum. The CRC then fills that slot.
                    UInt16 calculated_data_crc = (UInt16)CrcTool.CRC16ArrTable(ret_val, ret_val.Length - 2);

                    temp_bytes = BitConverter.GetBytes(calculated_data_crc);
                    temp_bytes.CopyTo(ret_val, position);
                    position += temp_bytes.Length;
                }
                return ret_val;
            }

        }
    }
}

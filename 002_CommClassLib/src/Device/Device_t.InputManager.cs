/*
 * Defines the common shape of a utility settings record, with two input-side kinds and the FPA
 * indicator kind. A record is a utility number byte, a length byte that counts both header bytes,
 * and then a payload. Each constructor stores the header and payload and calls TryParse, which
 * reads only when the payload is exactly Length minus 2 bytes. ToArray writes the header back,
 * then the fields, into an array sized by GetLength. The input state scan kind takes its input
 * count from the matching entry in a CommonDevProperties list, so parsing and serializing it both
 * need that entry present and parsed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.Text;
using System.IO;
using CommClassLib.Utils;
using CommClassLib.Reflection;
using System.Windows.Forms;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        #region Вспомогательные классы
        /// <summary>
        /// Base for every utility settings record. Subclasses fill their own fields from data and
        /// write them back in the same order.
        /// </summary>
        public abstract class UtilitySettings_nt
        {
            /// <summary>
            /// Utility number from the record header; property lookups below match entries by this
            /// value.
            /// </summary>
            public byte UtilityNum;
            /// <summary>
            /// Record length from the header, counting the two header bytes as well as the payload.
            /// </summary>
            public byte Length;
            /// <summary>
            /// Payload bytes that follow the header; TryParse reads from here.
            /// </summary>
            public byte[] data;
            public abstract bool TryParse();

            public abstract byte[] ToArray();

            public abstract int GetLength();
        }
        #region Вспомогательные классы
        #region Вспомогательные классы

        /// <summary>
        /// Класс вида FPA_IND для парса-расплавки 
        /// </summary>
        public class FpaIndiSettings_nt : UtilitySettings_nt
        {
            [attrFieldObj(enum_fpa_identity.CMDS_CS_INDI_ROUTE)]
            public byte FpaIndiScenario;

            /// <summary>
            /// Parses at once. The TryParse result is not kept, so after a failure FpaIndiScenario
            /// stays 0.
            /// </summary>
            public FpaIndiSettings_nt(byte _util_num, byte _length, byte[] _data)
            {
                UtilityNum = _util_num;
                Length = _length;
                data = _data;
                TryParse();
            }

            public override bool TryParse()
            {
                bool parse_res = false;
                // Marshal.SizeOf of each header field's type is 1, so a Length of 3 requires
                // exactly one payload byte. Null data or any other size returns false without
                // reading.
                if (data != null && data.Length == Length - (Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType())))
                {
                    try
                    {
                        using (MemoryStream ms = new MemoryStream(data))
                        {
                            FpaIndiScenario = MemStreamUtils.MemStreamReadByte(ms);
                        }
                        parse_res = true;
                    }
                    catch (Exception ex)
                    {
                        parse_res = false;
                    }
                }
                return parse_res;
            }
            /// <summary>
            /// 1 + 1 + 1 = 3 bytes: the header plus the scenario byte.
            /// </summary>
            public override int GetLength()
            {
                int length = Marshal.SizeOf(Length.GetType())
                                + Marshal.SizeOf(UtilityNum.GetType())
                                + Marshal.SizeOf(FpaIndiScenario);
                return length;
            }
            public override byte[] ToArray()
            {
                byte[] res_arr = new byte[GetLength()];
                int current_pos = 0;
                // Output is UtilityNum, then Length as stored, then FpaIndiScenario; Length is not
                // recomputed.
                res_arr[current_pos] = UtilityNum;
                current_pos++;
                res_arr[current_pos] = Length;
                current_pos++;
                res_arr[current_pos] = FpaIndiScenario;
                return res_arr;
            }
        }

        /// <summary>
        /// Класс вида InputForSelftest_settings_nt_t для парса-расплавки и определения полей
        /// </summary>
        public class InputForSelftestSettings_nt_t : UtilitySettings_nt
        {
            public t_input_for_selftest_settings_nt InputForSelftest_settings;

            public InputForSelftestSettings_nt_t(byte _util_num, byte _length, byte[] _data)
            {
                UtilityNum = _util_num;
                Length = _length;
                data = _data;
                TryParse();
            }

            public override bool TryParse()
            {
                // Starts true, so null data or a size mismatch returns true with the settings left
                // as they were; only an exception gives false.
                bool parse_result = true;
                if (data != null && data.Length == (Length - (Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType()))))
                {
                    try
                    {
                        using (MemoryStream ms = new MemoryStream(data))
                        {
                            // Cleared first, so a read that throws leaves the default value in
                            // place.
                            InputForSelftest_settings = default(t_input_for_selftest_settings_nt);
                            // The payload is one 16-bit period, so Length must be 4.
                            InputForSelftest_settings.slftst_period = MemStreamUtils.MemStreamReadUInt16(ms);
                        }
                    }
                    catch (Exception ex)
                    {
                        parse_result = false;
                    }
                }
                return parse_result;
            }

            public override byte[] ToArray()
            {
                byte[] res_arr = new byte[GetLength()];
                int current_pos = 0;
                try
                {
                    res_arr[current_pos] = UtilityNum;
                    current_pos++;
                    res_arr[current_pos] = Length;
                    current_pos++;
                    // BitConverter gives two bytes in the machine's byte order, written from
                    // offset 2.
                    byte[] tmp_arr = BitConverter.GetBytes(InputForSelftest_settings.slftst_period);
                    tmp_arr.CopyTo(res_arr, current_pos);
                    current_pos += tmp_arr.Length;
                }
                catch
                {
                    // On failure a message box is shown and the partly filled array is still
                    // returned.
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }

                return res_arr;
            }

            public override int GetLength()
            {
                // 1 + 1 + 2 = 4 bytes.
                int length = Marshal.SizeOf(Length.GetType())
                                + Marshal.SizeOf(UtilityNum.GetType())
                                + Marshal.SizeOf(InputForSelftest_settings.slftst_period);
                return length;
            }
        }

        /// <summary>
        /// Класс вида InputsStateScanSettings_nt_t для парса-расплавки и определения полей
        /// </summary>
        public class InputStateScanSettings_nt_t : UtilitySettings_nt
        {
            /// <summary>
            /// Records which constructor built the instance: OLD_TYPE from the older settings form,
            /// NEW_TYPE after a parse from device data.
            /// </summary>
            private t_cbnt_ntwrk_cmmn_dev_settings_ver cmmn_dev_settings_ver;
            public t_input_state_scan_settings_nt InputStateScan_settings;
            /// <summary>
            /// Property list searched by UtilityNum for the input count used in parsing and
            /// serializing.
            /// </summary>
            CommonDevProperties DevProperties;
            /// <summary>
            /// Input count copied from the matching properties entry each time TryParse or ToArray
            /// finds it.
            /// </summary>
            public byte inputs_for_state_scan_amnt;
            /// <summary>
            /// Builds from the older settings form and marks the record OLD_TYPE. UtilityNum and
            /// Length are set as a device record gives them, and the input count that ToArray looks
            /// up comes from properties made from the copied arrays.
            /// </summary>
            public InputStateScanSettings_nt_t(InputsStateScanSettings data)
            {
                InputStateScan_settings.Anti_bounce_period_ms = new ushort[data.Anti_bounce_period_ms.Length];
                data.Anti_bounce_period_ms.CopyTo(InputStateScan_settings.Anti_bounce_period_ms, 0);
                InputStateScan_settings.Disa_period_ms = new ushort[data.Disa_period_ms.Length];
                data.Disa_period_ms.CopyTo(InputStateScan_settings.Disa_period_ms, 0);
                UtilityNum = (byte)t_CommonDevUtilityNum.U_ENUM_INPUTS_STATE_SCAN;
                // GetLength reads the arrays just copied, so this must follow them. Data stays
                // null here, so a later TryParse returns true without reading.
                Length = (byte)GetLength();
                DevProperties = new CommonDevProperties(t_cbnt_ntwrk_dev_type.COMMON, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE);
                // ToArray walks both arrays with this count, so Disa_period_ms needs at least as
                // many entries as Anti_bounce_period_ms.
                DevProperties.BlockUtilityPropertiesLst.Add(new InputStateScanProps_t((byte)data.Anti_bounce_period_ms.Length));
                cmmn_dev_settings_ver = t_cbnt_ntwrk_cmmn_dev_settings_ver.OLD_TYPE;
            }
            public InputStateScanSettings_nt_t(byte _util_num, byte _length, byte[] _data, CommonDevProperties _dev_properties)
            {
                UtilityNum = _util_num;
                Length = _length;
                data = _data;
                DevProperties = _dev_properties;
                // _dev_properties must not be null. With an empty list nothing is parsed, the
                // arrays stay null, and the version keeps its default.
                if (DevProperties.BlockUtilityPropertiesLst.Count > 0)
                {
                    TryParse();
                    cmmn_dev_settings_ver = t_cbnt_ntwrk_cmmn_dev_settings_ver.NEW_TYPE;

                }
            }

            public override bool TryParse()
            {
                // Starts true, so a size mismatch, or a missing or unparsed properties entry,
                // returns true with the settings unchanged.
                bool parse_res = true;
                if (data != null && data.Length == Length - (Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType())))
                {
                    try
                    {
                        Predicate<UtilityProperties> p_finder = delegate (UtilityProperties p) { return p.UtilityNum == UtilityNum; };
                        // Find returns the first entry with this UtilityNum. If that entry is
                        // another properties type, the cast throws and the catch returns false.
                        InputStateScanProps_t dev_props = (InputStateScanProps_t)DevProperties.BlockUtilityPropertiesLst.Find(p_finder);
                        if (dev_props != null && dev_props.is_parsed == true)
                        {
                            // The count comes from the properties, not from the payload size. 4
                            // inputs read 8 values (16 bytes): all anti-bounce periods first, then
                            // all Disa periods.
                            inputs_for_state_scan_amnt = dev_props.InputStateScan_prop.inputs_for_state_scan_amnt;
                            using (MemoryStream ms = new MemoryStream(data))
                            {
                                InputStateScan_settings = default(t_input_state_scan_settings_nt);
                                InputStateScan_settings.Anti_bounce_period_ms = new ushort[inputs_for_state_scan_amnt];
                                InputStateScan_settings.Disa_period_ms = new ushort[inputs_for_state_scan_amnt];
                                for (int i = 0; i < inputs_for_state_scan_amnt; i++)
                                {
                                    InputStateScan_settings.Anti_bounce_period_ms[i] = MemStreamUtils.MemStreamReadUInt16(ms);
                                }
                                for (int i = 0; i < inputs_for_state_scan_amnt; i++)
                                {
                                    InputStateScan_settings.Disa_period_ms[i] = MemStreamUtils.MemStreamReadUInt16(ms);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        parse_res = false;
                    }
                }
                return parse_res;
            }

            public override byte[] ToArray()
            {
                // The array is sized from the current arrays, while the loops use the count from
                // the properties. If the entry is missing or unparsed, the result stays all zeros.
                byte[] res_arr = new byte[GetLength()];
                int current_pos = 0;
                try
                {
                    Predicate<UtilityProperties> p_finder = delegate (UtilityProperties p) { return p.UtilityNum == UtilityNum; };
                    InputStateScanProps_t dev_props = (InputStateScanProps_t)DevProperties.BlockUtilityPropertiesLst.Find(p_finder);
                    if (dev_props != null && dev_props.is_parsed == true)
                    {
                        // Also refreshes the public count field as a side effect of serializing.
                        inputs_for_state_scan_amnt = dev_props.InputStateScan_prop.inputs_for_state_scan_amnt;
                        res_arr[current_pos] = UtilityNum;
                        current_pos++;
                        res_arr[current_pos] = Length;
                        current_pos++;
                        for (int i = 0; i < inputs_for_state_scan_amnt; i++)
                        {
                            // Same order as TryParse reads: every anti-bounce value, then every
                            // Disa value, two bytes each in machine byte order.
                            byte[] tmp_arr = BitConverter.GetBytes(InputStateScan_settings.Anti_bounce_period_ms[i]);
                            tmp_arr.CopyTo(res_arr, current_pos);
                            current_pos += tmp_arr.Length;
                        }
                        for (int i = 0; i < inputs_for_state_scan_amnt; i++)
                        {
                            byte[] tmp_arr = BitConverter.GetBytes(InputStateScan_settings.Disa_period_ms[i]);
                            tmp_arr.CopyTo(res_arr, current_pos);
                            current_pos += tmp_arr.Length;
                        }
                    }
                }
                catch
                {
                    // An index past the end of either array lands here; the message is shown and
                    // the partly filled array is returned.
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }

                return res_arr;
            }

            public override int GetLength()
            {
                // Two header bytes plus two bytes per entry in each array; for example, 4 inputs
                // give 2 + 8 + 8 = 18. The checks avoid indexing element 0 of a missing or empty
                // array, which then adds 0.
                int length = Marshal.SizeOf(Length.GetType())
                                + Marshal.SizeOf(UtilityNum.GetType())
                                + (InputStateScan_settings.Anti_bounce_period_ms != null && InputStateScan_settings.Anti_bounce_period_ms.Length > 0 ? InputStateScan_settings.Anti_bounce_period_ms.Length * Marshal.SizeOf(InputStateScan_settings.Anti_bounce_period_ms[0]) : 0)
                                + (InputStateScan_settings.Disa_period_ms != null && InputStateScan_settings.Disa_period_ms.Length > 0 ? InputStateScan_settings.Disa_period_ms.Length * Marshal.SizeOf(InputStateScan_settings.Disa_period_ms[0]) : 0);
                return length;
            }
        }
        #endregion
        #endregion
        #endregion
    }
}

/*
 * Parses and rebuilds the relay driver settings record. It holds, per driver, an on-delay row and
 * an off-delay row of 16-bit values, plus one self-test period byte. One constructor parses device
 * data, using the driver count from the matching CommonDevProperties entry. The other splits the
 * flat delay arrays of the older settings form into rows and builds a properties entry of its own.
 * ToArray and GetLength both work from the row arrays, and ToArray also needs the properties entry
 * to know how many drivers to write.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.IO;
using CommClassLib.Utils;
using CommClassLib.Reflection;
using System.Windows.Forms;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        #region Вспомогательные классы
        #region Вспомогательные классы
        /// <summary>
        /// Класс вида RelayDriverSettings_nt_t для парса-расплавки и определения полей
        /// </summary>
        public class RelayDriverSettings_nt_t : UtilitySettings_nt
        {
            /// <summary>
            /// OLD_TYPE when built from the older flat form, NEW_TYPE from the device-data
            /// constructor.
            /// </summary>
            private t_cbnt_ntwrk_cmmn_dev_settings_ver cmmn_dev_settings_ver;
            public t_relay_driver_settings_nt Relay_driver_settings;
            CommonDevProperties DevProperties;
            /// <summary>
            /// Driver count, refreshed from the properties entry by TryParse and ToArray.
            /// </summary>
            public byte relay_drivers_amnt;
            /// <summary>
            /// Relays per driver. Only the flat-form constructor sets it; TryParse always uses 8.
            /// </summary>
            public byte relay_on_driver;
            public RelayDriverSettings_nt_t(byte _util_num, byte _length, byte[] _data, CommonDevProperties _dev_properties)
            {
                UtilityNum = _util_num;
                Length = _length;
                data = _data;
                DevProperties = _dev_properties;
                // Empty row arrays let GetLength run even when no parse happens, giving 2 + 0 + 0
                // + 1 = 3.
                Relay_driver_settings = new t_relay_driver_settings_nt();
                Relay_driver_settings.relay_on_delay_ms = new ushort[0][];
                Relay_driver_settings.relay_off_delay_ms = new ushort[0][];
                // Parsing happens only when the properties list has entries; _dev_properties must
                // not be null.
                if (DevProperties.BlockUtilityPropertiesLst.Count > 0)
                {
                    TryParse();
                }
                // Set to NEW_TYPE whether or not a parse ran or succeeded.
                cmmn_dev_settings_ver = t_cbnt_ntwrk_cmmn_dev_settings_ver.NEW_TYPE;
            }
            /// <summary>
            /// Builds from the older flat settings form. Delays arrive as one flat array per
            /// direction, RelaysOnDriver entries per driver, and are split into one row per driver.
            /// UtilityNum and Length are set as a device record gives them, and the driver count
            /// that ToArray looks up comes from properties made from RelayDriverAmount.
            /// </summary>
            public RelayDriverSettings_nt_t(RelayDriverSettings_t data)
            {
                Relay_driver_settings = new t_relay_driver_settings_nt();
                relay_drivers_amnt = data.RelayDriverAmount;
                relay_on_driver = data.RelaysOnDriver;
                Relay_driver_settings.relay_on_delay_ms = new ushort[relay_drivers_amnt][];
                Relay_driver_settings.relay_off_delay_ms = new ushort[relay_drivers_amnt][];
                for (int i = 0; i < relay_drivers_amnt; i++)
                {
                    Relay_driver_settings.relay_on_delay_ms[i] = new ushort[relay_on_driver];
                    Relay_driver_settings.relay_off_delay_ms[i] = new ushort[relay_on_driver];
                    // Row i takes RelaysOnDriver consecutive entries from the flat array: with 8
                    // per driver, row 1 gets flat entries 8 to 15. Array.Copy throws if the flat
                    // array is shorter than drivers times relays.
                    Array.Copy(data.relay_on_delay_ms, i * relay_on_driver,
                        Relay_driver_settings.relay_on_delay_ms[i], 0, relay_on_driver);

                    Array.Copy(data.relay_off_delay_ms, i * relay_on_driver,
                        Relay_driver_settings.relay_off_delay_ms[i], 0, relay_on_driver);
                }
                Relay_driver_settings.relay_self_test_period_ms = data.relay_self_test_period_ms;
                UtilityNum = (byte)t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER;
                // GetLength reads the rows just built, so this line must follow them. 2 drivers of
                // 8 relays give 2 + 32 + 32 + 1 = 67.
                Length = (byte)GetLength();
                DevProperties = new CommonDevProperties(t_cbnt_ntwrk_dev_type.COMMON, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE);
                // Data stays null in this constructor, so a later TryParse returns true without
                // reading.
                DevProperties.BlockUtilityPropertiesLst.Add(new RelayDriverProps_t(relay_drivers_amnt));
                cmmn_dev_settings_ver = t_cbnt_ntwrk_cmmn_dev_settings_ver.OLD_TYPE;
            }

            public override bool TryParse()
            {
                // Starts true, so a size mismatch, or a missing or unparsed properties entry,
                // returns true with the settings unchanged.
                bool parse_result = true;
                if (data != null && data.Length == Length - (Marshal.SizeOf(Length.GetType()) + Marshal.SizeOf(UtilityNum.GetType())))
                {
                    try
                    {
                        Predicate<UtilityProperties> p_finder = delegate (UtilityProperties p) { return p.UtilityNum == UtilityNum; };
                        // The first entry with this UtilityNum is cast to the relay properties
                        // type; any other type throws and the catch returns false.
                        RelayDriverProps_t dev_props = (RelayDriverProps_t)DevProperties.BlockUtilityPropertiesLst.Find(p_finder);
                        if (dev_props != null && dev_props.is_parsed == true)
                        {
                            // The driver count comes from the properties, and each driver is read
                            // as exactly 8 values. So 2 drivers need 32 + 32 + 1 = 65 payload
                            // bytes and a Length of 67.
                            relay_drivers_amnt = dev_props.Relay_driver_prop.relay_drivers_amnt;
                            using (MemoryStream ms = new MemoryStream(data))
                            {
                                Relay_driver_settings = default(t_relay_driver_settings_nt);
                                Relay_driver_settings.relay_on_delay_ms = new ushort[relay_drivers_amnt][];
                                Relay_driver_settings.relay_off_delay_ms = new ushort[relay_drivers_amnt][];
                                for (int i = 0; i < relay_drivers_amnt; i++)
                                {
                                    Relay_driver_settings.relay_on_delay_ms[i] = new ushort[8];
                                    for (int j = 0; j < 8; j++)
                                    {
                                        Relay_driver_settings.relay_on_delay_ms[i][j] = MemStreamUtils.MemStreamReadUInt16(ms);
                                    }
                                }
                                // All on-delay rows come first, driver by driver, then all
                                // off-delay rows in the same order.
                                for (int i = 0; i < relay_drivers_amnt; i++)
                                {
                                    Relay_driver_settings.relay_off_delay_ms[i] = new ushort[8];
                                    for (int j = 0; j < 8; j++)
                                    {
                                        Relay_driver_settings.relay_off_delay_ms[i][j] = MemStreamUtils.MemStreamReadUInt16(ms);
                                    }
                                }
                                // The self-test period is the single byte after both row blocks.
                                Relay_driver_settings.relay_self_test_period_ms = MemStreamUtils.MemStreamReadByte(ms);
                            }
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
                // Sized from the current rows. If the properties entry is missing or unparsed,
                // nothing is written and the array stays all zeros.
                byte[] res_arr = new byte[GetLength()];
                int current_pos = 0;
                try
                {
                    Predicate<UtilityProperties> p_finder = delegate (UtilityProperties p) { return p.UtilityNum == UtilityNum; };
                    RelayDriverProps_t dev_props = (RelayDriverProps_t)DevProperties.BlockUtilityPropertiesLst.Find(p_finder);
                    if (dev_props != null && dev_props.is_parsed == true)
                    {
                        relay_drivers_amnt = dev_props.Relay_driver_prop.relay_drivers_amnt;
                        res_arr[current_pos] = UtilityNum;
                        current_pos++;
                        res_arr[current_pos] = Length;
                        current_pos++;
                        for (int i = 0; i < relay_drivers_amnt; i++)
                        {
                            // Each row is converted by CommonUtils.ToByteArrayConv and copied at
                            // current_pos, which advances by the number of bytes returned.
                            byte[] tmp_arr_on = CommonUtils.ToByteArrayConv(Relay_driver_settings.relay_on_delay_ms[i]);
                            tmp_arr_on.CopyTo(res_arr, current_pos);
                            current_pos += tmp_arr_on.Length;
                        }
                        for (int i = 0; i < relay_drivers_amnt; i++)
                        {
                            byte[] tmp_arr_off = CommonUtils.ToByteArrayConv(Relay_driver_settings.relay_off_delay_ms[i]);
                            tmp_arr_off.CopyTo(res_arr, current_pos);
                            current_pos += tmp_arr_off.Length;
                        }
                        // The self-test byte follows both row blocks, matching the order TryParse
                        // reads.
                        res_arr[current_pos] = Relay_driver_settings.relay_self_test_period_ms;
                        current_pos++;
                    }
                }
                catch
                {
                    // A missing row for a driver index, or more converted bytes than GetLength
                    // allowed, ends here, and the partial array is returned.
                    MessageBox.Show("Ошибка преобразования структуры состояний в массив байт");
                }

                return res_arr;
            }

            public override int GetLength()
            {
                // Every row is counted as long as row 0: for each direction, outer length times
                // row 0 length times 2 bytes, plus the header and the self-test byte. The checks
                // skip indexing row 0 when there are no rows or row 0 is null or empty, and then
                // add 0.
                int length = Marshal.SizeOf(Length.GetType())
                                + Marshal.SizeOf(UtilityNum.GetType())
                                + (Relay_driver_settings.relay_on_delay_ms.Length > 0
                                  && Relay_driver_settings.relay_on_delay_ms[0] != null
                                  && Relay_driver_settings.relay_on_delay_ms[0].Length > 0 ?
                                  Relay_driver_settings.relay_on_delay_ms.Length
                                  * Relay_driver_settings.relay_on_delay_ms[0].Length
                                  * Marshal.SizeOf(Relay_driver_settings.relay_on_delay_ms[0][0])
                                  : 0)
                                + (Relay_driver_settings.relay_off_delay_ms.Length > 0
                                  && Relay_driver_settings.relay_off_delay_ms[0] != null
                                  && Relay_driver_settings.relay_off_delay_ms[0].Length > 0 ?
                                  Relay_driver_settings.relay_off_delay_ms.Length
                                  * Relay_driver_settings.relay_off_delay_ms[0].Length
                                  * Marshal.SizeOf(Relay_driver_settings.relay_off_delay_ms[0][0])
                                  : 0)
                                + Marshal.SizeOf(Relay_driver_settings.relay_self_test_period_ms);
                return length;
            }
        }
        #endregion
        #endregion
    }
}

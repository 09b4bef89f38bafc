/*
 * Converts raw device memory blocks into typed settings and identity objects, and converts them
 * back into bytes. CommonDevUtilitySettings.TryParse picks one UtilitySetting subclass by utility
 * number. That subclass reads its fields from a MemoryStream in the device's field order and uses
 * the CommonDevUtilityDesc descriptor to learn array counts. ToArray and GetLength rebuild and
 * size the same layout, so the descriptor stored during TryParse must be in place before ToArray
 * is called. CbntNtwrkContext recognizes one of several marshaled network-context layouts by its
 * embedded size field and answers address queries per layout. The remaining classes hold log
 * records, firmware and hardware versions, and alarm-relay labels and bit masks.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using CommClassLib.Reflection;
using CommClassLib.Utils;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        /// <summary>
        /// Настройки для общих утилит, запрограммированных на880х устройствах.
        /// </summary>
        public partial class CommonDevUtilitySettings
        {
            /// <param name="_stream">Настройки.</param>
            /// <param name="_type">Номер утилиты.</param>
            /// <returns></returns>
            public bool TryParse(MemoryStream _stream, t_CommonDevUtilityNum _type)
            {
                // Stays false unless a settings object was chosen and parsed successfully; a null
                // stream returns false straight away.
                bool ret = false;

                if (_stream != null)
                {
                    UtilitySetting newData = null;

                    // Picks the concrete settings class for the utility number, and each subclass
                    // knows its own byte layout.
                    switch (_type)
                    {
                        case t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER:
                            newData = new RelayDriverSettings_t();
                            break;

                        case t_CommonDevUtilityNum.U_ENUM_INPUTS_STATE_SCAN:
                            newData = new InputsStateScanSettings();
                            break;

                        case t_CommonDevUtilityNum.U_ENUM_INPUTS_SELFTEST:
                            newData = new SelfTestSettings();
                            break;

                        case t_CommonDevUtilityNum.U_ENUM_LPA_WORK_MANAGER:
                            newData = new LinearPowerAmplSettings();
                            break;

                        // An unknown utility number leaves newData null, so the method returns
                        // false and data keeps its previous value.
                        default:
                            break;
                    }

                    // Parsing goes into a fresh object, and data is replaced only on success, so a
                    // failed or partial read never overwrites the stored settings. Description is
                    // the descriptor the subclasses consult for array sizes.
                    if (newData != null && newData.TryParse(_stream, Description))
                    {
                        data = newData;
                        ret = true;
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// Настройки для утилиты самотестирования.
        /// </summary>
        public class SelfTestSettings : UtilitySetting
        {
            /// <summary>
            /// Stored as a single UInt16, so the whole block is two bytes.
            /// </summary>
            [attrFieldDescription("Период самотестирования")]
            public ushort Period;

            /// <summary>
            /// Reads exactly one UInt16 and ignores the descriptor because the layout is fixed. If
            /// the read throws, Period keeps its old value and false is returned.
            /// </summary>
            public override bool TryParse(MemoryStream _stream, CommonDevUtilityDesc _desc)
            {
                bool ret = false;

                try
                {
                    Period = _stream.MemStreamReadUInt16();
                    ret = true;
                }
                catch (Exception ex)
                {
                    ret = false;
                }

                return ret;
            }

            public override byte[] ToArray()
            {
                // BitConverter.GetBytes on a ushort gives exactly two bytes in the machine's byte
                // order, which matches GetLength.
                return BitConverter.GetBytes(Period);
            }

            public static int GetLength(CommonDevUtilityDesc _desc)
            {
                // The size is fixed at one UInt16 whatever the descriptor says.
                return 2;
            }
        }

        /// <summary>
        /// Настройки для утилиты сканирования входов.
        /// </summary>
        public class InputsStateScanSettings : UtilitySetting
        {
            /// <summary>
            /// Holds one entry per input, in input order, and its length comes from the
            /// descriptor's InputsAmount at parse time.
            /// </summary>
            [attrFieldDescription("Задержка фиксации, вход")]
            public ushort[] Anti_bounce_period_ms;
            [attrFieldDescription("Период блокировки, вход")]
            public ushort[] Disa_period_ms;

            /// <summary>
            /// Kept from TryParse so ToArray can size its buffer; ToArray called before any
            /// TryParse has no descriptor to read.
            /// </summary>
            private CommonDevUtilityDesc Description;

            #region Функции 
            /// <summary>
            /// Извлекает из памяти основную информацию.
            /// </summary>
            /// <param name="_stream"></param>
            /// <returns></returns>
            public override bool TryParse(MemoryStream _stream, CommonDevUtilityDesc _desc)
            {
                bool ret = false;

                // Stored even when parsing later fails, so the latest descriptor passed in is
                // always the one ToArray uses.
                Description = _desc;

                // A missing descriptor entry makes the method return false without touching either
                // array.
                var temp = Description.UtilDescriptionGet(t_CommonDevUtilityNum.U_ENUM_INPUTS_STATE_SCAN);
                if (temp != null)
                {
                    try
                    {
                        // The cast throws if the descriptor entry is of another type, and the
                        // catch below turns that into false.
                        var itm = (CommonDevUtilityDesc.t_util_desc_inputs_state_scan)temp;

                        int inputs_amount = itm.InputsAmount;

                        int i;
                        // Both arrays are replaced before reading, so a failure partway through
                        // leaves new, partly filled arrays and the earlier values are lost.
                        Anti_bounce_period_ms = new ushort[inputs_amount];
                        Disa_period_ms = new ushort[inputs_amount];

                        // The device order is all anti-bounce values first, then all disable
                        // values; they are not interleaved per input. Example: InputsAmount 3
                        // reads six UInt16 values, three anti-bounce followed by three disable.
                        for (i = 0; i < inputs_amount; i++)
                        {
                            Anti_bounce_period_ms[i] = _stream.MemStreamReadUInt16();
                        }

                        for (i = 0; i < inputs_amount; i++)
                        {
                            Disa_period_ms[i] = _stream.MemStreamReadUInt16();
                        }

                        ret = true;
                    }
                    catch (Exception ex)
                    {
                        // Any exception from the cast or the reads is reported as false.
                        ret = false;
                    }
                }

                return ret;
            }

            /// <summary>
            /// Преобразует в массив байт.
            /// </summary>
            /// <returns></returns>
            public override byte[] ToArray()
            {
                // The buffer size comes from the stored descriptor, so both arrays must still hold
                // exactly InputsAmount entries; a longer array makes CopyTo throw.
                byte[] arr = new byte[GetLength(Description)];

                int index = 0;

                // Written in the same order TryParse reads: the anti-bounce block, then the
                // disable block.
                byte[] abp = Anti_bounce_period_ms.ToByteArrayConv();
                abp.CopyTo(arr, index);
                // index now points just past the anti-bounce block, which is where the disable
                // block starts.
                index += abp.Length;

                byte[] dp = Disa_period_ms.ToByteArrayConv();
                dp.CopyTo(arr, index);

                return arr;
            }

            /// <summary>
            /// Returns -1 when the descriptor has no inputs-scan entry, so a caller allocating from
            /// this value must check it first.
            /// </summary>
            public static int GetLength(CommonDevUtilityDesc _desc)
            {
                int ret = -1;

                var temp = _desc.UtilDescriptionGet(t_CommonDevUtilityNum.U_ENUM_INPUTS_STATE_SCAN);
                if (temp != null)
                {
                    var itm = (CommonDevUtilityDesc.t_util_desc_inputs_state_scan)temp;
                    ret = 0;

                    // Each of the two arrays takes two bytes per input. Example: InputsAmount 3
                    // gives 3*2 + 3*2 = 12 bytes.
                    ret += itm.InputsAmount * 2;
                    ret += itm.InputsAmount * 2;
                }

                return ret;
            }
            #endregion

        }

        /// <summary>
        /// Настройки линейного усилителя мощности (ЛУМ)
        /// </summary>
        public class LinearPowerAmplSettings : UtilitySetting
        {
            //размер структуры на устройстве
            private const int LPA_PAGE_SETTINGS_SIZE = 16;

            /// <summary>
            /// The four coefficients are single-precision floats of four bytes each, 16 bytes in
            /// total, which matches LPA_PAGE_SETTINGS_SIZE.
            /// </summary>
            [attrFieldDescription("Коэффициент Ulum")]
            public float Ulum_coef;

            [attrFieldDescription("Коэффициент Ilum")]
            public float Ilum_coef;

            [attrFieldDescription("Коэффициент Ulf")]
            public float U_lf_coef;

            [attrFieldDescription("Коэффициент Ilf")]
            public float I_lf_coef;

            /// <summary>
            /// Set by TryParse but not needed by ToArray, whose output has a fixed size.
            /// </summary>
            private CommonDevUtilityDesc Description;

            #region Функции 
            /// <summary>
            /// Извлекает из памяти основную информацию.
            /// </summary>
            /// <param name="_stream"></param>
            /// <returns></returns>
            public override bool TryParse(MemoryStream _stream, CommonDevUtilityDesc _desc)
            {
                bool ret = false;

                Description = _desc;

                // Only the presence of the descriptor entry is checked; its contents do not change
                // the layout.
                var temp = Description.UtilDescriptionGet(t_CommonDevUtilityNum.U_ENUM_LPA_WORK_MANAGER);
                if (temp != null)
                {
                    try
                    {
                        // Each coefficient is four raw bytes converted with BitConverter.ToSingle,
                        // read in field order Ulum, Ilum, Ulf, Ilf. A failure on a later read
                        // leaves the earlier coefficients already overwritten.
                        Ulum_coef = BitConverter.ToSingle(_stream.MemStreamReadByteArr(4), 0);
                        Ilum_coef = BitConverter.ToSingle(_stream.MemStreamReadByteArr(4), 0);
                        U_lf_coef = BitConverter.ToSingle(_stream.MemStreamReadByteArr(4), 0);
                        I_lf_coef = BitConverter.ToSingle(_stream.MemStreamReadByteArr(4), 0);

                        ret = true;
                    }
                    catch (Exception ex)
                    {
                        ret = false;
                    }
                }

                return ret;
            }

            /// <summary>
            /// Преобразует в массив байт.
            /// </summary>
            /// <returns></returns>
            public override byte[] ToArray()
            {
                // Copies the fields into t_LPA_settings and marshals that struct, which yields the
                // same 16-byte field order that TryParse reads.
                return (this).ToStruct().MarshallStructToArray();
            }

            public t_LPA_settings ToStruct()
            {
                // A field-by-field copy into a value type, so later changes to this object do not
                // reach the returned struct.
                t_LPA_settings ret = new t_LPA_settings();

                ret.Ulum_coef = Ulum_coef;
                ret.Ilum_coef   = Ilum_coef;
                ret.U_lf_coef   = U_lf_coef;
                ret.I_lf_coef   = I_lf_coef;

                return ret;
            }

            /// <summary>
            /// The field order here sets the marshaled byte order, so it must stay Ulum, Ilum, Ulf,
            /// Ilf to match TryParse. C# structs use sequential layout by default, and four floats
            /// need no padding, giving 16 bytes.
            /// </summary>
            public struct t_LPA_settings
            {
                [attrFieldDescription("Коэффициент Ulum")]
                public float Ulum_coef;

                [attrFieldDescription("Коэффициент Ilum")]
                public float Ilum_coef;

                [attrFieldDescription("Коэффициент Ulf")]
                public float U_lf_coef;

                [attrFieldDescription("Коэффициент Ilf")]
                public float I_lf_coef;
            }

            public static int GetLength(CommonDevUtilityDesc _desc)
            {
                // The size is fixed and does not depend on the descriptor.
                return LPA_PAGE_SETTINGS_SIZE;
            }

            #endregion
        }

        /// <summary>
        /// Настройки управления реле через плату драйвера.
        /// </summary>
        public class RelayDriverSettings_t : UtilitySetting
        {
            /// <summary>
            /// The driver count and relays per driver are read from the stream, not taken from the
            /// descriptor. Their product sets the length of both delay arrays.
            /// </summary>
            public byte RelayDriverAmount;
            public byte RelaysOnDriver;

            /// <summary>
            /// Holds one on-delay per relay, numbered driver by driver as they appear in the
            /// stream.
            /// </summary>
            [attrFieldDescription("Задержка на включение, реле")]
            public ushort[] relay_on_delay_ms;
            [attrFieldDescription("Задержка на выключение, реле")]
            public ushort[] relay_off_delay_ms;
            /// <summary>
            /// Read and written as a single byte, the last byte of the block.
            /// </summary>
            [attrFieldDescription("Период самотестирования")]
            public byte    relay_self_test_period_ms;

            /// <summary>
            /// Kept from TryParse so that ToArray can size its buffer through GetLength.
            /// </summary>
            private CommonDevUtilityDesc Description;


            #region Функции 
            /// <summary>
            /// Извлекает из памяти основную информацию.
            /// </summary>
            /// <param name="_stream"></param>
            /// <returns></returns>
            public override bool TryParse(MemoryStream _stream, CommonDevUtilityDesc _desc)
            {
                bool ret = false;

                Description = _desc;

                // A missing descriptor entry returns false without reading anything from the
                // stream.
                var temp = Description.UtilDescriptionGet(t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER);
                if (temp != null)
                {
                    try
                    {
                        // The cast only checks the entry type. Its counts are not used while
                        // parsing, but GetLength uses them when ToArray sizes the output.
                        CommonDevUtilityDesc.t_util_desc_relay_spi_driver itm = (CommonDevUtilityDesc.t_util_desc_relay_spi_driver)temp;


                        RelayDriverAmount   = _stream.MemStreamReadByte();
                        RelaysOnDriver      = _stream.MemStreamReadByte();

                        // Example: 2 drivers with 4 relays each gives 8 relays, so 8 on-delays and
                        // then 8 off-delays follow in the stream.
                        int r_amount = RelayDriverAmount * RelaysOnDriver;

                        // If either count is zero the method returns false, even though the two
                        // count bytes have already been consumed and stored in the fields.
                        if (r_amount > 0)
                        {
                            relay_on_delay_ms   = new ushort[r_amount];
                            relay_off_delay_ms  = new ushort[r_amount];
                            
                            int i;

                            // After the two count bytes the layout is all on-delays, then all
                            // off-delays, then one self-test byte. For 8 relays that is 2 + 16 +
                            // 16 + 1 = 35 bytes.
                            for (i = 0; i < r_amount; i++)
                            {
                                relay_on_delay_ms[i] = _stream.MemStreamReadUInt16();
                            }

                            for (i = 0; i < r_amount; i++)
                            {
                                relay_off_delay_ms[i] = _stream.MemStreamReadUInt16();
                            }

                            relay_self_test_period_ms = _stream.MemStreamReadByte();

                            ret = true;
                        }

                    }
                    catch (Exception ex)
                    {
                        // Any exception from the cast or the reads becomes false, and fields read
                        // before the failure keep their new values.
                        ret = false;
                    }
                }

                return ret;
            }

            /// <summary>
            /// Преобразует в массив байт.
            /// </summary>
            /// <returns></returns>
            public override byte[] ToArray()
            {
                // The buffer is sized from the descriptor's counts, while the arrays were sized
                // from the stream's counts. The two must be equal for the output to fill the
                // buffer exactly.
                byte[] arr = new byte[GetLength(Description)];

                int index = 0;

                // Mirrors TryParse: the two count bytes, the on-delays, the off-delays, then the
                // self-test byte.
                arr[index++] = RelayDriverAmount;
                arr[index++] = RelaysOnDriver;

                byte[] r_time = relay_on_delay_ms.ToByteArrayConv();
                r_time.CopyTo(arr, index);
                index += r_time.Length;

                r_time = relay_off_delay_ms.ToByteArrayConv();
                r_time.CopyTo(arr, index);
                index += r_time.Length;

                // index ends at 2 + 4N + 1, which equals GetLength when the parsed counts match
                // the descriptor.
                arr[index++] = relay_self_test_period_ms;

                return arr;
            }

            /// <summary>
            /// Returns -1 when the descriptor has no relay-driver entry.
            /// </summary>
            public static int GetLength(CommonDevUtilityDesc _desc)
            {
                int ret = -1;

                var temp = _desc.UtilDescriptionGet(t_CommonDevUtilityNum.U_ENUM_RELAY_SPI_DRIVER);
                if (temp != null)
                {
                    var itm = (CommonDevUtilityDesc.t_util_desc_relay_spi_driver)temp;
                    ret = 0;

                    // Each delay block takes two bytes per relay, with the relay count taken from
                    // the descriptor.
                    ret += itm.RelayDriverAmount * itm.RelaysOnDriver * 2;  //время на включение
                    ret += itm.RelayDriverAmount * itm.RelaysOnDriver * 2;  //время на модключение

                    // The three single bytes are the driver count, the relays per driver and the
                    // self-test period. Example: 2 × 4 relays gives 16 + 16 + 3 = 35.
                    ret++;
                    ret++;
                    ret++;                                                  //период самотестирования
                }

                return ret;
            }
            #endregion
        }

        /// <summary>
        /// Настройки общего контекста для объектов протокола сетевого обмена.
        /// </summary>
        public class CbntNtwrkContext
        {
            ///<summary>Данные</summary>
            private object data;

            /// <summary>
            /// Leaves Data null, so the getters return their null-case values until TryParse
            /// succeeds.
            /// </summary>
            public CbntNtwrkContext()
            {
            }

            /// <summary>
            /// The parse result is discarded, so Data being null is the only sign that the array
            /// was not recognized.
            /// </summary>
            public CbntNtwrkContext(byte[] _arr)
            {
                TryParse(_arr);
            }

            /// <summary>
            /// Holds one of the five context struct types, boxed as object; the getters tell them
            /// apart with GetType.
            /// </summary>
            public object Data
            {
                get { return data; }
            }

            /// <summary>
            /// Tries each known layout in a fixed order and keeps the first whose own size field
            /// equals that layout's marshaled size, so the blob identifies its format through the
            /// size it carries. The order is master with slaves, then 4rx, 2rx, the base layout,
            /// and the unfixed-size layout last. If none matches, it returns false and Data keeps
            /// its previous value.
            /// </summary>
            public bool TryParse(byte[] _arr)
            {
                var t_v1 = (t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_mstr_2slaves_4rx_MAXcmmn)_arr.MarshallArrayToStruct(typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_mstr_2slaves_4rx_MAXcmmn));
                // Marshal.SizeOf on the boxed struct gives its unmanaged size, which is compared
                // with the size value decoded from the array.
                int enter_data_size = System.Runtime.InteropServices.Marshal.SizeOf(t_v1);
                if (enter_data_size == t_v1.size)
                {
                    data = t_v1;
                    return true;
                }
                else
                {
                    // Reached when the previous layout's size field did not match; the same array
                    // is reinterpreted as the next layout.
                    var t_v2 = (t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_4rx_MAXcmmn)_arr.MarshallArrayToStruct(typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_4rx_MAXcmmn));
                    enter_data_size = System.Runtime.InteropServices.Marshal.SizeOf(t_v2);
                    if (enter_data_size == t_v2.size)
                    {
                        data = t_v2;
                        return true;
                    }
                    else
                    {
                        var t_v3 = (t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_2rx_MAXcmmn)_arr.MarshallArrayToStruct(typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_2rx_MAXcmmn));
                        enter_data_size = System.Runtime.InteropServices.Marshal.SizeOf(t_v3);
                        if (enter_data_size == t_v3.size)
                        {
                            data = t_v3;
                            return true;
                        }
                        else
                        {
                            var t_v4 = (t_cbnt_ntwrk_context_MAXmm_MAXerm)_arr.MarshallArrayToStruct(typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm));
                            enter_data_size = System.Runtime.InteropServices.Marshal.SizeOf(t_v4);
                            if (enter_data_size == t_v4.size)
                            {
                                data = t_v4;
                                return true;
                            }
                            else
                            {
                                var t_v5 = (t_cbnt_ntwrk_context_MAXmm_MAXerm_unfxd_size)_arr.MarshallArrayToStruct(typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm_unfxd_size));
                                enter_data_size = System.Runtime.InteropServices.Marshal.SizeOf(t_v5);
                                // Unlike the earlier checks, this one casts the marshaled size to
                                // a byte before comparing it with the size field.
                                if (t_v5.size == (byte)enter_data_size)
                                {
                                    // Data is set from the unfixed-size layout parse, so Data's
                                    // type is t_cbnt_ntwrk_context_MAXmm_MAXerm_unfxd_size here.
                                    data = t_v5;
                                    return true;
                                }
                                else
                                    return false;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Returns addr_cbnt_ntwrk_mstr for the three ccm layouts and the constant 33 for the
            /// base and unfixed-size layouts. A null or unrecognized Data returns
            /// CCM_BRIDGE_PARAM_PRP_LAN_B_WARNING_START.
            /// </summary>
            public byte GetCbntNtwrkMstrAddr()
            {
                if (Data == null)
                    return CCM_BRIDGE_PARAM_PRP_LAN_B_WARNING_START;
                // Uses exact type equality, so each boxed struct matches only its own branch and
                // never a related layout.
                if (Data.GetType() == typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_2rx_MAXcmmn))
                {
                    return ((t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_2rx_MAXcmmn)Data).addr_cbnt_ntwrk_mstr;
                }
                else if (Data.GetType() == typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_4rx_MAXcmmn))
                {
                    return ((t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_4rx_MAXcmmn)Data).addr_cbnt_ntwrk_mstr;
                }
                else if (Data.GetType() == typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_mstr_2slaves_4rx_MAXcmmn))
                {
                    return ((t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_mstr_2slaves_4rx_MAXcmmn)Data).addr_cbnt_ntwrk_mstr;
                }
                else if (Data.GetType() == typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm) ||
                    Data.GetType() == typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm_unfxd_size))
                {
                    return 33;
                }
                else
                    return CCM_BRIDGE_PARAM_PRP_LAN_B_WARNING_START;
            }

            /// <summary>
            /// Only the three ccm layouts yield dev_subtype, narrowed to a byte. Every other case,
            /// including null Data, gives 0.
            /// </summary>
            public byte GetDeviceSubType()
            {
                if (Data == null)
                    return 0;
                if (Data.GetType() == typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_2rx_MAXcmmn))
                {
                    return (byte)((t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_2rx_MAXcmmn)Data).dev_subtype;
                }
                else if (Data.GetType() == typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_4rx_MAXcmmn))
                {
                    return (byte)((t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_4rx_MAXcmmn)Data).dev_subtype;
                }
                else if (Data.GetType() == typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_mstr_2slaves_4rx_MAXcmmn))
                {
                    return (byte)((t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_mstr_2slaves_4rx_MAXcmmn)Data).dev_subtype;
                }
                else
                    return 0;
            }

            /// <summary>
            /// Null Data returns CCM_BRIDGE_PARAM_PRP_LAN_B_WARNING_START. The base layout and the
            /// three ccm layouts return their own dev_add, and the unfixed-size layout falls
            /// through to 0.
            /// </summary>
            public byte GetDeviceAdd()
            {
                if (Data == null)
                    return CCM_BRIDGE_PARAM_PRP_LAN_B_WARNING_START;
                if (Data.GetType() == typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_2rx_MAXcmmn))
                {
                    return ((t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_2rx_MAXcmmn)Data).dev_add;
                }
                else if (Data.GetType() == typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm))
                {
                    return ((t_cbnt_ntwrk_context_MAXmm_MAXerm)Data).dev_add;
                }
                else if (Data.GetType() == typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_4rx_MAXcmmn))
                {
                    return ((t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_4rx_MAXcmmn)Data).dev_add;
                }
                else if (Data.GetType() == typeof(t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_mstr_2slaves_4rx_MAXcmmn))
                {
                    return ((t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_mstr_2slaves_4rx_MAXcmmn)Data).dev_add;
                }
                else
                    return 0;
            }
        }

        /// <summary>
        /// Хранение параметров лога устройства
        /// </summary>
        public class t_dev_logs_class : IEquatable<t_dev_logs_class>
        {
            /// <summary>
            /// Log_num_message and Log_num_par_byte equal the SizeConst lengths of message and par
            /// in the struct below.
            /// </summary>
            public const int Log_num_const = 100;
            public const int Log_num_message = 32;
            public const int Log_num_par_byte = 4;

            //адрес устройства
            public UInt16 dev_addr;
            //данные, полученные от устройства
            public t_dev_logs_struct dev_logs_struct;
            //данные, полученные от устройства
            public byte[] data;

            /// <summary>
            /// Pack = 1 removes alignment padding when the struct is marshaled. The constructor
            /// below fills it field by field rather than marshaling the whole record.
            /// </summary>
            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct t_dev_logs_struct
            {
                public sCP56 time;
                public byte len;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
                public char[] message;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
                public byte[] par;
                /// <summary>
                /// Decides how GetParam renders the four par bytes.
                /// </summary>
                public t_par_type par_type;
            }

            /// <summary>
            /// The enum is int-sized, but the constructor takes the type from a single byte.
            /// </summary>
            public enum t_par_type : int
            {
                NONE = 0,
                HEX,
                DEC,
                FLOAT
            }

            /// <summary>
            /// Copies the whole record into data and then slices it at fixed offsets: bytes 0–8
            /// time, 9 len, 10–41 message, 42–45 par, 46 par_type. The array therefore needs at
            /// least 47 bytes, or Array.Copy or the final index throws.
            /// </summary>
            public t_dev_logs_class(byte[] array, UInt16 _dev_addr)
            {
                data = new byte[array.Length];
                // data keeps the full raw record, and Equals compares only data, so the decoded
                // fields play no part in equality.
                Array.Copy(array, data, array.Length);
                int i = 0;
                byte[] time = new byte[9];
                Array.Copy(array, time, 9);
                // Only the first nine bytes are marshaled into sCP56.
                dev_logs_struct.time = (sCP56)time.MarshallArrayToStruct(typeof(sCP56));
                i += 9;
                // len is stored but is not used here to trim the message.
                dev_logs_struct.len = array[i];
                i++;
                dev_logs_struct.message = new char[32];
                // Each message byte is widened to one char with the same numeric value; no text
                // encoding is applied.
                Array.Copy(array, i, dev_logs_struct.message, 0, 32);
                i += 32;
                dev_logs_struct.par = new byte[4];
                Array.Copy(array, i, dev_logs_struct.par, 0, 4);
                i += 4;
                // A value outside the enum is kept as it is, and GetParam then treats it like
                // NONE.
                dev_logs_struct.par_type = (t_par_type)array[i];
                dev_addr = _dev_addr;
            }

            /// <summary>
            /// Returns a single space for NONE or an unknown type. Example: on a little-endian
            /// machine, par {0x1F,0,0,0} gives "0x1F" for HEX and "31" for DEC.
            /// </summary>
            public String GetParam()
            {
                string str = " ";
                switch (dev_logs_struct.par_type)
                {
                    case t_par_type.NONE:
                        break;
                    case t_par_type.HEX:
                        int a = BitConverter.ToInt32(dev_logs_struct.par, 0);
                        str = "0x" + a.ToString("X");
                        break;
                    case t_par_type.DEC:
                        str = BitConverter.ToInt32(dev_logs_struct.par, 0).ToString();
                        break;
                    case t_par_type.FLOAT:
                        str = BitConverter.ToSingle(dev_logs_struct.par, 0).ToString();
                        break;
                }

                return str;
            }

            /// <summary>
            /// Two records are equal only when their raw byte arrays match element for element.
            /// dev_addr is not compared, so the same record read from two devices counts as equal.
            /// </summary>
            public bool Equals(t_dev_logs_class other)
            {
                // If parameter is null, return false.
                if (Object.ReferenceEquals(other, null))
                {
                    return false;
                }

                // Optimization for a common success case.
                if (Object.ReferenceEquals(this, other))
                {
                    return true;
                }

                // If run-time types are not exactly the same, return false.
                if (this.GetType() != other.GetType())
                    return false;

                // Check properties that this class declares.
                if (ArraysEqual(data, other.data))
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }

            /// <summary>
            /// Checks the lengths first, then stops at the first byte that differs.
            /// </summary>
            private bool ArraysEqual(byte[] array1, byte[] array2)
            {
                bool equals = true;
                if (array1.Length != array2.Length)
                {
                    equals = false;
                }
                else
                {
                    for (int i = 0; i < array1.Length; i++)
                    {
                        if (array1[i] != array2[i])
                        {
                            equals = false;
                            break;
                        }
                    }
                }

                return equals; 
            }
        }

        /// <summary>
        /// Класс для хранения комбинации версий ПО оборудования.
        /// </summary>
        public class FirmwareVersion : ICloneable
        {
            /// <summary>
            /// Строковое представление версии FW устройства.
            /// </summary>
            public string FWstring =>
                FwVerBytes[0] + "." +
                FwVerBytes[1] + "." +
                FwVerBytes[2] + "." +
                FwVerBytes[3];

            /// <summary>
            /// Строковое представление версии бутлоадера.
            /// </summary>
            public string OffFWstring =>
                OffFwVerBytes[0] + "." +
                OffFwVerBytes[1] + "." +
                OffFwVerBytes[2];

            /// <summary>
            /// Строковое представление билд фолдера процессорного модуля.
            /// </summary>
            public string BuildFolderString => BuildFolder.ToString();

            /// <summary>
            /// Версия ПО оборудования.
            /// </summary>
            public UInt64 FwVer => ((UInt64)FwVerBytes[0] << 48) + ((UInt64)FwVerBytes[1] << 32) + ((UInt64)FwVerBytes[2] << 16) + (UInt64)FwVerBytes[3];

            /// <summary>
            /// Версия бутлоадера.
            /// </summary>
            public UInt32 OffFwVer => ((UInt32)OffFwVerBytes[0] << 16) + ((UInt32)OffFwVerBytes[1] << 8) + (UInt32)OffFwVerBytes[2];

            /// <summary>
            /// Байты версии ПО оборудования.
            /// </summary>
            public UInt16[] FwVerBytes = new UInt16[4];

            /// <summary>
            /// Байты версии бутлоадера.
            /// </summary>
            public byte[] OffFwVerBytes = new byte[3];

            ///<summary>Билд фолдер процессорного модуля.</summary>
            public byte BuildFolder;

            /// <summary>
            /// Starts from a four-byte zero buffer. Clone builds on this constructor and then
            /// overwrites both arrays and BuildFolder.
            /// </summary>
            public FirmwareVersion()
            {
                TryParse(new byte[4]);
            }

            public FirmwareVersion(byte[] data)
            {
                TryParse(data);
            }

            public FirmwareVersion(string ver)
            {
                TryParse(ver);
            }

            /// <summary>
            /// Reflects only the most recent TryParse call; fields written before a failure are not
            /// rolled back.
            /// </summary>
            public bool IsParsed
            {
                get;
                protected set;
            } = false;
            /// <summary>
            /// Извлечение данных из строки, полученной с устройства.
            /// </summary>
            /// <param name="ver">Строка</param>
            public bool TryParse(string ver)
            {
                try
                {
                    string[] parts = ver.Split(new char[] { '-', '.', '/' });

                    OffFwVerBytes[0] = Byte.Parse(parts[0]);
                    OffFwVerBytes[1] = Byte.Parse(parts[1]);
                    OffFwVerBytes[2] = Byte.Parse(parts[2]);

                    FwVerBytes[0] = UInt16.Parse(parts[3]);
                    FwVerBytes[1] = UInt16.Parse(parts[4]);
                    FwVerBytes[2] = UInt16.Parse(parts[5]);
                    // The fourth FW word is optional; "1.0.3-2.15.0" gives FW 2.15.0.0.
                    if (parts.Length > 6)
                        FwVerBytes[3] = UInt16.Parse(parts[6]);
                    else
                        FwVerBytes[3] = 0;

                    // Without an eighth part, BuildFolder keeps its previous value.
                    if (parts.Length > 7)
                        BuildFolder = Byte.Parse(parts[7]);
                    IsParsed = true;
                }
                catch (Exception ex)
                {
                    // Parts assigned before the failing one stay in the fields.
                    IsParsed = false;
                }

                return IsParsed;
            }

            /// <summary>
            /// Извлечение данных из массива байт, полученного с устройства.
            /// </summary>
            /// <param name="data">Массив байт, содержащий версию ПО и билд.</param>
            public bool TryParse(byte[] data)
            {
                // The binary layout is four UInt16 FW words, three boot bytes and one build-folder
                // byte, 12 bytes in total, read in that order. Both arrays are replaced by the
                // freshly read ones.
                try
                {
                    using (MemoryStream stream = new MemoryStream(data))
                    {
                        FwVerBytes = stream.MemStreamReadUint16Arr(4);
                        OffFwVerBytes = stream.MemStreamReadByteArr(3);
                        BuildFolder = stream.MemStreamReadByte();
                    }
                    IsParsed = true;
                }
                catch (Exception ex)
                {
                    IsParsed = false;
                }

                return IsParsed;
            }

            /// <summary>
            /// Преобразование в массив байт.
            /// </summary>
            public byte[] ToBytes()
            {
                byte[] arr = null;
                // Written in the order TryParse(byte[]) reads, so the output can be parsed back by
                // it.
                using (MemoryStream stream = new MemoryStream())
                {
                    stream.MemStreamWriteUint16Arr(FwVerBytes, 4);
                    stream.MemStreamWriteByteArr(OffFwVerBytes, 3);
                    stream.MemStreamWriteByte(BuildFolder);
                    arr = stream.ToArray();
                }

                return arr;
            }

            /// <summary>
            /// Сравнивает версии бутлоадера и ПО между данной версией и версией в качестве аргумента.
            /// </summary>
            /// <param name="version">Версия ПО и Бута.</param>
            /// <returns>>0 - эта версия ПО выше, 0 - совпадает, <0 - эта версия ниже</returns>
            public int CompareFirmwareVer(FirmwareVersion version)
            {
                // если бут старше
                if (OffFwVer > version.OffFwVer)
                {
                    // OffFwVer packs the three boot bytes into one number (2.5.1 becomes
                    // 0x020501), so a single integer comparison orders versions part by part, most
                    // significant first.
                    return 1;
                }
                else if (OffFwVer == version.OffFwVer)
                {
                    if (FwVer > version.FwVer)
                    {
                        return 1;
                    }
                    else if (FwVer == version.FwVer)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    return -1;
                }
            }

            /// <summary>
            /// Сравнивает версии бутлоадера и ПО между данной версией в качестве аргумента.
            /// </summary>
            /// <param name="fwstr">Версия ПО и Бута в виде строки.</param>
            /// <returns>>0 - эта версия ПО выше, 0 - совпадает, <0 - эта версия ниже</returns>

            public int CompareFirmware(string fwstr)
            {
                // The string is parsed by the same rules as TryParse(string). On failure, fw_ver
                // keeps the parts filled before the error and zeros elsewhere, and the comparison
                // below still runs.
                FirmwareVersion fw_ver = new FirmwareVersion(fwstr);
                // если бут старше
                if (OffFwVer > fw_ver.OffFwVer)
                {
                    return 1;
                }
                else if (OffFwVer == fw_ver.OffFwVer)
                {
                    if (FwVer > fw_ver.FwVer)
                    {
                        return 1;
                    }
                    else if (FwVer == fw_ver.FwVer)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    return -1;
                }
            }

            /// <summary>
            /// Сравнивает версии ПО между данной версией в качестве аргумента.
            /// </summary>
            /// <param name="fwstr">Версия ПО в виде строки.</param>
            /// <returns>>0 - эта версия ПО выше, 0 - совпадает, <0 - эта версия ниже</returns>
            public int CompareFirmwareVer(string fwstr)
            {
                // Boot versions are ignored here; only the four FW parts take part in the
                // comparison.
                FirmwareVersion fw_ver = new FirmwareVersion(fwstr);
                if (FwVer > fw_ver.FwVer)
                {
                    return 1;
                }
                else if (FwVer == fw_ver.FwVer)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }

            /// <summary>
            /// Makes a deep copy: the arrays are cloned, so later edits to either object do not
            /// affect the other. IsParsed is not copied from this object.
            /// </summary>
            public object Clone()
            {
                FirmwareVersion ver = new FirmwareVersion();
                ver.FwVerBytes = (UInt16[])this.FwVerBytes?.Clone();
                ver.OffFwVerBytes = (byte[])this.OffFwVerBytes?.Clone();
                ver.BuildFolder = this.BuildFolder;
                return ver;
            }
        }

        /// <summary>
        /// Класс для хранения версии аппаратуры устройства.
        /// </summary>
        public class HardwareVersion
        {
            /// <summary>
            /// Rendition аппаратуры устройства.
            /// </summary>
            public UInt16 HWRendition;

            /// <summary>
            /// Вариант аппаратуры устройства.
            /// </summary>
            public byte HWVersion;
            
            /// <summary>
            /// Проверяет корректность ввода варианта аппаратуы.
            /// </summary>
            public bool IsHardwareVersionSetCorrect
            {
                get;
                private set;
            }

            /// <summary>
            /// Проверяет корректность ввода Rendition аппаратуы.
            /// </summary>
            public bool IsHardwareRenditionSetCorrect
            {
                get;
                private set;
            }

            /// <summary>
            /// Вариант аппаратуры устройства в строковом представлении.
            /// </summary>
            public string HWVersionString
            {
                get
                {
                    return HWVersion.ToString();
                }

                set
                {
                    // Byte.TryParse writes 0 on failure, so an invalid string resets HWVersion to
                    // 0 and clears the flag. Example: "300" is out of byte range and gives 0 with
                    // the flag false.
                    IsHardwareVersionSetCorrect = Byte.TryParse(value, out HWVersion);
                }
            }

            /// <summary>
            /// Rendition аппаратуры в строковом представлении.
            /// </summary>
            public string HWRenditionString
            {
                get
                {
                    return HWRendition.ToString();
                }

                set
                {
                    // Same rule for the rendition: "70000" exceeds UInt16 and leaves HWRendition 0
                    // with the flag false.
                    IsHardwareRenditionSetCorrect = UInt16.TryParse(value, out HWRendition);
                }
            }

            /// <summary>
            /// Флаг, показывающий, струтура была извлечена из памяти.
            /// </summary>
            public bool IsParsed
            {
                get;
                protected set;
            } = false;

            /// <summary>
            /// Both values stay 0 and all flags false until Parse or a string setter runs.
            /// </summary>
            public HardwareVersion() { }

            public HardwareVersion(byte[] data)
            {
                Parse(data);
            }

            /// <summary>
            /// Извлечение структуры из массива байт.
            /// </summary>
            /// <param name="data"></param>
            public void Parse(byte[] data)
            {
                // The layout is one UInt16 rendition followed by one version byte. A failed read
                // sets IsParsed false, and HWRendition may already have been updated.
                try
                {
                    using (MemoryStream stream = new MemoryStream(data))
                    {
                        HWRendition = stream.MemStreamReadUInt16();
                        HWVersion = stream.MemStreamReadByte();
                    }

                    IsParsed = true;
                }
                catch (Exception ex)
                {
                    IsParsed = false;
                }
            }

            /// <summary>
            /// Преобразование структуры в массив байт.
            /// </summary>
            /// <returns></returns>
            public byte[] ToBytes()
            {
                byte[] data = new byte[0];
                using (MemoryStream stream = new MemoryStream())
                {
                    // Written in the same order Parse reads, so the output can be parsed back by
                    // it.
                    stream.MemStreamWriteUInt16(HWRendition);
                    stream.MemStreamWriteByte(HWVersion);
                    data = stream.ToArray();
                }

                return data;
            }
        }

        public static partial class CCMAlarmRelayEx
        {
            /// <summary>
            /// Produces one label per value returned by Enum.GetValues, in ascending order of
            /// underlying value. Values that share a label produce repeated entries.
            /// </summary>
            public static string[] ToStringsAll()
            {
                CCMAlarmRelay[] values = (CCMAlarmRelay[])Enum.GetValues(typeof(CCMAlarmRelay));
                string[] strings = new string[values.Length];
                for (int i = 0; i < strings.Length; i++)
                {
                    CCMAlarmRelay val = values[i];
                    strings[i] = ToString(val);
                }
                return strings;
            }
            
            public static string ToString(CCMAlarmRelay type)
            {
                string str = "-";
                // Most labels come from the STR_ constants; NotAssigned and AlwaysOn use literal
                // strings.
                switch (type)
                {
                    case CCMAlarmRelay.Fault:
                        str = STR_CCM_ANY_FAULT;
                        break;
                    case CCMAlarmRelay.Warning:
                        str = STR_CCM_ANY_WARNING;
                        break;
                    case CCMAlarmRelay.CmdTX:
                        str = STR_CCM_TX_CMD;
                        break;
                    case CCMAlarmRelay.CmdRX:
                        str = STR_CCM_RX_CMD;
                        break;
                    case CCMAlarmRelay.CmdAny:
                        str = STR_CCM_ANY_CMD;
                        break;
                    case CCMAlarmRelay.RXDisable:
                        str = STR_CCM_RX_DISABLE;
                        break;
                    case CCMAlarmRelay.NotAssigned:
                    // NotAssigned and any undefined value share one name, so this label can appear
                    // more than once in ToStringsAll.
                    default:
                        str = "Не назначен";
                        break;
                    case CCMAlarmRelay.AlwaysOn:
                        str = "Всегда замкнуто";
                        break;
                    case CCMAlarmRelay.AnyInput:
                        str = STR_CCM_ANY_INPUT;
                        break;
                    case CCMAlarmRelay.AnyOutput:
                        str = STR_CCM_ANY_OUTPUT;
                        break;
                    case CCMAlarmRelay.AnyOutputInput:
                        str = STR_CCM_OUTPUT_OR_INPUT;
                        break;
                }
                return str;
            }

            /// <summary>
            /// Wraps the single value in an array so both overloads share the same OR logic.
            /// </summary>
            public static byte ToByte(CCMAlarmRelay value)
            {
                return ToByte(new[] { value });
            }


            /// <summary>
            /// ORs the raw byte values together, treating the relay values as bit flags; an empty
            /// array gives 0. Example: values 0x01 and 0x04 give 0x05, and repeating a value
            /// changes nothing.
            /// </summary>
            public static byte ToByte(CCMAlarmRelay[] values)
            {
                byte val = 0;
                foreach (CCMAlarmRelay relay in values)
                {
                    val |= (byte)relay;
                }
                return val;
            }
        }
    }
}

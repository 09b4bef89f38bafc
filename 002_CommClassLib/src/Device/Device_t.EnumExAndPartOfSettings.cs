/*
 * Converts a device settings block between bytes and objects, and converts four device enums to
 * and from display strings and bytes. BlockSettingsObjV1 walks the byte array part by part. Each
 * PartOfSettings reads a UtilityHeader and copies that many payload bytes. Based on the part id
 * and version, it either marshals the payload into a typed structure, reads relay or input delay
 * arrays by hand using counts from CommonDevProperties, or keeps only the raw bytes. GetByteArray
 * reverses this: it rebuilds each typed payload, puts a fresh CRC into the header and joins the
 * parts in the order they were read. The four static *Ex classes map each member of their enum to
 * a fixed Russian label and back, and convert values to and from a byte.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;

using CommClassLib.Utils;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        #region BlockSettings_v1
        /// <summary>
        /// Описывает структуру настроек в шестнадцатеричном массиве v1
        /// </summary>
        public class BlockSettingsObjV1
        {
            /// <summary>
            /// Свойства устройства
            /// </summary>
            private CommonDevProperties DevProperties;
            /// <summary>
            /// На основе полученного шестнадцатеричного массива data 
            /// просчитывает свои значения, см. класс PartOfSettings
            /// </summary>
            /// <param name="data"></param>
            public BlockSettingsObjV1(byte[] data) :
                this(data, null) { }
            /// <summary>
            /// Список считанных из прибора частей настроек
            /// </summary>
            public List<PartOfSettings> lst_partOfSettings = new List<PartOfSettings>();

            /// <summary>
            /// Parsing starts at offset 0 and creates a new PartOfSettings for each part, all
            /// sharing the same DevProperties. An empty array gives an empty list. Parsing ends at
            /// the first part that throws, for example a header or payload that runs past the end
            /// of data. Parts parsed before that point are kept.
            /// </summary>
            public BlockSettingsObjV1(byte[] data, CommonDevProperties _devProperties)
            {
                // Offset in data where the next part header begins; TryParse moves it forward.
                Int32 i = 0;
                // May be null when the one-argument constructor is used; PartOfSettings then uses
                // its fixed fallback counts for the relay part and skips typed parsing of the
                // input-scan part.
                DevProperties = _devProperties;
                while (i < data.Length)
                {
                    PartOfSettings part_set = new PartOfSettings(DevProperties);
                    try
                    {
                        // TryParse returns the offset just past this part. For a header of H bytes
                        // and a part_size_t of 97 starting at 0, i becomes H + 97.
                        i = part_set.TryParse(data, i);
                        // The part is added only after TryParse returns, so a part that throws
                        // partway through never reaches the list.
                        lst_partOfSettings.Add(part_set);
                    }
                    catch
                    {
                        // The exception is swallowed, not rethrown: bytes from the failing part
                        // onward are not examined, and the caller only sees a shorter list.
                        break;
                    }
                }
            }
            /// <summary>
            /// Записывает значения в виде шестнадцатеричного массива
            /// </summary>
            /// <returns></returns>
            public byte[] GetByteArray()
            {
                // Parts are serialized in list order, so the output keeps the order in which they
                // were read. Parts dropped while parsing are absent from the result.
                List<byte> ls_byte_arr = new List<byte>();
                foreach (PartOfSettings part_settings in lst_partOfSettings)
                {
                    // Each part writes its own header followed by its payload, so the result has
                    // the same part-by-part layout the constructor reads.
                    ls_byte_arr.AddRange(part_settings.GetByteArray());
                }
                return ls_byte_arr.ToArray();
            }
        }
        #endregion

        #region ApkProtocolType
        /// <summary>
        /// Converts ApkProtocolType values to and from display labels and bytes. ToString and
        /// Parse(string) use the same label table in opposite directions.
        /// </summary>
        public static class ApkProtocolTypeEx
        {
            #region Common
            /// <summary>
            /// Builds one label per declared member, in the order returned by Enum.GetValues. Index
            /// i of the result therefore matches the i-th declared value, which suits filling a
            /// list control.
            /// </summary>
            public static string[] ToStringsAll()
            {
                // Enum.GetValues returns the declared members sorted by their underlying values.
                ApkProtocolType[] arr = (ApkProtocolType[])Enum.GetValues(typeof(ApkProtocolType));
                string[] arr_str = new string[arr.Length];

                for (int i = 0; i < arr_str.Length; i++)
                {
                    ApkProtocolType ii = arr[i];
                    // A member with no matching branch in ToString appears here as "-".
                    arr_str[i] = ToString(ii);
                }

                return arr_str;
            }

            /// <summary>
            /// Returns "-" for any value without a branch, including numbers that match no declared
            /// member.
            /// </summary>
            public static string ToString(ApkProtocolType type)
            {
                string str_ret = "-";
                if (type == ApkProtocolType.FactoryTo250)
                {
                    str_ret = "Заводской до 250";
                }
                else if (type == ApkProtocolType.FactoryAfter250)
                {
                    str_ret = "Заводской после 250";
                }
                else if (type == ApkProtocolType.StandardFastPVZUE)
                {
                    str_ret = "Стандартный быстрый ПВЗУ-Е";
                }
                else if (type == ApkProtocolType.StandardSlowPVZUE)
                {
                    str_ret = "Стандартный медленный ПВЗУ-Е";
                }
                else if (type == ApkProtocolType.StandardArbitrary)
                {
                    str_ret = "Стандартный произвольный";
                }
                else if (type == ApkProtocolType.PVZ90)
                {
                    str_ret = "ПВЗ-90";
                }
                else if (type == ApkProtocolType.PVZL)
                {
                    str_ret = "ПВЗЛ";
                }
                else if (type == ApkProtocolType.PVZ)
                {
                    str_ret = "ПВЗ";
                }
                else if (type == ApkProtocolType.AVZK)
                {
                    str_ret = "АВЗК";
                }
                else if (type == ApkProtocolType.StandardFastPVZUM)
                {
                    str_ret = "Стандартный быстрый ПВЗУ-М";
                }
                else if (type == ApkProtocolType.STO)
                {
                    str_ret = "СТО (РОССЕТИ)";
                }
                else if (type == ApkProtocolType.EHF5)
                {
                    str_ret = "КВЧ-5";
                }

                return str_ret;
            }
            /// <summary>
            /// Wraps the single value in an array so that both overloads share one code path.
            /// </summary>
            public static byte ToByte(ApkProtocolType value)
            {
                return ToByte(new ApkProtocolType[] { value });
            }

            /// <summary>
            /// ORs the bytes of all values together. An empty array gives 0, and a single value
            /// gives its own byte. Values with underlying numbers 1 and 2 would give 3. The cast
            /// keeps only the low 8 bits of each value.
            /// </summary>
            public static byte ToByte(ApkProtocolType[] values)
            {
                byte ret_val = 0;
                foreach (ApkProtocolType value in values)
                {
                    ret_val |= (byte)value;
                }
                return ret_val;
            }

            /// <summary>
            /// Matching is exact and case-sensitive against the labels from ToString. An unknown
            /// string, null or "-" returns FactoryTo250, so a failed parse cannot be told apart
            /// from that member.
            /// </summary>
            public static ApkProtocolType Parse(string str)
            {
                ApkProtocolType ret_val = ApkProtocolType.FactoryTo250;

                if (str == "Заводской до 250")
                    ret_val = ApkProtocolType.FactoryTo250;
                else if (str == "Заводской после 250")
                    ret_val = ApkProtocolType.FactoryAfter250;
                else if (str == "Стандартный быстрый ПВЗУ-Е")
                    ret_val = ApkProtocolType.StandardFastPVZUE;
                else if (str == "Стандартный медленный ПВЗУ-Е")
                    ret_val = ApkProtocolType.StandardSlowPVZUE;
                else if (str == "Стандартный произвольный")
                    ret_val = ApkProtocolType.StandardArbitrary;
                else if (str == "ПВЗ-90")
                    ret_val = ApkProtocolType.PVZ90;
                else if (str == "ПВЗЛ")
                    ret_val = ApkProtocolType.PVZL;
                else if (str == "ПВЗ")
                    ret_val = ApkProtocolType.PVZ;
                else if (str == "АВЗК")
                    ret_val = ApkProtocolType.AVZK;
                else if (str == "Стандартный быстрый ПВЗУ-М")
                    ret_val = ApkProtocolType.StandardFastPVZUM;
                else if (str == "СТО (РОССЕТИ)")
                    ret_val = ApkProtocolType.STO;
                else if (str == "КВЧ-5")
                    ret_val = ApkProtocolType.EHF5;

                return ret_val;
            }

            /// <summary>
            /// Searches the declared members for one whose low byte equals i. Returns null when
            /// none matches, so callers can detect a byte that is not valid.
            /// </summary>
            public static ApkProtocolType? Parse(byte i)
            {
                ApkProtocolType? ret_val = null;
                Array arr = Enum.GetValues(typeof(ApkProtocolType));
                foreach (object obj in arr)
                {
                    ApkProtocolType tmp = ((ApkProtocolType)obj);
                    // When two members share a low byte, the first in GetValues order wins because
                    // of the break.
                    if ((byte)tmp == i)
                    {
                        ret_val = tmp;
                        break;
                    }
                }
                return ret_val;
            }
            #endregion
        }
        #endregion

        #region ApkAutocontrolType
        /// <summary>
        /// Same pattern as ApkProtocolTypeEx for ApkAutocontrolType, with three labelled members.
        /// </summary>
        public static class ApkAutocontrolTypeEx
        {
            #region Common
            /// <summary>
            /// Labels come out in Enum.GetValues order; a member without a label gives "-".
            /// </summary>
            public static string[] ToStringsAll()
            {
                ApkAutocontrolType[] arr = (ApkAutocontrolType[])Enum.GetValues(typeof(ApkAutocontrolType));
                string[] arr_str = new string[arr.Length];

                for (int i = 0; i < arr_str.Length; i++)
                {
                    ApkAutocontrolType ii = arr[i];
                    arr_str[i] = ToString(ii);
                }

                return arr_str;
            }

            /// <summary>
            /// Values with no branch, declared or not, map to "-".
            /// </summary>
            public static string ToString(ApkAutocontrolType type)
            {
                string str_ret = "-";
                if (type == ApkAutocontrolType.Alarming)
                {
                    str_ret = "Тревожный";
                }
                else if (type == ApkAutocontrolType.Normal)
                {
                    str_ret = "Нормальный";
                }
                else if (type == ApkAutocontrolType.Calm)
                {
                    str_ret = "Спокойный";
                }

                return str_ret;
            }
            /// <summary>
            /// Forwards to the array overload with a single element.
            /// </summary>
            public static byte ToByte(ApkAutocontrolType value)
            {
                return ToByte(new ApkAutocontrolType[] { value });
            }

            /// <summary>
            /// Bitwise OR of the value bytes; an empty array gives 0.
            /// </summary>
            public static byte ToByte(ApkAutocontrolType[] values)
            {
                byte ret_val = 0;
                foreach (ApkAutocontrolType value in values)
                {
                    ret_val |= (byte)value;
                }
                return ret_val;
            }

            /// <summary>
            /// Any string other than the three labels, including null, falls back to Alarming.
            /// </summary>
            public static ApkAutocontrolType Parse(string str)
            {
                ApkAutocontrolType ret_val = ApkAutocontrolType.Alarming;

                if (str == "Тревожный")
                    ret_val = ApkAutocontrolType.Alarming;
                else if (str == "Нормальный")
                    ret_val = ApkAutocontrolType.Normal;
                else if (str == "Спокойный")
                    ret_val = ApkAutocontrolType.Calm;

                return ret_val;
            }
            /// <summary>
            /// Returns null for a byte that matches no declared member; otherwise the first match
            /// in GetValues order.
            /// </summary>
            public static ApkAutocontrolType? Parse(byte i)
            {
                ApkAutocontrolType? ret_val = null;
                Array arr = Enum.GetValues(typeof(ApkAutocontrolType));
                foreach (object obj in arr)
                {
                    ApkAutocontrolType tmp = ((ApkAutocontrolType)obj);
                    if ((byte)tmp == i)
                    {
                        ret_val = tmp;
                        break;
                    }
                }
                return ret_val;
            }
            #endregion
        }
        #endregion

        #region ApkAutocontrolPeriod
        /// <summary>
        /// Same pattern again for ApkAutocontrolPeriod. Its fallback for unknown strings is Normal.
        /// </summary>
        public static class ApkAutocontrolPeriodEx
        {
            #region Common
            /// <summary>
            /// One label per declared member, in Enum.GetValues order.
            /// </summary>
            public static string[] ToStringsAll()
            {
                ApkAutocontrolPeriod[] arr = (ApkAutocontrolPeriod[])Enum.GetValues(typeof(ApkAutocontrolPeriod));
                string[] arr_str = new string[arr.Length];

                for (int i = 0; i < arr_str.Length; i++)
                {
                    ApkAutocontrolPeriod ii = arr[i];
                    arr_str[i] = ToString(ii);
                }

                return arr_str;
            }

            /// <summary>
            /// Unlabelled values map to "-".
            /// </summary>
            public static string ToString(ApkAutocontrolPeriod type)
            {
                string str_ret = "-";
                if (type == ApkAutocontrolPeriod.Normal)
                {
                    str_ret = "Нормальный";
                }
                else if (type == ApkAutocontrolPeriod.Accelerated)
                {
                    str_ret = "Ускоренный";
                }
                else if (type == ApkAutocontrolPeriod.Fugitive)
                {
                    str_ret = "Беглый";
                }

                return str_ret;
            }
            /// <summary>
            /// Forwards to the array overload with a single element.
            /// </summary>
            public static byte ToByte(ApkAutocontrolPeriod value)
            {
                return ToByte(new ApkAutocontrolPeriod[] { value });
            }

            /// <summary>
            /// ORs all value bytes; an empty array gives 0.
            /// </summary>
            public static byte ToByte(ApkAutocontrolPeriod[] values)
            {
                byte ret_val = 0;
                foreach (ApkAutocontrolPeriod value in values)
                {
                    ret_val |= (byte)value;
                }
                return ret_val;
            }

            /// <summary>
            /// Any string that is not one of the three labels returns Normal.
            /// </summary>
            public static ApkAutocontrolPeriod Parse(string str)
            {
                ApkAutocontrolPeriod ret_val = ApkAutocontrolPeriod.Normal;

                if (str == "Нормальный")
                    ret_val = ApkAutocontrolPeriod.Normal;
                else if (str == "Ускоренный")
                    ret_val = ApkAutocontrolPeriod.Accelerated;
                else if (str == "Беглый")
                    ret_val = ApkAutocontrolPeriod.Fugitive;

                return ret_val;
            }

            /// <summary>
            /// Returns null when no declared member has a low byte equal to i.
            /// </summary>
            public static ApkAutocontrolPeriod? Parse(byte i)
            {
                ApkAutocontrolPeriod? ret_val = null;
                Array arr = Enum.GetValues(typeof(ApkAutocontrolPeriod));
                foreach (object obj in arr)
                {
                    ApkAutocontrolPeriod tmp = ((ApkAutocontrolPeriod)obj);
                    if ((byte)tmp == i)
                    {
                        ret_val = tmp;
                        break;
                    }
                }
                return ret_val;
            }
            #endregion
        }
        #endregion

        #region LfMode
        /// <summary>
        /// Same pattern for LfMode, with four labelled members. Cedar2 is the fallback for unknown
        /// strings.
        /// </summary>
        public static class LfModeEx
        {
            #region Common
            /// <summary>
            /// Labels come out in Enum.GetValues order, so index positions line up with the
            /// declared values.
            /// </summary>
            public static string[] ToStringsAll()
            {
                LfMode[] arr = (LfMode[])Enum.GetValues(typeof(LfMode));
                string[] arr_str = new string[arr.Length];

                for (int i = 0; i < arr_str.Length; i++)
                {
                    LfMode ii = arr[i];
                    arr_str[i] = ToString(ii);
                }

                return arr_str;
            }

            /// <summary>
            /// Values without a branch map to "-".
            /// </summary>
            public static string ToString(LfMode type)
            {
                string str_ret = "-";
                if (type == LfMode.Cedar2)
                {
                    str_ret = "Кедр 2";
                }
                else if (type == LfMode.VFPP)
                {
                    str_ret = "ВЧПП(АМН)";
                }
                else if (type == LfMode.VFPPK)
                {
                    str_ret = "ВЧППК(АМ)";
                }
                else if (type == LfMode.Auto)
                {
                    str_ret = "Авто";
                }

                return str_ret;
            }
            /// <summary>
            /// Forwards to the array overload with a single element.
            /// </summary>
            public static byte ToByte(LfMode value)
            {
                return ToByte(new LfMode[] { value });
            }

            /// <summary>
            /// ORs all value bytes; an empty array gives 0.
            /// </summary>
            public static byte ToByte(LfMode[] values)
            {
                byte ret_val = 0;
                foreach (LfMode value in values)
                {
                    ret_val |= (byte)value;
                }
                return ret_val;
            }

            /// <summary>
            /// An unknown string or null returns Cedar2.
            /// </summary>
            public static LfMode Parse(string str)
            {
                LfMode ret_val = LfMode.Cedar2;

                if (str == "Кедр 2")
                    ret_val = LfMode.Cedar2;
                else if (str == "ВЧПП(АМН)")
                    ret_val = LfMode.VFPP;
                else if (str == "ВЧППК(АМ)")
                    ret_val = LfMode.VFPPK;
                else if (str == "Авто")
                    ret_val = LfMode.Auto;

                return ret_val;
            }

            /// <summary>
            /// Returns null for a byte that matches no declared member.
            /// </summary>
            public static LfMode? Parse(byte i)
            {
                LfMode? ret_val = null;
                Array arr = Enum.GetValues(typeof(LfMode));
                foreach (object obj in arr)
                {
                    LfMode tmp = ((LfMode)obj);
                    if ((byte)tmp == i)
                    {
                        ret_val = tmp;
                        break;
                    }
                }
                return ret_val;
            }
            #endregion
        }
        #endregion

        #region PartOfSettings
        /// <summary>
        /// Часть настроек. 
        /// </summary>
        public class PartOfSettings : PartOfThingAbstract
        {
            /// <summary>
            /// Copied from the header in TryParse for callers; GetByteArray reads the id from the
            /// header itself.
            /// </summary>
            public UtilityHeader.IdStruct PartId;
            /// <summary>
            /// The header version as read, with no shift applied. It selects which structure layout
            /// the payload is parsed into.
            /// </summary>
            public UInt32 PartVersion;
            /// <summary>
            /// Payload exactly as read. GetByteArray writes it back when no typed structure was
            /// built.
            /// </summary>
            private byte[] rawPayload;
            /// <summary>
            /// Stores the device properties in the inherited DevProperties member. TryParse reads
            /// it to find the relay and input counts and to detect a CCM block.
            /// </summary>
            public PartOfSettings(CommonDevProperties _devProperties)
            {
                DevProperties = _devProperties;
            }
            /// <summary>
            /// Пытается распарсить массив шестнадцатеричных данных data и заполнить свои поля по заголовку части.
            /// </summary>
            /// <param name="data"></param>
            /// <param name="start_index"></param>
            /// <returns>Индекс, следующий за концом разобранной части</returns>
            public override int TryParse(byte[] data, int start_index)
            {
                // Выдергиваем заголовок из данных
                byte[] header_data = new byte[UtilityHeader.GetHeaderStructLength()];
                // Array.Copy throws ArgumentException when fewer bytes remain than a header needs.
                // That exception is what ends parsing in BlockSettingsObjV1.
                Array.Copy(data, start_index, header_data, 0, UtilityHeader.GetHeaderStructLength());
                // The header is kept in the inherited field because GetByteArray reuses it, with a
                // new CRC, when writing the part back.
                header = new UtilityHeader(header_data);

                // Выдергиваем данные из данных
                // передвигаем start_index после заголовка
                start_index += UtilityHeader.GetHeaderStructLength();
                // берем массив 
                byte[] part_data = new byte[header.Data.part_size_t];
                // This throws in the same way when part_size_t runs past the end of data. A size
                // of zero gives an empty payload.
                Array.Copy(data, start_index, part_data, 0, header.Data.part_size_t);
                // rawPayload and the parsers below share this same array object.
                rawPayload = part_data;

                // PartId and PartVersion are set before the switch, so they are filled even when
                // no typed structure is built.
                PartId = header.Data.part_id_t;

                // версия части без сдвига 
                PartVersion = header.Data.part_ver_t;

                // в зависимости от этого часть данных либо кастится в объект структуры, либо к ней применяется специальный парсинг
                switch (header.Data.part_id_t)
                {
                    // The relay payload is read by hand, because its length depends on how many
                    // driver boards the device has and on the block type.
                    case UtilityHeader.IdStruct.UTIL_RELAY_SPI_DRIVER:
                        {
                            // Сначала проверим количество плат-драйверов реле
                            byte RelaySPInum = 8;

                            // Utility number 4 is the entry whose properties give the number of
                            // relay driver boards.
                            Predicate<UtilityProperties> predicate = delegate(UtilityProperties p)
                            {
                                return p.UtilityNum == 4;
                            };
                            // Without device properties the board count falls back to 3.
                            if (this.DevProperties == null)
                            {
                                RelaySPInum = 3;
                            }
                            else
                            {
                                // Find returns null when no utility 4 exists. A utility 4 entry of
                                // another type throws InvalidCastException here, and that stops
                                // block parsing.
                                RelayDriverProps_t obj = (RelayDriverProps_t)DevProperties.BlockUtilityPropertiesLst.Find(predicate);
                                // The count is used only when the utility was itself parsed;
                                // otherwise 4 is used.
                                if ((obj != null) && (obj.is_parsed))
                                {
                                    RelaySPInum = obj.Relay_driver_prop.relay_drivers_amnt;
                                }
                                else
                                {
                                    // Fallback when device properties exist but utility 4 is
                                    // absent or unparsed.
                                    RelaySPInum = 4;
                                }
                            }

                            // Each board gets one array of on-delays and one array of off-delays;
                            // both are jagged arrays indexed by board, then by word.
                            RelaySpiPartSettingsV1 spi = new RelaySpiPartSettingsV1();
                            // The stream reads the payload in sequence: on-delays, optional
                            // padding, off-delays, optional padding, then one byte for the
                            // self-test period.
                            using (MemoryStream ms = new MemoryStream(part_data))
                            {
                                // Words per board; 8 unless the block is a CCM.
                                byte wordAmount = 8;

                                // A CCM block overrides both counts to 5 boards of 1 word each,
                                // replacing whatever the earlier lookup found. Its payload is then
                                // 5×2 + 5×2 + 1 = 21 bytes.
                                if ((this.DevProperties != null) && (this.DevProperties.block_type == t_cbnt_ntwrk_dev_type.CCM))
                                {
                                    wordAmount = 1;
                                    RelaySPInum = 5;
                                }

                                // With 3 boards of 8 words, the on-delays and off-delays take 48
                                // bytes each. Together with the final byte the payload is 97
                                // bytes.
                                spi.relay_on_delay_ms = new ushort[RelaySPInum][];
                                spi.relay_off_delay_ms = new ushort[RelaySPInum][];
                                for (int i = 0; i < RelaySPInum; i++)
                                {
                                    spi.relay_on_delay_ms[i] = new ushort[wordAmount];

                                    for (int j = 0; j < wordAmount; j++)
                                    {
                                        spi.relay_on_delay_ms[i][j] = MemStreamUtils.MemStreamReadUInt16(ms);
                                    }

                                }
                                // With exactly 2 boards, 16 words (32 bytes) are skipped after
                                // each delay group. The off-delays then start at byte 64, the same
                                // offset as with 4 boards of 8 words. A 2-board payload is 32 + 32
                                // + 32 + 32 + 1 = 129 bytes.
                                if (RelaySPInum == 2)
                                {
                                    for (int i = 0; i < 16; i++)
                                    {
                                        MemStreamUtils.MemStreamReadUInt16(ms); // пропускаем неиспользуемые ячейки
                                    }
                                }
                                for (int i = 0; i < RelaySPInum; i++)
                                {
                                    spi.relay_off_delay_ms[i] = new ushort[wordAmount];

                                    for (int j = 0; j < wordAmount; j++)
                                    {
                                        spi.relay_off_delay_ms[i][j] = MemStreamUtils.MemStreamReadUInt16(ms);
                                    }

                                }
                                if (RelaySPInum == 2)
                                {
                                    for (int i = 0; i < 16; i++)
                                    {
                                        MemStreamUtils.MemStreamReadUInt16(ms);
                                    }
                                }
                                // The self-test period is a single byte, not a word, and it comes
                                // last.
                                spi.relay_self_test_period_ms = MemStreamUtils.MemStreamReadByte(ms);
                            }

                            // dataStruct makes GetByteArray rebuild this part from the arrays, not
                            // from rawPayload.
                            dataStruct = spi;
                            break;
                        }
                    // UTIL_INPUTS_STATE_SCAN - 12  // InputsStateScan_st_v1
                    case UtilityHeader.IdStruct.UTIL_INPUTS_STATE_SCAN:
                        {

                            // Транслируем настройки в структуру. А именно массивы UINT16

                            if (header.Data.part_ver_t == 1)
                            {
                                // Создаем предикат поиска утилиты с номером 9
                                var des = new Predicate<UtilityProperties>(p => p.UtilityNum == 9);

                                // Without device properties, or without a parsed utility 9, the
                                // input count is unknown and dataStruct stays unset, so this part
                                // is skipped on read and written back as read.
                                if (DevProperties != null)
                                {
                                    // Производим поиск заполненной структуры
                                    InputStateScanProps_t tmpve = (InputStateScanProps_t)DevProperties.BlockUtilityPropertiesLst.Find(des);

                                    // Both conditions are needed: Find returns null when no
                                    // utility 9 exists, and an unparsed entry has no trustworthy
                                    // count.
                                    if ((tmpve != null) && (tmpve.is_parsed))
                                    {
                                        // The number of inputs comes from utility 9's properties.
                                        // Each of the two arrays holds this many UInt16 values, so
                                        // 4 inputs give a 16-byte payload.
                                        byte amount = tmpve.InputStateScan_prop.inputs_for_state_scan_amnt;

                                        // Only version 1 reaches this point; other versions keep
                                        // just the raw payload.
                                        InputStateScanPartSettingsV1 isc = new InputStateScanPartSettingsV1();

                                        // The payload holds all anti-bounce periods first, then
                                        // all the periods read into Disa_period_ms. GetByteArray
                                        // writes them back in the same order.
                                        using (MemoryStream ms = new MemoryStream(part_data))
                                        {
                                            isc.Anti_bounce_period_ms = new ushort[amount];
                                            isc.Disa_period_ms = new ushort[amount];

                                            for (int i = 0; i < amount; i++)
                                            {
                                                isc.Anti_bounce_period_ms[i] = MemStreamUtils.MemStreamReadUInt16(ms);
                                            }
                                            for (int i = 0; i < amount; i++)
                                            {
                                                isc.Disa_period_ms[i] = MemStreamUtils.MemStreamReadUInt16(ms);
                                            }
                                        }
                                        // Set only inside the parsed-properties branch, so this
                                        // part is rebuilt on write only when the input count was
                                        // known.
                                        dataStruct = isc;
                                    }
                                }
                            }

                            break;
                        }
                    // UTIL_INPUTS_SELFTEST - 13    // InputsSelftest_st_v1
                    case UtilityHeader.IdStruct.UTIL_INPUTS_SELFTEST:
                        {
                            // Fixed-layout parts are marshalled straight from the payload. A
                            // version with no branch leaves dataStruct unset, so the part is
                            // written back unchanged.
                            if (header.Data.part_ver_t == 1)
                            {
                                // The target type decides how many payload bytes are mapped; the
                                // conversion is done by CommonUtils.MarshallArrayToStruct.
                                dataStruct = (InputSelftestPartSettingsV1)CommonUtils.MarshallArrayToStruct(part_data, typeof(InputSelftestPartSettingsV1));
                            }
                            break;
                        }
                    // UTIL_FPA_INDI - 15           // FpaIndi_st_v1
                    case UtilityHeader.IdStruct.UTIL_FPA_INDI:
                        {
                            // Only version 1 is mapped to a structure.
                            if (header.Data.part_ver_t == 1)
                            {
                                dataStruct = (FpaIndiPartSettingsV1)CommonUtils.MarshallArrayToStruct(part_data, typeof(FpaIndiPartSettingsV1));
                            }
                            break;
                        }
                    // UTIL_LPA_WORK_MANAGER - 17   // LpaWorkManager_st_v1
                    case UtilityHeader.IdStruct.UTIL_LPA_WORK_MANAGER:
                        {
                            // Each of versions 1 to 4 has its own layout, and the version number
                            // selects it. Any other version is kept raw.
                            if (header.Data.part_ver_t == 1)
                            {
                                dataStruct = (LpaWorkManagerPartSettingsV1)CommonUtils.MarshallArrayToStruct(part_data, typeof(LpaWorkManagerPartSettingsV1));
                            }
                            else if (header.Data.part_ver_t == 2)
                            {
                                dataStruct = (LpaWorkManagerPartSettingsV2)CommonUtils.MarshallArrayToStruct(part_data, typeof(LpaWorkManagerPartSettingsV2));
                            }
                            else if (header.Data.part_ver_t == 3)
                            {
                                dataStruct = (LpaWorkManagerPartSettingsV3)CommonUtils.MarshallArrayToStruct(part_data, typeof(LpaWorkManagerPartSettingsV3));
                            }
                            else if (header.Data.part_ver_t == 4)
                            {
                                dataStruct = (LpaWorkManagerPartSettingsV4)CommonUtils.MarshallArrayToStruct(part_data, typeof(LpaWorkManagerPartSettingsV4));
                            }
                            break;
                        }
                    // UTIL_ETHERNET_COMM - 33      // Ethernet_st_v1
                    case UtilityHeader.IdStruct.UTIL_ETHERNET_COMM:
                        {
                            // Version 1 is the only Ethernet layout mapped here.
                            if (header.Data.part_ver_t == 1)
                            {
                                dataStruct = (EthernetPartSettingsV1)CommonUtils.MarshallArrayToStruct(part_data, typeof(EthernetPartSettingsV1));
                            }
                            break;
                        }
                    // SETT_COMMON_PART_ID - 0xFF00            // CommonPartSettings_st_v1
                    case UtilityHeader.IdStruct.SETT_COMMON_PART_ID:
                        {
                            // Common settings are mapped only for version 1.
                            if (header.Data.part_ver_t == 1)
                            {
                                dataStruct = (CommonPartSettingsV1)CommonUtils.MarshallArrayToStruct(part_data, typeof(CommonPartSettingsV1));
                            }
                            break;
                        }
                    // SETT_SPECIFIC_PART_ERM_ID = 0xFF01      // AcpPartSettings_st_v1 
                    case UtilityHeader.IdStruct.SETT_SPECIFIC_PART_ERM_ID:
                        {
                            // Only version 1 of this part is mapped.
                            if (header.Data.part_ver_t == 1)
                            {
                                dataStruct = (ErmPartSettingsV1)CommonUtils.MarshallArrayToStruct(part_data, typeof(ErmPartSettingsV1));
                            }
                            break;
                        }
                    // SETT_SPECIFIC_PART_MM_ID - 0xFF02      // MmPartSettings_st_v1
                    case UtilityHeader.IdStruct.SETT_SPECIFIC_PART_MM_ID:
                        {
                            // Only version 1 of this part is mapped.
                            if (header.Data.part_ver_t == 1)
                            {
                                dataStruct = (MmPartSettingsV1)CommonUtils.MarshallArrayToStruct(part_data, typeof(MmPartSettingsV1));
                            }
                            break;
                        }
                    // SETT_SPECIFIC_PART_RXTX_HF_ID - 0xFF03  // RxTxHfPartSettings_st_v3,4,5,6
                    case UtilityHeader.IdStruct.SETT_SPECIFIC_PART_RXTX_HF_ID:
                        {
                            // Versions 3 to 6 are mapped. Versions 1 and 2, and anything above 6,
                            // stay as raw bytes.
                            if (header.Data.part_ver_t == 3)
                            {
                                dataStruct = (RxTxHfPartSettingsV3)CommonUtils.MarshallArrayToStruct(part_data, typeof(RxTxHfPartSettingsV3));
                            }
                            else if (header.Data.part_ver_t == 4)
                            {
                                dataStruct = (RxTxHfPartSettingsV4)CommonUtils.MarshallArrayToStruct(part_data, typeof(RxTxHfPartSettingsV4));
                            }
                            else if (header.Data.part_ver_t == 5)
                            {
                                dataStruct = (RxTxHfPartSettingsV5)CommonUtils.MarshallArrayToStruct(part_data, typeof(RxTxHfPartSettingsV5));
                            }
                            else if (header.Data.part_ver_t == 6) // SETT_SPECIFIC_PART_RXTX_HF_ID_v6 
                            {
                                dataStruct = (RxTxHfPartSettingsV6)CommonUtils.MarshallArrayToStruct(part_data, typeof(RxTxHfPartSettingsV6));
                            }
                            break;
                        }
                    // SETT_SPECIFIC_PART_RXTX_DGTL_ID - 0xFF04  // RxTxDgtlPartSettings_st_v3,4
                    case UtilityHeader.IdStruct.SETT_SPECIFIC_PART_RXTX_DGTL_ID:
                        {
                            // Only versions 3 and 4 are mapped; others stay raw.
                            if (header.Data.part_ver_t == 3)
                            {
                                dataStruct = (RxTxDgtlPartSettingsV3)CommonUtils.MarshallArrayToStruct(part_data, typeof(RxTxDgtlPartSettingsV3));
                            }
                            else if (header.Data.part_ver_t == 4)
                            {
                                dataStruct = (RxTxDgtlPartSettingsV4)CommonUtils.MarshallArrayToStruct(part_data, typeof(RxTxDgtlPartSettingsV4));
                            }
                            break;
                        }
                    // LoopTest - 0xFF05          // LoopTestPartSettings_st_v1
                    case UtilityHeader.IdStruct.LoopTest:
                        {
                            // Only version 1 is mapped.
                            if (header.Data.part_ver_t == 1)
                            {
                                dataStruct = (LoopTestPartSettingsV1)CommonUtils.MarshallArrayToStruct(part_data, typeof(LoopTestPartSettingsV1));
                            }
                            break;
                        }
                    // SETT_SPECIFIC_PART_CCM_ID - 0xFF06      // CcmPartSettings_st_v2,3,4,5
                    case UtilityHeader.IdStruct.SETT_SPECIFIC_PART_CCM_ID:
                        {
                            // Versions 2 to 5 are mapped; version 1 and higher numbers stay raw.
                            if (header.Data.part_ver_t == 2)
                            {
                                dataStruct = (CcmPartSettingsV2)CommonUtils.MarshallArrayToStruct(part_data, typeof(CcmPartSettingsV2));
                            }
                            else if (header.Data.part_ver_t == 3)
                            {
                                dataStruct = (CcmPartSettingsV3)CommonUtils.MarshallArrayToStruct(part_data, typeof(CcmPartSettingsV3));
                            }
                            else if (header.Data.part_ver_t == 4)
                            {
                                dataStruct = (CcmPartSettingsV4)CommonUtils.MarshallArrayToStruct(part_data, typeof(CcmPartSettingsV4));
                            }
                            else if (header.Data.part_ver_t == 5)
                            {
                                dataStruct = (CcmPartSettingsV5)CommonUtils.MarshallArrayToStruct(part_data, typeof(CcmPartSettingsV5));
                            }
                            break;
                        }
                    // UTIL_APK - 0xFF07      // ApkPartSettings_st_v1      
                    case UtilityHeader.IdStruct.UTIL_APK:
                        {
                            // Only version 1 is mapped.
                            if (header.Data.part_ver_t == 1)
                            {
                                dataStruct = (ApkPartSettingsV1)CommonUtils.MarshallArrayToStruct(part_data, typeof(ApkPartSettingsV1));
                            }
                            break;
                        }
                    // Part ids with no case keep only rawPayload and are written back byte for
                    // byte.
                    default:
                        {
                            break;
                        }
                }

                // The next offset comes from the header size, not from how many bytes a case
                // actually read. A parser that consumes fewer bytes therefore does not shift the
                // next part. For example, a payload starting at 20 with a size of 97 returns 117.
                int ret_val = (int)(start_index + header.Data.part_size_t);
                return ret_val;
            }
            /// <summary>
            /// На основе данных структур, составлет массив шестнадцатеричных данных
            /// </summary>
            /// <returns></returns>
            public override byte[] GetByteArray()
            {
                // Collects the header bytes followed by the payload bytes of this one part.
                List<byte> ls_byte_arr = new List<byte>();
                // A part whose id or version was not recognised has no dataStruct; its header and
                // payload are written back as read, so rebuilding the block keeps it.
                if (dataStruct != null)
                {
                    // Two part types are serialized by hand to mirror their hand-written parsing.
                    // All other typed parts are marshalled back.
                    switch (header.Data.part_id_t)
                    {
                        // Rebuilds the input-scan payload from the arrays, so values edited in
                        // dataStruct are written out.
                        case UtilityHeader.IdStruct.UTIL_INPUTS_STATE_SCAN:
                            {


                                // Попытка пересчитать размер 
                                var str = ((InputStateScanPartSettingsV1)dataStruct);
                                // The anti-bounce array length sets the count for both loops, so
                                // both arrays are expected to have the same length.
                                int len = str.Anti_bounce_period_ms.Length;
                                var al_bl = new List<byte>();
                                for (int i = 0; i < len; i++)
                                {
                                    // BitConverter.GetBytes uses the machine's byte order for each
                                    // UInt16.
                                    var al = BitConverter.GetBytes(((InputStateScanPartSettingsV1)dataStruct).Anti_bounce_period_ms[i]);
                                    al_bl.AddRange(al);
                                }
                                for (int i = 0; i < len; i++)
                                {
                                    var al = BitConverter.GetBytes(((InputStateScanPartSettingsV1)dataStruct).Disa_period_ms[i]);
                                    al_bl.AddRange(al);
                                }

                                byte[] data = al_bl.ToArray();

                                // The CRC is computed over the rebuilt payload and stored before
                                // the header is serialized, so the written header carries it.
                                header.SetCrc((UInt16)CrcTool.CRC16ArrTable(data, data.Length));
                                ls_byte_arr.AddRange(header.GetByteArray());
                                ls_byte_arr.AddRange(data);

                                break;
                            }
                        // Rebuilds the relay payload in the order TryParse reads it: on-delays,
                        // padding, off-delays, padding, then the self-test byte.
                        case UtilityHeader.IdStruct.UTIL_RELAY_SPI_DRIVER:
                            {
                                // Попытка пересчитать размер 
                                var str = ((RelaySpiPartSettingsV1)dataStruct);
                                // len is the number of boards, taken from the outer dimension of
                                // the on-delay array.
                                int len = str.relay_on_delay_ms.Length;
                                var al_bl = new List<byte>();
                                for (int i = 0; i < len; i++)
                                {
                                    // Each board's word array is turned into bytes by
                                    // CommonUtils.ToByteArrayConv.
                                    var al = CommonUtils.ToByteArrayConv(((RelaySpiPartSettingsV1)dataStruct).relay_on_delay_ms[i]);
                                    al_bl.AddRange(al);
                                }
                                // The 32 zero bytes match the 16 words TryParse skips for a
                                // 2-board payload, which keeps the off-delays at the same offset.
                                if (len == 2)
                                    for (int i = 0; i < 32; i++)
                                        al_bl.Add(0);
                                for (int i = 0; i < len; i++)
                                {
                                    var al = CommonUtils.ToByteArrayConv(((RelaySpiPartSettingsV1)dataStruct).relay_off_delay_ms[i]);
                                    al_bl.AddRange(al);
                                }
                                if (len == 2)
                                    for (int i = 0; i < 32; i++)
                                        al_bl.Add(0);
                                // The self-test period is appended as one byte, matching the
                                // single-byte read in TryParse.
                                al_bl.Add(((RelaySpiPartSettingsV1)dataStruct).relay_self_test_period_ms);

                                byte[] data = al_bl.ToArray();

                                // The new CRC must be set before header.GetByteArray so the
                                // written header carries it.
                                header.SetCrc((UInt16)CrcTool.CRC16ArrTable(data, data.Length));
                                ls_byte_arr.AddRange(header.GetByteArray());
                                ls_byte_arr.AddRange(data);

                                break;
                            }
                        default:
                            {
                                // The structure is marshalled back to bytes. This is the reverse
                                // of the MarshallArrayToStruct call that built it in TryParse.
                                byte[] data = CommonUtils.MarshallStructToArray(dataStruct);

                                header.SetCrc((UInt16)CrcTool.CRC16ArrTable(data, data.Length)); // необходимо пересчитать CRC, что и происходит
                                ls_byte_arr.AddRange(header.GetByteArray());
                                ls_byte_arr.AddRange(data);

                                break;
                            }


                    }// switch (header.Data.part_id_t) ...
                }
                else if (header != null && rawPayload != null)
                {
                    // The header is written unchanged, with its original CRC, because the payload
                    // is byte for byte the one that was read.
                    ls_byte_arr.AddRange(header.GetByteArray());
                    ls_byte_arr.AddRange(rawPayload);
                }
                // This is empty only when neither a typed structure nor a raw payload exists,
                // which is the case before TryParse has run.
                return ls_byte_arr.ToArray();

            }
        }
        #endregion

        /// <summary>
        /// Данные устройства, на основе которых можно выцепить информацию для более точного парсинга
        /// </summary>
        public partial class CommonDevProperties
        {
            /// <summary>
            /// Every field is assigned, and the list is created, before TryParse runs. TryParse
            /// therefore sees the block type, subtype, data and an empty list to fill. Its result
            /// is stored in is_parsed.
            /// </summary>
            public CommonDevProperties(t_cbnt_ntwrk_dev_type _block_type, t_cbnt_ntwrk_dev_subtype _block_subtype, byte[] _data)
            {
                this.block_subtype = _block_subtype;
                this.block_type = _block_type;
                this.data = _data;
                // Starts empty. PartOfSettings looks up utilities 4 and 9 in this list by
                // UtilityNum.
                BlockUtilityPropertiesLst = new List<UtilityProperties>();
                // is_parsed records whether TryParse succeeded.
                is_parsed = this.TryParse();
            }
            public t_cbnt_ntwrk_dev_subtype block_subtype;
            /// <summary>
            /// PartOfSettings compares this with CCM to choose the relay layout of 5 boards with 1
            /// word each.
            /// </summary>
            public t_cbnt_ntwrk_dev_type block_type;
            /// <summary>
            /// Набор данных типов структур, зависимых от подтипа устройства
            /// </summary>
            public List<UtilityProperties> BlockUtilityPropertiesLst;
            public byte data_length;
            /// <summary>
            /// The raw device data that TryParse reads.
            /// </summary>
            public byte[] data;
            public bool is_parsed = false;
        }
    }
}

/*
 * Defines the fixed binary layouts and byte-level packers used to exchange data with a device:
 * packed structs for session info, structure versions and autocontrol settings, a lost-address
 * tracker, a versioned network specification with lookups, and PACS user, login, event, log and
 * settings records. Incoming byte arrays become objects in one of two ways: CommonUtils
 * marshalling into Pack=1 sequential structs, or hand-walking an index over fixed field widths.
 * Outgoing arrays are built the same ways in reverse. LostDevices_t combines its own reported list
 * with the LOST status bits held by the owning Device_t's CbntNtwrkSpec, so its answers change
 * whenever that specification is re-parsed. Network specification parsing tries the v2 layout
 * before v1 and keeps whichever passes the size and CRC checks, and the getters then branch on the
 * runtime type of the stored data.
 */
using CommClassLib.Reflection;
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using static CommClassLib.Utils.CommonUtils;

namespace CommClassLib.Device
{

    public partial class Device_t
    {
        /// <summary>
        /// Pack=1 sequential layout places fields in declaration order with no padding. Under the
        /// struct's default ANSI character set each char array marshals as 16 single-byte
        /// characters, giving 64 name bytes before the state byte.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
        public struct t_cbnt_session_info_struct
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public char[] cbnt_worker_name;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public char[] cbnt_worker_surname;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public char[] cbnt_worker_patronym;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public char[] cbnt_company_lbl;

            /// <summary>
            /// The marshaller works on fields, not properties, so this private backing byte is what
            /// occupies the layout slot between the names and the time stamps; the State property
            /// only wraps it.
            /// </summary>
            private byte _State;
            public byte State
            {
                get => _State;
                set => _State = value;
            }

            [MarshalAs(UnmanagedType.Struct)]
            public sCP56 BeginTimeStamp;

            [MarshalAs(UnmanagedType.Struct)]
            public sCP56 EndTimeStamp;

            public ushort crc;
        }

        /// <summary>
        /// Holds the version block of the device at addr_block: three 16-bit version numbers
        /// followed by 58 reserved bytes, 3 × 2 + 58 = 64 bytes with Pack=1.
        /// </summary>
        public class StructuresVersion
        {
            #region Const
            private const int RESERVE_COUNT = 58;
            #endregion
            #region Structs
            [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
            public struct structures_ver_info_t
            {
                public ushort generalized_sett_part_ver;
                public ushort specific_sett_part_ver;
                public ushort specification_ver;
                /// <summary>
                /// The reserve array pads the marshalled size to 64 bytes, and TryParse uses that
                /// size as the exact expected input length.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = RESERVE_COUNT)]
                private byte[] reserve;

                /// <summary>
                /// Allocating reserve here gives the struct a full-length array when it is
                /// marshalled back to bytes; the default value of the struct leaves it null.
                /// </summary>
                public structures_ver_info_t(ushort _generalized_sett_ver, ushort _specific_sett_part, ushort _specification_ver)
                {
                    generalized_sett_part_ver = _generalized_sett_ver;
                    specification_ver = _specification_ver;
                    specific_sett_part_ver = _specific_sett_part;

                    reserve = new byte[RESERVE_COUNT];
                }
            };
            #endregion
            #region Fields 
            private byte addr_block = 0;
            private structures_ver_info_t struct_ver = default;
            private byte[] array = new byte[1];
            /// <summary>
            /// IsParsed is getter-only, so it is fixed by whichever constructor ran; later TryParse
            /// calls return their own result but never update it.
            /// </summary>
            public bool IsParsed { get; } = false;
            #endregion

            #region Constructor
            /// <summary>
            /// The address-only constructor marks the object as parsed while struct_ver stays
            /// default, so all three getters return 0.
            /// </summary>
            public StructuresVersion(byte _addr) { addr_block = _addr; IsParsed = true; }
            public StructuresVersion(byte _addr, byte[] _array) { addr_block = _addr; IsParsed = TryParse(_addr, _array); }
            public StructuresVersion(byte _addr, ushort _common_sett_ver, ushort _specific_sett_part, ushort _specification_ver)
            {
                addr_block = _addr;
                struct_ver = new structures_ver_info_t(_common_sett_ver, _specific_sett_part, _specification_ver);
                IsParsed = true;
            }
            #endregion


            /// <summary>
            /// Accepts only an array exactly as long as the marshalled struct, 64 bytes. Any other
            /// length returns false and keeps the previous struct_ver, although addr_block and
            /// array are still replaced; for example, a 63-byte array leaves the versions
            /// unchanged.
            /// </summary>
            public bool TryParse(byte _addr, byte[] _array)
            {
                bool result = false;
                array = _array;
                addr_block = _addr;
                // Marshal.SizeOf follows the declared layout, including the 58-byte SizeConst, so
                // it yields 64 even when reserve is null.
                int size = Marshal.SizeOf(struct_ver);
                if (_array.Length == size)
                {
                    struct_ver = (structures_ver_info_t)CommonUtils.MarshallArrayToStruct(_array, typeof(structures_ver_info_t));
                    result = true;
                }
                return result;
            }


            /// <summary>
            /// Reverses TryParse through CommonUtils marshalling, producing the same 64-byte
            /// layout.
            /// </summary>
            public byte[] ToBytes()
            {
                return CommonUtils.MarshallStructToArray(struct_ver);
            }
            public ushort GetSpecVer() => struct_ver.specification_ver;
            public ushort GetSpecificSettingsVer() => struct_ver.specific_sett_part_ver;
            public ushort GetGeneralizedSettingsVer() => struct_ver.generalized_sett_part_ver;
        }

        

        /// <summary>
        /// Tracks addresses that callers report as lost in a local list, and also consults the LOST
        /// status bits in the owning device's network specification.
        /// </summary>
        public class LostDevices_t
        {
            #region Fields
            /// <summary>
            /// The device must be non-null for addresses with a concrete type, since IsLost and
            /// IsOffline reach through it to CbntNtwrkSpec.
            /// </summary>
            private Device_t device = null;
            private List<int> LostDevices = new List<int>();
            #endregion
            #region Constructor
            public LostDevices_t(Device_t _dev)
            {
                device = _dev;
            }
            #endregion
            #region Functions
            /// <summary>
            /// True if the address was reported through Lost or if any unit of its type with the
            /// same address carries the LOST bit. NO_TYPE and ALL types are checked against the
            /// reported list only.
            /// </summary>
            public bool IsLost(byte _devnum)
            {
                // The reported list is checked first, so an address added through Lost stays lost
                // regardless of the specification's status bits until Unlost or UnlostAll removes
                // it.
                if (LostDevices.FindIndex(x => x == _devnum) != -1) return true;

                // The device type is derived from the address itself, and only the unit list of
                // that type is searched for a matching dev_add.
                t_cbnt_ntwrk_dev_type dev_type = (t_cbnt_ntwrk_dev_type)CBNT_NTWRK_DEV_TYPE_GET(_devnum);
                if (dev_type != t_cbnt_ntwrk_dev_type.NO_TYPE && dev_type != t_cbnt_ntwrk_dev_type.ALL)
                {
                    t_cbnt_ntwrk_unit_spec[] specs = device.CbntNtwrkSpec.GetSpecUnits(dev_type);
                    if (specs != null)
                    {
                        for (int i = 0; i < specs.Length; i++)      // на случай глюков включения/выключения дополнительных модулей
                        {
                            if ((specs[i].status & (uint)t_cbnt_ntwrk_dev_status_mask.LOST) != 0 && specs[i].dev_add == _devnum)
                                return true;
                        }
                    }
                }
                return false;
            }
            // Проверка на отключение устройства пользователем для использования с isFail, где не проверяется поле LOST 
            public bool IsOffline(byte _devnum)
            {
                // Returns false as soon as a unit with the requested address is found without the
                // LOST bit. It returns true in every other case: NO_TYPE or ALL addresses, a null
                // unit array, or no matching address. Unlike IsLost it ignores the reported list.
                t_cbnt_ntwrk_dev_type dev_type = (t_cbnt_ntwrk_dev_type)CBNT_NTWRK_DEV_TYPE_GET(_devnum);
                if (dev_type != t_cbnt_ntwrk_dev_type.NO_TYPE && dev_type != t_cbnt_ntwrk_dev_type.ALL)
                {
                    t_cbnt_ntwrk_unit_spec[] specs = device.CbntNtwrkSpec.GetSpecUnits(dev_type);
                    if (specs != null)
                    {
                        for (int i = 0; i < specs.Length; i++)      // на случай глюков включения/выключения дополнительных модулей
                        {
                            if (specs[i].dev_add == _devnum)
                            {
                                if ((specs[i].status & (uint)t_cbnt_ntwrk_dev_status_mask.LOST) == 0)
                                    return false;
                            }
                        }
                    }
                }
                
                return true;
            }

            /// <summary>
            /// Adds the address only when IsLost is false. An address already flagged by a LOST bit
            /// is therefore not recorded in the list, and it stops being lost as soon as that bit
            /// clears.
            /// </summary>
            public void Lost(byte _devnum)
            {
                if (!IsLost(_devnum))
                {
                    LostDevices.Add(_devnum);
                }
            }

            /// <summary>
            /// Lost never adds duplicates, so a single Remove clears the entry. If the address is
            /// lost only through a LOST bit, IsLost is true but Remove finds nothing, and the
            /// address remains lost.
            /// </summary>
            public void Unlost(byte _devnum)
            {
                if (IsLost(_devnum))
                {
                    LostDevices.Remove(_devnum);
                }
            }

            /// <summary>
            /// Clears only the reported list; addresses flagged by LOST bits in the specification
            /// still count as lost.
            /// </summary>
            public void UnlostAll()
            {
                LostDevices.Clear();
            }
            #endregion
        }
        public partial class CbntNtwrkSpecification
        {
            /// <summary>
            /// Maps the device type to a slot of curr_dev: MM 0, ERM 1, RXTX 2, COMMON 3, CCM 4.
            /// Data is matched by its exact runtime type, v1 or v2. Types outside these five, or
            /// Data of another type, fall through to -1.
            /// </summary>
            public int GetCurrentDevAdd(t_cbnt_ntwrk_dev_type _dev)
            {
                if (Data == null) return CCM_BRIDGE_PARAM_PRP_LAN_B_WARNING_START;
                if (Data.GetType() == typeof(t_cbnt_ntwrk_spec_v1))
                {
                    t_cbnt_ntwrk_spec_v1 ntwrk = (t_cbnt_ntwrk_spec_v1)Data;
                    if (ntwrk.curr_nobody_dev != null)
                    {
                        switch (_dev)
                        {
                            case t_cbnt_ntwrk_dev_type.ERM: return ntwrk.curr_dev[1];
                            case t_cbnt_ntwrk_dev_type.MM: return ntwrk.curr_dev[0];
                            case t_cbnt_ntwrk_dev_type.RXTX: return ntwrk.curr_dev[2];
                            case t_cbnt_ntwrk_dev_type.COMMON: return ntwrk.curr_dev[3];
                            case t_cbnt_ntwrk_dev_type.CCM: return ntwrk.curr_dev[4];
                        }
                    }
                }
                else if (Data.GetType() == typeof(t_cbnt_ntwrk_spec_v2))
                {
                    t_cbnt_ntwrk_spec_v2 ntwrk = (t_cbnt_ntwrk_spec_v2)Data;
                    if (ntwrk.curr_nobody_dev != null)
                    {
                        switch (_dev)
                        {
                            case t_cbnt_ntwrk_dev_type.ERM: return ntwrk.curr_dev[1];
                            case t_cbnt_ntwrk_dev_type.MM: return ntwrk.curr_dev[0];
                            case t_cbnt_ntwrk_dev_type.RXTX: return ntwrk.curr_dev[2];
                            case t_cbnt_ntwrk_dev_type.COMMON: return ntwrk.curr_dev[3];
                            case t_cbnt_ntwrk_dev_type.CCM: return ntwrk.curr_dev[4];
                        }
                    }
                }
                return -1;
            }
            /// <summary>
            /// The parameterless form lists every unit with the SESSION bit, passing ALL and
            /// DEV_SUBTYPE_NONE to the filtering overload.
            /// </summary>
            public byte[] GetAddrs() => GetAddrs(t_cbnt_ntwrk_dev_type.ALL, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE); 
            /// <summary>
            /// Keeps units whose status has the SESSION bit set, in the order GetSpecUnits returns
            /// them. A subtype of 0 disables subtype filtering; otherwise the subtype derived from
            /// each address by GetDeviceSubTypeFromDevAdd must match. A null unit array gives an
            /// empty result.
            /// </summary>
            public byte[] GetAddrs(t_cbnt_ntwrk_dev_type devType, t_cbnt_ntwrk_dev_subtype subtype)
            {
                List<byte> list = new List<byte>();
                t_cbnt_ntwrk_unit_spec[] units = GetSpecUnits(devType);
                if (units != null)
                {
                    foreach (var unit in units)
                    {
                        byte addr = unit.dev_add;
                        if ((unit.status & (uint)t_cbnt_ntwrk_dev_status_mask.SESSION) != 0
                            && (subtype == 0 || subtype == GetDeviceSubTypeFromDevAdd(addr)) )
                        {
                            list.Add(addr);
                        }
                    }
                }
                return list.ToArray();
            }
            /// <summary>
            /// Uses the same version dispatch and type-to-index mapping as GetCurrentDevAdd,
            /// reading add2distrib instead of curr_dev.
            /// </summary>
            public int GetAdd2Distrib(t_cbnt_ntwrk_dev_type _dev)
            {
                if (Data == null) return CCM_BRIDGE_PARAM_PRP_LAN_B_WARNING_START;
                if (Data.GetType() == typeof(t_cbnt_ntwrk_spec_v1))
                {
                    t_cbnt_ntwrk_spec_v1 ntwrk = (t_cbnt_ntwrk_spec_v1)Data;
                    if (ntwrk.curr_nobody_dev != null)
                    {
                        switch (_dev)
                        {
                            case t_cbnt_ntwrk_dev_type.ERM: return ntwrk.add2distrib[1];
                            case t_cbnt_ntwrk_dev_type.MM: return ntwrk.add2distrib[0];
                            case t_cbnt_ntwrk_dev_type.RXTX: return ntwrk.add2distrib[2];
                            case t_cbnt_ntwrk_dev_type.COMMON: return ntwrk.add2distrib[3];
                            case t_cbnt_ntwrk_dev_type.CCM: return ntwrk.add2distrib[4];
                        }
                    }
                }
                else if (Data.GetType() == typeof(t_cbnt_ntwrk_spec_v2))
                {
                    t_cbnt_ntwrk_spec_v2 ntwrk = (t_cbnt_ntwrk_spec_v2)Data;
                    if (ntwrk.curr_nobody_dev != null)
                    {
                        switch (_dev)
                        {
                            case t_cbnt_ntwrk_dev_type.ERM: return ntwrk.add2distrib[1];
                            case t_cbnt_ntwrk_dev_type.MM: return ntwrk.add2distrib[0];
                            case t_cbnt_ntwrk_dev_type.RXTX: return ntwrk.add2distrib[2];
                            case t_cbnt_ntwrk_dev_type.COMMON: return ntwrk.add2distrib[3];
                            case t_cbnt_ntwrk_dev_type.CCM: return ntwrk.add2distrib[4];
                        }
                    }
                }
                return -1;
            }
            
            /// <summary>
            /// Uses the same version dispatch and type-to-index mapping as GetCurrentDevAdd,
            /// reading curr_nobody_dev.
            /// </summary>
            public int GetCurrentNobodyDevAdd(t_cbnt_ntwrk_dev_type _dev)
            {
                if (Data == null) return CCM_BRIDGE_PARAM_PRP_LAN_B_WARNING_START;
                if (Data.GetType() == typeof(t_cbnt_ntwrk_spec_v1))
                {
                    t_cbnt_ntwrk_spec_v1 ntwrk = (t_cbnt_ntwrk_spec_v1)Data;
                    if (ntwrk.curr_nobody_dev != null)
                    {
                        switch (_dev)
                        {
                            case t_cbnt_ntwrk_dev_type.ERM: return ntwrk.curr_nobody_dev[1];
                            case t_cbnt_ntwrk_dev_type.MM: return ntwrk.curr_nobody_dev[0];
                            case t_cbnt_ntwrk_dev_type.RXTX: return ntwrk.curr_nobody_dev[2];
                            case t_cbnt_ntwrk_dev_type.COMMON: return ntwrk.curr_nobody_dev[3];
                            case t_cbnt_ntwrk_dev_type.CCM: return ntwrk.curr_nobody_dev[4];
                        }
                    }
                }
                else if (Data.GetType() == typeof(t_cbnt_ntwrk_spec_v2))
                {
                    t_cbnt_ntwrk_spec_v2 ntwrk = (t_cbnt_ntwrk_spec_v2)Data;
                    if (ntwrk.curr_nobody_dev != null)
                    {
                        switch (_dev)
                        {
                            case t_cbnt_ntwrk_dev_type.ERM: return ntwrk.curr_nobody_dev[1];
                            case t_cbnt_ntwrk_dev_type.MM: return ntwrk.curr_nobody_dev[0];
                            case t_cbnt_ntwrk_dev_type.RXTX: return ntwrk.curr_nobody_dev[2];
                            case t_cbnt_ntwrk_dev_type.COMMON: return ntwrk.curr_nobody_dev[3];
                            case t_cbnt_ntwrk_dev_type.CCM: return ntwrk.curr_nobody_dev[4];
                        }
                    }
                }
                return -1;
            }
            /// <summary>
            /// Builds a display label from type and subtype. ERM and MM ignore the subtype, and
            /// COMMON has a fallback label for unlisted subtypes. CCM or RXTX with an unlisted
            /// subtype, and any other type, return an empty string.
            /// </summary>
            public static string GetCbntNtwrkDevDescription(t_cbnt_ntwrk_dev_type _type, t_cbnt_ntwrk_dev_subtype _subtype)
            {
                string result = string.Empty;
                switch (_type)
                {
                    default:
                        break;
                    case t_cbnt_ntwrk_dev_type.CCM:
                        switch (_subtype)
                        {
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE:      result = "ЦКК"; break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER:     result = "ЦКК-Bridge"; break;
                            default:
                                break;
                        }
                        break;
                    case t_cbnt_ntwrk_dev_type.COMMON:
                        switch (_subtype)
                        {
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:        result = "ЛУМ"; break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:      result = "ВХ"; break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:        result = "ФПА"; break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:     result = "ВЫХ"; break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY:  result = "БП"; break;
                            default:                         result = "СOMMON"; break;
                        }
                        break;
                    case t_cbnt_ntwrk_dev_type.ERM:
                        result = "МИР";
                        break;
                    case t_cbnt_ntwrk_dev_type.MM:
                        result = "МУ";
                        break;
                    case t_cbnt_ntwrk_dev_type.RXTX:
                        switch (_subtype)
                        {
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL: result = "ЦКС/ЦКУ"; break;
                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:      result = "СФС"; break;
                            default:
                                break;
                        }
                        break;
                }
                return result;
            }
            /// <summary>
            /// Searches the unit list for the type encoded in the address and returns the first
            /// unit with that exact address. When none matches it returns a default-constructed
            /// unit rather than signalling failure, so callers must inspect the returned fields.
            /// </summary>
            public t_cbnt_ntwrk_unit_spec GetSpecUnitByAddr(byte _addr)
            {
                t_cbnt_ntwrk_unit_spec[] units = GetSpecUnits((t_cbnt_ntwrk_dev_type)CBNT_NTWRK_DEV_TYPE_GET(_addr));
                if (units != null)
                {
                    foreach (t_cbnt_ntwrk_unit_spec unit in units)
                    {
                        if (unit.dev_add == _addr)
                        {
                            return unit;
                        }
                    }
                }
                return new t_cbnt_ntwrk_unit_spec();
            }
            /// <summary>
            /// Tries the v2 layout first and falls back to v1. On success the parsed struct
            /// replaces data; on any size or CRC failure the method returns false and data is
            /// unchanged.
            /// </summary>
            public bool TryParse(byte[] _arr)
            {
                // The first 10 bytes of the v2 layout are excluded from both the stored size field
                // and the CRC range.
                int other_props = 10;

                // Сначала пробуем распарсить последней версией
                t_cbnt_ntwrk_spec_v2 spec = (t_cbnt_ntwrk_spec_v2)CommonUtils.MarshallArrayToStruct(_arr, typeof(t_cbnt_ntwrk_spec_v2));
                // For example, if the v2 struct marshals to 110 bytes, spec.size must read 100 and
                // the CRC is computed over bytes 10 to 109 of the input.
                int calcd_size = Marshal.SizeOf(spec) - other_props;
                byte[] mas = _arr;
                // Если размер совпадает
                if (calcd_size == spec.size)
                {
                    if (!CrcTool.CheckCRC(_arr, other_props, calcd_size, spec.crc))
                    {
                        return false;
                    }
                    data = spec;
                    return true;
                }
                else // Если нет, то пробуем распарсить предыдущей версией
                {
                    var prevSpec = (t_cbnt_ntwrk_spec_v1)CommonUtils.MarshallArrayToStruct(_arr, typeof(t_cbnt_ntwrk_spec_v1));
                    // The v1 check compares the stored size with the full struct size, with no
                    // 10-byte exclusion.
                    calcd_size = Marshal.SizeOf(prevSpec);
                    if (calcd_size == prevSpec.size)
                    {
                        // For v1 the CRC starts at offset 0 and spans the whole input except its
                        // last two bytes.
                        if (!CrcTool.CheckCRC(_arr, 0, _arr.Length - 2, prevSpec.crc))
                        {
                            return false;
                        }
                        data = prevSpec;
                        return true;
                    }
                    else
                        return false;
                }
                
            }
            /// <summary>
            /// Any exception from marshalling is swallowed and turned into an empty array, so a
            /// zero-length result is the failure signal.
            /// </summary>
            public byte[] ToBytes()
            {
                byte[] array;
                try
                {
                    array = CommonUtils.MarshallStructToArray(data);
                }
                catch
                {
                    array = new byte[0];
                }
                return array;
            }
        }
        
        /// <summary>
        /// Класс инфо о входящем запросе для сеансового доступа
        /// </summary>
        public class sPACS_LoginInfo
        {
            /// <summary>
            /// Must be set before ToByteArray is called, and must be at most 20 characters.
            /// </summary>
            public string UserName;
            public byte[] PassHash = new byte[32];
            public ushort UID;
            public sPACS_LoginInfo()
            {
                Random random = new Random();
                // Random.Next excludes its upper bound, so UID falls in 1 to 65534 and is never 0.
                UID = (ushort)random.Next(1, 65535);
            }

            /// <summary>
            /// Структура упаковывается в набор байт для передачи в слаботочку
            /// </summary>
            /// <returns></returns>
            public byte[] ToByteArray()
            {
                // Produces a 54-byte frame: the name padded with zero bytes to 20, the 32-byte
                // hash, then UID as two bytes in machine byte order.
                List<byte> list = new List<byte>();
                list.AddRange(Encoding.GetEncoding(1251).GetBytes(UserName));        // в кодировке 1251 будет удобнее смотреть в МК
                // The padding length counts characters, which equals bytes because code page 1251
                // is single-byte. A name over 20 characters gives a negative length, and the
                // allocation throws.
                byte[] add = new byte[20 - UserName.Length];
                Array.Clear(add, 0, add.Length);
                list.AddRange(add);                                                  // Дополняем строку нужное кол-во раз, чтобы отобразить на стороне МК
                list.AddRange(PassHash);
                list.AddRange(BitConverter.GetBytes(UID));
                return list.ToArray();
            }
        }
        public class sPACS_LogoutInfo
        {
            public string UserName;
            public sPACS_LogoutInfo() { }

            /// <summary>
            /// Структура упаковывается в набор байт для передачи в слаботочку
            /// </summary>
            /// <returns></returns>
            public byte[] ToByteArray()
            {
                // Produces a 20-byte frame holding only the zero-padded name, with the same
                // 20-character limit as the login frame.
                List<byte> list = new List<byte>();
                list.AddRange(Encoding.GetEncoding(1251).GetBytes(UserName));    // в кодировке 1251 будет удобнее смотреть в МК
                byte[] add = new byte[20 - UserName.Length];
                Array.Clear(add, 0, add.Length);
                list.AddRange(add);                                              // Дополняем строку нужное кол-во раз, чтобы отобразить на стороне МК
                return list.ToArray();
            }

            public sPACS_LogoutInfo(byte[] array)
            {
                // Decodes the entire array and removes every NUL character, not only trailing
                // padding, so the array need not be exactly 20 bytes.
                UserName = Encoding.GetEncoding(1251).GetString(array).Replace("\0", "");
            }
        }
        /// <summary>
        /// Класс пользователя PACS, описывает пользователя из базы PACS Приемника/Передатчика
        /// </summary>
        public class sPACS_User
        {
            public string UserName = "";
            public string FirstName = "";
            public string LastName = "";
            public string MiddleName = "";
            public byte[] PassHash = new byte[32];
            public byte UserRole = 0;

            public sPACS_User() { }

            /// <summary>
            /// Создание класса Пользователь PACS путем парсинга набора байт из массива, присланного с Приемника/Передатчика
            /// </summary>
            /// <param name="array"> набор байт с Приемника/Передатчика</param>
            /// <param name="index"> позиция для начала парсинга</param>
            public sPACS_User(byte[] array, int index)
            {
                // Parsing reads four 20-byte name fields and the role byte, 81 bytes in total from
                // index. The password hash is not part of this input, so PassHash is cleared
                // instead.
                UserName = Encoding.GetEncoding(1251).GetString(array, index, 20).Replace("\0", "");        // в кодировке 1251 будет удобнее смотреть в МК, можно добавить для него выбор кодровки
                index += 20;
                FirstName = Encoding.GetEncoding(1251).GetString(array, index, 20).Replace("\0", "");       // Удаляем лишние символы \0, т.к. последовательность большой длины
                index += 20;                                                                                //   наблюдается в ПО при вызове ToString(array...)
                LastName = Encoding.GetEncoding(1251).GetString(array, index, 20).Replace("\0", "");
                index += 20;
                MiddleName = Encoding.GetEncoding(1251).GetString(array, index, 20).Replace("\0", "");      // Однако в массиве (например, после Array.Copy и пр.) эти символы остаются.
                index += 20;
                // The role byte sits at the starting index plus 80.
                UserRole = array[index++];
                Array.Clear(PassHash, 0, PassHash.Length);
            }
            /// <summary>
            /// Структура упаковывается в набор байт для передачи в слаботочку
            /// </summary>
            /// <returns></returns>
            public byte[] ToByteArray()
            {
                // The output is four 20-byte names, then 32 hash bytes and the role byte, 113
                // bytes in all. That is 32 bytes more than the parsing constructor reads because
                // it carries the hash. Each name has the 20-character limit.
                List<byte> list = new List<byte>();
                list.AddRange(Encoding.GetEncoding(1251).GetBytes(UserName));        // в кодировке 1251 будет удобнее смотреть в МК
                byte[] add = new byte[20 - UserName.Length];
                Array.Clear(add, 0, add.Length);
                list.AddRange(add);                                                  // Дополняем строку нужное кол-во раз, чтобы отобразить на стороне МК
                list.AddRange(Encoding.GetEncoding(1251).GetBytes(FirstName));
                add = new byte[20 - FirstName.Length];
                Array.Clear(add, 0, add.Length);
                list.AddRange(add);
                list.AddRange(Encoding.GetEncoding(1251).GetBytes(LastName));
                add = new byte[20 - LastName.Length];
                Array.Clear(add, 0, add.Length);
                list.AddRange(add);
                list.AddRange(Encoding.GetEncoding(1251).GetBytes(MiddleName));
                add = new byte[20 - MiddleName.Length];
                Array.Clear(add, 0, add.Length);
                list.AddRange(add);
                list.AddRange(PassHash);
                list.Add(UserRole);
                return list.ToArray();
            }
            /// <summary>
            /// Расчет длины полезной части для передачи пользователя
            /// </summary>
            /// <returns></returns>
            public int GetSizeOfStruct()
            {
                return EVENT_POWER_REDUCTION_OFF;
            }
        }

        /// <summary>
        /// A PACS log record of 74 bytes: an 8-byte time, an 8-byte number, a 20-byte name, 34
        /// bytes of data, cause, error code and a 2-byte CRC.
        /// </summary>
        public class sPACS_Event
        {
            public DateTime Time = new DateTime();
            public ulong EventNumber = 0;
            public string UserName = "";
            public string Data = "";
            public pacs_event_type Cause = pacs_event_type.system_started;
            public byte ErrorCode = 0;

            public ushort CRC = 0;
            public bool CrcChecked = false;

            public sPACS_Event() { }

            /// <summary>
            /// Создание записи лога PACS из полученного массива байт
            /// </summary>
            /// <param name="array"></param>
            /// <param name="index"></param>
            public sPACS_Event(byte[] array, int index)
            {
                // The start offset is kept for the CRC check, which covers the 72 bytes before the
                // CRC field.
                int _index = index;

                ulong temp = BitConverter.ToUInt64(array, index);
                index += 8;
                // A time value of all ones is treated as unset and leaves Time at its default.
                // Other values are milliseconds added to the Unix epoch; values too large for
                // DateTime throw inside the try and are ignored, which also leaves the default.
                if (temp < ulong.MaxValue)
                {
                    try
                    {
                        TimeSpan ts = TimeSpan.FromMilliseconds(temp);
                        Time = new DateTime(1970, 1, 1) + ts;
                    }
                    catch { }
                }
                EventNumber = BitConverter.ToUInt64(array, index);
                index += 8;
                // Name and data are decoded with their NUL padding kept, unlike the PACS user
                // fields.
                UserName = Encoding.GetEncoding(1251).GetString(array, index, 20);
                index += 20;
                Data = Encoding.GetEncoding(1251).GetString(array, index, 34);
                index += 34;
                Cause = (pacs_event_type)array[index++];
                ErrorCode = array[index++];
                CRC = BitConverter.ToUInt16(array, index);
                index += 2;
                // The CRC covers 8 + 8 + 20 + 34 + 1 + 1 = 72 bytes from the record start. A
                // mismatch only sets CrcChecked to false, and the parsed fields are kept.
                CrcChecked = CrcTool.CheckCRC(array, _index, 72, CRC);
            }

            /// <summary>
            /// Расчет полного размера записи лога PACS
            /// </summary>
            /// <returns></returns>
            public int GetSizeOfStruct()
            {
                // 16 + 20 + 34 + 1 + 1 + 2 = 74, the full record size including its CRC.
                return (8 * 2) + 20 + 34 + 1 + 1 + 2;
            }
        }

        /// <summary>
        /// Информация о журнале лога
        /// </summary>
        public class sPACS_LogInfo
        {
            public ulong MaxSize;
            public ulong EventsCount;
            public byte Full;
            public byte HeaderCorrupted;
            public sPACS_LogInfo() { }
            /// <summary>
            /// Reads an 18-byte header: two 8-byte counters, then the Full and HeaderCorrupted flag
            /// bytes.
            /// </summary>
            public sPACS_LogInfo(byte[] array)
            {
                int index = 0;
                MaxSize = BitConverter.ToUInt64(array, index);
                index += 8;
                EventsCount = BitConverter.ToUInt64(array, index);
                index += 8;
                Full = array[index++];
                HeaderCorrupted = array[index];
            }
        }
        /// <summary>
        /// Ссылка на панель линка
        /// </summary>
        public class sLinkApp
        {
            /// <summary>
            /// Обьект панели линка
            /// </summary>
            public System.Windows.Forms.Control Panel { get; set; }

            /// <summary>
            /// Путь до файла скрипта
            /// </summary>
            public string Path { get; set; } = "";

            /// <summary>
            /// Название скрипта
            /// </summary>
            public string Name { get; set; } = "";

            /// <summary>
            /// Ключ доступа
            /// </summary>
            public string Key { get; set; } = "";

            public sLinkApp() { }
            /// <summary>
            /// Expects "Name|Path". Text without a separator throws when split[1] is read, and
            /// segments after the second are ignored, so "A|B|C" gives Name A and Path B.
            /// </summary>
            public sLinkApp(string linkString, string _key)
            {
                string[] split = linkString.Split('|');
                Name = split[0];
                Path = split[1];
                Key = _key;
            }
        }
        /// <summary>
        /// Настройки PACS (кол-во попыток, время сессии, размер лога с достижением которого будет тревога)
        /// </summary>
        public class sPACS_Settings
        {
            public byte MaxAttemptsNum;
            public uint SessionExpirationTime;   // время сессии межды двумя действиями пользователя (пока пользователь работает в ПО, сессия будет продлеваться)
            public uint SessionBlockTime;        // время, на котоое сессия для IP адреса блокируется после достижения количества перепопыток ввода пароля
            public UInt16 EventsAlarmCount;      // размер лога с достижением которого будет тревага в интерфейсе (не менее заданного значения)

            public sPACS_Settings() { }
            /// <summary>
            /// Reads 11 bytes: the attempt count, two 4-byte times and a 2-byte alarm count.
            /// ToByteArray writes the same order, so the two round-trip.
            /// </summary>
            public sPACS_Settings(byte[] array)
            {
                int index = 0;
                MaxAttemptsNum = array[index++];
                SessionExpirationTime = BitConverter.ToUInt32(array, index);
                index += 4;
                SessionBlockTime = BitConverter.ToUInt32(array, index);
                index += 4;
                EventsAlarmCount = BitConverter.ToUInt16(array, index);
                index += 2;
            }

            public byte[] ToByteArray()
            {
                List<byte> list = new List<byte>();
                list.Add(MaxAttemptsNum);
                // BitConverter uses machine byte order, which is little-endian on the common .NET
                // platforms.
                list.AddRange(BitConverter.GetBytes(SessionExpirationTime));
                list.AddRange(BitConverter.GetBytes(SessionBlockTime));
                list.AddRange(BitConverter.GetBytes(EventsAlarmCount));

                return list.ToArray();
            }
        }

        /// <summary>
        /// Информация о PACS Приемника/Передатчика
        /// для получения согласованных контрольных сумм Стрибог при входе в систему
        /// +Доп информация version
        /// </summary>
        public class sPACS_Info
        {
            public string Stribog256 = "";
            public string Stribog512 = "";
            public string Version = "";

            public sPACS_Info() { }
            /// <summary>
            /// Each hash byte is formatted with "X", which adds no zero padding, so 0x0A becomes
            /// "A" and the pair 0x0A 0xFF becomes "A-FF".
            /// </summary>
            public sPACS_Info(byte[] array)
            {
                int index = 0;
                byte[] temp = new byte[32];
                Array.Copy(array, index, temp, 0, temp.Length);
                Stribog256 += temp[0].ToString("X");
                for (int i = 1; i < temp.Length; i++)
                    Stribog256 += "-" + temp[i].ToString("X");
                index += temp.Length;

                // The 64-byte hash follows directly at offset 32 and is formatted the same way.
                temp = new byte[64];
                Array.Copy(array, index, temp, 0, temp.Length);
                Stribog512 += temp[0].ToString("X");
                for (int i = 1; i < temp.Length; i++)
                    Stribog512 += "-" + temp[i].ToString("X");
                index += temp.Length;

                char[] temp2 = new char[10];
                Array.Copy(array, index, temp2, 0, temp2.Length);
                int i2 = 0;
                while (temp2[i2] != 0)
                    Version += temp2[i2++].ToString();
            }
        }

        public enum ApkAutocontrolPeriod : byte
        {
            Normal = 0,         // обычная периодичность АК
            Accelerated = 1,    // повышенная периодичность АК
            Fugitive = 2        // АК на коротких интервалах
        }
        public enum ApkAutocontrolType : byte
        {
            Alarming = 0,   // Тревожный скрипт АК
            Normal = 1,     // Обычный скрипт АК
            Calm = 2        // Спокойный скрипт АК
        }

        /// <summary>
        /// Five one-byte interval fields in declaration order, 5 bytes packed; each is tagged with
        /// an attrFieldObj identity from the interval enum.
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ApkPartSettingsV1Intervals
        {
            [attrFieldObj(enum_apk_intervals_identity.Normal)]
            public byte Normal;

            [attrFieldObj(enum_apk_intervals_identity.Fast)]
            public byte Fast;

            [attrFieldObj(enum_apk_intervals_identity.Debug)]
            public byte Debug;

            [attrFieldObj(enum_apk_intervals_identity.RetestingNormalFast)]
            public byte RetestingNormalFast;

            [attrFieldObj(enum_apk_intervals_identity.RetestingDebug)]
            public byte RetestingDebug;
        }

        /// <summary>
        /// Five one-byte parameters, 5 bytes packed, each tagged with an identity from the params
        /// enum.
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ApkPartSettingsV1Params
        {
            [attrFieldObj(enum_apk_params_identity.TimeWithoutManipulationMinutes)]
            public byte TimeWithoutManipulationMinutes;

            [attrFieldObj(enum_apk_params_identity.InterferenceIntervalTesting)]
            public byte InterferenceIntervalTesting;

            [attrFieldObj(enum_apk_params_identity.ThresholdDFZ)]
            public byte ThresholdDFZ;

            [attrFieldObj(enum_apk_params_identity.TimeWithoutManipulationHours)]
            public byte TimeWithoutManipulationHours;

            [attrFieldObj(enum_apk_params_identity.DelayAPC)]
            public byte DelayAPC;
        }

        /// <summary>
        /// Two 16-bit values, 4 bytes packed, each tagged with an identity from the other-settings
        /// enum.
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ApkPartSettingsV1Other
        {
            [attrFieldObj(enum_apk_other_identity.ProtectionStartUpDuration)]
            public UInt16 ProtectionStartUpDuration;
            [attrFieldObj(enum_apk_other_identity.AKPeriodAfterProtectionWithdrawal)]
            public UInt16 AKPeriodAfterProtectionWithdrawal;
        }

        /// <summary>
        /// The sub-structs are concatenated in this order with no padding, so reordering these
        /// fields changes the byte layout.
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ApkPartSettingsV1
        {
            public ApkPartSettingsV1Intervals Intervals;
            public ApkPartSettingsV1Settings Settings;
            public ApkPartSettingsV1Params Params;
            public ApkPartSettingsV1StandardProto StandardProto;
            public ApkPartSettingsV1Other Other;
        }
    }
}

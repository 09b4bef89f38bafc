/*
 * Maps each device-network type to its address range, lists device IDs from the network spec held
 * in CbntNtwrkSpec, and moves settings between this device's in-memory arrays and serializable
 * objects in both directions. GetDeviceUIDs walks the per-type spec unit tables to build DevID
 * arrays, and the same walk feeds the t_UIDLIST export. GetSerializableObject picks a whole array
 * or one element by serialize type, indexing per-type arrays by subtracting the type's start
 * address, the same bounds IsValidDevAddr checks. SetSupportedSerializeableFields is the reverse
 * path: it matches incoming objects by runtime type and writes them back, mostly only after a CRC
 * check. GetSavingSettingsObj and SetSettingsOneDevFields do the same round trip for per-block
 * settings kept in BlockSettingsDict.
 */
using CommClassLib.Containers;
using CommClassLib.Device.DevDataTypes.BlockSettings;
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using static CommClassLib.Device.Device_t;
using System.Runtime.ExceptionServices;

namespace CommClassLib.Device

{
    public partial class Device_t
    {
        /// <summary>
        /// Builds DevIDs for MM units only, using the same walk that GetDeviceUIDs uses for a
        /// single type. Only the first cnt spec entries are read, and entries with a null id are
        /// skipped, so the result can be shorter than cnt. If there is no spec array or cnt is zero
        /// or negative, the result is an empty array, not null.
        /// </summary>
        private DevID[] GetDeviceUIDsMM()
        {
            List<DevID> ret = new List<DevID>();
            t_cbnt_ntwrk_unit_spec[] uspecs = CbntNtwrkSpec.GetSpecUnits(t_cbnt_ntwrk_dev_type.MM);
            if (uspecs != null)
            {
                // cnt limits how many leading spec entries are read. uspecs[i] is indexed without
                // a length check, so cnt must not exceed the array length.
                int cnt = CbntNtwrkSpec.GetCurrentNobodyDevAdd(t_cbnt_ntwrk_dev_type.MM);
                if (cnt > 0)
                {
                    for (int i = 0; i < cnt; i++)
                    {
                        t_cbnt_ntwrk_unit_spec spc = uspecs[i];
                        // The DevID takes its address from the spec entry itself, not from the
                        // loop index, so gaps in the spec keep their real addresses.
                        byte addr_counter = spc.dev_add;
                        // This array may contain missing spec  
                        if (spc.id != null)
                        {
                            DevID devid = new DevID(spc.id, addr_counter, t_cbnt_ntwrk_dev_type.MM);
                            ret.Add(devid);
                        }
                        addr_counter++;
                    }
                }
            }

            return ret.ToArray();
        }

        /// <summary>
        /// Returns the first address of a type's address range. Types not listed, such as NO_TYPE
        /// or ALL, keep the initial value CCM_BRIDGE_PARAM_PRP_LAN_B_WARNING_START. The literal
        /// starts match the lower bounds in IsValidDevAddr and the index offsets in
        /// GetSerializableObject, for example MM starts at 34, so address 34 maps to array slot 0.
        /// </summary>
        public byte GetStartAddrForDevtype(t_cbnt_ntwrk_dev_type _type)
        {
            byte ret = CCM_BRIDGE_PARAM_PRP_LAN_B_WARNING_START;
            switch (_type)
            {
                case t_cbnt_ntwrk_dev_type.COMMON:
                    {
                        ret = 66;
                    }
                    break;
                case t_cbnt_ntwrk_dev_type.ERM:
                    {
                        ret = 18;
                    }
                    break;
                case t_cbnt_ntwrk_dev_type.MM:
                    {
                        ret = 34;
                    }
                    break;
                case t_cbnt_ntwrk_dev_type.RXTX:
                    {
                        ret = 50;
                    }
                    break;
                case t_cbnt_ntwrk_dev_type.CCM:
                    {
                        ret = EVENT_POWER_REDUCTION_OFF;
                    }
                    break;
                default:
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Returns the last address of a type's range, inclusive, using the same bounds as
        /// IsValidDevAddr. For example, RXTX runs from 50 to 53, which is four addresses, and MM
        /// runs from 34 to 45, which is twelve. Unlisted types again fall back to
        /// CCM_BRIDGE_PARAM_PRP_LAN_B_WARNING_START.
        /// </summary>
        public byte GetEndAddrForDevtype(t_cbnt_ntwrk_dev_type _type)
        {
            byte ret = CCM_BRIDGE_PARAM_PRP_LAN_B_WARNING_START;
            switch (_type)
            {
                case t_cbnt_ntwrk_dev_type.COMMON:
                    {
                        ret = EVENT_LPA_INPUT_VOLTAGE_BECAME_HIGH;
                    }
                    break;
                case t_cbnt_ntwrk_dev_type.ERM:
                    {
                        ret = CCM_BRIDGE_PARAM_PORTB_ALLGOOSE_ERR_OFF;
                    }
                    break;
                case t_cbnt_ntwrk_dev_type.MM:
                    {
                        ret = 45;
                    }
                    break;
                case t_cbnt_ntwrk_dev_type.RXTX:
                    {
                        ret = 53;
                    }
                    break;
                case t_cbnt_ntwrk_dev_type.CCM:
                    {
                        ret = EVENT_COMM_MX_CHANGE_FAIL;
                    }
                    break;
                default:
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Walks the enum by incrementing its value, so the result follows enum order and can be
        /// empty when the spec contains none of the types. Unlike GetDeviceUIDs with ALL, nothing
        /// is appended after the loop.
        /// </summary>
        public List<t_cbnt_ntwrk_dev_type> GetDeviceTypesList()
        {
            List<t_cbnt_ntwrk_dev_type> ret = new List<t_cbnt_ntwrk_dev_type>();
            // Types from NO_TYPE up to but not including ALL are included only if the
            // current spec contains them.
            for (t_cbnt_ntwrk_dev_type cnt = t_cbnt_ntwrk_dev_type.NO_TYPE; cnt < t_cbnt_ntwrk_dev_type.ALL; cnt++)
            {
                if (CbntNtwrkSpec.ContainsDevType(cnt))
                {
                    ret.Add(cnt);
                }
            }

            return ret;
        }

        /// <summary>
        /// NO_TYPE returns null rather than an empty array, so callers must check for null. CCM
        /// returns a one-element array holding MstrDevID without reading the spec. ALL gathers
        /// every type the spec contains. Any other value is treated as a single type. Each gathered
        /// type is then read from its spec unit table, in the same way as GetDeviceUIDsMM.
        /// </summary>
        public DevID[] GetDeviceUIDs(t_cbnt_ntwrk_dev_type _dev_type)
        {
            if (_dev_type == t_cbnt_ntwrk_dev_type.NO_TYPE)
            {
                return null;
            }

            if (_dev_type == t_cbnt_ntwrk_dev_type.CCM)
            {
                return new DevID[] { MstrDevID };
            }

            List<t_cbnt_ntwrk_dev_type> dev_types = new List<t_cbnt_ntwrk_dev_type>();
            if (_dev_type == t_cbnt_ntwrk_dev_type.ALL)
            {
                for (t_cbnt_ntwrk_dev_type type = t_cbnt_ntwrk_dev_type.NO_TYPE; type < t_cbnt_ntwrk_dev_type.ALL; type++)
                {
                    if (CbntNtwrkSpec.ContainsDevType(type))
                    {
                        dev_types.Add(type);
                    }
                }
                // CCM is appended after the loop whenever the spec data is either the v1 or the v2
                // layout, so it ends up last in the list. On this ALL path, the CCM units come
                // from the spec table through GetSpecUnits, not from MstrDevID as on the direct
                // CCM path.
                if (CbntNtwrkSpec.Data is t_cbnt_ntwrk_spec_v1)
                {
                    dev_types.Add(t_cbnt_ntwrk_dev_type.CCM);
                }
                else if (CbntNtwrkSpec.Data is t_cbnt_ntwrk_spec_v2)
                {
                    dev_types.Add(t_cbnt_ntwrk_dev_type.CCM);
                }
            }
            else
            {
                dev_types.Add(_dev_type);
            }

            List<DevID> ret = new List<DevID>();
            // The result is ordered first by the order in dev_types, then by spec array order
            // within each type. Types with no spec array or a zero count add nothing.
            foreach (t_cbnt_ntwrk_dev_type type in dev_types)
            {
                t_cbnt_ntwrk_unit_spec[] uspecs = CbntNtwrkSpec.GetSpecUnits(type);
                if (uspecs != null)
                {
                    int cnt = CbntNtwrkSpec.GetCurrentNobodyDevAdd(type);
                    if (cnt > 0)
                    {
                        for (int i = 0; i < cnt; i++)
                        {
                            t_cbnt_ntwrk_unit_spec spc = uspecs[i];
                            byte addr_counter = spc.dev_add;
                            // This array may contain missing spec  
                            if (spc.id != null)
                            {
                                DevID devid = new DevID(spc.id, addr_counter, type);
                                ret.Add(devid);
                            }
                            addr_counter++;
                        }
                    }
                }
            }

            return ret.ToArray();
        }

        /// <summary>
        /// Looks up the runtime type registered for a serialize kind in the static dictionary. It
        /// returns null when the dictionary is null or the key is absent, so callers must handle
        /// null.
        /// </summary>
        public static Type GetSerializableType(t_DevSerializeTypes _type)
        {
            Type ret = null;
            var dicts = Device_t.GetSupportedSerializableTypesDictionary();
            if (dicts != null)
            {
                if (dicts.ContainsKey(_type))
                {
                    ret = dicts[_type];
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns a Russian display caption. The one-device and whole variants of the same
        /// settings family share a caption. Kinds not listed, such as t_WHOLE_COMMON_SETTINGS,
        /// return an empty string, not null.
        /// </summary>
        public string GetSerializableTypeDesc(t_DevSerializeTypes _type)
        {
            string ret = string.Empty;
            switch (_type)
            {
                case t_DevSerializeTypes.t_101_SETTINGS:
                    {
                        ret = "Настройки IEC101";
                    }
                    break;
                case t_DevSerializeTypes.t_CBNT_NTWRK_SPEC:
                    {
                        ret = "Спецификация ШС";
                    }
                    break;
                case t_DevSerializeTypes.t_COMM_MX_ONE_DEVICE:
                case t_DevSerializeTypes.t_WHOLE_COMM_MX:
                case t_DevSerializeTypes.t_WHOLE_COMM_MX_BYTE_ARR:
                    {
                        ret = "Исполнительная схема";
                    }
                    break;
                case t_DevSerializeTypes.t_ERM_SETTINGS_ONE_DEVICE:
                case t_DevSerializeTypes.t_WHOLE_ERM_SETTINGS:
                    {
                        ret = "Настройки МИР";
                    }
                    break;
                case t_DevSerializeTypes.t_EVENTS_ARR:
                    {
                        ret = "События";
                    }
                    break;
                case t_DevSerializeTypes.t_MM_SETTINGS_ONE_DEVICE:
                case t_DevSerializeTypes.t_WHOLE_MM_SETTINGS:
                    {
                        ret = "Настройки МУ";
                    }
                    break;
                case t_DevSerializeTypes.t_CCM_SETTINGS_ONE_DEVICE:
                case t_DevSerializeTypes.t_WHOLE_CCM_SETTINGS:
                    {
                        ret = "Настройки ЦКК";
                    }
                    break;
                case t_DevSerializeTypes.t_RXTX_HF_SETTINGS_ONE_DEVICE:
                case t_DevSerializeTypes.t_WHOLE_RXTX_HF_SETTINGS:
                    {
                        ret = "Настройки СФС";
                    }
                    break;
                case t_DevSerializeTypes.t_RXTX_DGTL_SETTINGS_ONE_DEVICE:
                case t_DevSerializeTypes.t_WHOLE_RXTX_DGTL_SETTINGS:
                    {
                        ret = "Настройки ЦКС/ЦКУ";
                    }
                    break;
                case t_DevSerializeTypes.t_SESSION_INFO:
                    {
                        ret = "Данные о пользователе";
                    }
                    break;
                case t_DevSerializeTypes.t_UIDLIST:
                    {
                        ret = "Состав UID'ов устройства";
                    }
                    break;
                default:
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Both bounds are inclusive, and they match GetStartAddrForDevtype and
        /// GetEndAddrForDevtype for each type. For example, MM with address 45 is valid, 46 is not,
        /// and ERM with 17 is not. NO_TYPE, ALL and any unlisted type always give false.
        /// </summary>
        public bool IsValidDevAddr(byte _addr, t_cbnt_ntwrk_dev_type _type)
        {
            if (_type == t_cbnt_ntwrk_dev_type.ERM)
            {
                if (_addr >= 18 && _addr <= CCM_BRIDGE_PARAM_PORTB_ALLGOOSE_ERR_OFF)
                {
                    return true;
                }
            }

            if (_type == t_cbnt_ntwrk_dev_type.MM)
            {
                if (_addr >= 34 && _addr <= 45)
                {
                    return true;
                }
            }

            if (_type == t_cbnt_ntwrk_dev_type.CCM)
            {
                if (_addr >= EVENT_POWER_REDUCTION_OFF && _addr <= EVENT_COMM_MX_CHANGE_FAIL)
                {
                    return true;
                }
            }

            if (_type == t_cbnt_ntwrk_dev_type.RXTX)
            {
                if (_addr >= 50 && _addr <= 53)
                {
                    return true;
                }
            }

            if (_type == t_cbnt_ntwrk_dev_type.COMMON)
            {
                if (_addr >= 66 && _addr <= EVENT_LPA_INPUT_VOLTAGE_BECAME_HIGH)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The address check runs first, so an invalid uid returns null even for kinds handled by
        /// the default branch. Per-device kinds also need uid.DevType to match, or the result stays
        /// null. The element index is the address minus the start of its range; for example, MM
        /// address 36 reads dev_mm_settings[2].
        /// </summary>
        public object GetSerializableObject(t_DevSerializeTypes _type, DevID uid)
        {
            object ret = null;
            if (IsValidDevAddr(uid.DevAddr, uid.DevType))
            {
                switch (_type)
                {
                    case t_DevSerializeTypes.t_MM_SETTINGS_ONE_DEVICE:
                        {
                            if (uid.DevType == t_cbnt_ntwrk_dev_type.MM)
                            {
                                ret = dev_mm_settings[uid.DevAddr - 34];
                            }
                        }
                        break;
                    case t_DevSerializeTypes.t_ERM_SETTINGS_ONE_DEVICE:
                        {
                            if (uid.DevType == t_cbnt_ntwrk_dev_type.ERM)
                            {
                                ret = dev_erm_settings[uid.DevAddr - 18];
                            }
                        }
                        break;
                    case t_DevSerializeTypes.t_RXTX_HF_SETTINGS_ONE_DEVICE:
                        {
                            if (uid.DevType == t_cbnt_ntwrk_dev_type.RXTX)
                            {
                                // HF settings are returned only when the address's subtype is the
                                // HF channel. An RXTX address with a digital subtype gives null
                                // here and is served by the next case instead.
                                if (GetDeviceSubTypeFromDevAdd(uid.DevAddr) == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL)
                                {
                                    // RXTX addresses start at 50, so for example address 51 reads
                                    // slot 1.
                                    ret = dev_rx_hf_settings[uid.DevAddr - 50];
                                }
                            }
                        }
                        break;
                    case t_DevSerializeTypes.t_RXTX_DGTL_SETTINGS_ONE_DEVICE:
                        {
                            if (uid.DevType == t_cbnt_ntwrk_dev_type.RXTX)
                            {
                                if (GetDeviceSubTypeFromDevAdd(uid.DevAddr) == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL)
                                {
                                    // Digital RXTX settings are not indexed here;
                                    // GetRxDgtlSettingsObj resolves them from the address.
                                    ret = GetRxDgtlSettingsObj(uid.DevAddr);
                                }
                            }
                        }
                        break;
                    case t_DevSerializeTypes.t_WHOLE_CCM_SETTINGS:
                        {
                            // Returns the entire CCM array, but only when the uid is of type CCM.
                            if (uid.DevType == t_cbnt_ntwrk_dev_type.CCM)
                            {
                                ret = dev_ccm_settings;
                            }
                        }
                        break;
                    case t_DevSerializeTypes.t_CCM_SETTINGS_ONE_DEVICE:
                        {
                            if (uid.DevType == t_cbnt_ntwrk_dev_type.CCM)
                            {
                                ret = dev_ccm_settings[uid.DevAddr - 81];
                            }
                        }
                        break;
                    case t_DevSerializeTypes.t_COMM_MX_ONE_DEVICE:
                        {
                            // A comm-matrix row is selected by the ERM address minus 18. For
                            // example, ERM 20 returns row 2, which is that device's whole array of
                            // matrix entries.
                            if (uid.DevType == t_cbnt_ntwrk_dev_type.ERM)
                            {
                                ret = devices_comm_mx[uid.DevAddr - 18];
                            }
                        }
                        break;
                    default:
                        {
                            // Kinds without a uid-specific case fall through to the overload. So
                            // whole-array kinds also work with a uid, provided its address passed
                            // the check above.
                            ret = GetSerializableObject(_type);
                        }
                        break;
                }
            }

            return ret;
        }
        /// <summary>
        /// Returns the stored field for each whole kind, so for arrays the caller gets the same
        /// instance this object uses. Several kinds listed near the end, and any unknown kind,
        /// return null. t_CCM_SETTINGS_ONE_DEVICE returns the whole CCM array here because no
        /// address is available.
        /// </summary>
        public object GetSerializableObject(t_DevSerializeTypes _type)
        {
            object ret = null;
            switch (_type)
            {
                case t_DevSerializeTypes.t_CBNT_NTWRK_SPEC:
                    {
                        ret = CbntNtwrkSpec.Data;
                    }
                    break;
                case t_DevSerializeTypes.t_101_SETTINGS:
                    {
                        ret = iec101_settings;
                    }
                    break;
                case t_DevSerializeTypes.t_WHOLE_COMM_MX:
                    {
                        ret = devices_comm_mx;
                    }
                    break;
                case t_DevSerializeTypes.t_WHOLE_COMM_MX_BYTE_ARR:
                    {
                        // Wraps the matrix for the byte-array form. The wrapper's data field
                        // refers to the same jagged array as devices_comm_mx.
                        DeviceCommMx.CommMxByteArray cmx = new DeviceCommMx.CommMxByteArray();
                        cmx.data = devices_comm_mx;
                        ret = cmx;
                    }
                    break;
                case t_DevSerializeTypes.t_WHOLE_ERM_SETTINGS:
                    {
                        ret = dev_erm_settings;
                    }
                    break;
                case t_DevSerializeTypes.t_WHOLE_MM_SETTINGS:
                    {
                        ret = dev_mm_settings;
                    }
                    break;
                case t_DevSerializeTypes.t_WHOLE_RXTX_HF_SETTINGS:
                    {
                        ret = dev_rx_hf_settings;
                    }
                    break;
                case t_DevSerializeTypes.t_SESSION_INFO:
                    {
                        ret = session_info;
                    }
                    break;
                case t_DevSerializeTypes.t_UIDLIST:
                    {
                        // The UID list is rebuilt from the current spec on each call, not cached.
                        ret = GetDeviceUIDs(t_cbnt_ntwrk_dev_type.ALL);
                    }
                    break;
                case t_DevSerializeTypes.t_CCM_SETTINGS_ONE_DEVICE:
                case t_DevSerializeTypes.t_WHOLE_CCM_SETTINGS:
                    {
                        ret = dev_ccm_settings;
                    }
                    break;
                case t_DevSerializeTypes.t_WHOLE_COMMON_SETTINGS:
                    break;
                case t_DevSerializeTypes.t_WHOLE_COMM_MX_BYTE_ARR_FROM_VALBELOR:
                    break;
                case t_DevSerializeTypes.t_RXTX_HF_SETTINGS_ONE_DEVICE:
                    break;
                case t_DevSerializeTypes.t_RXTX_DGTL_SETTINGS_ONE_DEVICE:
                    break;
                case t_DevSerializeTypes.t_WHOLE_RXTX_DGTL_SETTINGS:
                    break;
                default:
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Builds one flat array for saving. An optional header SavingSettingsClass wrapping
        /// data_cnt_str comes first, marked by NO_TYPE, DEV_SUBTYPE_NONE and block number 0. After
        /// it come each address's objects, in list order. Addresses missing from BlockSettingsDict,
        /// null blocks and null object arrays add nothing. A repeated address adds its objects
        /// twice. _addr_lst is enumerated directly, so it must not be null.
        /// </summary>
        public object[] GetSavingSettingsObj(List<byte> _addr_lst, DataContainerStringInfo0 data_cnt_str)
        {
            List<object> ret = new List<object>();
            if (data_cnt_str != null)
            {
                object sdata = (object)data_cnt_str;
                SavingSettingsClass ssc = new SavingSettingsClass(t_cbnt_ntwrk_dev_type.NO_TYPE, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, 0, sdata);
                ret.Add(ssc);
            }

            foreach (byte addr in _addr_lst)
            {
                if (BlockSettingsDict.ContainsKey(addr))
                {
                    BlockSettingsAbstract bsett = BlockSettingsDict[addr];
                    if (bsett != null)
                    {
                        object[] o_arr = bsett.GetObjectArrayToSaving();
                        if (o_arr != null)
                        {
                            ret.AddRange(o_arr);
                        }
                    }

                }
            }

            return ret.ToArray();
        }
        /// <summary>
        /// Uses the address list derived from the network spec by the RequestManager singleton and
        /// writes no header entry.
        /// </summary>
        public object[] GetSavingSettingsObj()
        {
            List<byte> addr_list = RequestManager.RequestManager_t.Instance.GetAddrListFromNwrkSpec();
            return GetSavingSettingsObj(addr_list, null);
        }

        /// <summary>
        /// Reverse of GetSavingSettingsObj. BlockLoadedSettingsDict is replaced with a new
        /// dictionary on every call. Records are grouped by the address computed from type, subtype
        /// and block number. The first record for an address creates a block-settings object; later
        /// records are appended to it. The method always returns true.
        /// </summary>
        public bool SetSettingsOneDevFields(List<SavingSettingsClass> ssc_lst)
        {
            bool ret = true;
            BlockLoadedSettingsDict = new DeviceSettingsDict();
            foreach (SavingSettingsClass ssc in ssc_lst)
            {
                byte addr = GetAddrFromTypeSybtypeAndNum(ssc.DevType, ssc.DevSubtype, ssc.BlockNum);
                if (!BlockLoadedSettingsDict.ContainsKey(addr))
                {
                    // Chooses the block class from DevType's numeric value. 1 builds ERM, 2 builds
                    // MM, 3 builds HF or digital depending on subtype, and 4 builds common
                    // settings. 5 and every other value build CCM.
                    byte num = (byte)ssc.DevType;
                    BlockSettingsAbstract bsa = null;
                    List<SavingSettingsClass> sscs = new List<SavingSettingsClass>();
                    sscs.Add(ssc);
                    switch (num)
                    {
                        case 1:
                            {
                                bsa = new BlockSettingsERM(addr, sscs);
                            }
                            break;
                        case 2:
                            {
                                bsa = new BlockSettingsMM(addr, sscs);
                            }
                            break;
                        case 3:
                            {
                                // Any subtype other than the HF channel, including none, takes the
                                // digital class.
                                if (ssc.DevSubtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL)
                                {
                                    bsa = new BlockSettingsRxHf(addr, sscs);
                                }
                                else
                                {
                                    bsa = new BlockSettingsRxDGTL(addr, sscs);
                                }
                            }
                            break;
                        case 4:
                            {
                                bsa = new BlockSettingsCommon(addr, sscs);
                            }
                            break;
                        case 5:
                            {
                                bsa = new BlockSettingsCCM(addr, sscs);
                            }
                            break;
                        default:
                            {
                                bsa = new BlockSettingsCCM(addr, sscs);
                            }
                            break;
                    }

                    // Only the first record of an address reaches this Add, which keeps the keys
                    // unique. Live blocks in BlockSettingsDict get that first record through
                    // ReplaceSscLst and later ones through AddSscToLst, so they receive the same
                    // grouping as the loaded copy.
                    BlockLoadedSettingsDict.Add(addr, bsa);
                    if (BlockSettingsDict.ContainsKey(addr))
                    {
                        BlockSettingsDict[addr].ReplaceSscLst(sscs);
                    }
                }
                else
                {
                    BlockLoadedSettingsDict[addr].AddSscToLst(ssc);

                    if (BlockSettingsDict.ContainsKey(addr))
                    {
                        BlockSettingsDict[addr].AddSscToLst(ssc);
                    }
                }

            }

            foreach (var kval in BlockSettingsDict)
            {
                // Conversion runs only after all records are grouped, so each block converts its
                // complete list. It runs for every entry in BlockSettingsDict, including addresses
                // that received no records.
                kval.Value.ConvertLstSscToprimaryStruct();
            }

            return ret;
        }
        /// <summary>
        /// Each object is applied only when its runtime type equals a registered type in
        /// devSupportedSerializeableTypes and also appears in _types. A null or empty _types
        /// applies nothing and returns true. An exception while handling one object, for example a
        /// bad cast, a missing dictionary key, an out-of-range index or a null element, sets the
        /// result to false and moves on to the next object. Earlier objects stay applied, and so
        /// can part of the failing one.
        /// </summary>
        public bool SetSupportedSerializeableFields(ref object[] _objects, Type[] _types, DevID[] _devices)
        {
            bool ret = true;
            if ((_types != null) && (_types.Length > 0))
            {
                foreach (object _obj in _objects)
                {
                    try
                    {
                        #region mm
                        // The whole-MM form reallocates 13 slots and clears the _rd copy. Incoming
                        // elements are copied by index without any CRC check. An input longer than
                        // 13 throws after the first 13 elements are written.
                        if ((_obj.GetType() == devSupportedSerializeableTypes[t_DevSerializeTypes.t_WHOLE_MM_SETTINGS]) &&
                            (Array.Exists(_types, x => x == _obj.GetType())))
                        {
                            t_mm_settings_struct[] value = (t_mm_settings_struct[])_obj;
                            if (value != null)
                            {
                                dev_mm_settings = new t_mm_settings_struct[13];
                                dev_mm_settings_rd = new t_mm_settings_struct[13];
                                for (int i = 0; i < value.Length; i++)
                                {
                                    dev_mm_settings[i] = value[i];
                                }
                            }
                        }

                        // Only _devices[0] is used as the target. The slot is the address minus
                        // 34; for example, address 40 writes slot 6. If the CRC fails, the
                        // existing value is kept.
                        if ((_obj.GetType() == devSupportedSerializeableTypes[t_DevSerializeTypes.t_MM_SETTINGS_ONE_DEVICE]) &&
                            (Array.Exists(_types, x => x == _obj.GetType())))
                        {
                            if ((_devices != null) && (_devices.Length > 0))
                            {
                                t_mm_settings_struct value = (t_mm_settings_struct)_obj;
                                if (CrcTool.CheckStructCRC(value))
                                {
                                    int index = _devices[0].DevAddr - 34;
                                    dev_mm_settings[index] = value;
                                }
                            }
                        }

                        #endregion

                        #region erm
                        // Unlike the whole-MM form, each ERM element is CRC-checked. Elements that
                        // fail stay at default in the freshly allocated 13-slot array.
                        if ((_obj.GetType() == devSupportedSerializeableTypes[t_DevSerializeTypes.t_WHOLE_ERM_SETTINGS]) &&
                            (Array.Exists(_types, x => x == _obj.GetType())))
                        {
                            t_erm_settings_struct[] value = (t_erm_settings_struct[])_obj;
                            if (value != null)
                            {
                                dev_erm_settings = new t_erm_settings_struct[13];
                                dev_erm_settings_rd = new t_erm_settings_struct[13];
                                for (int i = 0; i < value.Length; i++)
                                {
                                    if (CrcTool.CheckStructCRC(value[i]))
                                    {
                                        dev_erm_settings[i] = value[i];
                                    }
                                }
                            }
                        }

                        if ((_obj.GetType() == devSupportedSerializeableTypes[t_DevSerializeTypes.t_ERM_SETTINGS_ONE_DEVICE]) &&
                            (Array.Exists(_types, x => x == _obj.GetType())))
                        {
                            if ((_devices != null) && (_devices.Length > 0))
                            {
                                t_erm_settings_struct value = (t_erm_settings_struct)_obj;
                                if (CrcTool.CheckStructCRC(value))
                                {
                                    // ERM addresses start at 18; for example, address 20 writes
                                    // slot 2.
                                    int device_map_index = _devices[0].DevAddr - 18;
                                    dev_erm_settings[device_map_index] = value;
                                }
                            }
                        }
                        #endregion

                        #region sfs
                        // The HF arrays are reallocated to 3 slots and filled by index without a
                        // CRC check. An input longer than 3 throws into the catch.
                        if ((_obj.GetType() == devSupportedSerializeableTypes[t_DevSerializeTypes.t_WHOLE_RXTX_HF_SETTINGS]) &&
                            (Array.Exists(_types, x => x == _obj.GetType())))
                        {
                            t_rxtx_hf_settings_struct [] value = (t_rxtx_hf_settings_struct[])_obj;
                            if (value != null)
                            {
                                dev_rx_hf_settings = new t_rxtx_hf_settings_struct[3];
                                dev_rx_hf_settings_rd = new t_rxtx_hf_settings_struct[3];
                                for (int i = 0; i < value.Length; i++)
                                {
                                    dev_rx_hf_settings[i] = value[i];
                                }
                            }
                        }

                        if ((_obj.GetType() == devSupportedSerializeableTypes[t_DevSerializeTypes.t_RXTX_HF_SETTINGS_ONE_DEVICE]) &&
                            (Array.Exists(_types, x => x == _obj.GetType())))
                        {
                            if ((_devices != null) && (_devices.Length > 0))
                            {
                                t_rxtx_hf_settings_struct value = (t_rxtx_hf_settings_struct)_obj;
                                if (CrcTool.CheckStructCRC(value))
                                {
                                    // RXTX addresses start at 50; for example, address 52 writes
                                    // slot 2.
                                    int device_map_index = _devices[0].DevAddr - 50;
                                    dev_rx_hf_settings[device_map_index] = value;
                                }
                            }
                        }

                        #endregion

                        #region ccm
                        // The CCM arrays are reallocated to 3 slots and filled by index without a
                        // CRC check.
                        if ((_obj.GetType() == devSupportedSerializeableTypes[t_DevSerializeTypes.t_WHOLE_CCM_SETTINGS]) &&
                            (Array.Exists(_types, x => x == _obj.GetType())))
                        {
                            t_ccm_settings[] value = (t_ccm_settings[])_obj;
                            if (value != null)
                            {
                                dev_ccm_settings = new t_ccm_settings[3];
                                dev_ccm_settings_rd = new t_ccm_settings[3];
                                for (int i = 0; i < value.Length; i++)
                                {
                                    dev_ccm_settings[i] = value[i];
                                }
                            }
                        }

                        // This branch reads _devices[0] without checking _devices first. A null or
                        // empty _devices ends in the catch with a false result.
                        if ((_obj.GetType() == devSupportedSerializeableTypes[t_DevSerializeTypes.t_CCM_SETTINGS_ONE_DEVICE]) &&
                            (Array.Exists(_types, x => x == _obj.GetType())))
                        {
                            t_ccm_settings value = (t_ccm_settings)_obj;
                            if (CrcTool.CheckStructCRC(value))
                            {
                                // EVENT_POWER_REDUCTION_OFF is what GetStartAddrForDevtype returns
                                // for CCM, so the first CCM address maps to slot 0.
                                int device_map_index = _devices[0].DevAddr - EVENT_POWER_REDUCTION_OFF;
                                dev_ccm_settings[device_map_index] = value;
                            }
                        }
                        #endregion

                        // The IEC101 settings are replaced as a whole, and only when the CRC is
                        // valid.
                        if ((_obj.GetType() == devSupportedSerializeableTypes[t_DevSerializeTypes.t_101_SETTINGS]) &&
                            (Array.Exists(_types, x => x == _obj.GetType())))
                        {
                            t_iec101_settings value = (t_iec101_settings)_obj;
                            if (CrcTool.CheckStructCRC(value))
                            {
                                iec101_settings = value;
                            }
                        }

                        // Each common setting is stored under a key built from its ID. Its subtype
                        // is derived by treating that ID, cast to a byte, as a device address. No
                        // CRC check is made here.
                        if ((_obj.GetType() == devSupportedSerializeableTypes[t_DevSerializeTypes.t_WHOLE_COMMON_SETTINGS]) &&
                            (Array.Exists(_types, x => x == _obj.GetType())))
                        {
                            DeviceSettings.CommonSettingSerializationStuct[] res = (DeviceSettings.CommonSettingSerializationStuct[])_obj;
                            foreach (DeviceSettings.CommonSettingSerializationStuct common_plain_data in res)
                            {
                                DeviceSettings.CommonSettingSerializationStuct data = common_plain_data;
                                CommonDevSettings.Set(new DataStorageKey(data.ID), new t_CommonDevSetting(data.data.data, new CommonDevUtilityDesc(data.data.description, GetDeviceSubTypeFromDevAdd((byte)data.ID))));
                            }
                        }

                        if ((_obj.GetType() == devSupportedSerializeableTypes[t_DevSerializeTypes.t_WHOLE_COMM_MX]) &&
                            (Array.Exists(_types, x => x == _obj.GetType())))
                        {
                            // The whole matrix is replaced by reference, with no CRC or size
                            // check.
                            devices_comm_mx = (t_erm_pa_comm_mx_v2_struct[][])_obj;
                        }

                        if ((_obj.GetType() == devSupportedSerializeableTypes[t_DevSerializeTypes.t_WHOLE_COMM_MX_BYTE_ARR]) &&
                                (Array.Exists(_types, x => x == _obj.GetType())))
                        {
                            // All rows of devices_comm_mx and devices_comm_mx_for_compare are
                            // reallocated to 64 entries, and then only CRC-valid entries are
                            // copied in. Entries that fail the check stay at default.
                            // devices_comm_mx_for_compare must be at least as long as
                            // devices_comm_mx, and the matrix needs at least 12 rows.
                            DeviceCommMx.CommMxByteArray variable = _obj as DeviceCommMx.CommMxByteArray;

                            if (variable.data != null)
                            {
                                for (int device_index = 0; device_index < devices_comm_mx.Length; device_index++)
                                {
                                    devices_comm_mx[device_index] = new t_erm_pa_comm_mx_v2_struct[64];
                                    devices_comm_mx_for_compare[device_index] = new t_erm_pa_comm_mx_v2_struct[64];
                                }
                                // The bounds are fixed at 12 planes by 64 switches, whatever the
                                // incoming lengths are. Shorter input throws part-way into the
                                // catch, leaving the reallocated rows partly filled.
                                for (int plane_index = 0; plane_index < 12; plane_index++)
                                {
                                    for (int switch_index = 0; switch_index < 64; switch_index++)
                                    {
                                        if (CrcTool.CheckStructCRC(variable.data[plane_index][switch_index]))
                                        {
                                            devices_comm_mx[plane_index][switch_index] = variable.data[plane_index][switch_index];
                                        }
                                    }
                                }
                            }
                        }
                        if ((_obj.GetType() == devSupportedSerializeableTypes[t_DevSerializeTypes.t_WHOLE_COMM_MX_BYTE_ARR_FROM_VALBELOR]) &&
                            (Array.Exists(_types, x => x == _obj.GetType())))
                        {
                            // This is the same reset and CRC-filtered copy as the previous branch,
                            // but for input of type CommMx.Mx.
                            CommMx.Mx variable = _obj as CommMx.Mx;

                            if (variable.data != null)
                            {
                                for (int device_index = 0; device_index < devices_comm_mx.Length; device_index++)
                                {
                                    devices_comm_mx[device_index] = new t_erm_pa_comm_mx_v2_struct[64];
                                    devices_comm_mx_for_compare[device_index] = new t_erm_pa_comm_mx_v2_struct[64];
                                }
                                for (int plane_index = 0; plane_index < 12; plane_index++)
                                {
                                    for (int switch_index = 0; switch_index < 64; switch_index++)
                                    {
                                        if (CrcTool.CheckStructCRC(variable.data[plane_index][switch_index]))
                                        {
                                            devices_comm_mx[plane_index][switch_index] = variable.data[plane_index][switch_index];
                                        }
                                    }
                                }
                            }
                        }

                        // The row is the ERM address minus 18; for example, address 19 writes row
                        // 1. The row is not reallocated, so entries failing the CRC check keep
                        // their previous values.
                        if ((_obj.GetType() == devSupportedSerializeableTypes[t_DevSerializeTypes.t_COMM_MX_ONE_DEVICE]) &&
                            (Array.Exists(_types, x => x == _obj.GetType())))
                        {
                            t_erm_pa_comm_mx_v2_struct[] value = (t_erm_pa_comm_mx_v2_struct[])_obj;
                            int device_map_index = _devices[0].DevAddr - 18;
                            for (int i = 0; i < value.Length; i++)
                            {
                                if (CrcTool.CheckStructCRC(value[i]))
                                {
                                    devices_comm_mx[device_map_index][i] = (Device_t.t_erm_pa_comm_mx_v2_struct)value.GetValue(i);
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // The exception is swallowed so the remaining objects are still applied.
                        // The caller sees only the false result.
                        ret = false;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Calls the two-argument overload with its flag set to true.
        /// </summary>
        public int GetEventsCountFromByteArray(byte[] _array)
        {
            return GetEventsCountFromByteArray(_array, true);
        }
    }
}

/*
 * Holds the settings block of a digital receive/transmit channel device and converts it between
 * three forms: the raw byte array read from the device, a marshalled struct or part-list object,
 * and a list of SavingSettingsClass wrappers used for field-level editing. The byte-array
 * constructor stores the address-derived identifiers and the structure version, then calls
 * TryParse, which picks a struct layout from the generalized and specific settings versions and
 * builds two parallel objects. One is the editable dataObject and the other is the read-back
 * rd_dataObject. Edits flow back into dataObject through UpdateDataObj or
 * ConvertLstSscToprimaryStruct. GetSettingsArrayToSent then serializes it with a fresh CRC, and
 * IsDataObjChanged compares that serialization against the untouched read-back copy.
 * SetStringToEnum and GetStringForEnum translate individual fields to and from the display strings
 * used for the channel mode, protocol, line type, coding, relaying direction and command duration.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using static CommClassLib.Device.Device_t;
using CommClassLib.Device.DevDataTypes.BlockSettings;
using CommClassLib.Utils;




namespace CommClassLib.Device
{
    /// <summary>
    /// Every operation branches on structuresVersion.GetGeneralizedSettingsVer(). Version 0 means
    /// dataObject is a single marshalled struct. Version 1 means it is a BlockSettingsObjV1 holding
    /// a list of parts. Any other value, or a missing or unparsed structuresVersion, makes most
    /// methods return an empty or false result.
    /// </summary>
    public class BlockSettingsRxDGTL : BlockSettingsAbstract
    {
        /// <summary>
        /// The shared Device_t instance is used in this class only to read the firmware version
        /// string of this address while choosing a struct layout in TryParse.
        /// </summary>
        Device_t device = Device_t.Instance;
        
        /// <summary>
        /// Builds the block from bytes read from the device. When _data is null or parsing fails,
        /// lst_SavingSettingsObj is not rebuilt here and _Parsed is false.
        /// </summary>
        public BlockSettingsRxDGTL(byte _addr, byte[] _data, Device_t.StructuresVersion _structuresVersion)
        {
            Addr = _addr;
            // The device type, subtype and block number are all decoded from the single address
            // byte by the helpers imported from Device_t.
            DevType = (t_cbnt_ntwrk_dev_type)CBNT_NTWRK_DEV_TYPE_GET(Addr);
            DevSub = GetDeviceSubTypeFromDevAdd(Addr);
            BlockNum = GetBlockNum_b(Addr);
            // This must be assigned before TryParse runs, because TryParse and every serializer
            // check structuresVersion first and do nothing without it.
            structuresVersion = _structuresVersion;
            data_array = _data;

            if(_data!=null && TryParse(_data)==true)
            {
                // The editing wrappers are built only after a successful parse, because
                // GetSavingSettingsObj reads dataObject.
                lst_SavingSettingsObj = GetSavingSettingsObj();
            }
        }
        
        /// <summary>
        /// Builds the block from an already prepared list of setting wrappers. This constructor
        /// does not assign structuresVersion, data_array or dataObject, so version-dependent
        /// methods depend on whatever the base class provides.
        /// </summary>
        public BlockSettingsRxDGTL(byte _addr, List<SavingSettingsClass> lst_ssc)
        {
            lst_SavingSettingsObj = lst_ssc;
            Addr = _addr;
            DevType = (t_cbnt_ntwrk_dev_type)CBNT_NTWRK_DEV_TYPE_GET(Addr);
            DevSub = GetDeviceSubTypeFromDevAdd(Addr);
            BlockNum = GetBlockNum_b(Addr);

            // The block is marked as parsed even though no bytes were parsed, because the wrapper
            // list stands in for the parsed data.
            _Parsed = true;
        }


        
        /// <summary>
        /// Wraps the current data object for field editing. Version 0 yields exactly one
        /// SavingSettingsClass around the whole struct. Version 1 yields one wrapper per
        /// PartOfSettings, in list order, all sharing the same address.
        /// </summary>
        public override List<SavingSettingsClass> GetSavingSettingsObj()
        {
            List<SavingSettingsClass> lst_ssc_rt = new List<SavingSettingsClass>();
            // Without a parsed structure version the result is an empty list, never null.
            if(structuresVersion!=null && structuresVersion.IsParsed)
            {
                // Возвращаем список структуре с полями
                if(structuresVersion.GetGeneralizedSettingsVer()==0)    // только 1 структура
                {
                    // The wrapper receives the same object reference that dataObject holds.
                    object dataStruct = dataObject;
                    SavingSettingsClass ssc = new SavingSettingsClass(Addr, dataStruct);
                    lst_ssc_rt.Add(ssc);
                }
                else if(structuresVersion.GetGeneralizedSettingsVer()==1) // несколько структур
                {
                    // This cast requires that TryParse built a BlockSettingsObjV1 for generalized
                    // version 1; any other object type here throws InvalidCastException.
                    foreach (PartOfSettings pos in ((BlockSettingsObjV1)dataObject).lst_partOfSettings)
                    {
                        object dataStruct = pos.dataStruct;
                        SavingSettingsClass ssc = new SavingSettingsClass(Addr, dataStruct);
                        lst_ssc_rt.Add(ssc);
                    }
                }
            }
            // Returns an empty list when the structure version is missing, unparsed, or neither 0
            // nor 1.
            return lst_ssc_rt;
        }

        /// <summary>
        /// Pushes the values held in lst_SavingSettingsObj into the data object. It returns true
        /// only when the structure version is 0 or 1. The index argument -1 is passed to
        /// SetFieldDataToObj on every call.
        /// </summary>
        public override bool UpdateDataObj()
        {
            bool bRetVal = false;
            if (structuresVersion != null && structuresVersion.IsParsed)
            {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    // For version 0 the object is passed by ref, so SetFieldDataToObj may replace
                    // the boxed struct held in dataObject itself. This loop throws if
                    // lst_SavingSettingsObj is null.
                    foreach (SavingSettingsClass ssc in lst_SavingSettingsObj)
                    {
                        ssc.SetFieldDataToObj(ref dataObject, -1);
                    }
                    bRetVal = true;
                }
                else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    // For version 1 every wrapper is applied to every part. With 3 parts and 3
                    // wrappers, SetFieldDataToObj is called 9 times.
                    foreach (PartOfSettings pos in ((BlockSettingsObjV1)dataObject).lst_partOfSettings)
                    {
                        object dataStruct = pos.dataStruct;
                        foreach (SavingSettingsClass ssc in lst_SavingSettingsObj)
                        {
                            ssc.SetFieldDataToObj(ref dataStruct, -1);
                        }
                    }
                    bRetVal = true;
                }
            }
            // Stays false when structuresVersion is missing, unparsed, or carries a generalized
            // version other than 0 or 1.
            return bRetVal;
        }

        /// <summary>
        /// Detects unsent edits by serializing both the editable dataObject and the untouched
        /// rd_dataObject, then comparing the two byte arrays.
        /// </summary>
        public override bool IsDataObjChanged()
        {
            // Both serializers recompute the trailing CRC from their own contents, so the arrays
            // differ in their last two bytes whenever any earlier byte differs.
            byte[] dataArr = GetSettingsArrayToSent();
            byte[] dataRdArr = GetSettingsRdArray();

            // For version 0 both arrays lose their last two bytes, the CRC, so only the settings
            // payload is compared. A 20-byte struct is compared over 18 bytes. An array shorter
            // than 2 bytes would make the new length negative and throw.
            if(structuresVersion != null && structuresVersion.IsParsed && structuresVersion.GetGeneralizedSettingsVer() == 0)
            {
                // если версия структуры без объединения по принципу структура-структура-структура, то просто обрезаем CRC в массиве
                Array.Resize(ref dataArr, dataArr.Length - 2);
                Array.Resize(ref dataRdArr, dataRdArr.Length - 2);
            }

            // The comparison goes through CommonUtils.ByteArraysAreEqual rather than reference
            // equality, because each serializer returns a new array.
            if (CommonUtils.ByteArraysAreEqual(dataArr, dataRdArr) == false)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies every wrapper to the data object the same way UpdateDataObj does, then rebuilds
        /// lst_SavingSettingsObj from the updated object. It returns false only when an exception
        /// is thrown along the way.
        /// </summary>
        public override bool ConvertLstSscToprimaryStruct()
        {
            try
            {
                if(structuresVersion!=null && structuresVersion.IsParsed)
                {
                    if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                    {
                        // Unlike UpdateDataObj, version 0 applies the wrappers to a local variable
                        // holding the dataObject reference.
                        object dataStruct = dataObject;
                        if (lst_SavingSettingsObj != null && dataObject != null)
                        {
                            foreach (SavingSettingsClass ssc in lst_SavingSettingsObj)
                            {
                                ssc.SetFieldDataToObj(ref dataStruct, -1);
                            }
                        }
                    }
                    else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                    {
                        // The version 1 cast throws when dataObject is not a BlockSettingsObjV1;
                        // the catch below turns that into a false result.
                        foreach (PartOfSettings pos in ((BlockSettingsObjV1)dataObject).lst_partOfSettings)
                        {
                            object dataStruct = pos.dataStruct;
                            if (lst_SavingSettingsObj != null && dataObject != null)
                            {
                                foreach (SavingSettingsClass ssc in lst_SavingSettingsObj)
                                {
                                    ssc.SetFieldDataToObj(ref dataStruct, -1);
                                }
                            }
                        }
                    }
                    // The wrapper list is regenerated even when neither version branch ran. In
                    // that case it becomes an empty list.
                    lst_SavingSettingsObj = GetSavingSettingsObj();
                }
                // Also returns true when structuresVersion is missing or unparsed, because nothing
                // in that path throws.
                return true;
            }
            catch
            {
                // Any failure, including a null lst_partOfSettings or a bad cast, is reported only
                // as false. No exception reaches the caller.
                return false;
            }
        }
        
        /// <summary>
        /// Decodes the raw bytes into dataObject and rd_dataObject according to the structure
        /// version. The result and _Parsed are both true only when dataObject is non-null
        /// afterwards.
        /// </summary>
        public override bool TryParse(byte[] _data)
        {
            bool bRetVal = false;
            // Without a parsed structure version nothing is decoded, and _Parsed is cleared to
            // false.
            if(structuresVersion!=null && structuresVersion.IsParsed)
            {
                if(structuresVersion.GetGeneralizedSettingsVer()==0)
                {
                    if (structuresVersion.GetSpecificSettingsVer() == 0)
                    {
                        // The same bytes are marshalled twice so that each field gets its own
                        // boxed struct. Later edits to dataObject then leave rd_dataObject as the
                        // baseline that IsDataObjChanged compares against.
                        dataObject = (t_rx_dgtl_settings_struct_v000)CommonUtils.MarshallArrayToStruct(_data, typeof(t_rx_dgtl_settings_struct_v000));
                        rd_dataObject = (t_rx_dgtl_settings_struct_v000)CommonUtils.MarshallArrayToStruct(_data, typeof(t_rx_dgtl_settings_struct_v000));
                    }
                    else if (structuresVersion.GetSpecificSettingsVer() == 1)
                    {
                        dataObject = (t_rx_dgtl_settings_struct_v001)CommonUtils.MarshallArrayToStruct(_data, typeof(t_rx_dgtl_settings_struct_v001));
                        rd_dataObject = (t_rx_dgtl_settings_struct_v001)CommonUtils.MarshallArrayToStruct(_data, typeof(t_rx_dgtl_settings_struct_v001));
                    }
                    else if (structuresVersion.GetSpecificSettingsVer() == 2)
                    {
                        // Specific version 2 covers two layouts. The v003 struct is chosen when
                        // the firmware version string of this address contains the literal shown,
                        // and v002 is chosen otherwise.
                        if (device.GetFirmwareVerString(Addr).Contains("2.9.17"))
                        {
                            dataObject = (t_rx_dgtl_settings_struct_v003)CommonUtils.MarshallArrayToStruct(_data, typeof(t_rx_dgtl_settings_struct_v003));
                            rd_dataObject = (t_rx_dgtl_settings_struct_v003)CommonUtils.MarshallArrayToStruct(_data, typeof(t_rx_dgtl_settings_struct_v003));
                        }
                        else
                        {
                            dataObject = (t_rx_dgtl_settings_struct_v002)CommonUtils.MarshallArrayToStruct(_data, typeof(t_rx_dgtl_settings_struct_v002));
                            rd_dataObject = (t_rx_dgtl_settings_struct_v002)CommonUtils.MarshallArrayToStruct(_data, typeof(t_rx_dgtl_settings_struct_v002));
                        }
                    }
                }
                else if(structuresVersion.GetGeneralizedSettingsVer()==1)
                {
                    // Generalized version 1 parses the bytes into a part list. Two separate
                    // instances are created for the same reason as the struct case.
                    dataObject = new BlockSettingsObjV1(_data);
                    rd_dataObject = new BlockSettingsObjV1(_data);
                }

                // A specific version other than 0, 1 or 2 under generalized version 0 assigns
                // nothing here, so the result then depends only on whether dataObject already held
                // an object.
                if(dataObject!=null)
                {
                    bRetVal = true;
                }
                else
                {
                    bRetVal = false;
                }
            }
            // _Parsed always mirrors the return value of the last TryParse call.
            _Parsed = bRetVal;
            return bRetVal;

        }
        
        /// <summary>
        /// Serializes the editable dataObject into the byte layout the device expects, with the CRC
        /// recomputed over the current contents.
        /// </summary>
        public override byte[] GetSettingsArrayToSent()
        {
            // The empty array is returned when structuresVersion is missing, unparsed, or has an
            // unhandled generalized version.
            byte[] Buf = new byte[0];

            if (structuresVersion != null && structuresVersion.IsParsed)
            {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    Buf = CommonUtils.MarshallStructToArray(dataObject);
                    // The CRC16 covers every byte except the last two, which are the CRC slot
                    // inside the struct itself.
                    ushort CRC16U = (ushort)CrcTool.CRC16ArrTable(Buf, Buf.Length - 2);
                    // The CRC is stored high byte first. A CRC of 0x1234 gives 0x12 in
                    // Buf[Length-2] and 0x34 in Buf[Length-1].
                    Buf[Buf.Length - 2] = (byte)(CRC16U >> 8);
                    Buf[Buf.Length - 1] = (byte)(CRC16U);
                }
                else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    // For version 1 the part list produces its own byte array, so no CRC is added
                    // here.
                    Buf = ((BlockSettingsObjV1)dataObject).GetByteArray();
                }
            }
            return Buf;
        }

        /// <summary>
        /// Serializes the read-back copy rd_dataObject in the same way as GetSettingsArrayToSent,
        /// so that both arrays can be compared byte for byte.
        /// </summary>
        public override byte[] GetSettingsRdArray()
        {
            byte[] Buf = new byte[0];

            if (structuresVersion != null && structuresVersion.IsParsed)
            {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    // The read-back array gets a freshly computed CRC too, so equal payloads
                    // always give equal CRC bytes.
                    Buf = CommonUtils.MarshallStructToArray(rd_dataObject);
                    ushort CRC16U = (ushort)CrcTool.CRC16ArrTable(Buf, Buf.Length - 2);
                    Buf[Buf.Length - 2] = (byte)(CRC16U >> 8);
                    Buf[Buf.Length - 1] = (byte)(CRC16U);
                }
                else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    Buf = ((BlockSettingsObjV1)rd_dataObject).GetByteArray();
                }
            }
            return Buf;
        }
        
        /// <summary>
        /// Converts a display string into the stored value of one digital channel setting, chosen
        /// by identity.PoleIdentity and written through SetSettingsValueFromObject. It returns true
        /// only when the string matched a known option.
        /// </summary>
        public override bool SetStringToEnum(IdentityStruct identity, string str)
        {
            bool bParsed = false;

            SavingSettingsFieldClass ssfc;
             // The out value ssfc and the result bGetRes are not used later in this method.
             bool bGetRes = this.TryGetSettingsFieldObj(identity, out ssfc);
            
            // Identities of any other enum type are ignored, and the method returns false.
            if (identity.PoleIdentity is Device_t.enum_rxtx_dgtl_settings_identity)
            {
                /* признак функционирования канала */
                /* тип протокола в канале */
                /* тип линии */
                /* тип кодирования */
                /* направление трансляции */
                /* направление передачи команд на управление целостностью ЛС и КС */
                    switch ((Device_t.enum_rxtx_dgtl_settings_identity)identity.PoleIdentity)
                    {
                        // An unmatched string still writes the initial value CH_DISABLED; only the
                        // return value reports the mismatch. The protocol, line-type and coding
                        // cases below follow the same pattern with their NONE values.
                        case Device_t.enum_rxtx_dgtl_settings_identity.CHN_TYPE:
                            {
                                Device_t.ch_service_usage_t ch_service_usage = Device_t.ch_service_usage_t.CH_DISABLED;
                                switch (str)
                                {
                                    case "Прием/передача команд выключена":
                                        {
                                            ch_service_usage = Device_t.ch_service_usage_t.CH_DISABLED;
                                            bParsed = true;
                                            break;
                                        }


                                    case "Только прием":
                                        {
                                            ch_service_usage = Device_t.ch_service_usage_t.CH_RX;
                                            bParsed = true;
                                            break;
                                        }

                                    case "Только передача":
                                        {
                                            ch_service_usage = Device_t.ch_service_usage_t.CH_TX;
                                            bParsed = true;
                                            break;
                                        }

                                    case "Прием/Передача":
                                        {
                                            ch_service_usage = Device_t.ch_service_usage_t.CH_RX_TX;
                                            bParsed = true;
                                            break;
                                        }

                                    default:
                                        {
                                            bParsed = false;
                                            break;
                                        }
                                }
                                // The enum value is handed over boxed, and
                                // SetSettingsValueFromObject writes it into the field named by
                                // identity.
                                SetSettingsValueFromObject(identity, ch_service_usage);
                               
                                break;
                            }

                        // Maps each protocol label to a t_d_ch_proto value. GetStringForEnum uses
                        // the same four labels in reverse.
                        case Device_t.enum_rxtx_dgtl_settings_identity.CHN_PROTO:
                            {
                                Device_t.t_d_ch_proto t_tp = Device_t.t_d_ch_proto.DGTL_CH_PROTO_NONE;
                                switch (str)
                                {
                                    case "КЕДР1ВОЛС(1 канал)/ Е1(2 канал)":
                                        {
                                            t_tp = Device_t.t_d_ch_proto.DGTL_CH_CH1CEDAR1DOCL_CH2FRAMER_PROTO;
                                            bParsed = true;
                                            break;
                                        }


                                    case "СИНХРОННЫЙ(Е1/С37.94)":
                                        {
                                            t_tp = Device_t.t_d_ch_proto.DGTL_CH_FRAMER_PROTO;
                                            bParsed = true;
                                            break;
                                        }

                                    case "КЕДР2ВОЛС":
                                        {
                                            t_tp = Device_t.t_d_ch_proto.DGTL_CH_CEDAR2DOCL_PROTO;
                                            bParsed = true;
                                            break;
                                        }

                                    case "КЕДР1ВОЛС":
                                        {
                                            t_tp = Device_t.t_d_ch_proto.DGTL_CH_CEDAR1DOCL_PROTO;
                                            bParsed = true;
                                            break;
                                        }
                                    default:
                                        {
                                            bParsed = false;
                                            break;
                                        }
                                }
                                // On an unmatched label this writes DGTL_CH_PROTO_NONE, the
                                // initial value of t_tp.
                                SetSettingsValueFromObject(identity, t_tp);
                                
                                break;
                            }

                        // Only copper and optical lines are recognised; anything else writes
                        // S_PDH_LINE_TYPE_NONE.
                        case Device_t.enum_rxtx_dgtl_settings_identity.LINE_TYPE:
                            {
                                Device_t.t_d_ch_line_types t_chlt = Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_NONE;
                                switch (str)
                                {
                                    case "Медный":
                                        {
                                            t_chlt = Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_COOPPER;
                                            bParsed = true;
                                            break;
                                        }


                                    case "Оптический":
                                        {
                                            t_chlt = Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_OPTIC;
                                            bParsed = true;
                                            break;
                                        }
                                    default:
                                        {
                                            bParsed = false;
                                            break;
                                        }
                                }
                                // Writes the line type for the same identity, including its
                                // Param1.
                                SetSettingsValueFromObject(identity, t_chlt);
                              
                                break;
                            }

                        // The four coding names are matched exactly, including case, so for
                        // example "hdb3" writes S_PDH_CODING_TYPE_NONE and returns false.
                        case Device_t.enum_rxtx_dgtl_settings_identity.CHN_CODING_TYPE:
                            {
                                Device_t.t_d_ch_coding_types t_chct = Device_t.t_d_ch_coding_types.S_PDH_CODING_TYPE_NONE;
                                switch (str)
                                {
                                    case "HDB3":
                                        {
                                            t_chct = Device_t.t_d_ch_coding_types.S_PDH_CODING_TYPE_HDB3;
                                            bParsed = true;
                                            break;
                                        }
                                    case "AMI":
                                        {
                                            t_chct = Device_t.t_d_ch_coding_types.S_PDH_CODING_TYPE_AMI;
                                            bParsed = true;
                                            break;
                                        }
                                    case "CMI":
                                        {
                                            t_chct = Device_t.t_d_ch_coding_types.S_PDH_CODING_TYPE_CMI;
                                            bParsed = true;
                                            break;
                                        }

                                    case "NRZ":
                                        {
                                            t_chct = Device_t.t_d_ch_coding_types.S_PDH_CODING_TYPE_NRZ;
                                            bParsed = true;
                                            break;
                                        }
                                    default:
                                        {
                                            bParsed = false;
                                            break;
                                        }
                                }
                                // Writes the coding type for the same identity.
                                SetSettingsValueFromObject(identity, t_chct);
                                
                                break;
                            }


                        // The relaying direction is not a field of its own. It shares the
                        // RELAYING_DIR byte of the same channel (Param1), so that byte is read,
                        // modified and written back.
                        case Device_t.enum_rxtx_dgtl_settings_identity.TRANSL_DIR:
                            {
                                // The direction codes are 0 for none and 1 or 2 for the first or
                                // second digital channel.
                                byte relaying_dir = 0;
                                switch (str)
                                {
                                    case "НЕТ":
                                        {
                                            relaying_dir = 0;
                                            bParsed = true;
                                            break;
                                        }
                                    case "Цифровой канал №1":
                                        {
                                            relaying_dir = 1;
                                            bParsed = true;
                                            break;
                                        }
                                    case "Цифровой канал №2":
                                        {
                                            relaying_dir = 2;
                                            bParsed = true;
                                            break;
                                        }
                                    default:
                                        {
                                            bParsed = false;
                                            break;
                                        }
                                }
                                object getVal;
                                // The -1 third argument addresses the RELAYING_DIR field of the
                                // channel given by identity.Param1.
                                IdentityStruct getIs = new IdentityStruct((object)Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_DIR, identity.Param1, (object)-1);
                                GetSettingsField(getIs, out getVal);
                                // Bits 7 and 6 of the current byte are kept, bits 5 to 0 are
                                // cleared, and the direction code is ORed in. For example,
                                // 0b1100_0101 with "Цифровой канал №2" becomes 0b1100_0010.
                                getVal = (byte)(((byte)getVal & 0b1000_0000) | ((byte)getVal & 0b0100_0000) | relaying_dir);
                                // The write goes to the RELAYING_DIR identity, not to the
                                // TRANSL_DIR identity the caller passed.
                                SetSettingsValueFromObject(getIs, getVal);
                                
                                break;
                            }
                        // Command durations are stored as 2-bit codes spread across pairs of uint
                        // words. Bit 0 of a code sits in one word and bit 1 in the next, both at
                        // the bit position given by identity.Param2.
                        case Device_t.enum_rxtx_dgtl_settings_identity.COM_DRTN:
                            {
                                // The whole array field for the channel in Param1 is read, one bit
                                // of two words is changed, and the array is written back.
                                IdentityStruct getIs1 = new IdentityStruct((object)(Device_t.enum_rxtx_dgtl_settings_identity)identity.PoleIdentity, identity.Param1, (object)-1);
                                object com_drtn_o;
                                if(GetSettingsField(getIs1, out com_drtn_o))
                                {
                                    // If the field is missing or is not a uint array, nothing is
                                    // written.
                                    if(com_drtn_o is uint[])
                                    {
                                        uint[] com_drtn = (uint[])com_drtn_o;
                                        byte drtnVal = 0;
                                        // Param2 is the bit position. Positions above 32 move to
                                        // words 2 and 3 and are reduced by 32, so Param2 = 40
                                        // edits bit 8 of com_drtn[2] and com_drtn[3].
                                        int pos = (int)identity.Param2;
                                        int posFirst = 0;
                                        int posSecond = 1;
                                        // The array must hold at least 4 words when a position
                                        // above 32 is used, and 2 otherwise, or the indexing below
                                        // throws.
                                        if(pos > 32)
                                        {
                                            posFirst += 2;
                                            posSecond += 2;
                                            pos -= 32;
                                        }
                                        switch (str)
                                        {
                                            case "50":
                                                {
                                                    drtnVal = 0;
                                                    break;
                                                }
                                            case "100":
                                                {
                                                    drtnVal = 1;
                                                    break;
                                                }
                                            case "Длительная":
                                                {
                                                    drtnVal = 2;
                                                    break;
                                                }
                                        }
                                        // The code is split into bits. "Длительная" gives 2, so
                                        // first = 0 and second = 1; "100" gives first = 1 and
                                        // second = 0.
                                        byte first = (byte)(drtnVal & 0b01);
                                        byte second = (byte)((drtnVal & 0b10) >> 1);
                                        // Each word gets its bit at pos cleared and then set from
                                        // the split code. For pos 5 and code 2, bit 5 of
                                        // com_drtn[0] becomes 0 and bit 5 of com_drtn[1] becomes
                                        // 1.
                                        com_drtn[posFirst] = (uint)((com_drtn[posFirst] & ~(1 << pos)) | (first << pos));
                                        com_drtn[posSecond] = (uint)((com_drtn[posSecond] & ~(1 << pos)) | (second << pos));

                                        // The array is written back as a whole through the
                                        // identity with -1 as its third argument.
                                        SetSettingsValueFromObject(getIs1, com_drtn);
                                    }
                                }
                                break;
                            }
                        // These four identities have no string conversion here, so they write
                        // nothing and return false.
                        case Device_t.enum_rxtx_dgtl_settings_identity.RX_OWN_USE:
                            {
                                break;
                            }
                        case Device_t.enum_rxtx_dgtl_settings_identity.TX_OWN_USE:
                            {
                                break;
                            }
                        case Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT:
                            {
                                break;
                            }
                        case Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_DIR:
                            {
                                break;
                            }
                    }
            }
            return bParsed;
        }
        
        /// <summary>
        /// Produces the display string for one digital channel setting. This is the reverse of
        /// SetStringToEnum, using the same labels. It returns String.Empty when the value cannot be
        /// read or has no label.
        /// </summary>
        public override string GetStringForEnum(IdentityStruct identity)
        {
            string RetVal = String.Empty;
            System.ValueType getVal;
            // The value read here serves the first four enum cases. The relaying and duration
            // cases read their own fields below.
            bool getValRes = GetSettingsValueToValueType(identity, out getVal);
            

            // Identities of any other enum type produce String.Empty.
            if (identity.PoleIdentity is Device_t.enum_rxtx_dgtl_settings_identity)
            {
                /* признак функционирования канала */
                /* тип протокола в канале */
                /* тип линии */
                /* тип кодирования */
                /* направление трансляции */
                /* направление передачи команд на управление целостностью ЛС и КС */
                switch ((Device_t.enum_rxtx_dgtl_settings_identity)identity.PoleIdentity)
                {


                    case Device_t.enum_rxtx_dgtl_settings_identity.CHN_TYPE:
                        {
                            // Enum.IsDefined rejects raw values with no named member, so an
                            // undefined number leaves the result empty instead of being cast and
                            // matched.
                            if (getValRes && Enum.IsDefined(typeof(Device_t.ch_service_usage_t), getVal) == true)
                            {
                                switch ((Device_t.ch_service_usage_t)getVal)
                                {
                                    case Device_t.ch_service_usage_t.CH_DISABLED:
                                        RetVal = "Прием/передача команд выключена";
                                        break;
                                    case Device_t.ch_service_usage_t.CH_RX:
                                        RetVal = "Только прием";
                                        break;
                                    case Device_t.ch_service_usage_t.CH_TX:
                                        RetVal = "Только передача";
                                        break;
                                    case Device_t.ch_service_usage_t.CH_RX_TX:
                                        RetVal = "Прием/Передача";
                                        break;

                                    default:
                                        // This text appears only for a defined ch_service_usage_t
                                        // member that has no case above.
                                        RetVal = "Поле вне границ диапазона";
                                        break;
                                }
                            }
                            break;
                        }

                    // A defined t_d_ch_proto value without a case, such as DGTL_CH_PROTO_NONE,
                    // leaves the result empty.
                    case Device_t.enum_rxtx_dgtl_settings_identity.CHN_PROTO:
                        {
                            if (getValRes == true && Enum.IsDefined(typeof(Device_t.t_d_ch_proto), getVal) == true)
                            {
                                switch ((Device_t.t_d_ch_proto)getVal)
                                {
                                    case Device_t.t_d_ch_proto.DGTL_CH_CEDAR1DOCL_PROTO:
                                        RetVal = "КЕДР1ВОЛС";
                                        break;
                                    case Device_t.t_d_ch_proto.DGTL_CH_FRAMER_PROTO:
                                        RetVal = "СИНХРОННЫЙ(Е1/С37.94)";
                                        break;
                                    case Device_t.t_d_ch_proto.DGTL_CH_CEDAR2DOCL_PROTO:
                                        RetVal = "КЕДР2ВОЛС";
                                        break;
                                    case Device_t.t_d_ch_proto.DGTL_CH_CH1CEDAR1DOCL_CH2FRAMER_PROTO:
                                        RetVal = "КЕДР1ВОЛС(1 канал)/ Е1(2 канал)";
                                        break;
                                }
                            }
                            break;
                        }

                    case Device_t.enum_rxtx_dgtl_settings_identity.LINE_TYPE:
                        {
                            if (getValRes == true && Enum.IsDefined(typeof(Device_t.t_d_ch_line_types), getVal) == true)
                            {
                                switch ((Device_t.t_d_ch_line_types)getVal)
                                {
                                    case Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_OPTIC:
                                        RetVal = "Оптический";
                                        break;
                                    case Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_COOPPER:
                                        RetVal = "Медный";
                                        break;
                                }
                            }
                            break;
                        }

                    case Device_t.enum_rxtx_dgtl_settings_identity.CHN_CODING_TYPE:
                        {
                            if (getValRes == true && Enum.IsDefined(typeof(Device_t.t_d_ch_coding_types), getVal) == true)
                            {
                                switch ((Device_t.t_d_ch_coding_types)getVal)
                                {
                                    case Device_t.t_d_ch_coding_types.S_PDH_CODING_TYPE_HDB3:
                                        RetVal = "HDB3";
                                        break;
                                    case Device_t.t_d_ch_coding_types.S_PDH_CODING_TYPE_AMI:
                                        RetVal = "AMI";
                                        break;
                                    case Device_t.t_d_ch_coding_types.S_PDH_CODING_TYPE_CMI:
                                        RetVal = "CMI";
                                        break;
                                    case Device_t.t_d_ch_coding_types.S_PDH_CODING_TYPE_NRZ:
                                        RetVal = "NRZ";
                                        break;
                                }
                            }
                            break;
                        }

                    // The direction is read from the RELAYING_DIR byte of channel Param1, the same
                    // byte SetStringToEnum updates.
                    case Device_t.enum_rxtx_dgtl_settings_identity.TRANSL_DIR:
                        {
                            IdentityStruct getIs = new IdentityStruct((object)Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_DIR
                                                        , identity.Param1, (object)-1);
                            // getValRes and getVal are overwritten here, so the earlier read for
                            // the TRANSL_DIR identity does not affect this case.
                            getValRes = GetSettingsValueToValueType(getIs, out getVal);

                            if (getValRes)
                            {
                                // Only the low four bits are taken as the direction. For example,
                                // 0b1100_0010 gives 2, "Цифровой канал №2"; values 3 to 15 leave
                                // the result empty.
                                byte relaying_dir = (byte)((byte)getVal & 0b0000_1111);
                                switch (relaying_dir)
                                {
                                    case 0:
                                        RetVal = "НЕТ";
                                        break;
                                    case 1:
                                        RetVal = "Цифровой канал №1";
                                        break;
                                    case 2:
                                        RetVal = "Цифровой канал №2";
                                        break;
                                }
                            }
                            break;
                               
                        }
                    // Reverses the COM_DRTN encoding: the two bits at position Param2 are taken
                    // from a pair of words and reassembled into a 2-bit code.
                    case Device_t.enum_rxtx_dgtl_settings_identity.COM_DRTN:
                        {

                            IdentityStruct getIs1 = new IdentityStruct((object)(Device_t.enum_rxtx_dgtl_settings_identity)identity.PoleIdentity, identity.Param1, (object)-1);
                            object com_drtn_o;
                            if (GetSettingsField(getIs1, out com_drtn_o))
                            {
                                if (com_drtn_o is uint[])
                                {
                                    uint[] com_drtn = (uint[])com_drtn_o;
                                    byte drtnVal = 0;
                                    // Positions above 32 are shifted into words 2 and 3 exactly as
                                    // in SetStringToEnum, so both methods address the same bits.
                                    int pos = (int)identity.Param2;
                                    int posFirst = 0;
                                    int posSecond = 1;
                                    if (pos > 32)
                                    {
                                        posFirst += 2;
                                        posSecond += 2;
                                        pos -= 32;
                                    }
                                    // Each bit is tested independently. A set bit in
                                    // com_drtn[posFirst] becomes bit 0 of the code, and a set bit
                                    // in com_drtn[posSecond] becomes bit 1.
                                    byte first = (byte)((com_drtn[posFirst] & (1 << pos)) > 0 ? 1 : 0);
                                    byte second = (byte)((com_drtn[posSecond] & (1 << pos)) > 0 ? 1 : 0);
                                    // For example, bit clear in the first word and bit set in the
                                    // second give (1 << 1) | 0 = 2, which SetStringToEnum writes
                                    // for "Длительная".
                                    drtnVal = (byte)((second << 1) | first);
                                    switch ((t_com_drtn_d_ch)drtnVal)
                                    {
                                        case t_com_drtn_d_ch.COM_DRTN_D_CH_50MS:
                                            RetVal = "50";
                                            break;
                                        case t_com_drtn_d_ch.COM_DRTN_D_CH_100MS:
                                            RetVal = "100";
                                            break;
                                        case t_com_drtn_d_ch.COM_DRTN_D_CH_CONT:
                                            RetVal = "Длительная";
                                            break;
                                    }
                                }
                            }

                            break;
                        }
                    // No display string is produced for these four identities, so they return
                    // String.Empty.
                    case Device_t.enum_rxtx_dgtl_settings_identity.RX_OWN_USE:
                        {
                            break;
                        }
                    case Device_t.enum_rxtx_dgtl_settings_identity.TX_OWN_USE:
                        {
                            break;
                        }
                    case Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT:
                        {
                            break;
                        }
                    case Device_t.enum_rxtx_dgtl_settings_identity.RELAYING_DIR:
                        {
                            break;
                        }
                }
            }
            // String.Empty here means the field could not be read, the identity has no string
            // form, or the stored value has no label.
            return RetVal;
        }
    }
}

/*
 * Keeps an MM-style settings block for one device address as two parsed copies: dataObject, which
 * gets edited, and rd_dataObject, which stays as parsed from the read bytes. It converts between
 * raw bytes, these objects and a list of SavingSettingsClass entries. Each operation branches on
 * structuresVersion.GetGeneralizedSettingsVer(). Version 0 uses one t_erm_settings_struct whose
 * last two bytes hold a CRC, and version 1 uses a BlockSettingsObjV1 made of parts. The byte
 * constructor runs TryParse and then GetSavingSettingsObj, and IsDataObjChanged compares the
 * serialized forms of the two copies. SetStringToEnum and GetStringForEnum translate the DEV_TYPE
 * field to and from its display labels.
 */
using CommClassLib.Device.DevDataTypes.BlockSettings;
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CommClassLib.Device
{
    /// <summary>
    /// Addr, DevType, DevSub, BlockNum, structuresVersion, data_array, dataObject, rd_dataObject,
    /// lst_SavingSettingsObj and _Parsed are not declared here, so they come from
    /// BlockSettingsAbstract.
    /// </summary>
    public class BlockSettingsERM : BlockSettingsAbstract
    {
        #region Конструктор
        /// <summary>
        /// Creates the block from bytes read at _addr. Type, subtype and block number are all
        /// decoded from that one address byte by Device_t helpers.
        /// </summary>
        public BlockSettingsERM(byte _addr, byte[] _data, Device_t.StructuresVersion _structuresVersion)
        {
            Addr = _addr;
            DevType = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_addr);
            DevSub = Device_t.GetDeviceSubTypeFromDevAdd(_addr);
            BlockNum = Device_t.GetBlockNum_b(_addr); 
            // structuresVersion must be stored before TryParse, because parsing chooses the layout
            // from it.
            structuresVersion = _structuresVersion;
            data_array = _data;
            // With null data nothing is parsed, and the entry list is built only if TryParse
            // reports success.
            if (_data != null)
            {
                if (TryParse(_data))
                {
                    lst_SavingSettingsObj = GetSavingSettingsObj();
                }
            }
        }

        /// <summary>
        /// Creates the block from an already built entry list and marks it parsed at once.
        /// structuresVersion, data_array and dataObject are not assigned by this constructor.
        /// </summary>
        public BlockSettingsERM(byte _addr, List<SavingSettingsClass> lst_ssc)
        {
            lst_SavingSettingsObj = lst_ssc;
            Addr = _addr;
            DevType = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_addr);
            DevSub = Device_t.GetDeviceSubTypeFromDevAdd(_addr);
            BlockNum = Device_t.GetBlockNum_b(_addr); 
            _Parsed = true;
        }
        #endregion

        #region Работа с настройками объекта данных по параметрам из настроек.
        /// <summary>
        /// Splits the editable object into SavingSettingsClass entries, each bound to Addr. Version
        /// 0 yields one entry that wraps the whole structure. Version 1 yields one entry per
        /// PartOfSettings in list order, so a V1 object with three parts gives three entries. A
        /// null or unparsed version, or any other version number, gives an empty list rather than
        /// null.
        /// </summary>
        public override List<SavingSettingsClass> GetSavingSettingsObj()
        {
            List<SavingSettingsClass> lst_ssc = new List<SavingSettingsClass>();
            if (structuresVersion != null)
            {
                if (structuresVersion.IsParsed)
                {
                    if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                    {
                        object _dataObject = dataObject;
                        SavingSettingsClass ssc = new SavingSettingsClass(Addr, _dataObject);
                        lst_ssc.Add(ssc);
                    }
                    else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                    {
                        // The cast expects dataObject to be the BlockSettingsObjV1 that TryParse
                        // creates for version 1.
                        Device_t.BlockSettingsObjV1 bsc_v1 = (Device_t.BlockSettingsObjV1)dataObject;
                        foreach (Device_t.PartOfSettings pos in bsc_v1.lst_partOfSettings)
                        {
                            object _dataObject = pos.dataStruct;
                            SavingSettingsClass ssc = new SavingSettingsClass(Addr, _dataObject);
                            lst_ssc.Add(ssc);
                        }
                    }
                }
            }
            return lst_ssc;
        }

        /// <summary>
        /// Pushes the entries of lst_SavingSettingsObj back into the data, which is the reverse of
        /// GetSavingSettingsObj. Returns true only for version 0 or 1; otherwise nothing is written
        /// and false is returned.
        /// </summary>
        public override bool UpdateDataObj()
        {
            bool res = false;
            if (structuresVersion != null)
            {
                if (structuresVersion.IsParsed)
                {
                    if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                    {
                        // dataObject itself is passed by ref, so SetFieldDataToObj may replace the
                        // boxed object.
                        foreach (SavingSettingsClass ssc in lst_SavingSettingsObj)
                        {
                            ssc.SetFieldDataToObj(ref dataObject, -1);
                        }
                        res = true;
                    }
                    else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                    {
                        Device_t.BlockSettingsObjV1 bsc_v1 = (Device_t.BlockSettingsObjV1)dataObject;
                        // Each part's dataStruct is taken into a local variable, and every entry,
                        // not just the one built from that part, is applied to it.
                        foreach (Device_t.PartOfSettings pos in bsc_v1.lst_partOfSettings)
                        {
                            object _dataObject = pos.dataStruct;
                            foreach (SavingSettingsClass ssc in lst_SavingSettingsObj)
                            {
                                ssc.SetFieldDataToObj(ref _dataObject, -1);
                            }
                        }
                        res = true;
                    }

                }
            }
            return res;
        }

        /// <summary>
        /// Serializes the editable copy into the bytes to send. In version 0 the structure is
        /// marshalled, its last two bytes are cut, and CRC16 is computed over the rest and put in
        /// crc. The structure is then marshalled again, so a 40-byte structure gets a CRC over
        /// bytes 0–37 and comes back as 40 bytes. Version 1 delegates to GetByteArray, and any
        /// other case gives an empty array.
        /// </summary>
        public override byte[] GetSettingsArrayToSent()
        {
            byte[] res = new byte[0];
            if (structuresVersion != null)
            {
                if (structuresVersion.IsParsed)
                {
                    if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                    {
                        byte[] res_data = CommonUtils.MarshallStructToArray(dataObject);
                        Array.Resize(ref res_data, res_data.Length - 2);
                        // The CRC goes into the cast value ret_st_sett, and the result is
                        // marshalled from that value, so the returned bytes carry the new CRC.
                        Device_t.t_erm_settings_struct ret_st_sett = (Device_t.t_erm_settings_struct)dataObject;
                        ret_st_sett.crc = (ushort)CrcTool.CRC16ArrTable(res_data, res_data.Length);
                        res = CommonUtils.MarshallStructToArray(ret_st_sett);
                    }
                    else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                    {
                        Device_t.BlockSettingsObjV1 bsc_v1 = (Device_t.BlockSettingsObjV1)dataObject;
                        res = bsc_v1.GetByteArray();
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Applies the same serialization as GetSettingsArrayToSent, but to rd_dataObject, so both
        /// arrays come out in the same format and can be compared byte for byte.
        /// </summary>
        public override byte[] GetSettingsRdArray()
        {
            byte[] res = new byte[0];
            if (structuresVersion != null)
            {
                if (structuresVersion.IsParsed)
                {
                    if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                    {
                        byte[] res_data = CommonUtils.MarshallStructToArray(rd_dataObject);
                        Array.Resize(ref res_data, res_data.Length - 2);
                        Device_t.t_erm_settings_struct ret_st_sett = (Device_t.t_erm_settings_struct)rd_dataObject;
                        ret_st_sett.crc = (ushort)CrcTool.CRC16ArrTable(res_data, res_data.Length);
                        res = CommonUtils.MarshallStructToArray(ret_st_sett);
                    }
                    else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                    {
                        Device_t.BlockSettingsObjV1 bsc_v1 = (Device_t.BlockSettingsObjV1)rd_dataObject;
                        res = bsc_v1.GetByteArray();
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Для блоков мониторинга проверяем только со сравнением первых байт, т.к. КРС в них различается из-за специфики их реализации.
        /// </summary>
        /// <returns></returns>
        public override bool IsDataObjChanged()
        {
            // Empty arrays appear when the version is unusable, and the Resize calls for version 0
            // are then skipped.
            byte[] sett_data_arr = GetSettingsArrayToSent();
            byte[] sett_rd_data_arr = GetSettingsRdArray();
            // In version 0 both arrays end in their recomputed CRC, so a 40-byte pair is compared
            // on its first 38 bytes. Version 1 arrays are compared whole.
            if (structuresVersion != null && structuresVersion.IsParsed && structuresVersion.GetGeneralizedSettingsVer() == 0)
            {
                Array.Resize(ref sett_data_arr, sett_data_arr.Length - 2);
                Array.Resize(ref sett_rd_data_arr, sett_rd_data_arr.Length - 2);
            }
            if (!CommonUtils.ByteArraysAreEqual(sett_data_arr, sett_rd_data_arr))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Applies the entry list to the data and then rebuilds the list from the data through
        /// GetSavingSettingsObj. Any exception is swallowed and reported as false, including an
        /// InvalidCastException from the version 1 cast when dataObject is of another type. A null
        /// or unparsed version returns true without doing anything.
        /// </summary>
        public override bool ConvertLstSscToprimaryStruct()
        {
            try
            {
                if (structuresVersion != null)
                {
                    if (structuresVersion.IsParsed)
                    {
                        if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                        {
                            // Entries are applied through _dataObject, a local reference taken
                            // from dataObject. The loop is skipped when either the list or
                            // dataObject is null.
                            object _dataObject = dataObject;
                            if (lst_SavingSettingsObj != null)
                            {
                                if (dataObject != null)
                                {
                                    foreach (SavingSettingsClass ssc in lst_SavingSettingsObj)
                                    {
                                        ssc.SetFieldDataToObj(ref _dataObject, -1);
                                    }
                                }
                            }
                        }
                        else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                        {
                            // Every entry is applied to each part's dataStruct in turn through a
                            // local variable, with the same two null checks.
                            Device_t.BlockSettingsObjV1 bsc_v1 = (Device_t.BlockSettingsObjV1)dataObject;
                            foreach (Device_t.PartOfSettings pos in bsc_v1.lst_partOfSettings)
                            {
                                object _dataObject = pos.dataStruct;
                                if (lst_SavingSettingsObj != null)
                                {
                                    if (dataObject != null)
                                    {
                                        foreach (SavingSettingsClass ssc in lst_SavingSettingsObj)
                                        {
                                            ssc.SetFieldDataToObj(ref _dataObject, -1);
                                        }
                                    }
                                }
                            }
                        }
                        // This rebuild runs for any parsed version, so the list is replaced even
                        // when nothing was applied, and it becomes empty for a version other than
                        // 0 or 1.
                        lst_SavingSettingsObj = GetSavingSettingsObj();
                    }
                }
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Parses _data twice into separate objects: dataObject for editing, and rd_dataObject as
        /// the read baseline that IsDataObjChanged compares against. Success means dataObject is
        /// non-null afterwards, and the result is also stored in _Parsed.
        /// </summary>
        public override bool TryParse(byte[] _data)
        {
            bool res = false;
            if (structuresVersion != null)
            {
                if (structuresVersion.IsParsed)
                {
                    if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                    {
                        dataObject = (Device_t.t_erm_settings_struct)CommonUtils.MarshallArrayToStruct(_data, typeof(Device_t.t_erm_settings_struct));
                        rd_dataObject = (Device_t.t_erm_settings_struct)CommonUtils.MarshallArrayToStruct(_data, typeof(Device_t.t_erm_settings_struct));
                    }
                    else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                    {
                        dataObject = new Device_t.BlockSettingsObjV1(_data);
                        rd_dataObject = new Device_t.BlockSettingsObjV1(_data);
                    }
                    // For a version other than 0 or 1 neither field is assigned above, so the
                    // result depends on what dataObject already held.
                    if (dataObject != null) { res = true; }
                }
            }
            _Parsed = res;
            return res;
        }

        /// <summary>
        /// Converts DEV_TYPE display text into a t_erm_type_enum value and stores it with
        /// SetSettingsValueFromObject. Identities that are not enum_erm_settings_identity.DEV_TYPE
        /// return false and write nothing.
        /// </summary>
        public override bool SetStringToEnum(IdentityStruct identity, string str)
        {
            bool res = false;
            if (identity.PoleIdentity is Device_t.enum_erm_settings_identity)
            {
                switch ((Device_t.enum_erm_settings_identity)identity.PoleIdentity)
                {
                    case Device_t.enum_erm_settings_identity.DEV_TYPE:
                            // val starts at ERM_TYPE_NONE, so text that matches none of the four
                            // labels still writes NONE while the method returns false.
                            Device_t.t_erm_type_enum val = Device_t.t_erm_type_enum.ERM_TYPE_NONE;
                            if (str == "Не определен")
                            {
                                val = Device_t.t_erm_type_enum.ERM_TYPE_NONE;
                                res = true;
                            }
                            else if (str == "Левый")
                            {
                                val = Device_t.t_erm_type_enum.ERM_TYPE_LEFT;
                                res = true;
                            }
                            else if (str == "Правый")
                            {
                                val = Device_t.t_erm_type_enum.ERM_TYPE_RIGHT;
                                res = true;
                            }
                            else if (str == "Режим без блокировки выходных реле")
                            {
                                val = Device_t.t_erm_type_enum.ERM_TYPE_NOBLOCK;
                                res = true;
                            }
                            else
                            {
                                res = false;
                            }
                            // Version 0 stores the value as a byte, so the enum is narrowed first.
                            // A null version or any other version passes the enum value unchanged.
                            if (structuresVersion != null && structuresVersion.GetGeneralizedSettingsVer() == 0)
                            {
                                SetSettingsValueFromObject(identity, (byte)val);
                            }
                            else
                            {
                                SetSettingsValueFromObject(identity, val);
                            }
                        break;
                }
            }
            return res;
        }

        /// <summary>
        /// Reads DEV_TYPE through GetSettingsField and maps it back to the labels that
        /// SetStringToEnum accepts. Returns an empty string for other identities, when the field
        /// cannot be read, or for a value outside the four known members.
        /// </summary>
        public override string GetStringForEnum(IdentityStruct identity)
        {
            string res = "";
            if (identity.PoleIdentity is Device_t.enum_erm_settings_identity)
            {
                switch ((Device_t.enum_erm_settings_identity)identity.PoleIdentity)
                {
                    case Device_t.enum_erm_settings_identity.DEV_TYPE:
                        {
                            bool ret = GetSettingsField(identity, out object obj);
                            if (ret)
                            {
                                // The object read is unboxed straight to t_erm_type_enum.
                                Device_t.t_erm_type_enum val = (Device_t.t_erm_type_enum)obj;
                                switch (val)
                                {
                                    case Device_t.t_erm_type_enum.ERM_TYPE_NONE:
                                        res = "Не определен";
                                        break;
                                    case Device_t.t_erm_type_enum.ERM_TYPE_LEFT:
                                        res = "Левый";
                                        break;
                                    case Device_t.t_erm_type_enum.ERM_TYPE_RIGHT:
                                        res = "Правый";
                                        break;
                                    case Device_t.t_erm_type_enum.ERM_TYPE_NOBLOCK:
                                        res = "Режим без блокировки выходных реле";
                                        break;
                                }
                            }
                        }
                        break;
                }
            }
            return res;
        }
        #endregion
    }
}

/*
 * Holds one block's settings, decoded from a raw byte array into two objects: an editable one
 * (dataObject) and a second copy (rd_dataObject) built from the same bytes. The layout is chosen
 * by the generalized settings version that structuresVersion reports, and only versions 0 and 1
 * are handled. The parsing constructor derives the type, subtype and block number from the
 * address, parses the bytes, and wraps the decoded structures in a SavingSettingsClass list. Edits
 * made through that list are written back by UpdateDataObj or ConvertLstSscToprimaryStruct. Change
 * detection serializes both objects and compares the bytes. The two string methods translate two
 * enumerated fields between their stored values and display text.
 */
using System;
using System.Collections.Generic;
using static CommClassLib.Device.Device_t;
namespace CommClassLib.Device
{
    public class BlockSettingsCommon : CommClassLib.Device.BlockSettingsAbstract
    {
        /// <summary>
        /// Passed to both settings parsers in TryParse, so it must be assigned before TryParse
        /// runs.
        /// </summary>
        CommonDevProperties DevProperties = null;
        //Конструктор для парсинга массива
        public BlockSettingsCommon(byte _addr, byte[] _data, StructuresVersion _structuresVersion, CommonDevProperties _dev_properties)
        {
            Addr = _addr;
            // The type, subtype and block number are all derived from the single address byte
            // through the Device_t helpers.
            DevType = (Utils.t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_addr);
            DevSub = Device_t.GetDeviceSubTypeFromDevAdd(_addr);
            BlockNum = Device_t.GetBlockNum_b(_addr);
            // structuresVersion and DevProperties are assigned before TryParse is called because
            // TryParse reads both. If structuresVersion were still null there, parsing would
            // return false and no settings list would be built.
            structuresVersion = _structuresVersion;
            data_array = _data;
            DevProperties = _dev_properties;
            // With null data, TryParse is never called, so _Parsed and lst_SavingSettingsObj keep
            // whatever defaults the base class gives them.
            if (_data != null)
            {
                if (TryParse(_data) == true)
                {
                    // The wrapper list is built only after a successful parse, because
                    // GetSavingSettingsObj casts dataObject to the type that TryParse created.
                    lst_SavingSettingsObj = GetSavingSettingsObj();
                }
            }
        }
        //Конструктор для объекта настроек при работе с модулем медиаконвертера
        //когда достаточно ссылки на поле передаваемого типа
        public BlockSettingsCommon(byte _addr, List<DevDataTypes.BlockSettings.SavingSettingsClass> lst_ssc)
        {
            // This constructor reuses the caller's list instead of building one, and it marks the
            // object parsed without any bytes. structuresVersion and dataObject stay unset, so
            // every version-dependent method returns its empty or false result. IsDataObjChanged
            // then compares two empty arrays.
            lst_SavingSettingsObj = lst_ssc;
            // The address is decoded exactly as in the parsing constructor, so both kinds of
            // object report the same type, subtype and block number for the same address.
            Addr = _addr;
            DevType = (Utils.t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_addr);
            DevSub = Device_t.GetDeviceSubTypeFromDevAdd(_addr);
            BlockNum = Device_t.GetBlockNum_b(_addr);
            _Parsed = true;
        }
        public override List<DevDataTypes.BlockSettings.SavingSettingsClass> GetSavingSettingsObj()
        {
            List<DevDataTypes.BlockSettings.SavingSettingsClass> lst_ret = new List<DevDataTypes.BlockSettings.SavingSettingsClass>();

            // If the version is not parsed, or is neither 0 nor 1, the result is an empty list
            // rather than null.
            if (structuresVersion != null && structuresVersion.IsParsed == true)
            {
                // In version 0 the first wrapper holds the whole settings object, followed by one
                // wrapper per utility structure. For example, two entries in
                // BlockUtilitySettingsLst give a list of three.
                if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    //Внутриблочные настройки
                    object _obj = dataObject;
                    DevDataTypes.BlockSettings.SavingSettingsClass ssc = new DevDataTypes.BlockSettings.SavingSettingsClass(Addr, _obj);
                    lst_ret.Add(ssc);

                    // This cast relies on TryParse having created a CommonDevSettings_nt for
                    // version 0. The wrappers therefore refer to the same utility structures that
                    // the parent object holds.
                    foreach (UtilitySettings_nt uSett in ((CommonDevSettings_nt)dataObject).BlockUtilitySettingsLst)
                    {
                        _obj = uSett;
                        ssc = new DevDataTypes.BlockSettings.SavingSettingsClass(Addr, _obj);
                        lst_ret.Add(ssc);
                    }
                }
                else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    //Внутриблочные настройки
                    foreach (PartOfSettings pos in ((BlockSettingsObjV1)dataObject).lst_partOfSettings)
                    {
                        // In version 1 there is no wrapper for the whole object. Each
                        // PartOfSettings contributes exactly one wrapper around its dataStruct.
                        object _obj = pos.dataStruct;
                        DevDataTypes.BlockSettings.SavingSettingsClass ssc = new DevDataTypes.BlockSettings.SavingSettingsClass(Addr, _obj);
                        lst_ret.Add(ssc);
                    }
                }
            }
            return lst_ret;
        }
        public override bool UpdateDataObj()
        {
            bool ret = false;
            if (structuresVersion != null && structuresVersion.IsParsed == true)
            {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    // Every wrapper in the list is offered the whole settings object as a target,
                    // not only the wrapper built from it.
                    foreach (DevDataTypes.BlockSettings.SavingSettingsClass lssc in lst_SavingSettingsObj)
                    {
                        lssc.SetFieldDataToObj(ref dataObject);
                    }

                    // Each utility structure is then offered to every wrapper in turn, so a list
                    // of n wrappers and m utility structures makes n × (m + 1) calls.
                    foreach (UtilitySettings_nt uSett in ((CommonDevSettings_nt)dataObject).BlockUtilitySettingsLst)
                    {
                        object _obj = uSett;
                        foreach (DevDataTypes.BlockSettings.SavingSettingsClass lssc in lst_SavingSettingsObj)
                        {
                            lssc.SetFieldDataToObj(ref _obj);
                        }
                    }
                    // The method reports true once the loops finish; SetFieldDataToObj's own
                    // outcome is not checked.
                    ret = true;
                }
                else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    foreach (PartOfSettings pos in ((BlockSettingsObjV1)dataObject).lst_partOfSettings)
                    {
                        object _obj = pos.dataStruct;
                        foreach (DevDataTypes.BlockSettings.SavingSettingsClass lssc in lst_SavingSettingsObj)
                        {
                            lssc.SetFieldDataToObj(ref _obj);
                        }
                    }
                    ret = true;
                }
            }
            // The result is false only when the version is not parsed or is neither 0 nor 1.
            return ret;
        }

        public override bool IsDataObjChanged()
        {
            // Both arrays are serialized afresh on each call. Edits to dataObject therefore show
            // up as differences from the copy parsed alongside it in TryParse.
            byte[] arr_data = GetSettingsArrayToSent();
            byte[] arr_rd_data = GetSettingsRdArray();
            // Version 0 arrays end in a two-byte checksum, which is cut before comparing. For
            // example, two 34-byte arrays are compared on their first 32 bytes only.
            if (structuresVersion != null && structuresVersion.IsParsed == true && structuresVersion.GetGeneralizedSettingsVer() == 0)
            {
                //Для старых версий настроек необходимо срезать последние два байта чексуммы
                Array.Resize(ref arr_data, arr_data.Length - 2);
                Array.Resize(ref arr_rd_data, arr_rd_data.Length - 2);
            }
            // The result is true when the bytes differ, and false when they match. When the
            // version is unparsed, two empty arrays are compared, which gives false.
            if (Utils.CommonUtils.ByteArraysAreEqual(arr_data, arr_rd_data) == false)
                return true;
            else
                return false;
        }
        //Изменения в SSC список - изменения в объектах SSC Конвертирование их в первичные структуры
        public override bool ConvertLstSscToprimaryStruct()
        {
            // This does the same write-back as UpdateDataObj, with null guards, and then rebuilds
            // the wrapper list. Any exception thrown on the way is turned into a false return.
            try
            {
                if (structuresVersion != null && structuresVersion.IsParsed == true)
                {
                    if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                    {
                        object d_obj = dataObject;
                        // The guard skips only the wrapper loops. If dataObject is null, the cast
                        // in the following foreach still throws, and the catch returns false.
                        if (lst_SavingSettingsObj != null && dataObject != null)
                        {
                            foreach (DevDataTypes.BlockSettings.SavingSettingsClass lssc in lst_SavingSettingsObj)
                            {
                                lssc.SetFieldDataToObj(ref d_obj);
                            }
                        }
                        foreach (UtilitySettings_nt uSett in ((CommonDevSettings_nt)dataObject).BlockUtilitySettingsLst)
                        {
                            d_obj = uSett;
                            if (lst_SavingSettingsObj != null && dataObject != null)
                            {
                                foreach (DevDataTypes.BlockSettings.SavingSettingsClass lssc in lst_SavingSettingsObj)
                                {
                                    lssc.SetFieldDataToObj(ref d_obj);
                                }
                            }
                        }
                    }
                    else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                    {
                        foreach (PartOfSettings pos in ((BlockSettingsObjV1)dataObject).lst_partOfSettings)
                        {
                            object d_obj = pos.dataStruct;
                            if (lst_SavingSettingsObj != null && dataObject != null)
                            {
                                foreach (DevDataTypes.BlockSettings.SavingSettingsClass lssc in lst_SavingSettingsObj)
                                {
                                    lssc.SetFieldDataToObj(ref d_obj);
                                }
                            }
                        }
                    }
                    // The list is rebuilt from the current objects so that the wrappers match the
                    // structures now held, such as a changed count of utility settings.
                    lst_SavingSettingsObj = GetSavingSettingsObj();
                }
                // The method also returns true when the version is unparsed, in which case nothing
                // was converted.
                return true;
            }
            catch
            {
                // Any failure during write-back, such as a bad cast, reaches this point and yields
                // false.
                return false;
            }
        }

        //Парсинг настроек блока
        public override bool TryParse(byte[] _data)
        {
            // The result depends on the version: version 0 creates CommonDevSettings_nt objects
            // and version 1 creates BlockSettingsObjV1 objects.
            bool ret = false;
            if (structuresVersion != null && structuresVersion.IsParsed == true)
            {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    // The device type passed here is always COMMON, not the DevType derived from
                    // the address in the constructor.
                    dataObject = new CommonDevSettings_nt(Addr, CommClassLib.Utils.t_cbnt_ntwrk_dev_type.COMMON, Device_t.GetDeviceSubTypeFromDevAdd(Addr), _data, DevProperties);
                    // A second instance is built separately from the same bytes. IsDataObjChanged
                    // compares against it, so it is not meant to receive the edits made to
                    // dataObject.
                    rd_dataObject = new CommonDevSettings_nt(Addr, CommClassLib.Utils.t_cbnt_ntwrk_dev_type.COMMON, Device_t.GetDeviceSubTypeFromDevAdd(Addr), _data, DevProperties);
                }
                else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    dataObject = new BlockSettingsObjV1(_data, DevProperties);
                    rd_dataObject = new BlockSettingsObjV1(_data, DevProperties);
                }
                // For a parsed version other than 0 or 1, dataObject keeps its earlier value. The
                // result then depends only on whether that earlier value was null.
                ret = dataObject == null ? false : true;
            }
            // _Parsed always mirrors the last parse attempt, including a failure caused by an
            // unparsed version.
            _Parsed = ret;
            return ret;
        }
        public override byte[] GetSettingsArrayToSent()
        {
            // The method returns an empty array, never null, when the version is unparsed or
            // unhandled.
            byte[] arr_ret = new byte[0];
            if (structuresVersion != null && structuresVersion.IsParsed == true)
            {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    arr_ret = ((CommonDevSettings_nt)dataObject).GetByteArray();
                }
                else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    arr_ret = ((BlockSettingsObjV1)dataObject).GetByteArray();
                }
            }
            return arr_ret;
        }
        public override byte[] GetSettingsRdArray()
        {
            // This serializes the copy parsed from the original bytes, so its result stays the
            // same however dataObject is edited.
            byte[] arr_ret = new byte[0];
            if (structuresVersion != null && structuresVersion.IsParsed == true)
            {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    arr_ret = ((CommonDevSettings_nt)rd_dataObject).GetByteArray();
                }
                else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    arr_ret = ((BlockSettingsObjV1)rd_dataObject).GetByteArray();
                }
            }
            return arr_ret;
        }
        /// <summary>
        /// Получение строкового представления 
        /// </summary>
        public override string GetStringForEnum(IdentityStruct identity)
        {
            // The method returns an empty string when the field is neither of the two handled
            // identities, or when its value cannot be read.
            string ret = string.Empty;
            if (identity.PoleIdentity is enum_lpa_work_manager_identity)
            {
                switch ((enum_lpa_work_manager_identity)identity.PoleIdentity)
                {
                    case enum_lpa_work_manager_identity.LF_VERSION:
                        ValueType _val_obj;
                        if (GetSettingsValueToValueType(identity, out _val_obj) == true)
                        {
                            // The value is unboxed as the enum type. Any enum value not listed
                            // below is shown with the same text as USK_190_023_00_01.
                            switch ((LF_block_ver_core_part_t)_val_obj)
                            {
                                case LF_block_ver_core_part_t.USK_190_023_00:
                                    ret = "УСК.190.023.00";
                                    break;
                                case LF_block_ver_core_part_t.USK_190_023_00_01:
                                    ret = "УСК.190.023.00-01";
                                    break;
                                case LF_block_ver_core_part_t.USK_190_023_00_02:
                                    ret = "УСК.190.023.00-02";
                                    break;
                                case LF_block_ver_core_part_t.USK_190_020_00_041:
                                    ret = "УСК.190.020.00-041";
                                    break;
                                case LF_block_ver_core_part_t.USK_190_020_00_042:
                                    ret = "УСК.190.020.00-042";
                                    break;
                                case LF_block_ver_core_part_t.USK_190_020_00_043:
                                    ret = "УСК.190.020.00-043";
                                    break;
                                default:
                                    ret = "УСК.190.023.00-01";
                                    break;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            else if (identity.PoleIdentity is enum_fpa_identity)
            {
                switch ((enum_fpa_identity)identity.PoleIdentity)
                {
                    case enum_fpa_identity.FPA_INDI_SCENARIO:
                        ValueType _val_obj;
                        if (GetSettingsValueToValueType(identity, out _val_obj) == true)
                        {
                            // The stored scenario is a byte from 0 to 7. Any larger value matches
                            // no case and leaves the empty string.
                            switch ((byte)_val_obj)
                            {
                                case 0:
                                    ret = "По умолчанию";
                                    break;
                                case 1:
                                    ret = "СФС(x1) ЦКС(x1) Раздельно";
                                    break;
                                case 2:
                                    ret = "СФС(x2) ИЛИ";
                                    break;
                                case 3:
                                    ret = "СФС(x2) Раздельно";
                                    break;
                                case 4:
                                    ret = "ПРМ раздельно, ПРД слитно";
                                    break;
                                case 5:
                                    ret = "ВХ и ВЫХ";
                                    break;
                                case 6:
                                    ret = "Сценарий 7";
                                    break;
                                case 7:
                                    ret = "Сценарий 8";
                                    break;
                            }
                        }
                        break;
                    default: break;
                }
            }
            return ret;
        }
        /// <summary>
        /// Установка настроек из строкового представления
        /// </summary>
        public override bool SetStringToEnum(IdentityStruct identity, string str)
        {
            // This is the reverse of GetStringForEnum, using the same strings. The return value
            // says whether the string was recognised.
            bool retVal = false;
            if (identity.PoleIdentity is enum_lpa_work_manager_identity)
            {
                switch ((enum_lpa_work_manager_identity)identity.PoleIdentity)
                {
                    case enum_lpa_work_manager_identity.LF_VERSION:
                        // An unrecognised string leaves this default. The default is still written
                        // below while the method returns false.
                        LF_block_ver_core_part_t _val = LF_block_ver_core_part_t.USK_190_023_00;
                        if (str == "УСК.190.023.00")
                        {
                            _val = LF_block_ver_core_part_t.USK_190_023_00;
                            retVal = true;
                        }
                        else if (str == "УСК.190.023.00-01")
                        {
                            _val = LF_block_ver_core_part_t.USK_190_023_00_01;
                            retVal = true;
                        }
                        else if (str == "УСК.190.023.00-02")
                        {
                            _val = LF_block_ver_core_part_t.USK_190_023_00_02;
                            retVal = true;
                        }
                        else if (str == "УСК.190.020.00-041")
                        {
                            _val = LF_block_ver_core_part_t.USK_190_020_00_041;
                            retVal = true;
                        }
                        else if (str == "УСК.190.020.00-042")
                        {
                            _val = LF_block_ver_core_part_t.USK_190_020_00_042;
                            retVal = true;
                        }
                        else if (str == "УСК.190.020.00-043")
                        {
                            _val = LF_block_ver_core_part_t.USK_190_020_00_043;
                            retVal = true;
                        }
                        object _obj;
                        // The current field is read first to learn how the value is stored. A byte
                        // field receives the numeric value, while other fields receive the enum
                        // itself.
                        if (GetSettingsField(identity, out _obj) == true)
                        {
                            if (_obj is byte)
                                SetSettingsValueFromObject(identity, (byte)_val);
                            else
                                SetSettingsValueFromObject(identity, _val);
                        }
                        break;
                }
            }
            else if (identity.PoleIdentity is enum_fpa_identity)
            {
                switch ((enum_fpa_identity)identity.PoleIdentity)
                {
                    case enum_fpa_identity.FPA_INDI_SCENARIO:
                        // With no match, byte_val stays 0. Unlike the LF_VERSION branch, the value
                        // is written without first checking that the field can be read.
                        byte byte_val = 0;
                        if (str == "По умолчанию")
                        {
                            byte_val = 0;
                            retVal = true;
                        }
                        else if (str == "СФС(x1) ЦКС(x1) Раздельно")
                        {
                            byte_val = 1;
                            retVal = true;
                        }
                        else if (str == "СФС(x2) ИЛИ")
                        {
                            byte_val = 2;
                            retVal = true;
                        }
                        else if (str == "СФС(x2) Раздельно")
                        {
                            byte_val = 3;
                            retVal = true;
                        }
                        else if (str == "ПРМ раздельно, ПРД слитно")
                        {
                            byte_val = 4;
                            retVal = true;
                        }
                        else if (str == "ВХ и ВЫХ")
                        {
                            byte_val = 5;
                            retVal = true;
                        }
                        else if (str == "Сценарий 7")
                        {
                            byte_val = 6;
                            retVal = true;
                        }
                        else if (str == "Сценарий 8")
                        {
                            byte_val = 7;
                            retVal = true;
                        }
                        SetSettingsValueFromObject(identity, byte_val);
                        break;
                }
            }
            // The result is false for an unrecognised string and for any identity other than the
            // two handled here, even when a value was written.
            return retVal;
        }
    }
}

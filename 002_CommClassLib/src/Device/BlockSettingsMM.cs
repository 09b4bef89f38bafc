/*
 * Keeps an MM-style settings block for one device address as an editable object and a separate
 * object parsed from the device bytes. It moves settings between raw bytes, these objects and a
 * list of SavingSettingsClass entries. The generalized settings version decides the form. Version
 * 0 is a single t_mm_settings_struct ending in a two-byte CRC, and version 1 is a
 * BlockSettingsObjV1 holding several parts. Serializing both objects lets IsDataObjChanged detect
 * edits, and the DEV_TYPE field has its own text mapping for display.
 */
using CommClassLib.Device.DevDataTypes.BlockSettings;
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CommClassLib.Device
{
    /// <summary>
    /// All fields used here are inherited from BlockSettingsAbstract; none is declared in this
    /// class.
    /// </summary>
    public class BlockSettingsMM : BlockSettingsAbstract
    {
        #region Конструктор
        /// <summary>
        /// Creates the block from bytes read at _addr, decoding device type, subtype and block
        /// number from that address byte.
        /// </summary>
        public BlockSettingsMM(byte _addr, byte[] _data, Device_t.StructuresVersion _structuresVersion)
        {
            Addr = _addr;
            DevType = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_addr);
            DevSub = Device_t.GetDeviceSubTypeFromDevAdd(_addr);
            BlockNum = Device_t.GetBlockNum_b(_addr);
            // The version is stored first because TryParse and GetSavingSettingsObj both branch on
            // it.
            structuresVersion = _structuresVersion;
            data_array = _data;
            // A null array skips parsing; the entry list is built only after a successful parse.
            if (_data != null)
            {
                if (TryParse(_data))
                {
                    lst_SavingSettingsObj = GetSavingSettingsObj();
                }
            }
        }

        /// <summary>
        /// Creates the block from a saved entry list and sets _Parsed to true. No bytes, data
        /// object or structure version are assigned here.
        /// </summary>
        public BlockSettingsMM(byte _addr, List<SavingSettingsClass> lst_ssc)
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
        /// Produces the entry list from dataObject. Version 0 wraps the whole structure in one
        /// entry. Version 1 adds one entry per part, so two parts give two entries, all with
        /// address Addr. Other cases return an empty list rather than null.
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
                        // Version 1 requires dataObject to hold a BlockSettingsObjV1.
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
        /// Writes the entry list back into the data object. Returns true only when the version is 0
        /// or 1.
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
                        // dataObject is passed by ref, so each SetFieldDataToObj call may change
                        // or replace it.
                        foreach (SavingSettingsClass ssc in lst_SavingSettingsObj)
                        {
                            ssc.SetFieldDataToObj(ref dataObject, -1);
                        }
                        res = true;
                    }
                    else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                    {
                        Device_t.BlockSettingsObjV1 bsc_v1 = (Device_t.BlockSettingsObjV1)dataObject;
                        // For each part, every entry is applied to a local variable holding that
                        // part's dataStruct.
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
        /// Builds the bytes to send from dataObject. Version 0 marshals the structure, drops the
        /// trailing two bytes, computes CRC16 over the remainder, stores it in crc and marshals
        /// again. A 24-byte structure, for example, gets its CRC from bytes 0–21. Version 1 returns
        /// GetByteArray, and anything else returns an empty array.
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
                        // The fresh CRC is placed in ret_st_sett, and the returned bytes are
                        // marshalled from ret_st_sett.
                        Device_t.t_mm_settings_struct ret_st_sett = (Device_t.t_mm_settings_struct)dataObject;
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
        /// Serializes rd_dataObject the same way, so it can be compared directly with
        /// GetSettingsArrayToSent.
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
                        Device_t.t_mm_settings_struct ret_st_sett = (Device_t.t_mm_settings_struct)rd_dataObject;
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
            // Both arrays come back empty when the version is missing or unparsed, so there is
            // nothing to compare.
            if (structuresVersion == null || !structuresVersion.IsParsed) { return false; }
            byte[] sett_data_arr = GetSettingsArrayToSent();
            byte[] sett_rd_data_arr = GetSettingsRdArray();
            // Cutting the last two bytes of each version 0 array leaves only the settings payload
            // to compare. Version 1 arrays keep their full length.
            if (structuresVersion.GetGeneralizedSettingsVer() == 0)
            {
                Array.Resize(ref sett_data_arr, sett_data_arr.Length - 2);
                Array.Resize(ref sett_rd_data_arr, sett_rd_data_arr.Length - 2);
            }
            // Reports a change whenever ByteArraysAreEqual finds the two arrays different.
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
        /// Copies the entry list into the data object and then regenerates the list from it. An
        /// exception thrown anywhere inside is caught and gives false, while a null or unparsed
        /// version returns true with no work done.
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
                            // In version 0 the list is applied through _dataObject, a local
                            // reference to dataObject, and only when both the list and dataObject
                            // are non-null.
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
                            // In version 1 each part's dataStruct receives every entry through a
                            // local variable. A dataObject that is not a BlockSettingsObjV1 makes
                            // this cast throw, which ends in false.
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
                        // The list is regenerated for any parsed version and becomes empty for a
                        // version other than 0 or 1.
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
        /// Builds dataObject and rd_dataObject from the same bytes as two distinct objects, so
        /// edits to the first leave the baseline intact. Returns true when dataObject is non-null
        /// afterwards, and mirrors the result in _Parsed.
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
                        dataObject = (Device_t.t_mm_settings_struct)CommonUtils.MarshallArrayToStruct(_data, typeof(Device_t.t_mm_settings_struct));
                        rd_dataObject = (Device_t.t_mm_settings_struct)CommonUtils.MarshallArrayToStruct(_data, typeof(Device_t.t_mm_settings_struct));
                    }
                    else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                    {
                        dataObject = new Device_t.BlockSettingsObjV1(_data);
                        rd_dataObject = new Device_t.BlockSettingsObjV1(_data);
                    }
                    // An unknown version assigns neither field, so this test sees whatever
                    // dataObject held before.
                    if (dataObject != null) { res = true; }
                }
            }
            _Parsed = res;
            return res;
        }

        /// <summary>
        /// Maps DEV_TYPE text to t_mm_type_enum and writes it with SetSettingsValueFromObject,
        /// passing the enum value for every version. Other identities return false without writing.
        /// </summary>
        public override bool SetStringToEnum(IdentityStruct identity, string str)
        {
            bool res = false;
            if (identity.PoleIdentity is Device_t.enum_mm_settings_identity)
            {
                switch ((Device_t.enum_mm_settings_identity)identity.PoleIdentity)
                {
                    case Device_t.enum_mm_settings_identity.DEV_TYPE:
                        {
                            // Unmatched text leaves val at MM_TYPE_NONE, and that value is still
                            // written while the method returns false.
                            Device_t.t_mm_type_enum val = Device_t.t_mm_type_enum.MM_TYPE_NONE;
                            if (str == "Не определен")
                            {
                                val = Device_t.t_mm_type_enum.MM_TYPE_NONE;
                                res = true;
                            }
                            else if (str == "Кнопки")
                            {
                                val = Device_t.t_mm_type_enum.MM_TYPE_BUTTON;
                                res = true;
                            }
                            else if (str == "Ключи")
                            {
                                val = Device_t.t_mm_type_enum.MM_TYPE_SWITCH;
                                res = true;
                            }
                            else
                            {
                                res = false;
                            }
                            SetSettingsValueFromObject(identity, val);
                        }
                        break;
                }
            }
            return res;
        }

        /// <summary>
        /// Maps the stored DEV_TYPE value back to one of the three labels. An empty string is
        /// returned for other identities, for a failed read and for any unlisted value.
        /// </summary>
        public override string GetStringForEnum(IdentityStruct identity)
        {
            string res = "";
            if (identity.PoleIdentity is Device_t.enum_mm_settings_identity)
            {
                switch ((Device_t.enum_mm_settings_identity)identity.PoleIdentity)
                {
                    case Device_t.enum_mm_settings_identity.DEV_TYPE:
                        {
                            bool ret = GetSettingsField(identity, out object obj);
                            if (ret)
                            {
                                // GetSettingsField's object is unboxed directly to t_mm_type_enum.
                                Device_t.t_mm_type_enum val = (Device_t.t_mm_type_enum)obj;
                                switch (val)
                                {
                                    case Device_t.t_mm_type_enum.MM_TYPE_NONE:
                                        res = "Не определен";
                                        break;
                                    case Device_t.t_mm_type_enum.MM_TYPE_BUTTON:
                                        res = "Кнопки";
                                        break;
                                    case Device_t.t_mm_type_enum.MM_TYPE_SWITCH:
                                        res = "Ключи";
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

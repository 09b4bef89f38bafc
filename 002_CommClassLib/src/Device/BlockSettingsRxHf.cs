/*
 * Parses a device settings block from raw bytes into a structure chosen by the generalized and
 * specific settings versions in structuresVersion, and keeps an editable copy (dataObject) beside
 * an untouched as-read copy (rd_dataObject). Edits travel through lst_SavingSettingsObj:
 * GetSavingSettingsObj builds that list from the structure, and UpdateDataObj and
 * ConvertLstSscToprimaryStruct push list values back into it. GetSettingsArrayToSent and
 * GetSettingsRdArray serialize the two copies the same way, so IsDataObjChanged can compare them
 * byte by byte. SetStringToEnum and GetStringForEnum translate between display strings and stored
 * enum codes, some of them packed into bit fields of the FREQ_PLAN_NUM byte. Every version-driven
 * method does nothing useful until structuresVersion is set and parsed, and TryParse must run
 * before the array and list methods have a structure to work on.
 */
using CommClassLib.Interfaces;
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommClassLib.Device.DevDataTypes.BlockSettings;

namespace CommClassLib.Device
{
    /// <summary>
    /// Both constructors fill the fields derived from the address (Addr, DevType, DevSub,
    /// BlockNum). Only the byte-array constructor sets structuresVersion, dataObject and
    /// rd_dataObject.
    /// </summary>
    public class BlockSettingsRxHf
        : BlockSettingsAbstract
    {
        #region Constructor
        /// <summary>
        /// Builds a block from bytes read from the device. structuresVersion is stored before
        /// TryParse runs because TryParse and GetSavingSettingsObj both choose their layout from
        /// it; with the order reversed the parse would find no version and the block would stay
        /// unparsed. A null array skips parsing entirely, and a failed parse leaves
        /// lst_SavingSettingsObj unset.
        /// </summary>
        public BlockSettingsRxHf(byte _addr, byte[] _data, Device_t.StructuresVersion _structuresVersion)
        {
            Addr = _addr;
            DevType = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_addr);
            DevSub = Device_t.GetDeviceSubTypeFromDevAdd(_addr);
            BlockNum = Device_t.GetBlockNum_b(_addr);
            structuresVersion = _structuresVersion;
            // The raw array is kept as given, whether or not parsing succeeds afterwards.
            data_array = _data;
            if (_data != null)
            {
                // The saving list is derived from dataObject, so it is built only once a parse has
                // produced that object.
                if (TryParse(_data))
                {
                    lst_SavingSettingsObj = GetSavingSettingsObj();
                }
            }
        }
        /// <summary>
        /// Builds a block from a saved list of setting entries with no raw bytes. No
        /// structuresVersion, dataObject or rd_dataObject is set here. The version-driven methods
        /// therefore take their fallback paths (empty arrays, empty lists, false) until those
        /// fields are supplied.
        /// </summary>
        public BlockSettingsRxHf(byte _addr, List<SavingSettingsClass> lst_ssc)
        {
            lst_SavingSettingsObj = lst_ssc;
            Addr = _addr;
            DevType = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_addr);
            DevSub = Device_t.GetDeviceSubTypeFromDevAdd(_addr);
            BlockNum = Device_t.GetBlockNum_b(_addr);
            // The block is flagged parsed because its content arrives already split into the list,
            // not because any bytes were parsed.
            _Parsed = true;
        }
        #endregion Constructor

        #region Methods
        /// <summary>
        /// Produces one SavingSettingsClass per settings structure, each tagged with the block
        /// address. Version 0 yields a single entry that wraps the whole flat structure. Version 1
        /// yields one entry per part of the header-based object, in the order of
        /// lst_partOfSettings. Any other version, or a missing or unparsed structuresVersion,
        /// yields an empty list rather than null.
        /// </summary>
        public override List<SavingSettingsClass> GetSavingSettingsObj()
        {
            // Callers always get a list back, so they can iterate the result without a null check.
            List<SavingSettingsClass> lst_ssc_ret = new List<SavingSettingsClass>();
            if (structuresVersion != null && structuresVersion.IsParsed)
            {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    // The single entry gets dataObject itself as its structure object.
                    object dataStruct = dataObject;
                    SavingSettingsClass ssc = new SavingSettingsClass(Addr, dataStruct);
                    lst_ssc_ret.Add(ssc);
                }
                else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                {   // структура с заголовком
                    // For version 1, dataObject must hold the BlockSettingsObjV1 that TryParse
                    // builds; any other content makes this cast throw.
                    Device_t.BlockSettingsObjV1 blockSettings = (Device_t.BlockSettingsObjV1)dataObject;
                    foreach (Device_t.PartOfSettings partOfSettings in blockSettings.lst_partOfSettings)
                    {
                        object dataStruct = partOfSettings.dataStruct;
                        SavingSettingsClass ssc = new SavingSettingsClass(Addr, dataStruct);
                        lst_ssc_ret.Add(ssc);
                    }
                }
            }
            // With 3 parts in a version 1 block, the list returned here has 3 entries.
            return lst_ssc_ret;
        }
        /// <summary>
        /// Writes the values held in lst_SavingSettingsObj back into the editable structure and
        /// reports whether a known version path ran. It returns false and leaves dataObject
        /// untouched when structuresVersion is missing, unparsed or of an unknown generalized
        /// version.
        /// </summary>
        public override bool UpdateDataObj()
        {
            bool ret = false;
            if (structuresVersion != null && structuresVersion.IsParsed)
            {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    // Every entry writes into the one flat structure, so when two entries set the
                    // same field, the later one in the list wins.
                    foreach (SavingSettingsClass ssc in lst_SavingSettingsObj)
                    {
                        // dataObject is passed by reference so that SetFieldDataToObj can replace
                        // the object the field holds with the modified one.
                        ssc.SetFieldDataToObj(ref dataObject);
                    }
                    ret = true;
                }
                else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    // структура с заголовком
                    Device_t.BlockSettingsObjV1 blockSettings = (Device_t.BlockSettingsObjV1)dataObject;
                    // In version 1 every saved entry is offered to every part. With 3 parts and 2
                    // entries, SetFieldDataToObj runs 6 times, and each entry decides for itself
                    // which part it fits.
                    foreach (Device_t.PartOfSettings partOfSettings in blockSettings.lst_partOfSettings)
                    {
                        object dataStruct = partOfSettings.dataStruct;
                        foreach (SavingSettingsClass ssc in lst_SavingSettingsObj)
                        {
                            ssc.SetFieldDataToObj(ref dataStruct);
                        }
                    }
                    // True here means only that a known version path ran, not that any field
                    // changed.
                    ret = true;
                }
            }
            return ret;
        }
        /// <summary>
        /// This compares the current values against the values as read, both serialized the same
        /// way. It reports true when any byte differs. Without a parsed structuresVersion both arrays
        /// are empty, so a block built from a saved list reports no change.
        /// </summary>
        public override bool IsDataObjChanged()
        {
            // Both arrays come from the same serializer with a freshly computed CRC, so they
            // differ only where the structure contents differ.
            byte[] actual_data = GetSettingsArrayToSent();
            byte[] rd_data = GetSettingsRdArray();
            // The trim applies only to version 0, where the Get methods overwrite the last two
            // bytes with a CRC. Version 1 arrays are compared whole. Example: two 40-byte version
            // 0 arrays are compared on their first 38 bytes.
            if (structuresVersion != null && structuresVersion.IsParsed && structuresVersion.GetGeneralizedSettingsVer() == 0)
            {
                Array.Resize(ref actual_data, actual_data.Length - 2);  // CRC в конце не анализируем, там нули
                Array.Resize(ref rd_data, rd_data.Length - 2);
            }
            if (!CommonUtils.ByteArraysAreEqual(actual_data, rd_data))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Applies the saved list to the structure and then rebuilds the list from the result, so
        /// afterwards lst_SavingSettingsObj reflects the structure as it now stands. Any exception
        /// is caught and turned into false. A missing or unparsed structuresVersion changes nothing
        /// and still returns true.
        /// </summary>
        public override bool ConvertLstSscToprimaryStruct()
        {
            try
            {
                if (structuresVersion != null && structuresVersion.IsParsed)
                {
                    if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                    {
                        object dataStruct = dataObject;
                        // A block with no list or no parsed structure skips the writes but still
                        // reaches the rebuild below.
                        if (lst_SavingSettingsObj != null && dataObject != null)
                        {
                            foreach (SavingSettingsClass ssc in lst_SavingSettingsObj)
                            {
                                ssc.SetFieldDataToObj(ref dataStruct);
                            }
                        }
                    }
                    else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                    {
                        // структура с заголовком
                        Device_t.BlockSettingsObjV1 blockSettings = (Device_t.BlockSettingsObjV1)dataObject;
                        // In version 1 the cast of dataObject runs before the null check below. A
                        // null dataObject therefore throws, and the catch turns that into false.
                        foreach (Device_t.PartOfSettings partOfSettings in blockSettings.lst_partOfSettings)
                        {
                            object dataStruct = partOfSettings.dataStruct;
                            if (lst_SavingSettingsObj != null && dataObject != null)
                            {
                                // As in UpdateDataObj, every saved entry is offered to every part.
                                foreach (SavingSettingsClass ssc in lst_SavingSettingsObj)
                                {
                                    ssc.SetFieldDataToObj(ref dataStruct);
                                }
                            }
                        }
                    }
                    // The rebuild runs for either known version. For an unknown generalized
                    // version it replaces the list with an empty one.
                    lst_SavingSettingsObj = GetSavingSettingsObj();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Parses the bytes twice into two separate results so that edits to dataObject never reach
        /// rd_dataObject, which IsDataObjChanged uses as the as-read baseline. Generalized version
        /// 0 marshals a flat struct, with specific version 0, 1 or 2 choosing the struct type.
        /// Version 1 builds the header-based BlockSettingsObjV1. The result is false when
        /// structuresVersion is missing or unparsed, and it is also stored in _Parsed.
        /// </summary>
        public override bool TryParse(byte[] _data)
        {
            bool _ret = false;
            if (structuresVersion != null && structuresVersion.IsParsed)
            {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    // A specific version other than 0, 1 or 2 assigns neither object, so the
                    // result below then depends on whatever dataObject already held.
                    if (structuresVersion.GetSpecificSettingsVer() == 0)
                    {
                        dataObject = (Device_t.t_rx_hf_settings_struct_v000)CommonUtils.MarshallArrayToStruct(_data, typeof(Device_t.t_rx_hf_settings_struct_v000));
                        rd_dataObject = (Device_t.t_rx_hf_settings_struct_v000)CommonUtils.MarshallArrayToStruct(_data, typeof(Device_t.t_rx_hf_settings_struct_v000));
                    }
                    else if (structuresVersion.GetSpecificSettingsVer() == 1)
                    {
                        dataObject = (Device_t.t_rx_hf_settings_struct_v001)CommonUtils.MarshallArrayToStruct(_data, typeof(Device_t.t_rx_hf_settings_struct_v001));
                        rd_dataObject = (Device_t.t_rx_hf_settings_struct_v001)CommonUtils.MarshallArrayToStruct(_data, typeof(Device_t.t_rx_hf_settings_struct_v001));
                    }
                    else if (structuresVersion.GetSpecificSettingsVer() == 2)
                    {
                        dataObject = (Device_t.t_rx_hf_settings_struct_v002)CommonUtils.MarshallArrayToStruct(_data, typeof(Device_t.t_rx_hf_settings_struct_v002));
                        rd_dataObject = (Device_t.t_rx_hf_settings_struct_v002)CommonUtils.MarshallArrayToStruct(_data, typeof(Device_t.t_rx_hf_settings_struct_v002));
                    }
                }
                else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    // Two separate constructions give the editable object and the as-read object
                    // distinct top-level instances.
                    dataObject = new Device_t.BlockSettingsObjV1(_data);
                    rd_dataObject = new Device_t.BlockSettingsObjV1(_data);
                }
                // Success means only that an object exists. For version 1 this is always true once
                // the constructor returns, since new never yields null.
                _ret = dataObject != null;
            }
            // _Parsed is overwritten on every call, including with false when parsing could not
            // run.
            _Parsed = _ret;
            return _ret;
        }
        /// <summary>
        /// Serializes the editable structure into the bytes to be sent to the device. For version 0
        /// the last two bytes of the marshalled structure hold a CRC-16 computed over all the bytes
        /// before them. Version 1 leaves the whole layout to BlockSettingsObjV1.GetByteArray.
        /// Without a parsed version the result is an empty array, not null.
        /// </summary>
        public override byte[] GetSettingsArrayToSent()
        {
            // This empty array is what callers receive when no version is known. IsDataObjChanged
            // then compares two empty arrays.
            byte[] ret = new byte[0];
            if (structuresVersion != null && structuresVersion.IsParsed)
            {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    ret = CommonUtils.MarshallStructToArray(dataObject);
                    // The CRC covers ret.Length - 2 bytes, so whatever the marshalled struct held
                    // in its last two bytes is excluded from the CRC and then overwritten.
                    UInt16 struct_crc = (UInt16)CrcTool.CRC16ArrTable(ret, ret.Length - 2);
                    // The CRC is stored high byte first. A CRC of 0x1A2B gives 0x1A in the
                    // second-to-last byte and 0x2B in the last.
                    ret[ret.Length - 2] = (byte)(struct_crc >> 8);
                    ret[ret.Length - 1] = (byte)(struct_crc);
                }
                else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    // Version 1 adds no CRC here; any checksum is part of what GetByteArray
                    // produces.
                    ret = ((Device_t.BlockSettingsObjV1)dataObject).GetByteArray();
                }
            }
            return ret;
        }
        /// <summary>
        /// Serializes the as-read copy exactly as GetSettingsArrayToSent serializes the editable
        /// one, CRC included. The two arrays therefore match byte for byte when nothing was edited.
        /// </summary>
        public override byte[] GetSettingsRdArray()
        {
            byte[] ret = new byte[0];
            if (structuresVersion != null && structuresVersion.IsParsed)
            {
                if (structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    // The CRC is recomputed rather than taken from the bytes originally read,
                    // which keeps it consistent with the structure as it is marshalled now.
                    ret = CommonUtils.MarshallStructToArray(rd_dataObject);
                    UInt16 struct_crc = (UInt16)CrcTool.CRC16ArrTable(ret, ret.Length - 2);
                    ret[ret.Length - 2] = (byte)(struct_crc >> 8);
                    ret[ret.Length - 1] = (byte)(struct_crc);
                }
                else if (structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    ret = ((Device_t.BlockSettingsObjV1)rd_dataObject).GetByteArray();
                }
            }

            return ret;
        }

        /// <summary>
        /// Converts a display string into the enum code for a setting and writes that code into the
        /// structure. It handles only identities of type enum_rxtx_hf_settings_identity, and among
        /// those only FREQUENCY_PLAN_TX, FREQUENCY_PLAN_RX, FREQ_PLAN_NUM_DISP and CHANNEL_TYPE;
        /// anything else writes nothing and returns false. The return value reports whether the
        /// string was recognized, not whether the write succeeded.
        /// </summary>
        public override bool SetStringToEnum(IdentityStruct identity, string str)
        {
            bool ret = false;
            // The type test makes identities from other settings enums fall straight through to
            // return false.
            if (identity.PoleIdentity is Device_t.enum_rxtx_hf_settings_identity)
            {
                Device_t.enum_rxtx_hf_settings_identity settings_identity = (Device_t.enum_rxtx_hf_settings_identity)identity.PoleIdentity;
                switch (settings_identity)
                {
                    // FREQUENCY_PLAN_TX and FREQUENCY_PLAN_RX share the frequency-plan name table. The list
                    // of names here must stay in step with the one in GetStringForEnum, or values
                    // will not survive a round trip.
                    case Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_TX:
                    case Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_RX:
                        {
                            // An unrecognized string leaves NONE_PLAN here, and that value is
                            // still written at the end. The setting is cleared while the method
                            // returns false.
                            Device_t.F_PLAN_NbrTypeDef tmpVal = Device_t.F_PLAN_NbrTypeDef.NONE_PLAN;
                            // Matching is exact ordinal string equality, so a difference in case
                            // or spacing falls through to the final else.
                            if (str == "АНКА-АВПА прямой спектр")
                            {
                                tmpVal = Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_frwrd;
                                ret = true;
                            }
                            else if (str == "АНКА-АВПА инверсный спектр")
                            {
                                tmpVal = Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_inv;
                                ret = true;
                            }
                            else if (str == "КЕДР1 базовый")
                            {
                                tmpVal = Device_t.F_PLAN_NbrTypeDef.CEDAR_base;
                                ret = true;
                            }
                            else if (str == "СТО04")
                            {
                                tmpVal = Device_t.F_PLAN_NbrTypeDef.STO_004_base;
                                ret = true;
                            }
                            else if (str == "ТРИТОН базовый")
                            {
                                tmpVal = Device_t.F_PLAN_NbrTypeDef.TRITON_base;
                                ret = true;
                            }
                            else if (str == "ВЧТО1")
                            {
                                tmpVal = Device_t.F_PLAN_NbrTypeDef.VCHTO1;
                                ret = true;
                            }
                            else if (str == "ВЧТО2")
                            {
                                tmpVal = Device_t.F_PLAN_NbrTypeDef.VCHTO2;
                                ret = true;
                            }
                            else if (str == "2+2 совмещенный")
                            {
                                tmpVal = Device_t.F_PLAN_NbrTypeDef._2kBAND33COM_1;
                                ret = true;
                            }
                            else if (str == "КЕДР2_64КПА")
                            {
                                tmpVal = Device_t.F_PLAN_NbrTypeDef._4kBAND64COM_1;
                                ret = true;
                            }
                            else if (str == "ТРИТОН 3С/1")
                            {
                                tmpVal = Device_t.F_PLAN_NbrTypeDef._3endTRITON16COM_1;
                                ret = true;
                            }
                            else if (str == "ТРИТОН 3С/2")
                            {
                                tmpVal = Device_t.F_PLAN_NbrTypeDef._3endTRITON16COM_2;
                                ret = true;
                            }
                            else if (str == "ТРИТОН 3о/1")
                            {
                                tmpVal = Device_t.F_PLAN_NbrTypeDef._3endTRITON8COM_1;
                                ret = true;
                            }
                            else if (str == "ТРИТОН 3о/2")
                            {
                                tmpVal = Device_t.F_PLAN_NbrTypeDef._3endTRITON8COM_2;
                                ret = true;
                            }
                            else if (str == "КЕДР1КС3850")
                            {
                                tmpVal = Device_t.F_PLAN_NbrTypeDef.CEDAR_CS3600;
                                ret = true;
                            }
                            else if (str == "КЕДР1_64КПА")
                            {
                                tmpVal = Device_t.F_PLAN_NbrTypeDef.CEDAR_4kBAND64COM;
                                ret = true;
                            }
                            else if (str == "АНКА-АВПА КС3120 прямой спектр")
                            {
                                tmpVal = Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_CS3120_frwrd;
                                ret = true;
                            }
                            else if (str == "АНКА-АВПА КС3120 инверсный спектр")
                            {
                                tmpVal = Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_CS3120_inv;
                                ret = true;
                            }
                            else if (str == "АКПА (АКПА-В) прямой спектр")
                            {
                                tmpVal = Device_t.F_PLAN_NbrTypeDef.AKPA_frwrd;
                                ret = true;
                            }
                            else if (str == "АКПА (АКПА-В) инверсный спектр")
                            {
                                tmpVal = Device_t.F_PLAN_NbrTypeDef.AKPA_inv;
                                ret = true;
                            }
                            else if (str == "2кГц ТРИТОН в1")
                            {
                                tmpVal = Device_t.F_PLAN_NbrTypeDef.TRITON_v1_2kHz;
                                ret = true;
                            }
                            else if (str == "ТРИТОН 6")
                            {
                                tmpVal = Device_t.F_PLAN_NbrTypeDef.TRITON_v6;
                                ret = true;
                            }
                            else if (str == "ТРИТОН 5")
                            {
                                tmpVal = Device_t.F_PLAN_NbrTypeDef.TRITON_v5;
                                ret = true;
                            }
                            else if (str == "КЕДР1_64КПА двухчастотный")
                            {
                                tmpVal = Device_t.F_PLAN_NbrTypeDef.CEDAR_4kBAND64COM_v1;
                                ret = true;
                            }
                            else
                            {
                                ret = false;
                            }
                            // The value is passed as the plan enum itself, not as a byte.
                            SetSettingsValueFromObject(identity, tmpVal);
                            break;
                        }
                    // FREQ_PLAN_NUM_DISP is not a stored field of its own. It is a view of the low
                    // six bits of the FREQ_PLAN_NUM byte, whose top two bits carry the channel
                    // usage code that CHANNEL_TYPE writes for version 0. The current byte is read
                    // first so that those top bits survive this update.
                    case Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM_DISP:
                        {
                            // The new identity keeps Param1 and Param2 from the incoming one, so
                            // the same indexed entry is read and then written.
                            IdentityStruct identity_new = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM,
                                identity.Param1, identity.Param2);
                            GetSettingsValueToValueType(identity_new, out ValueType val_currFreqPlan);
                            // An unrecognized string leaves 0 here, so the plan bits are cleared,
                            // the top bits are kept and the method returns false.
                            byte tmpVal = 0;
                            if (str == "АНКА-АВПА прямой спектр")
                            {
                                tmpVal = (byte)Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_frwrd;
                                ret = true;
                            }
                            else if (str == "АНКА-АВПА инверсный спектр")
                            {
                                tmpVal = (byte)Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_inv;
                                ret = true;
                            }
                            else if (str == "КЕДР1 базовый")
                            {
                                tmpVal = (byte)Device_t.F_PLAN_NbrTypeDef.CEDAR_base;
                                ret = true;
                            }
                            else if (str == "СТО04")
                            {
                                tmpVal = (byte)Device_t.F_PLAN_NbrTypeDef.STO_004_base;
                                ret = true;
                            }
                            else if (str == "ТРИТОН базовый")
                            {
                                tmpVal = (byte)Device_t.F_PLAN_NbrTypeDef.TRITON_base;
                                ret = true;
                            }
                            else if (str == "ВЧТО1")
                            {
                                tmpVal = (byte)Device_t.F_PLAN_NbrTypeDef.VCHTO1;
                                ret = true;
                            }
                            else if (str == "ВЧТО2")
                            {
                                tmpVal = (byte)Device_t.F_PLAN_NbrTypeDef.VCHTO2;
                                ret = true;
                            }
                            else if (str == "2+2 совмещенный")
                            {
                                tmpVal = (byte)Device_t.F_PLAN_NbrTypeDef._2kBAND33COM_1;
                                ret = true;
                            }
                            else if (str == "КЕДР2_64КПА")
                            {
                                tmpVal = (byte)Device_t.F_PLAN_NbrTypeDef._4kBAND64COM_1;
                                ret = true;
                            }
                            else if (str == "ТРИТОН 3С/1")
                            {
                                tmpVal = (byte)Device_t.F_PLAN_NbrTypeDef._3endTRITON16COM_1;
                                ret = true;
                            }
                            else if (str == "ТРИТОН 3С/2")
                            {
                                tmpVal = (byte)Device_t.F_PLAN_NbrTypeDef._3endTRITON16COM_2;
                                ret = true;
                            }
                            else if (str == "ТРИТОН 3о/1")
                            {
                                tmpVal = (byte)Device_t.F_PLAN_NbrTypeDef._3endTRITON8COM_1;
                                ret = true;
                            }
                            else if (str == "ТРИТОН 3о/2")
                            {
                                tmpVal = (byte)Device_t.F_PLAN_NbrTypeDef._3endTRITON8COM_2;
                                ret = true;
                            }
                            else if (str == "КЕДР1КС3850")
                            {
                                tmpVal = (byte)Device_t.F_PLAN_NbrTypeDef.CEDAR_CS3600;
                                ret = true;
                            }
                            else if (str == "КЕДР1_64КПА")
                            {
                                tmpVal = (byte)Device_t.F_PLAN_NbrTypeDef.CEDAR_4kBAND64COM;
                                ret = true;
                            }
                            else if (str == "АНКА-АВПА КС3120 прямой спектр")
                            {
                                tmpVal = (byte)Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_CS3120_frwrd;
                                ret = true;
                            }
                            else if (str == "АНКА-АВПА КС3120 инверсный спектр")
                            {
                                tmpVal = (byte)Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_CS3120_inv;
                                ret = true;
                            }
                            else if (str == "АКПА (АКПА-В) прямой спектр")
                            {
                                tmpVal = (byte)Device_t.F_PLAN_NbrTypeDef.AKPA_frwrd;
                                ret = true;
                            }
                            else if (str == "АКПА (АКПА-В) инверсный спектр")
                            {
                                tmpVal = (byte)Device_t.F_PLAN_NbrTypeDef.AKPA_inv;
                                ret = true;
                            }
                            else if (str == "2кГц ТРИТОН в1")
                            {
                                tmpVal = (byte)Device_t.F_PLAN_NbrTypeDef.TRITON_v1_2kHz;
                                ret = true;
                            }
                            else if (str == "ТРИТОН 6")
                            {
                                tmpVal = (byte)Device_t.F_PLAN_NbrTypeDef.TRITON_v6;
                                ret = true;
                            }
                            else if (str == "ТРИТОН 5")
                            {
                                tmpVal = (byte)Device_t.F_PLAN_NbrTypeDef.TRITON_v5;
                                ret = true;
                            }
                            else if (str == "КЕДР1_64КПА двухчастотный")
                            {
                                tmpVal = (byte)Device_t.F_PLAN_NbrTypeDef.CEDAR_4kBAND64COM_v1;
                                ret = true;
                            }
                            else
                            {
                                ret = false;
                            }
                            // Keeps bits 6 and 7 of the current byte and ORs the plan code into
                            // the rest. Example: a current byte of 0xC3 and a plan code of 5 give
                            // (0xC3 & 0xC0) | 5 = 0xC5.
                            byte new_val = (byte)((0b11000000 & (byte)val_currFreqPlan) | tmpVal);
                            SetSettingsValueFromObject(identity_new, new_val);
                            break;
                        }
                    // First writes the channel usage code to its own field as a byte. For
                    // generalized version 0 it also packs a usage code into bits 6 and 7 of the
                    // FREQ_PLAN_NUM byte, which is where GetStringForEnum reads it back for that
                    // version.
                    case Device_t.enum_rxtx_hf_settings_identity.CHANNEL_TYPE:
                        {
                            Device_t.ch_service_usage_t tmpVal = Device_t.ch_service_usage_t.CH_DISABLED;
                            // Anything other than the four listed strings leaves CH_DISABLED in
                            // tmpVal, and that value is still written.
                            if (str == "ВЫКЛЮЧЕН")
                            {
                                tmpVal = Device_t.ch_service_usage_t.CH_DISABLED;
                                ret = true;
                            }
                            else if (str == "ПРМ")
                            {
                                tmpVal = Device_t.ch_service_usage_t.CH_RX;
                                ret = true;
                            }
                            else if (str == "ПРД")
                            {
                                tmpVal = Device_t.ch_service_usage_t.CH_TX;
                                ret = true;
                            }
                            else if (str == "ПРД/ПРМ")
                            {
                                tmpVal = Device_t.ch_service_usage_t.CH_RX_TX;
                                ret = true;
                            }
                            else
                            {
                                ret = false;
                            }
                            SetSettingsValueFromObject(identity, (byte)tmpVal);
                            // Unlike the other version checks in this class, this one does not
                            // also require IsParsed.
                            if (structuresVersion != null && structuresVersion.GetGeneralizedSettingsVer() == 0)
                            {
                                IdentityStruct identity_new = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM,
                                identity.Param1, identity.Param2);
                                // GetSettingsField returns the current FREQ_PLAN_NUM value as an
                                // object. When it reports failure, the packed bits are left as
                                // they were.
                                if (GetSettingsField(identity_new, out object val_currFreqPlan))
                                {
                                    // The second match runs over the same string with the v29
                                    // enum, and its ret replaces the one set above. A string
                                    // matched only by the first chain therefore ends with ret
                                    // false and tmpVal_v29 still at CH_RX_TX.
                                    Device_t.ch_service_usage_t_v29 tmpVal_v29 = Device_t.ch_service_usage_t_v29.CH_RX_TX;
                                    if (str == "ПРМ")
                                    {
                                        tmpVal_v29 = Device_t.ch_service_usage_t_v29.CH_RX;
                                        ret = true;
                                    }
                                    else if (str == "ПРД")
                                    {
                                        tmpVal_v29 = Device_t.ch_service_usage_t_v29.CH_TX;
                                        ret = true;
                                    }
                                    else if (str == "ПРД/ПРМ")
                                    {
                                        tmpVal_v29 = Device_t.ch_service_usage_t_v29.CH_RX_TX;
                                        ret = true;
                                    }
                                    else
                                    {
                                        ret = false;
                                    }
                                    // The mask 63 keeps the low six plan bits, and the usage code
                                    // is shifted into bits 6 and 7. Example: a current byte of
                                    // 0x05 and a usage code of 2 give 0x05 | (2 << 6) = 0x85.
                                    byte new_val = (byte)((63 & (byte)val_currFreqPlan) | ((byte)tmpVal_v29 << 6));
                                    SetSettingsValueFromObject(identity_new, new_val);
                                }
                            }
                            break;
                        }
                    default:
                        break;
                }
            }
            // ret holds the result of the last recognition step that ran in the chosen case.
            return ret;
        }
        /// <summary>
        /// Reads a setting's stored code and returns its display string, using the same strings
        /// that SetStringToEnum accepts. It returns string.Empty when the identity is of another
        /// type, when the value cannot be read, or when the code is not a named member of the
        /// matching enum. Only FREQUENCY_PLAN_TX, FREQUENCY_PLAN_RX, FREQ_PLAN_NUM_DISP and
        /// CHANNEL_TYPE produce text.
        /// </summary>
        public override string GetStringForEnum(IdentityStruct identity)
        {
            string _ret = string.Empty;
            if (identity.PoleIdentity is Device_t.enum_rxtx_hf_settings_identity)
            {
                Device_t.enum_rxtx_hf_settings_identity settings_identity = (Device_t.enum_rxtx_hf_settings_identity)identity.PoleIdentity;
                switch (settings_identity)
                {
                    case Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_TX:
                    case Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_RX:
                        {
                            // A code that is not a named member of F_PLAN_NbrTypeDef skips the
                            // switch and leaves the empty string.
                            if (GetSettingsValueToValueType(identity, out ValueType arg) && Enum.IsDefined(typeof(Device_t.F_PLAN_NbrTypeDef), arg))
                            {
                                switch ((Device_t.F_PLAN_NbrTypeDef)arg)
                                {
                                    // The NONE_PLAN text has no match in SetStringToEnum. Feeding
                                    // it back writes NONE_PLAN through that method's fallback and
                                    // returns false.
                                    case Device_t.F_PLAN_NbrTypeDef.NONE_PLAN:
                                        _ret = "Частотный план не выбран";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.CEDAR_base:
                                        _ret = "КЕДР1 базовый";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.TRITON_base:
                                        _ret = "ТРИТОН базовый";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.STO_004_base:
                                        _ret = "СТО04";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.VCHTO1:
                                        _ret = "ВЧТО1";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.VCHTO2:
                                        _ret = "ВЧТО2";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef._2kBAND33COM_1:
                                        _ret = "2+2 совмещенный";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_frwrd:
                                        _ret = "АНКА-АВПА прямой спектр";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_inv:
                                        _ret = "АНКА-АВПА инверсный спектр";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef._4kBAND64COM_1:
                                        _ret = "КЕДР2_64КПА";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef._3endTRITON16COM_1:
                                        _ret = "ТРИТОН 3С/1";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef._3endTRITON16COM_2:
                                        _ret = "ТРИТОН 3С/2";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef._3endTRITON8COM_1:
                                        _ret = "ТРИТОН 3о/1";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef._3endTRITON8COM_2:
                                        _ret = "ТРИТОН 3о/2";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.CEDAR_CS3600:
                                        _ret = "КЕДР1КС3850";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.CEDAR_4kBAND64COM:
                                        _ret = "КЕДР1_64КПА";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_CS3120_frwrd:
                                        _ret = "АНКА-АВПА КС3120 прямой спектр";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_CS3120_inv:
                                        _ret = "АНКА-АВПА КС3120 инверсный спектр";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.AKPA_frwrd:
                                        _ret = "АКПА (АКПА-В) прямой спектр";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.AKPA_inv:
                                        _ret = "АКПА (АКПА-В) инверсный спектр";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.TRITON_v1_2kHz:
                                        _ret = "2кГц ТРИТОН в1";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.TRITON_v6:
                                        _ret = "ТРИТОН 6";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.TRITON_v5:
                                        _ret = "ТРИТОН 5";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.CEDAR_4kBAND64COM_v1:
                                        _ret = "КЕДР1_64КПА двухчастотный";
                                        break;
                                }
                            }

                            break;
                        }
                    // The displayed plan comes from the low six bits of FREQ_PLAN_NUM. The top two
                    // bits, which hold the usage code, are masked off first.
                    case Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM_DISP:
                        {
                            IdentityStruct identity_new = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM,
                           -1, -1);
                            bool res = GetSettingsValueToValueType(identity_new, out ValueType val_currFreqPlan);
                            // Example: a stored byte of 0x85 gives 0x85 & 0x3F = 5, which is then
                            // looked up as a plan code. When the read fails the value is 0, but
                            // the check on res below still skips the lookup.
                            byte freqPlanNum = res ? (byte)((byte)val_currFreqPlan & 0b00111111) : (byte)0;
                            if (res && Enum.IsDefined(typeof(Device_t.F_PLAN_NbrTypeDef), freqPlanNum))
                            {
                                switch ((Device_t.F_PLAN_NbrTypeDef)freqPlanNum)
                                {
                                    // This table repeats the one above so that the masked value
                                    // gets the same strings as a directly stored plan.
                                    case Device_t.F_PLAN_NbrTypeDef.NONE_PLAN:
                                        _ret = "Частотный план не выбран";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.CEDAR_base:
                                        _ret = "КЕДР1 базовый";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.TRITON_base:
                                        _ret = "ТРИТОН базовый";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.STO_004_base:
                                        _ret = "СТО04";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.VCHTO1:
                                        _ret = "ВЧТО1";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.VCHTO2:
                                        _ret = "ВЧТО2";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef._2kBAND33COM_1:
                                        _ret = "2+2 совмещенный";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_frwrd:
                                        _ret = "АНКА-АВПА прямой спектр";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_inv:
                                        _ret = "АНКА-АВПА инверсный спектр";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef._4kBAND64COM_1:
                                        _ret = "КЕДР2_64КПА";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef._3endTRITON16COM_1:
                                        _ret = "ТРИТОН 3С/1";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef._3endTRITON16COM_2:
                                        _ret = "ТРИТОН 3С/2";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef._3endTRITON8COM_1:
                                        _ret = "ТРИТОН 3о/1";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef._3endTRITON8COM_2:
                                        _ret = "ТРИТОН 3о/2";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.CEDAR_CS3600:
                                        _ret = "КЕДР1КС3850";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.CEDAR_4kBAND64COM:
                                        _ret = "КЕДР1_64КПА";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_CS3120_frwrd:
                                        _ret = "АНКА-АВПА КС3120 прямой спектр";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.ANKA_AVPA_CS3120_inv:
                                        _ret = "АНКА-АВПА КС3120 инверсный спектр";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.AKPA_frwrd:
                                        _ret = "АКПА (АКПА-В) прямой спектр";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.AKPA_inv:
                                        _ret = "АКПА (АКПА-В) инверсный спектр";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.TRITON_v1_2kHz:
                                        _ret = "2кГц ТРИТОН в1";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.TRITON_v6:
                                        _ret = "ТРИТОН 6";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.TRITON_v5:
                                        _ret = "ТРИТОН 5";
                                        break;
                                    case Device_t.F_PLAN_NbrTypeDef.CEDAR_4kBAND64COM_v1:
                                        _ret = "КЕДР1_64КПА двухчастотный";
                                        break;
                                }
                            }

                            break;
                        }
                    // For generalized version 0 the channel usage is read from bits 6 and 7 of
                    // FREQ_PLAN_NUM, matching where SetStringToEnum packs it. Other versions read
                    // the CHANNEL_TYPE field directly.
                    case Device_t.enum_rxtx_hf_settings_identity.CHANNEL_TYPE:
                        {
                            if (structuresVersion != null && structuresVersion.GetGeneralizedSettingsVer() == 0)
                            {
                                IdentityStruct identity_new = new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM,
                                    identity.Param1, identity.Param2);
                                // If the FREQ_PLAN_NUM field cannot be read, nothing is decoded
                                // and the empty string is returned.
                                if (GetSettingsField(identity_new, out object val_currFreqPlan))
                                {
                                    // Example: 0x85 & 0xC0 = 0x80, and shifting right by 6 gives
                                    // 2, which is then checked against ch_service_usage_t_v29.
                                    byte use_local_lines = (byte)((0b11000000 & (byte)val_currFreqPlan) >> 6);
                                    if (Enum.IsDefined(typeof(Device_t.ch_service_usage_t_v29), use_local_lines))
                                    {
                                        // Only CH_RX, CH_TX and CH_RX_TX have text on this path.
                                        // Any other defined member leaves the empty string.
                                        switch ((Device_t.ch_service_usage_t_v29)use_local_lines)
                                        {
                                            case Device_t.ch_service_usage_t_v29.CH_RX:
                                                _ret = "ПРМ";
                                                break;
                                            case Device_t.ch_service_usage_t_v29.CH_TX:
                                                _ret = "ПРД";
                                                break;
                                            case Device_t.ch_service_usage_t_v29.CH_RX_TX:
                                                _ret = "ПРД/ПРМ";
                                                break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A null structuresVersion takes this path, as does any
                                // generalized version other than 0.
                                if (GetSettingsValueToValueType(identity, out ValueType arg) && Enum.IsDefined(typeof(Device_t.ch_service_usage_t), arg))
                                {
                                    switch ((Device_t.ch_service_usage_t)arg)
                                    {
                                        // Only this path has text for CH_DISABLED, and it matches
                                        // the string SetStringToEnum accepts for that value.
                                        case Device_t.ch_service_usage_t.CH_DISABLED:
                                            _ret = "ВЫКЛЮЧЕН";
                                            break;
                                        case Device_t.ch_service_usage_t.CH_RX:
                                            _ret = "ПРМ";
                                            break;
                                        case Device_t.ch_service_usage_t.CH_TX:
                                            _ret = "ПРД";
                                            break;
                                        case Device_t.ch_service_usage_t.CH_RX_TX:
                                            _ret = "ПРД/ПРМ";
                                            break;
                                    }
                                }
                            }
                            break;
                        }
                    default:
                        break;
                }
            }
            // Callers get an empty string rather than null for every unhandled case.
            return _ret;
        }

        #endregion Methods
    }
}

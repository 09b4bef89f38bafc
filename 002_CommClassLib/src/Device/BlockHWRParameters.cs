/*
 * Holds one hardware-parameters block of a device. The constructor decodes the block address into
 * a type, a subtype and a block number. It keeps two copies of the settings: an edited copy
 * (dataObject) and a read copy (rd_dataObject). It also exposes the settings as a list of
 * SavingSettingsClass items that the base class reads and writes by identity. Every parse,
 * conversion and serialization step branches on GetGeneralizedSettingsVer: version 0 treats the
 * data as one marshalled struct, and version 1 treats it as a BlockHWRParametersObjV1 with a list
 * of parts. Edits go into the saving list, UpdateDataObj copies them back into dataObject, and
 * IsDataObjChanged compares the bytes to send with the bytes read.
 */
using CommClassLib.Device.DevDataTypes.BlockSettings;
using CommClassLib.Utils;
using System;
using System.Collections.Generic;

namespace CommClassLib.Device
{
    public class BlockHWRParameters : BlockSettingsAbstract
    {
        /// <summary>
        /// Creates a block with no address, structure version or data that still reports Parsed as
        /// true, so the structure version and saving list have to be supplied afterwards through
        /// the public base members.
        /// </summary>
        public BlockHWRParameters()
        {
            _Parsed = true;
        }
        public BlockHWRParameters(byte _addr, byte[] _data, Device_t.StructuresVersion _structuresVersion)
        {
            // The device type, subtype and block number are all derived from this one address byte
            // by Device_t helpers.
            this.Addr = _addr;
            this.DevType = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_addr);
            this.DevSub = Device_t.GetDeviceSubTypeFromDevAdd(_addr);
            this.BlockNum = Device_t.GetBlockNum_b(_addr);
            this.structuresVersion = _structuresVersion;
            // The raw bytes are kept as given, even when parsing later fails.
            this.data_array = _data;

            // structuresVersion is assigned above because TryParse chooses its layout from it;
            // with null data or a failed parse, the saving list stays the empty list created by
            // the base class.
            if (_data != null)
            {
                if (TryParse(_data))
                {
                    this.lst_SavingSettingsObj = GetSavingSettingsObj();
                }
            }
        }
        /// <summary>
        /// Wraps the edited copy for field-level access. Version 0 gives one item over the whole
        /// dataObject, version 1 gives one item per part, and an unparsed or other structure
        /// version gives an empty list.
        /// </summary>
        public override List<DevDataTypes.BlockSettings.SavingSettingsClass> GetSavingSettingsObj()
        {
            var lst_ret = new List<DevDataTypes.BlockSettings.SavingSettingsClass>();
            if (this.structuresVersion != null && this.structuresVersion.IsParsed)
            {
                if (this.structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    var data = this.dataObject;
                    var ssc = new DevDataTypes.BlockSettings.SavingSettingsClass(this.Addr, data);
                    lst_ret.Add(ssc);
                }
                else
                if (this.structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    // Each part yields its own item, all carrying the same block address, so a
                    // block with three parts gives three list items.
                    foreach (var partOfSettings in ((Device_t.BlockHWRParametersObjV1)dataObject).lst_partOfSettings)
                    {
                        object data = partOfSettings.dataStruct;
                        var ssc = new DevDataTypes.BlockSettings.SavingSettingsClass(this.Addr, data);
                        lst_ret.Add(ssc);
                    }
                }
            }

            return lst_ret;
        }

        /// <summary>
        /// Pushes the values held in the saving list back into dataObject so the serialization
        /// methods see the edits; returns false when the structure version is missing, unparsed or
        /// neither 0 nor 1.
        /// </summary>
        public override bool UpdateDataObj()
        {
            var ret = false;
            if (this.structuresVersion != null && this.structuresVersion.IsParsed)
            {
                if (this.structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    foreach (var ssc in lst_SavingSettingsObj)
                    {
                        ssc.SetFieldDataToObj(ref dataObject, -1);
                    }
                    ret = true;
                }
                else
                if (this.structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    // Every saving item is applied to every part, so a part only takes the fields
                    // that belong to it as decided inside SetFieldDataToObj.
                    foreach (var partOfSettings in ((Device_t.BlockHWRParametersObjV1)dataObject).lst_partOfSettings)
                    {
                        object data = partOfSettings.dataStruct;
                        foreach (var ssc in lst_SavingSettingsObj)
                        {
                            ssc.SetFieldDataToObj(ref data, -1);
                        }
                    }
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Serializes the edited copy: version 0 marshals dataObject as a struct, version 1 asks
        /// the parts object for its byte array, and any other case gives an empty array.
        /// </summary>
        public override byte[] GetSettingsArrayToSent()
        {
            byte[] data = new byte[0];
            if (this.structuresVersion != null && this.structuresVersion.IsParsed)
            {
                if (this.structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    data = CommonUtils.MarshallStructToArray(dataObject);
                }
                else
                if (this.structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    data = ((Device_t.BlockHWRParametersObjV1)dataObject).GetByteArray();
                }
            }
            return data;
        }

        /// <summary>
        /// Same serialization as GetSettingsArrayToSent, applied to the copy kept as read, so the
        /// two arrays can be compared byte for byte.
        /// </summary>
        public override byte[] GetSettingsRdArray()
        {
            byte[] data = new byte[0];
            if (this.structuresVersion != null && this.structuresVersion.IsParsed)
            {
                if (this.structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                    data = CommonUtils.MarshallStructToArray(rd_dataObject);
                }
                else
                if (this.structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    data = ((Device_t.BlockHWRParametersObjV1)rd_dataObject).GetByteArray();
                }
            }
            return data;
        }

        /// <summary>
        /// Replaces the read copy with an object built from no bytes, so a later IsDataObjChanged
        /// compares the current bytes against that empty read copy rather than the ones received.
        /// </summary>
        public void MarkAsChanged()
        {
            this.rd_dataObject = new Device_t.BlockHWRParametersObjV1(new byte[0]);
        }

        /// <summary>
        /// Reports a change when the bytes that would be sent differ from the bytes read.
        /// </summary>
        public override bool IsDataObjChanged()
        {
            var arrayToSend = this.GetSettingsArrayToSent();
            var arrayToRd = this.GetSettingsRdArray();

            // In version 0 the last two bytes of both arrays are left out of the comparison; for
            // two 10-byte arrays only bytes 0 to 7 are compared.
            if (this.structuresVersion != null && this.structuresVersion.GetGeneralizedSettingsVer() == 0)
            {
                Array.Resize<byte>(ref arrayToSend, arrayToSend.Length - 2);
                Array.Resize<byte>(ref arrayToRd, arrayToRd.Length - 2);
            }
            var are_equal = CommonUtils.ByteArraysAreEqual(arrayToSend, arrayToRd);
            if (!are_equal)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Writes every saving item into dataObject as a whole without checking the structure
        /// version, matching the version 0 branch of UpdateDataObj; returns false when the list or
        /// dataObject is null.
        /// </summary>
        public override bool ConvertLstSscToprimaryStruct()
        {

            if (this.lst_SavingSettingsObj != null && this.dataObject != null)
            {
                foreach (var ssc in this.lst_SavingSettingsObj)
                {
                    ssc.SetFieldDataToObj(ref dataObject, -1);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Version 1 builds two separate objects from the same bytes, so editing dataObject leaves
        /// rd_dataObject as received. Version 0 builds nothing here, so success then depends on
        /// whether dataObject was already set. Without a parsed structure version the result is
        /// false, and _Parsed always mirrors the result.
        /// </summary>
        public override bool TryParse(byte[] _data)
        {
            var ret = false;
            if (this.structuresVersion != null && this.structuresVersion.IsParsed)
            {
                if (this.structuresVersion.GetGeneralizedSettingsVer() == 0)
                {
                }
                else
                if (this.structuresVersion.GetGeneralizedSettingsVer() == 1)
                {
                    this.dataObject = new Device_t.BlockHWRParametersObjV1(_data);
                    this.rd_dataObject = new Device_t.BlockHWRParametersObjV1(_data);
                }
                ret = this.dataObject != null;
            }
            _Parsed = ret;
            return ret;
        }

        /// <summary>
        /// Handles only the LINE_TYPE identity: the display text is mapped to a line type, written
        /// into element Param1 of the whole line-type array, and that array is stored back through
        /// SetSettingsValueFromObject.
        /// </summary>
        public override bool SetStringToEnum(IdentityStruct identity, string str)
        {
            var res = false;
            if (identity.PoleIdentity is Device_t.enum_rxtx_dgtl_settings_identity)
            {
                var dgtl_sttng_idnty = (Device_t.enum_rxtx_dgtl_settings_identity)identity.PoleIdentity;
                switch (dgtl_sttng_idnty)
                {
                    case Device_t.enum_rxtx_dgtl_settings_identity.LINE_TYPE:
                        {
                            // Text that matches neither entry keeps S_PDH_LINE_TYPE_NONE; that
                            // value is still written into the array, but the method returns false.
                            Device_t.t_d_ch_line_types t_D_Ch_L_Types = Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_NONE;
                            if (str == "8P8C (RJ45)")
                            {
                                t_D_Ch_L_Types = Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_COOPPER;
                                res = true;
                            }
                            else
                            if (str == "Оптический модуль")
                            {
                                t_D_Ch_L_Types = Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_OPTIC;
                                res = true;
                            }
                            // The field is fetched with Param1 of -1 so the whole array is read,
                            // not one element; an index at or past its length leaves the stored
                            // value unchanged.
                            this.GetSettingsField(new IdentityStruct(identity.PoleIdentity, -1, -1), out var field_val);
                            var indx = (int)(identity.Param1);
                            if (indx < ((Array)field_val).Length)
                            {
                                ((Array)field_val).SetValue((byte)t_D_Ch_L_Types, indx);
                                this.SetSettingsValueFromObject(new IdentityStruct(identity.PoleIdentity, -1, -1), field_val);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            return res;
        }

        /// <summary>
        /// Reverse of SetStringToEnum for LINE_TYPE: reads the whole line-type array and returns
        /// the text for element Param1, e.g. Param1 = 1 with element 1 equal to
        /// S_PDH_LINE_TYPE_COOPPER gives "8P8C (RJ45)". A missing field, an out-of-range index, an
        /// unlisted value or any other identity gives an empty string.
        /// </summary>
        public override string GetStringForEnum(IdentityStruct identity)
        {
            var str = string.Empty;
            if (identity.PoleIdentity is Device_t.enum_rxtx_dgtl_settings_identity)
            {
                var dgtl_sttng_idnty = (Device_t.enum_rxtx_dgtl_settings_identity)identity.PoleIdentity;
                switch (dgtl_sttng_idnty)
                {
                    case Device_t.enum_rxtx_dgtl_settings_identity.LINE_TYPE:
                        {
                            var ret = this.GetSettingsField(new IdentityStruct(identity.PoleIdentity, -1, -1), out var field_val);
                            if (ret && field_val is Array)
                            {
                                var indx = (int)(identity.Param1);
                                if (indx < ((Array)field_val).Length)
                                {
                                    var val = (Device_t.t_d_ch_line_types)((Array)field_val).GetValue(indx);
                                    switch (val)
                                    {
                                        case Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_NONE:
                                            {
                                                str = "Не определен";
                                                break;
                                            }
                                        case Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_COOPPER:
                                            {
                                                str = "8P8C (RJ45)";
                                                break;
                                            }
                                        case Device_t.t_d_ch_line_types.S_PDH_LINE_TYPE_OPTIC:
                                            {
                                                str = "Оптический модуль";
                                                break;
                                            }
                                        default: break;
                                    }
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            return str;
        }
    }
}

/*
 * Forms the base for a device block's settings. A subclass parses raw bytes into dataObject, the
 * values to send, and rd_dataObject, the values as read, and exposes them as a list of
 * SavingSettingsClass items that each hold SavingSettingsFieldClass fields. All getters, setters
 * and removals here work only on that list, never on the data objects. A field is found by its
 * PoleIdentity and Param1, and the typed getters check the boxed value's type and give 0 or null
 * on a miss. Subclasses turn the edited list back into bytes through UpdateDataObj and the
 * abstract serialization methods. Equals compares two blocks field by field over the same list.
 */
using CommClassLib.Device.DevDataTypes.BlockSettings;
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace CommClassLib.Device
{
    public abstract class BlockSettingsAbstract
    {
        /// <summary>
        /// Selects the data layout used by subclass parsing and serialization; set by a subclass
        /// constructor or by SetStructureVersion.
        /// </summary>
        protected Device_t.StructuresVersion structuresVersion;
        /// <summary>
        /// The edited copy: subclasses serialize it for sending and compare it with rd_dataObject
        /// to detect changes.
        /// </summary>
        protected object dataObject;
        protected object rd_dataObject;

        /// <summary>
        /// Set by TryParse and exposed through Parsed; NonSerialized excludes it from serializers
        /// that honour that attribute.
        /// </summary>
        [NonSerialized]
        protected bool _Parsed;

        protected BlockSettingsAbstract() { }
        public abstract bool UpdateDataObj();

        public abstract bool TryParse(byte[] data);
        public abstract byte[] GetSettingsArrayToSent();
        public abstract byte[] GetSettingsRdArray();
        public abstract bool ConvertLstSscToprimaryStruct();
        public abstract string GetStringForEnum(IdentityStruct identity);
        public abstract bool IsDataObjChanged();
        public abstract bool SetStringToEnum(IdentityStruct identity, string str);
        /// <summary>
        /// Returns the version of the first part whose PartId equals partId, or 0 when dataObject
        /// is not a BlockSettingsObjV1 or no part matches, so a stored version of 0 cannot be told
        /// apart from a miss.
        /// </summary>
        public uint GetPartVersion(UtilityHeader.IdStruct partId)
        {
            if (dataObject is Device_t.BlockSettingsObjV1)
            {
                var settingsObj = dataObject as Device_t.BlockSettingsObjV1;
                var partsLst = settingsObj.lst_partOfSettings;
                foreach (var part in partsLst)
                {
                    if (part.PartId == partId)
                    {
                        return part.PartVersion;
                    }
                }
            }
            return 0;
        }
        public abstract List<DevDataTypes.BlockSettings.SavingSettingsClass> GetSavingSettingsObj();
        /// <summary>
        /// The settings that every lookup, setter and Equals works on; it starts empty, and
        /// ReplaceSscLst swaps in the caller's list rather than copying it.
        /// </summary>
        public List<DevDataTypes.BlockSettings.SavingSettingsClass> lst_SavingSettingsObj = new List<DevDataTypes.BlockSettings.SavingSettingsClass>();
        protected byte Addr;
        protected Utils.t_cbnt_ntwrk_dev_type DevType;
        public t_cbnt_ntwrk_dev_subtype DevSub;
        protected byte BlockNum;
        protected byte[] data_array;

        /// <summary>
        /// ToArray builds a new array, so adding to or removing from the result leaves the list
        /// unchanged, while the items themselves are shared.
        /// </summary>
        public object[] GetObjectArrayToSaving()
        {
            var array = lst_SavingSettingsObj.ToArray();
            return array;
        }

        public void AddSscToLst(DevDataTypes.BlockSettings.SavingSettingsClass ssc)
        {
            lst_SavingSettingsObj.Add(ssc);
        }

        /// <summary>
        /// Stores the caller's list itself, so later changes the caller makes to it also show up
        /// here.
        /// </summary>
        public void ReplaceSscLst(List<DevDataTypes.BlockSettings.SavingSettingsClass> lst_ssc)
        {
            lst_SavingSettingsObj = lst_ssc;
        }

        public byte GetAddr()
        {
            return Addr;
        }

        public t_cbnt_ntwrk_dev_type GetBlockType()
        {
            return DevType;
        }

        public t_cbnt_ntwrk_dev_subtype GetBlockSubtype()
        {
            return DevSub;
        }
        /// <summary>
        /// Only value-type fields are converted, using their own ToString; arrays, other reference
        /// types and misses give false and an empty string.
        /// </summary>
        public bool GetSettingsValueToString(IdentityStruct identity, out string str_val)
        {
            var ret = GetSettingsField(identity, out object val);
            if (ret)
            {
                if (val != null && val.GetType().IsValueType)
                {
                    var val_val = (ValueType)val;
                    str_val = val_val.ToString();
                    return true;
                }
            }
            str_val = string.Empty;
            return false;
        }
        /// <summary>
        /// Only replaces the reference; nothing is reparsed here.
        /// </summary>
        public void SetStructureVersion(Device_t.StructuresVersion _sver)
        {
            this.structuresVersion = _sver;
        }

        public bool TryGetSettingsValueType(out ValueType v, object pole_identity, object param1, object param2)
        {
            var identity = new IdentityStruct(pole_identity, param1, param2);
            return GetSettingsValueToValueType(identity, out v);
        }
        public bool GetSettingsValueToValueType(IdentityStruct identity, out ValueType val_val)
        {
            var ret = GetSettingsField(identity, out object val);
            if (ret)
            {
                if (val != null && val.GetType().IsValueType)
                {
                    val_val = (ValueType)val;
                    return true;
                }
            }
            // On a miss the out value is a boxed int 0, not a zero of the field's own type.
            val_val = (ValueType)0;
            return false;
        }
        /// <summary>
        /// Offers the new value to every saving item and returns true if at least one reported a
        /// change; a fresh SavingSettingsFieldClass is created for each item so no two items share
        /// one field object.
        /// </summary>
        public bool SetSettingsValueFromObject(IdentityStruct identity, object val)
        {
            var ret = false;
            foreach (var ssc in lst_SavingSettingsObj)
            {
                var ssfc = new DevDataTypes.BlockSettings.SavingSettingsFieldClass(identity.PoleIdentity, (int)identity.Param1, val);
                bool changedFieldInSSC = ssc.SetSavingFieldClass(identity.PoleIdentity, (int)identity.Param1, ssfc);
                if (changedFieldInSSC)
                {
                    ret = true;
                }
            }
            return ret;
        }
        public bool SetSettingsValueFromObject(object val, object pole_identity, object param1, object param2)
        {
            var identity = new IdentityStruct(pole_identity, param1, param2);
            return this.SetSettingsValueFromObject(identity, val);
        }
        /// <summary>
        /// Returns the first matching field across the items in list order; later items with the
        /// same identity are not reached.
        /// </summary>
        public bool TryGetSettingsFieldObj(IdentityStruct identity, out SavingSettingsFieldClass ssfc_obj)
        {
            foreach (var ssc in lst_SavingSettingsObj)
            {
                var field = ssc.FindField(identity.PoleIdentity, (int)identity.Param1);
                if (field != null)
                {
                    ssfc_obj = field;
                    return true;
                }
            }
            ssfc_obj = null;
            return false;
        }
        public SavingSettingsFieldClass TryGetSettingsFieldObj(IdentityStruct identity)
        {
            TryGetSettingsFieldObj(identity, out var ssfc);
            return ssfc;
        }

        /// <summary>
        /// Removes the first matching field only, writing back a new SavingFields array built from
        /// GetFieldsLst. When it is the last field of its item, the whole item leaves the list
        /// instead; an item with fields {A} is dropped, while one with {A, B} keeps {B}.
        /// </summary>
        public bool RemoveField(IdentityStruct identity)
        {
            for (int i = 0; i < lst_SavingSettingsObj.Count; i++)
            {
                var ssc = lst_SavingSettingsObj[i];
                for (int j = 0; j < ssc.SavingFields.Length; j++)
                {
                    var ssfc = ssc.SavingFields[j];
                    if (ssfc.IsThisWhatYouNeed(identity.PoleIdentity, (int)identity.Param1))
                    {
                        var removedFiel = ssc.GetFieldsLst();
                        removedFiel.RemoveAt(j);
                        if (removedFiel.Count > 0)
                        {
                            ssc.SavingFields = removedFiel.ToArray();

                        }
                        else
                        {
                            lst_SavingSettingsObj.RemoveAt(i);
                        }
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Central lookup behind every getter: takes the first field across the items that matches
        /// PoleIdentity and Param1, falling back to TryGetValueFromBaseArr when GetData gives null.
        /// On a miss val is a new plain object rather than null, so callers must test the return
        /// value or the value's type.
        /// </summary>
        public bool GetSettingsField(IdentityStruct identity, out object val)
        {
            foreach (var ssc in lst_SavingSettingsObj)
            {
                var field = ssc.FindField(identity.PoleIdentity, (int)identity.Param1);
                if (field != null)
                {
                    val = field.GetData();

                    if (val == null)
                    {
                        field.TryGetValueFromBaseArr(out val);
                    }
                    return true;
                }
            }
            val = new object();
            return false;
        }
        public bool ExistSettingsField(object pole_identity, object param1, object param2)
        {
            var identity = new IdentityStruct(pole_identity, param1, param2);
            return ExistSettingsField(identity);
        }
        public bool ExistSettingsField(IdentityStruct identity)
        {
            var ret = GetSettingsField(identity, out _);
            return ret;
        }
        /// <summary>
        /// Unboxes without a type test, so anything other than a boxed float, including the plain
        /// object of a miss or a boxed double, raises an exception that is caught and turned into
        /// false with v = 0.
        /// </summary>
        public bool TryGetSettingsFloat(IdentityStruct identity, out float v)
        {
            var ret = false;
            GetSettingsField(identity, out object val);
            try
            {
                v = (float)val;
                ret = true;
            }
            catch
            {
                v = 0;
                ret = false;
            }
            return ret;
        }
        public bool TryGetSettingsFloat(out float v, object pole_identity, object param1, object param2)
        {
            var identity = new IdentityStruct(pole_identity, param1, param2);
            return TryGetSettingsFloat(identity, out v);
        }
        public float GetSettingsFloat(IdentityStruct identity)
        {
            float v = 0;
            TryGetSettingsFloat(identity, out v);
            return v;
        }
        public float GetSettingsFloat(object pole_identity, object param1, object param2)
        {
            var identity = new IdentityStruct(pole_identity, param1, param2);
            return GetSettingsFloat(identity);
        }
        /// <summary>
        /// Tests the exact boxed type, so a field holding a boxed sbyte or int gives false and v =
        /// 0.
        /// </summary>
        public bool TryGetSettingsByte(IdentityStruct identity, out byte v)
        {
            var ret = GetSettingsField(identity, out object val);
            v = 0;
            if (ret)
            {
                ret = val is byte;
                if (ret)
                    v = (byte)val;
            }
            return ret;
        }
        public bool TryGetSettingsByte(out byte v, object pole_identity, object param1, object param2)
        {
            var identity = new IdentityStruct(pole_identity, param1, param2);
            return TryGetSettingsByte(identity, out v);
        }
        public byte GetSettingsByte(IdentityStruct identity)
        {
            byte v = 0;
            TryGetSettingsByte(identity, out v);
            return v;
        }
        public byte GetSettingsByte(object pole_identity, object param1, object param2)
        {
            var identity = new IdentityStruct(pole_identity, param1, param2);
            return GetSettingsByte(identity);
        }
        /// <summary>
        /// v is set only for a byte[] field, and it is the array as GetSettingsField returned it;
        /// otherwise v stays null.
        /// </summary>
        public bool TryGetSettingsBytes(IdentityStruct identity, out byte[] v)
        {
            v = null;
            var ret = GetSettingsField(identity, out object val);
            if (ret && val is byte[] val_val)
            {
                try
                {
                    v = val_val;
                    ret = true;
                }
                catch
                {
                    ret = false;
                }
            }
            return ret;
        }

        public bool TryGetSettingsBytes(out byte[] v, object pole_identity, object param1, object param2)
        {
            var identity = new IdentityStruct(pole_identity, param1, param2);
            return TryGetSettingsBytes(identity, out v);
        }
        public byte[] GetSettingsBytes(IdentityStruct identity)
        {
            TryGetSettingsBytes(identity, out var v);
            return v;
        }
        public byte[] GetSettingsBytes(object pole_identity, object param1, object param2)
        {
            var identity = new IdentityStruct(pole_identity, param1, param2);
            return GetSettingsBytes(identity);
        }
        /// <summary>
        /// Like the other typed getters below, ignores the lookup result and relies on the exact
        /// type test alone, which the plain object returned on a miss always fails.
        /// </summary>
        public bool TryGetSettingsSByte(IdentityStruct identity, out sbyte v)
        {
            GetSettingsField(identity, out object val);
            if (val != null && val is sbyte)
            {
                v = (sbyte)val;
                return true;
            }
            else
            {
                v = 0;
                return false;
            }
        }

        public bool TryGetSettingsSByte(out sbyte v, object pole_identity, object param1, object param2)
        {
            var identity = new IdentityStruct(pole_identity, param1, param2);
            return TryGetSettingsSByte(identity, out v);
        }
        public sbyte GetSettingsSByte(IdentityStruct identity)
        {
            sbyte v = 0;
            TryGetSettingsSByte(identity, out v);
            return v;
        }
        public sbyte GetSettingsSByte(object pole_identity, object param1, object param2)
        {
            var identity = new IdentityStruct(pole_identity, param1, param2);
            return GetSettingsSByte(identity);
        }
        /// <summary>
        /// Has no Try form, so a miss or a value of another type gives 0, indistinguishable from a
        /// stored 0.
        /// </summary>
        public short GetSettingsShort(IdentityStruct identity)
        {
            short val_8 = 0;
            GetSettingsField(identity, out object val);
            if (val != null && val is short)
            {
                val_8 = (short)val;
            }
            return val_8;
        }
        public short GetSettingsShort(object pole_identity, object param1, object param2)
        {
            var identity = new IdentityStruct(pole_identity, param1, param2);
            return GetSettingsShort(identity);
        }

        public bool TryGetSettingsUInt16(IdentityStruct identity, out ushort v)
        {
            GetSettingsField(identity, out object val);
            if (val != null && val is ushort)
            {
                v = (ushort)val;
                return true;
            }
            else
            {
                v = 0;
                return false;
            }

        }

        public bool TryGetSettingsUInt16(out ushort v, object pole_identity, object param1, object param2)
        {
            var identity = new IdentityStruct(pole_identity, param1, param2);
            return TryGetSettingsUInt16(identity, out v);
        }
        public ushort GetSettingsUInt16(IdentityStruct identity)
        {
            ushort v = 0;
            TryGetSettingsUInt16(identity, out v);
            return v;
        }
        public ushort GetSettingsUInt16(object pole_identity, object param1, object param2)
        {
            var identity = new IdentityStruct(pole_identity, param1, param2);
            return GetSettingsUInt16(identity);
        }
        public bool TryGetSettingsUInt32(IdentityStruct identity, out uint v)
        {
            GetSettingsField(identity, out object val);
            if (val != null && val is uint)
            {
                v = (uint)val;
                return true;
            }
            else
            {
                v = 0;
                return false;
            }
        }

        public bool TryGetSettingsUInt32(out uint v, object pole_identity, object param1, object param2)
        {
            var identity = new IdentityStruct(pole_identity, param1, param2);
            return TryGetSettingsUInt32(identity, out v);
        }
        public uint GetSettingsUInt32(IdentityStruct identity)
        {
            uint v = 0;
            TryGetSettingsUInt32(identity, out v);
            return v;
        }
        public uint GetSettingsUInt32(object pole_identity, object param1, object param2)
        {
            var identity = new IdentityStruct(pole_identity, param1, param2);
            return GetSettingsUInt32(identity);
        }
        public bool TryGetSettingsUInt64(IdentityStruct identity, out ulong v)
        {
            GetSettingsField(identity, out object val);
            if (val != null && val is ulong)
            {
                v = (ulong)val;
                return true;
            }
            else
            {
                v = 0;
                return false;
            }
        }
        public bool TryGetSettingsUInt64(out ulong v, object pole_identity, object param1, object param2)
        {
            var identity = new IdentityStruct(pole_identity, param1, param2);
            return TryGetSettingsUInt64(identity, out v);
        }
        public ulong GetSettingsUInt64(IdentityStruct identity)
        {
            ulong v = 0;
            TryGetSettingsUInt64(identity, out v);
            return v;
        }
        public ulong GetSettingsUInt64(object pole_identity, object param1, object param2)
        {
            var identity = new IdentityStruct(pole_identity, param1, param2);
            return GetSettingsUInt64(identity);
        }

        /// <summary>
        /// Accepts an array of any element type; the typed array helpers below cast this result,
        /// and a miss passes null through to them.
        /// </summary>
        public bool TryGetSettingsArray(IdentityStruct identity, out Array v)
        {
            GetSettingsField(identity, out object val);
            if (val != null && val is Array)
            {
                v = (Array)val;
                return true;
            }
            else
            {
                v = null;
                return false;
            }
        }

        public bool TryGetSettingsArray(out Array v, object pole_identity, object param1, object param2)
        {
            var identity = new IdentityStruct(pole_identity, param1, param2);
            return TryGetSettingsArray(identity, out v);
        }
        public Array GetSettingsArray(IdentityStruct identity)
        {
            Array v = null;
            TryGetSettingsArray(identity, out v);
            return v;
        }
        public Array GetSettingsArray(object pole_identity, object param1, object param2)
        {
            var identity = new IdentityStruct(pole_identity, param1, param2);
            return GetSettingsArray(identity);
        }

        public bool TryGetSettingsArrayInt32(out int[] v, object pole_identity, object param1, object param2)
        {
            var ret = this.TryGetSettingsArray(new IdentityStruct(pole_identity, param1, param2), out Array val);
            v = (int[])val;
            return ret;
        }
        public int[] GetSettingsArrayInt32(object pole_identity, object param1, object param2)
        {
            return (int[])this.GetSettingsArray(pole_identity, param1, param2);
        }

        public bool TryGetSettingsArrayUInt32(out uint[] v, object pole_identity, object param1, object param2)
        {
            var ret = this.TryGetSettingsArray(new IdentityStruct(pole_identity, param1, param2), out Array val);
            v = (uint[])val;
            return ret;
        }
        public uint[] GetSettingsArrayUInt32(object pole_identity, object param1, object param2)
        {
            return (uint[])this.GetSettingsArray(pole_identity, param1, param2);
        }

        public bool TryGetSettingsArrayUInt16(out ushort[] v, object pole_identity, object param1, object param2)
        {
            var ret = this.TryGetSettingsArray(new IdentityStruct(pole_identity, param1, param2), out Array val);
            v = (ushort[])val;
            return ret;
        }
        public ushort[] GetSettingsArrayUInt16(object pole_identity, object param1, object param2)
        {
            return (ushort[])this.GetSettingsArray(pole_identity, param1, param2);
        }

        public bool TryGetSettingsArrayInt(out int[] v, object pole_identity, object param1, object param2)
        {
            var ret = this.TryGetSettingsArray(new IdentityStruct(pole_identity, param1, param2), out Array val);
            v = (int[])val;
            return ret;
        }
        public int[] GetSettingsArrayInt(object pole_identity, object param1, object param2)
        {
            return (int[])this.GetSettingsArray(pole_identity, param1, param2);
        }
        /// <summary>
        /// Returns whatever the lookup produced, which is a new plain object on a miss, not null.
        /// </summary>
        public object GetSettingsObject(IdentityStruct identity)
        {
            GetSettingsField(identity, out var val);
            return val;
        }
        public object GetSettingsObject(object pole_identity, object param1, object param2)
        {
            var identity = new IdentityStruct(pole_identity, param1, param2);
            return GetSettingsObject(identity);
        }

        public bool Parsed { get => _Parsed; }
        public string GetStringForEnum(object pole_identity, object param1, object param2)
        {
            var identity = new IdentityStruct(pole_identity, param1, param2);
            return GetStringForEnum(identity);
        }
        /// <summary>
        /// Flattens the fields of all items in list order into a new list, keeping duplicates
        /// across items.
        /// </summary>
        public List<SavingSettingsFieldClass> GetSettingsFields()
        {
            var ret = new List<SavingSettingsFieldClass>();
            foreach (var ssc in lst_SavingSettingsObj)
            {
                ret.AddRange(ssc.SavingFields);
            }
            return ret;
        }
        /// <summary>
        /// Two blocks are equal when they have the same number of fields, the union of their
        /// identities has exactly that many entries, and each identity's value from
        /// GetSettingsField compares equal by CommonUtils.Compare. Fields {A, B} against {A, C}
        /// give a union {A, B, C} of 3, not 2, so the result is false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var pObj = this;
            var pPrgParmt = (BlockSettingsAbstract)obj;
            var fildsLst1 = pObj.GetSettingsFields();
            var fildsLst2 = pPrgParmt.GetSettingsFields();

            var ret = fildsLst1.Count == fildsLst2.Count;

            var identities = new List<IdentityStruct>();

            if (ret)
            {
                fildsLst1.ForEach(itm =>
                {
                    var identity = itm.GetIdentity();
                    if (!identities.Contains(identity))
                    {
                        identities.Add(identity);
                    }
                });
                fildsLst2.ForEach(itm =>
                {
                    var identity = itm.GetIdentity();
                    if(!identities.Contains(identity))
                    {
                        identities.Add(identity);
                    }
                });
                // A union no larger than the first block's field count means the second block adds
                // no identity the first lacks.
                ret = identities.Count == fildsLst1.Count;
            }
            if (ret)
            {
                foreach (var itm in identities)
                {
                    object val1 = null;
                    object val2 = null;
                    pObj.GetSettingsField(itm, out val1);
                    pPrgParmt.GetSettingsField(itm, out val2);
                    // Each identity is read from both blocks and the loop stops at the first
                    // unequal pair.
                    ret = CommonUtils.Compare(val1, val2);
                    if (!ret) break;
                }
            }
            return ret;
        }
    }
}

/*
 * Holds the remembered settings of one device block: its device type, subtype and block number,
 * and one SavingSettingsFieldClass per saved field. Fields are found by reflection.
 * GetFieldDataFromObj walks the public fields of a block's data object and saves every field
 * tagged with attrFieldObj. SetFieldDataToObj walks a target object the same way and writes the
 * saved values back. A field is identified by its attrFieldObj descriptor plus an index, which is
 * -1 outside arrays and the element position inside an array of structs; FindField matches on that
 * pair, so both walks must produce the same indices.
 */
using CommClassLib.Device;
using CommClassLib.Reflection;
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace CommClassLib.Device.DevDataTypes.BlockSettings
{
    [Serializable]
    public class SavingSettingsClass
    {
        /// <summary>
        /// Тип устройства
        /// </summary>
        public t_cbnt_ntwrk_dev_type DevType;
        /// <summary>
        /// Тип подустройства
        /// </summary>
        public t_cbnt_ntwrk_dev_subtype DevSubtype;
        /// <summary>
        /// Номер блока параметра (0 или 1)
        /// </summary>
        public byte BlockNum;
        /// <summary>
        /// Все поля по БС, для которых основное окно будет запоминать настройки
        /// </summary>
        public SavingSettingsFieldClass[] SavingFields;

        /// <summary>
        /// Returns a new list over the same field objects. Adding or removing items leaves
        /// SavingFields unchanged, while edits to an item show in both.
        /// </summary>
        public List<SavingSettingsFieldClass> GetFieldsLst()
        {
            List<SavingSettingsFieldClass> res = new List<SavingSettingsFieldClass>(SavingFields);
            return res;
        }

        public SavingSettingsClass()
        {
            // The ten slots start as null. FindField and SetSavingFieldClass call
            // IsThisWhatYouNeed on each slot they reach, so the slots need filling before a lookup
            // scans them.
            SavingFields = new SavingSettingsFieldClass[10];
        }

        public void SetBlockCharacteristics(t_cbnt_ntwrk_dev_type _type, t_cbnt_ntwrk_dev_subtype _subtype, byte _block_num)
        {
            DevType = _type;
            DevSubtype = _subtype;
            BlockNum = _block_num;
        }

        public SavingSettingsClass(t_cbnt_ntwrk_dev_type _type, t_cbnt_ntwrk_dev_subtype _subtype, byte _block_num, SavingSettingsFieldClass[] _savingFields)
        {
            DevType = _type;
            DevSubtype = _subtype;
            BlockNum = _block_num;
            SavingFields = _savingFields;
        }

        public SavingSettingsClass(byte addr, SavingSettingsFieldClass[] _savingFields)
        {
            // Type, subtype and block number are all decoded from the one address byte by Device_t
            // helpers, so the address fully determines the block identity.
            DevType = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
            DevSubtype = Device_t.GetDeviceSubTypeFromDevAdd(addr);
            BlockNum = Device_t.GetBlockNum_b(addr);

            SavingFields = _savingFields;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="_type"></param>
        /// <param name="_subtype"></param>
        /// <param name="_block_num">номер блока 0 или 1</param>
        /// <param name="data">Данные блока</param>
        public SavingSettingsClass(t_cbnt_ntwrk_dev_type _type, t_cbnt_ntwrk_dev_subtype _subtype, byte _block_num, object data)
        {
            DevType = _type;
            DevSubtype = _subtype;
            BlockNum = _block_num;

            // Index -1 marks the top level, outside any array.
            SavingFields = GetFieldDataFromObj(data, -1).ToArray();
        }

        public SavingSettingsClass(byte addr, object data)
        {
            DevType = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
            DevSubtype = Device_t.GetDeviceSubTypeFromDevAdd(addr);
            BlockNum = Device_t.GetBlockNum_b(addr);

            SavingFields = GetFieldDataFromObj(data, -1).ToArray();
        }

        /// <summary>
        /// Depth-first walk over the public instance fields of data_struct, in reflection order. A
        /// struct-typed field (a value type that is not an enum, primitive or array) is opened and
        /// walked with the same index. An array of structs is walked element by element, using the
        /// element position as index. Any other field, including an array of primitives or enums,
        /// is saved as one value if it carries attrFieldObj. Fields without that attribute add
        /// nothing, and null input yields an empty list.
        /// </summary>
        private List<SavingSettingsFieldClass> GetFieldDataFromObj(object data_struct, int index)
        {
            List<SavingSettingsFieldClass> fieldsLst = new List<SavingSettingsFieldClass>();
            if (data_struct != null)
            {
                FieldInfo[] fi = data_struct.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
                for (int j = 0; j < fi.Length; j++)
                {
                    Type fieldType = fi[j].FieldType;
                    if ((fieldType.IsValueType) && (!fieldType.IsEnum) && (!fieldType.IsPrimitive) && (fieldType.IsArray == false))
                    {
                        object innerData = fi[j].GetValue(data_struct);
                        fieldsLst.AddRange(GetFieldDataFromObj(innerData, index));
                    }
                    else
                    {
                        if (fieldType.IsArray)
                        {
                            Array array = (Array)fi[j].GetValue(data_struct);
                            if (array != null)
                            {
                                for (int i = 0; i < array.Length; i++)
                                {
                                    object arrayItmObj = array.GetValue(i);
                                    Type arrayItmType = arrayItmObj.GetType();
                                    if ((arrayItmType.IsValueType) && (!arrayItmType.IsEnum) && (!arrayItmType.IsPrimitive) && (arrayItmType.IsArray == false))
                                    {
                                        // Example: a field holding two structs, each with a tagged
                                        // field X, yields X at index 0 and X at index 1.
                                        fieldsLst.AddRange(GetFieldDataFromObj(arrayItmObj, i));
                                    }
                                    else
                                    {
                                        // A first element that is not a struct means the array
                                        // holds plain values. The array field's own attributes are
                                        // read, and the whole array is saved as a single value
                                        // with the current index; the break below stops after that
                                        // one entry.
                                        object[] attrs = fi[j].GetCustomAttributes(true);
                                        if (attrs.Length > 0)
                                        {
                                            for (int f = 0; f < attrs.Length; f++)
                                            {
                                                if (attrs[f].GetType() == typeof(attrFieldObj))
                                                {
                                                    attrFieldObj fieldObj = attrs[f] as attrFieldObj;
                                                    object fieldObjObj = fieldObj.GetObj();
                                                    Type objextType = fieldObjObj.GetType();

                                                    object fieldValue = fi[j].GetValue(data_struct);

                                                    fieldsLst.Add(new SavingSettingsFieldClass(fieldObjObj, index, fieldValue));
                                                }
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Each attrFieldObj on the field adds one entry, with the attribute's
                            // object as descriptor and the field's current value as data.
                            object[] attrs = fi[j].GetCustomAttributes(true);
                            if (attrs.Length != 0)
                            {
                                for (int f = 0; f < attrs.Length; f++)
                                {
                                    if (attrs[f].GetType() == typeof(attrFieldObj))
                                    {
                                        attrFieldObj fieldObj = attrs[f] as attrFieldObj;
                                        object fieldObjObj = fieldObj.GetObj();
                                        Type objextType = fieldObjObj.GetType();

                                        object fieldValue = fi[j].GetValue(data_struct);

                                        fieldsLst.Add(new SavingSettingsFieldClass(fieldObjObj, index, fieldValue));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return fieldsLst;
        }

        /// <summary>
        /// Replaces the first slot whose descriptor and index match, and reports whether one was
        /// found; with no match the array is left unchanged.
        /// </summary>
        public bool SetSavingFieldClass(object attr_obj, int index, SavingSettingsFieldClass ssfc)
        {
            bool result = false;
            for (int i = 0; i < SavingFields.Length; i++)
            {
                if (SavingFields[i].IsThisWhatYouNeed(attr_obj, index))
                {
                    SavingFields[i] = ssfc;
                    result = true;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Linear search on descriptor and index. It returns null when nothing matches, which
        /// SetFieldDataToObj treats as nothing to restore.
        /// </summary>
        public SavingSettingsFieldClass FindField(object attr_obj, int index)
        {
            SavingSettingsFieldClass result = null;
            for (int i = 0; i < SavingFields.Length; i++)
            {
                if (SavingFields[i].IsThisWhatYouNeed(attr_obj, index))
                {
                    result = SavingFields[i];
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Mirror of GetFieldDataFromObj: the same field walk and the same index rules, but each
        /// tagged field is looked up with FindField and overwritten through
        /// SavingSettingsFieldClass.GetValue. Tagged fields with no saved entry keep their current
        /// value. Returns the saved entries that were applied, in walk order. The target is passed
        /// boxed, so changes to a struct land in the box the caller holds.
        /// </summary>
        public List<SavingSettingsFieldClass> SetFieldDataToObj(ref object target_struct, int index = -1)
        {
            List<SavingSettingsFieldClass> result = new List<SavingSettingsFieldClass>();

            FieldInfo[] fi = target_struct.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
            for (int j = 0; j < fi.Length; j++)
            {
                Type fieldType = fi[j].FieldType;
                if ((fieldType.IsValueType) && (!fieldType.IsEnum) && (!fieldType.IsPrimitive) && (fieldType.IsArray == false))
                {
                    object innerData = fi[j].GetValue(target_struct);
                    result.AddRange(SetFieldDataToObj(ref innerData, index));
                    // GetValue on a struct field returns a boxed copy, so the changed copy must be
                    // written back or the nested edits would be lost.
                    fi[j].SetValue(target_struct, innerData);
                }
                else
                {
                    if (fieldType.IsArray)
                    {
                        Array array = (Array)fi[j].GetValue(target_struct);
                        if (array != null)
                        {
                            for (int i = 0; i < array.Length; i++)
                            {
                                object arrayItmObj = array.GetValue(i);
                                Type arrayItmType = arrayItmObj.GetType();
                                if ((arrayItmType.IsValueType) && (!arrayItmType.IsEnum) && (!arrayItmType.IsPrimitive) && (arrayItmType.IsArray == false))
                                {
                                    result.AddRange(SetFieldDataToObj(ref arrayItmObj, i));
                                    // The same holds for array elements: array.GetValue returns a
                                    // copy of a struct element, so it is stored back at position
                                    // i.
                                    array.SetValue(arrayItmObj, i);
                                }
                                else
                                {
                                    object[] attrs = fi[j].GetCustomAttributes(true);
                                    if (attrs.Length > 0)
                                    {
                                        for (int f = 0; f < attrs.Length; f++)
                                        {
                                            if (attrs[f].GetType() == typeof(attrFieldObj))
                                            {
                                                attrFieldObj fieldObj = attrs[f] as attrFieldObj;
                                                object fieldObjObj = fieldObj.GetObj();

                                                SavingSettingsFieldClass ssfc = FindField(fieldObjObj, index);
                                                if (ssfc != null)
                                                {
                                                    object innerData = fi[j].GetValue(target_struct);
                                                    // GetValue rebuilds the value from the saved bytes,
                                                    // using the field's current value for its type and
                                                    // shape, before the result is written back to the
                                                    // field.
                                                    ssfc.GetValue(ref innerData);
                                                    fi[j].SetValue(target_struct, innerData);
                                                    result.Add(ssfc);
                                                }
                                            }
                                        }
                                    }
                                    // As in GetFieldDataFromObj, a non-struct element means the
                                    // whole array was handled as one value, so the element loop
                                    // stops.
                                    break;
                                }
                            }

                        }
                    }
                    else
                    {
                        object[] attrs = fi[j].GetCustomAttributes(true);
                        if (attrs.Length > 0)
                        {
                            for (int f = 0; f < attrs.Length; f++)
                            {
                                if (attrs[f].GetType() == typeof(attrFieldObj))
                                {
                                    attrFieldObj fieldObj = attrs[f] as attrFieldObj;
                                    object fieldObjObj = fieldObj.GetObj();
                                    SavingSettingsFieldClass ssfc = FindField(fieldObjObj, index);
                                    if (ssfc != null)
                                    {
                                        object innerData = fi[j].GetValue(target_struct);
                                        ssfc.GetValue(ref innerData);
                                        fi[j].SetValue(target_struct, innerData);
                                        result.Add(ssfc);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
            return result;
        }
    }
}

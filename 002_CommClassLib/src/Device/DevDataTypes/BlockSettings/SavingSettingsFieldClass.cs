/*
 * Stores one saved setting in a form that survives serialization: the descriptor enum's type name
 * and numeric value, an extra index, the value's type name, its bytes and, for arrays, its
 * dimensions. The constructor turns a live value into bytes with
 * CommonUtils.MarshallStructToArray. TryGetValueFromBaseArr rebuilds a value from the stored type
 * name alone, while GetValue rebuilds into an existing target whose type and shape it reuses. The
 * Type fields are marked NonSerialized, so after deserialization only the string names remain,
 * which is why restoring goes through names.
 */
using CommClassLib.Utils;
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace CommClassLib.Device.DevDataTypes.BlockSettings
{
    [Serializable]
    public class SavingSettingsFieldClass
    {
        /// <summary>
        /// Номер поля в перечислении, используемом в качестве дескриптора класса данных
        /// </summary>
        public int FieldNumber = 0;
        [NonSerialized()]
        private Type FieldDescriptorType = typeof(Device_t.enum_rxtx_hf_settings_identity);
        /// <summary>
        /// Тип класса используемый в качестве дескриптора класса данных
        /// </summary>
        public string TypeFieldDescriptorFullName = "";
        /// <summary>
        /// Дополнительный индекс. Допустим, у нас массив однотипных структур по кол-ву передатчиков
        /// То класс данных будет элементом этого массива, индекс этой структуры в массиве и есть дополнительный параметр
        /// Так будет определяться каналы/лучи/тип лифта и т.п.
        /// </summary>
        public int AdditionalIndex1 = -1;
        /// <summary>
        /// Размер одного класса данных или если это массив классов то размер одного класса данных умноженный на число элементов
        /// двуменрного массива об этом классе данных
        /// </summary>
        public int DataLength = 0;
        /// <summary>
        /// Класс данных в виде байтового массива
        /// </summary>
        public byte[] DataArray = new byte[0];
        /// <summary>
        /// Содержит абсолютные длины массивов в случае если класс данных содержит массивы. Сделал не из-за Rank, а из-за того, что Rank одномерного вектора тоже 1.
        /// </summary>
        public int[] ArrayDimention = new int[1];
        /// <summary>
        /// Тип данных класса данных
        /// </summary>
        [NonSerialized()]
        private Type FieldDataType = typeof(int);
        /// <summary>
        /// Тип данных класса данных в виде строки
        /// </summary>
        public string TypeFieldFullName = "";

        public SavingSettingsFieldClass()
        {
        }

        /// <summary>
        /// Serializes _data only when the descriptor is an enum and the data is not null. With a
        /// non-enum descriptor the entry keeps empty bytes and the default descriptor fields, but
        /// its data type name and Data are still set.
        /// </summary>
        public SavingSettingsFieldClass(object _descriptor, int _index, object _data)
        {
            if ((_descriptor.GetType().IsEnum) && (_data != null))
            {
                FieldDescriptorType = _descriptor.GetType();
                // Only the short type Name is kept, not the full name, so later matching compares
                // short names; two descriptor enums with the same name in different namespaces
                // would compare equal.
                TypeFieldDescriptorFullName = FieldDescriptorType.Name;
                FieldNumber = Convert.ToInt32(_descriptor);
                AdditionalIndex1 = _index;

                if (_data.GetType().IsEnum)
                {
                    // Enums are stored as their Int32 value, which the restore paths read back
                    // with typeof(int).
                    DataArray = CommonUtils.MarshallStructToArray(Convert.ToInt32(_data));
                }
                else
                {
                    if (_data.GetType().IsArray)
                    {
                        Array arr = (Array)_data;
                        System.Collections.Generic.List<byte> lst = new System.Collections.Generic.List<byte>();
                        // An array whose first element is itself an array is treated as jagged.
                        // Rows are flattened one after another, and ArrayDimention records the row
                        // count and the first row's length. Example: int[2][3] packs six ints and
                        // records [2, 3].
                        if ((arr.Length > 0) && (arr.GetValue(0).GetType().IsArray))
                        {
                            for (int i = 0; i < arr.Length; i++)
                            {
                                Array arrtemp2d = (Array)arr.GetValue(i);
                                for (int j = 0; j < arrtemp2d.Length; j++)
                                {
                                    lst.AddRange(CommonUtils.MarshallStructToArray(arrtemp2d.GetValue(j)));
                                }
                            }
                            ArrayDimention = new int[] { arr.Length, ((Array)(arr.GetValue(0))).Length };
                        }
                        else
                        {
                            for (int i = 0; i < arr.Length; i++)
                            {
                                object item;
                                // char elements are widened to ushort before marshalling, giving
                                // two bytes per character; the restore paths divide by two to undo
                                // this.
                                if (arr.GetType().GetElementType() == typeof(char))
                                {
                                    item = (ushort)(char)arr.GetValue(i);
                                }
                                else
                                {
                                    item = arr.GetValue(i);
                                }
                                lst.AddRange(CommonUtils.MarshallStructToArray(item));
                            }
                            // A flat array records its single length; an empty array records [0]
                            // and stores no bytes.
                            ArrayDimention = new int[] { arr.Length };
                        }
                        DataArray = lst.ToArray();
                    }
                    else
                    {
                        DataArray = CommonUtils.MarshallStructToArray(_data);
                    }
                }
            }
            // DataLength is the total stored byte count, which the restore paths divide by element
            // size or row count.
            DataLength = DataArray.Length;
            FieldDataType = _data.GetType();
            TypeFieldFullName = FieldDataType.Name;
            // Data keeps the live object, which GetData returns as is.
            Data = _data;
        }
        /// <summary>
        /// Собираем значение из имеющихся сырых данных
        /// </summary>
        /// <param name="value">выходное значение равное null в случае когда мы не видим базовый тип</param>
        /// <returns>Возвращает смогли ли мы получить значение</returns>
        public bool TryGetValueFromBaseArr(out Object value)
        {
            // Returns false only when value is still null. Exceptions are swallowed, so a failure
            // partway leaves whatever value had been assigned by then.
            value = null;
            try
            {
                Type valueType = GetTypeFromString(TypeFieldFullName);
                if (!valueType.IsArray)
                {
                    value = Activator.CreateInstance(valueType);
                }
                else
                {
                    // Для базового массива жлдем длины массивов
                    Type baseItemType = GetValueFromBaseArr_GetItemType(valueType);
                    // The empty shell gets the saved dimensions. For example, ArrayDimention [2,
                    // 3] with item type Int32 gives an int[2][] whose rows are int[3].
                    value = GetValueFromBaseArr_CreateArray(baseItemType, ArrayDimention);
                }

                if (valueType.IsArray)
                {
                    if (((Array)value).Length > 0)
                    {
                        if (((Array)value).GetValue(0).GetType().IsArray)
                        {
                            // массив массивов

                            int cnt_sub_items = ((Array)value).Length;
                            // Each row gets an equal share of the bytes: 24 bytes over 2 rows
                            // gives 12 bytes per row, copied from offset 12 * i into a fresh row
                            // of the first row's length.
                            int len_one_item = DataLength / cnt_sub_items;
                            for (int i = 0; i < cnt_sub_items; i++)
                            {
                                Array dstarr = Array.CreateInstance(((Array)value).GetValue(0).GetType().GetElementType(), ((Array)((Array)value).GetValue(0)).Length);
                                Buffer.BlockCopy((Array)DataArray, len_one_item * i, dstarr, 0, len_one_item);
                                ((Array)value).SetValue(dstarr, i);
                            }
                        }
                        else
                        {
                            // Element count is the byte count divided by Marshal.SizeOf of the
                            // element type. For char, Marshal.SizeOf reports 1 while each stored
                            // char took two bytes, so the count is halved: five chars stored as 10
                            // bytes give 10 / 1 / 2 = 5.
                            int len_dst_arr = DataLength / Marshal.SizeOf(value.GetType().GetElementType());
                            if (value.GetType().GetElementType() == typeof(char))
                            {
                                len_dst_arr = len_dst_arr / 2;
                            }
                            Array dstarr = Array.CreateInstance(value.GetType().GetElementType(), len_dst_arr);
                            // Buffer.BlockCopy copies raw bytes, so the new array must hold at
                            // least DataLength bytes of its element type.
                            Buffer.BlockCopy((Array)DataArray, 0, dstarr, 0, DataLength);
                            value = dstarr;
                        }
                    }
                }
                else
                {
                    if (valueType.IsEnum)
                    {
                        int name_val = (int)CommonUtils.MarshallArrayToStruct(DataArray, typeof(int));
                        // The saved Int32 is the numeric value of the enum.
                        value = Enum.ToObject(valueType, name_val);
                    }
                    else
                    {
                        // Non-array values are decoded from the bytes; the instance created above
                        // only supplies its runtime type.
                        value = CommonUtils.MarshallArrayToStruct(DataArray, value.GetType());
                    }
                }
            }
            catch
            {
            }
            return value != null;
        }
        /// <summary>
        /// Перевод строкового типа в тип из системы типов
        /// </summary>
        /// <param name="sType">строковый тип, может завершать как типом так и его доп. размерностью '[a][b]...[x]'</param>
        /// <returns></returns>
        public Type GetTypeFromString(string sType)
        {
            // Resolves in this order. First come lower-cased primitive names, both C# keywords and
            // the CLR short names that Type.Name produces, such as int32 or single. Next is a
            // nested type of Device_t. Last, if both fail and the name has a bracket, the element
            // name with its last bracket pair removed is resolved and turned back into an array
            // type.
            string sType_lower = sType.ToLower();
            Type result = null;
            switch (sType_lower)
            {
                case "byte":
                    result = typeof(byte);
                    break;
                case "sbyte":
                    result = typeof(sbyte);
                    break;
                case "short":
                case "int16":
                    result = typeof(Int16);
                    break;
                case "ushort":
                case "uint16":
                    result = typeof(UInt16);
                    break;
                case "uint":
                case "uint32":
                    result = typeof(UInt32);
                    break;
                case "int":
                case "int32":
                    result = typeof(Int32);
                    break;
                case "ulong":
                case "uint64":
                    result = typeof(UInt64);
                    break;
                case "long":
                case "int64":
                    result = typeof(Int64);
                    break;
                case "single":
                    result = typeof(float);
                    break;
                case "double":
                    result = typeof(double);
                    break;
                case "char":
                    result = typeof(char);
                    break;
                case "boolean":
                    result = typeof(bool);
                    break;
                default:
                    try
                    {
                        string fullNameOrgType = typeof(Device_t.ch_service_usage_t).FullName;
                        // Type.GetType without throwOnError returns null for an unknown name, so a
                        // miss falls through to the array check below.
                        result = Type.GetType("CommClassLib.Device.Device_t+" + sType);
                    }
                    catch { }
                    break;
            }

            // Возможно, что это однотипный массив
            if ((result == null) && (sType.Contains("[")))
            {
                // Example: "Int32[][]" strips its last bracket to "Int32[]", which recurses to
                // "Int32", resolves to Int32 and returns Int32[]; the outer call then appends "[]"
                // to give Int32[][].
                int ind = sType.LastIndexOf("[");
                string orgType = sType.Substring(0, ind);
                Type orgTypeRes = GetTypeFromString(orgType);
                result = Type.GetType(orgTypeRes.FullName + "[]");
            }
            return result;
        }
        /// <summary>
        /// Получить базовый тип
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private Type GetValueFromBaseArr_GetItemType(Type type)
        {
            // Strips every array level, so Int32[][] yields Int32.
            while (type.IsArray)
            {
                type = type.GetElementType();
            }
            return type;
        }
        /// <summary>
        /// Создание массива на основе типа и длины массива по каждой размерности
        /// </summary>
        /// <param name="itmType"></param>
        /// <param name="lens"></param>
        /// <returns></returns>
        private Array GetValueFromBaseArr_CreateArray(Type itmType, int[] lens, int lensInx = 0)
        {
            // Builds a jagged array level by level. lens[lensInx] sizes the current level, and the
            // element type gets one [] for every level still below it. With lens [2, 3], the first
            // call makes an int[][] of length 2 and recurses once per slot to fill it with int[3].
            Type dstType = itmType;
            if (lensInx < (lens.Length - 1))
            {
                for (int k = lensInx; k < (lens.Length - 1); k++)
                    dstType = dstType.MakeArrayType();
            };
            Array res = Array.CreateInstance(dstType, lens[lensInx]);
            lensInx++;
            if (dstType != itmType)
            {
                for (int i = 0; i < res.GetLength(0); i++)
                {
                    Array innerLine = GetValueFromBaseArr_CreateArray(itmType, lens, lensInx);
                    res.SetValue(innerLine, i);
                }
            }

            return res;
        }

        /// <summary>
        /// Writes the stored bytes into _target_val, using the target's own type and, for jagged
        /// arrays, its existing row count and row lengths. When the type names match, arrays, enums
        /// and plain values are restored. Otherwise only an array target is handled, either as rows
        /// whose element type name matches the stored type or as a flat copy.
        /// </summary>
        public bool GetValue(ref object _target_val)
        {
            bool result = false;
            if (_target_val.GetType().Name == TypeFieldFullName)
            {
                if (_target_val.GetType().IsArray)
                {
                    if (((Array)_target_val).Length > 0)
                    {
                        if (((Array)_target_val).GetValue(0).GetType().IsArray)
                        {
                            // массив массивов

                            int cnt_sub_items = ((Array)_target_val).Length;
                            // Rows take equal byte shares, as in TryGetValueFromBaseArr. Each
                            // row's copy is capped at its destination size in bytes from
                            // Marshal.SizeOf, and a row that throws is skipped and keeps its
                            // previous contents.
                            int len_one_item = DataLength / cnt_sub_items;
                            for (int i = 0; i < cnt_sub_items; i++)
                            {
                                try
                                {
                                    Array dstarr = Array.CreateInstance(((Array)_target_val).GetValue(0).GetType().GetElementType(), ((Array)((Array)_target_val).GetValue(0)).Length);

                                    // Работа с массивами строк требует указания длины строки
                                    int lenDst = len_one_item;
                                    int lenMax = ((Array)((Array)_target_val).GetValue(0)).Length * Marshal.SizeOf(((Array)_target_val).GetValue(0).GetType().GetElementType());
                                    if (lenMax < lenDst)
                                        lenDst = lenMax;
                                    Buffer.BlockCopy((Array)DataArray, len_one_item * i, dstarr, 0, lenDst);
                                    ((Array)_target_val).SetValue(dstarr, i);
                                }
                                catch { }
                            }
                        }
                        else
                        {
                            // Replaces the target with a new array sized from the stored bytes,
                            // not from the target's length; the char halving works as in
                            // TryGetValueFromBaseArr.
                            int len_dst_arr = DataLength / Marshal.SizeOf(_target_val.GetType().GetElementType());
                            if (_target_val.GetType().GetElementType() == typeof(char))
                            {
                                len_dst_arr = len_dst_arr / 2;
                            }
                            Array dstarr = Array.CreateInstance(_target_val.GetType().GetElementType(), len_dst_arr);
                            Buffer.BlockCopy((Array)DataArray, 0, dstarr, 0, DataLength);
                            _target_val = dstarr;
                        }
                    }
                }
                else if (_target_val.GetType().IsEnum)
                {
                    int name_val = (int)CommonUtils.MarshallArrayToStruct(DataArray, typeof(int));
                    // The enum is restored by its numeric value, as it was in TryGetValueFromBaseArr.
                    _target_val = Enum.ToObject(_target_val.GetType(), name_val);
                }
                else
                {
                    _target_val = CommonUtils.MarshallArrayToStruct(DataArray, _target_val.GetType());
                }
            }
            else
            {
                if (_target_val.GetType().IsArray)
                {
                    if (((Array)_target_val).Length > 0)
                    {
                        // With different names, a jagged target whose element type name equals the
                        // stored name gets the bytes split across its rows; an example is an
                        // Int32[][] target for a stored Int32[].
                        if ((((Array)_target_val).GetValue(0).GetType().IsArray) && (_target_val.GetType().GetElementType().Name == TypeFieldFullName))
                        {
                            // массив массивов

                            int cnt_sub_items = ((Array)_target_val).Length;
                            int len_one_item = DataLength / cnt_sub_items;
                            for (int i = 0; i < cnt_sub_items; i++)
                            {
                                Array dstarr = Array.CreateInstance(((Array)_target_val).GetValue(0).GetType().GetElementType(), ((Array)((Array)_target_val).GetValue(0)).Length);
                                Buffer.BlockCopy((Array)DataArray, len_one_item * i, dstarr, 0, len_one_item);
                                ((Array)_target_val).SetValue(dstarr, i);
                            }
                        }
                        else
                        {
                            // Otherwise a flat target is replaced by an array of its own element
                            // type, sized from the stored bytes.
                            int len_dst_arr = DataLength / Marshal.SizeOf(_target_val.GetType().GetElementType());
                            Array dstarr = Array.CreateInstance(_target_val.GetType().GetElementType(), len_dst_arr);
                            Buffer.BlockCopy((Array)DataArray, 0, dstarr, 0, DataLength);
                            _target_val = dstarr;
                        }
                    }
                }
            }
            // The result is true whenever the target is non-null afterwards, including when no
            // branch above applied.
            if (_target_val != null)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Matches on the descriptor's short type name, its numeric value and the index. For
        /// example, value 3 of an enum named E with index -1 matches only an entry saved with type
        /// name E, number 3 and index -1.
        /// </summary>
        public bool IsThisWhatYouNeed(object _descriptor, int _index)
        {
            if (_descriptor == null)
            {
                return false;
            }
            string _type = _descriptor.GetType().Name;
            int fldNum = System.Convert.ToInt32(_descriptor);
            if (((TypeFieldDescriptorFullName == _type) && (FieldNumber == fldNum) && (AdditionalIndex1 == _index)))
            {
                return true;
            }
            return false;
        }

        public object GetData()
        {
            return Data;
        }
        private object Data;

        public bool IsThisWhatYouNeed(IdentityStruct identity)
        {
            return IsThisWhatYouNeed(identity.PoleIdentity, (int)identity.Param1);
        }

        /// <summary>
        /// An empty array gives false. Otherwise the loop stops at the first match and returns
        /// true, or ends with the last comparison's false.
        /// </summary>
        public bool IsThisWhatYouNeed(IdentityStruct[] idents)
        {
            bool result = idents.Length != 0;
            foreach (IdentityStruct id in idents)
            {
                result = IsThisWhatYouNeed(id.PoleIdentity, (int)id.Param1);
                if (result)
                    break;
            }
            return result;
        }

        /// <summary>
        /// Finds the descriptor enum type by its short name among every type in the loaded
        /// assemblies. The break leaves only the inner loop, so when several assemblies define that
        /// name, the last one scanned wins. If none does, Enum.ToObject receives null and throws.
        /// </summary>
        public IdentityStruct GetIdentity()
        {
            Type _type = null;
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly asm in assemblies)
            {
                Type[] tps = asm.GetTypes();
                for (int i = 0; i < tps.Length; i++)
                {
                    if (tps[i].Name == TypeFieldDescriptorFullName)
                    {
                        _type = tps[i];
                        break;
                    }
                }
            }
            object obj_identity = System.Enum.ToObject(_type, FieldNumber);
            IdentityStruct identity = new IdentityStruct(obj_identity, AdditionalIndex1, -1);
            return identity;
        }
    }
}

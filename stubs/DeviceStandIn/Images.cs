// Stand-in for the device (the cabinet of communication and protection blocks): not the device's
// firmware, only what lets the program's own code run on a machine without the cabinet.
// Builds byte images of the library's structures (CommClassLib.Device.Device_t and others): every
// fixed-size array is allocated at its SizeConst so that the structure marshals, named fields are
// set when the structure has them, and trailing CRC16 fields are computed with the library's CrcTool.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using CommClassLib.Utils;

namespace DeviceStandIn
{
    internal static class Images
    {
        /// <summary>A new instance of a marshallable structure/class with all fixed arrays allocated.</summary>
        public static object New(Type t)
        {
            object o = Activator.CreateInstance(t);
            Fill(o);
            return o;
        }

        private static void Fill(object o)
        {
            foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.IsLiteral || f.IsInitOnly && f.FieldType.IsValueType)
                    continue;
                var ma = f.GetCustomAttribute<MarshalAsAttribute>();
                if (f.FieldType.IsArray && ma != null && ma.Value == UnmanagedType.ByValArray)
                {
                    Type et = f.FieldType.GetElementType();
                    Array arr = Array.CreateInstance(et, ma.SizeConst);
                    if (IsStruct(et))
                    {
                        for (int i = 0; i < arr.Length; i++)
                        {
                            arr.SetValue(New(et), i);
                        }
                    }
                    f.SetValue(o, arr);
                }
                else if (f.FieldType == typeof(string) && ma != null && ma.Value == UnmanagedType.ByValTStr)
                {
                    f.SetValue(o, string.Empty);
                }
                else if (IsStruct(f.FieldType) || (f.FieldType.IsClass && f.FieldType != typeof(string) && !f.FieldType.IsArray && f.FieldType.IsLayoutSequential && f.GetValue(o) == null && HasDefaultCtor(f.FieldType)))
                {
                    object inner = f.GetValue(o) ?? Activator.CreateInstance(f.FieldType);
                    if (inner == null)
                        continue;
                    Fill(inner);
                    f.SetValue(o, inner);
                }
            }
        }

        private static bool HasDefaultCtor(Type t) => t.GetConstructor(Type.EmptyTypes) != null;

        private static bool IsStruct(Type t) => t.IsValueType && !t.IsPrimitive && !t.IsEnum;

        /// <summary>Sets a field (public or not) if the type has it; the value is converted to the field's type.</summary>
        public static bool Set(object o, string name, object value)
        {
            FieldInfo f = o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                          ?? o.GetType().GetField("_" + name, BindingFlags.Instance | BindingFlags.NonPublic);
            if (f == null)
                return false;
            f.SetValue(o, Convert(value, f.FieldType));
            return true;
        }

        public static object Get(object o, string name)
        {
            FieldInfo f = o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return f?.GetValue(o);
        }

        /// <summary>Writes a text into a char[]/byte[] field, cut or padded with spaces to the field's length (as CommonUtils.GetFixedLengthSubstring does).</summary>
        public static void SetText(object o, string name, string text)
        {
            FieldInfo f = o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f == null || !(f.GetValue(o) is Array arr))
                return;
            for (int i = 0; i < arr.Length; i++)
            {
                char c = i < text.Length ? text[i] : ' ';
                arr.SetValue(Convert(c, arr.GetType().GetElementType()), i);
            }
        }

        private static object Convert(object value, Type to)
        {
            if (value == null || to.IsInstanceOfType(value))
                return value;
            if (to.IsEnum)
                return Enum.ToObject(to, System.Convert.ToInt64(value));
            if (value is Enum)
                value = System.Convert.ToInt64(value);
            if (value is char ch && to == typeof(byte))
                return (byte)ch;
            if (value is byte b && to == typeof(char))
                return (char)b;
            return System.Convert.ChangeType(value, to);
        }

        public static int Size(Type t) => Marshal.SizeOf(t);

        public static byte[] ToBytes(object o)
        {
            int size = Marshal.SizeOf(o.GetType());
            byte[] res = new byte[size];
            IntPtr p = Marshal.AllocHGlobal(size);
            try
            {
                // zeroed first: the marshaller leaves the bytes after a char array's terminating zero untouched
                Marshal.Copy(new byte[size], 0, p, size);
                Marshal.StructureToPtr(o, p, false);
                Marshal.Copy(p, res, 0, size);
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
            return res;
        }

        /// <summary>Image of a structure whose last two bytes are its CRC16 over the bytes before them.</summary>
        public static byte[] WithTailCrc(object o)
        {
            byte[] arr = ToBytes(o);
            PutTailCrc(arr);
            return arr;
        }

        public static void PutTailCrc(byte[] arr)
        {
            if (arr.Length < 2)
                return;
            ushort crc = (ushort)CrcTool.CRC16ArrTable(arr, arr.Length - 2);
            arr[arr.Length - 2] = (byte)crc;
            arr[arr.Length - 1] = (byte)(crc >> 8);
        }

        /// <summary>CRC16 of arr[offset .. offset+count-1], as CrcTool.CheckCRC(arr, offset, count, crc) checks it.</summary>
        public static ushort Crc16(byte[] arr, int offset, int count)
        {
            byte[] part = new byte[count];
            Array.Copy(arr, offset, part, 0, count);
            return (ushort)CrcTool.CRC16ArrTable(part, count);
        }

        public static byte[] Cp56(DateTime t) => ToBytes(CommonUtils.GetCP56FromDateTime(t));

        public static DateTime FromCp56(byte[] data)
        {
            var cp = (sCP56)CommonUtils.MarshallArrayToStruct(data, typeof(sCP56));
            return CommonUtils.GetDateTimeFromCP56(cp);
        }
    }
}

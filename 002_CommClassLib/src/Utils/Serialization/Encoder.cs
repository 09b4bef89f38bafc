/*
 * Writes values into a MemoryStream as a binary stream with no tags. Numbers use BitConverter byte
 * order, strings are a one-byte length plus UTF-8 bytes, arrays are an Int32 count plus their
 * elements, and objects are written field by field through reflection. A reader must expect
 * exactly the same order and sizes. GetData returns the full stream content as a new array,
 * whatever the current position.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;

namespace CommClassLib.Utils.Serialization
{
    public class Encoder
    {
        protected System.IO.MemoryStream Stream;

        public long GetPos()
        {
            return Stream.Position;
        }

        public long GetLength()
        {
            return Stream.Length;
        }

        public byte[] GetData()
        {
            return Stream.ToArray();
        }

        public Encoder()
        {
            Stream = new MemoryStream();
        }

        /// <summary>
        /// Writes start at the given stream's current position and overwrite any bytes already
        /// there.
        /// </summary>
        public Encoder(System.IO.MemoryStream stream)
        {
            Stream = stream;
        }

        public void Byte(byte b)
        {
            Stream.WriteByte(b);
        }

        public void Bytes(byte[] b)
        {
            Stream.Write(b, 0, b.Length);
        }

        public void Int16(short value)
        {
            // BitConverter uses the machine's byte order, so a short always takes 2 bytes in that
            // order.
            byte[] temp = BitConverter.GetBytes(value);
            Stream.Write(temp, 0, temp.Length);
        }

        public void UInt16(ushort value)
        {
            byte[] temp = BitConverter.GetBytes(value);
            Stream.Write(temp, 0, temp.Length);
        }

        public void Int32(int value)
        {
            byte[] temp = BitConverter.GetBytes(value);
            Stream.Write(temp, 0, temp.Length);
        }

        public void UInt32(uint value)
        {
            byte[] temp = BitConverter.GetBytes(value);
            Stream.Write(temp, 0, temp.Length);
        }

        public void Bool(bool value)
        {
            // BitConverter writes a bool as a single byte, 1 or 0.
            byte[] temp = BitConverter.GetBytes(value);
            Stream.Write(temp, 0, temp.Length);
        }

        public void String(string value)
        {
            byte[] temp = Encoding.UTF8.GetBytes(value);
            // The length prefix is one byte, so it equals the byte count only for UTF-8 forms of
            // up to 255 bytes; a 300-byte string writes 44 and then all 300 bytes. A null string
            // throws in GetBytes.
            Byte((byte)temp.Length);
            Stream.Write(temp, 0, temp.Length);
        }

        /// <summary>
        /// Writes each public instance field of obj in the order GetFields returns them, with no
        /// type tags or field names. The reader must expect exactly the same layout. A list field
        /// is written as a counted array, like an array field. Fields of any other type are written
        /// recursively as nested structs (an enum thus by its value), and a null field value throws
        /// there at GetType.
        /// </summary>
        public void Struct(object obj)
        {
            Type type = obj.GetType();
            FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance);

            foreach (FieldInfo field in fields)
            {
                object value = field.GetValue(obj);
                Type ft = field.FieldType;

                if (ft == typeof(byte))
                {
                    Byte((byte)value);
                }
                else if (ft == typeof(short))
                {
                    Int16((short)value);
                }
                else if (ft == typeof(int))
                {
                    Int32((int)value);
                }
                else if (ft == typeof(ushort))
                {
                    UInt16((ushort)value);
                }
                else if (ft == typeof(uint))
                {
                    UInt32((uint)value);
                }
                else if (ft == typeof(bool))
                {
                    Bool((bool)value);
                }
                else if (ft == typeof(string))
                {
                    String((string)value);
                }
                else if (ft.IsArray)
                {
                    Array((Array)value);
                }
                else if (value is System.Collections.IList)
                {
                    // Tested on the value rather than the field type. The list is copied to an
                    // object array, then written as a counted array whose elements go through
                    // FixedArray.
                    Array(new System.Collections.ArrayList((System.Collections.IList)value).ToArray());
                }
                else
                {
                    Struct(value);
                }

                field.SetValue(obj, value);
            }
        }

        public void Array(Array value)
        {
            // Only the length of the first dimension is written as the count, while FixedArray
            // writes every element.
            int length = value.GetLength(0);
            Int32(length);
            FixedArray(value);
        }

        public void FixedArray(Array value)
        {
            // Each element is typed by its runtime value. Byte, short, int and string are written
            // directly and non-primitive values as structs, while other primitives such as ushort,
            // uint or bool throw. A null element throws at GetType.
            foreach (object item in value)
            {
                Type type = item.GetType();

                if (type == typeof(byte))
                {
                    Byte((byte)item);
                }
                else if (type == typeof(short))
                {
                    Int16((short)item);
                }
                else if (type == typeof(int))
                {
                    Int32((int)item);
                }
                else if (type == typeof(string))
                {
                    String((string)item);
                }
                else if (!type.IsPrimitive)
                {
                    Struct(item);
                }
                else
                {
                    throw new Exception("Обработка данного типа не реализована.");
                }
            }
        }
    }
}

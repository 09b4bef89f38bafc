using System;
using System.IO;
using System.Data;
using System.Windows.Forms;

namespace CommClassLib.Hex
{
    /// <summary>
    /// Reads values from a stream of ASCII hex text, where each byte is stored as two hex digits.
    /// </summary>
    public class HexParser
    {
        protected Stream Stream;

        public bool EndOfStream
        {
            get
            {
                bool ret = false;

                if (Stream != null)
                {
                    ret = Stream.Position >= Stream.Length;
                }

                return ret;
            }
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="stream">Data</param>
        public HexParser(Stream stream)
        {
            Stream = stream;
        }
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="data">Data</param>
        public HexParser(byte[] data)
        {
            Stream = new MemoryStream(data);
        }

        /// <summary>
        /// Чтение байты из потока.
        /// </summary>
        /// <param name="len">Количество байт для чтения.</param>
        /// <returns>Строка прочитанных байтов.</returns>
        public string ReadRaw(int len)
        {
            var dataBytes = ReadRawBytes(len);
            var data = System.Text.Encoding.UTF8.GetString(dataBytes);

            return data;
        }

        /// <summary>
        /// Чтение байты из потока.
        /// </summary>
        /// <param name="len">Количество байт для чтения.</param>
        /// <returns>Массив прочитанных байтов.</returns>
        public byte[] ReadRawBytes(int len)
        {
            byte[] bytes = new byte[len];

            // The count returned by Read is ignored. A short stream leaves trailing zero bytes in
            // the array, and Convert.ToByte then fails on them.
            Stream.Read(bytes, 0, len);

            return bytes;
        }

        /// <summary>
        /// Чтение байта из потока.
        /// </summary>
        /// <returns>Байт из потока.</returns>
        public byte ReadByte()
        {
            byte[] bytes = ReadBytes(1);

            return bytes[0];
        }

        /// <summary>
        /// Чтение массива байтов из потока.
        /// </summary>
        /// <param name="len">Количество байт для чтения.</param>
        /// <returns>Массив прочитанных байтов.</returns>
        public byte[] ReadBytes(int len)
        {
            // Reads two characters per byte. For example, the text "1A2B" gives the bytes 0x1A and
            // 0x2B.
            string dataStr = ReadRaw(len * 2);
            byte[] dataBytes = new byte[len];

            for (int i = 0; i < len * 2; i += 2)
            {
                dataBytes[i / 2] = Convert.ToByte(dataStr.Substring(i, 2), 16);
            }

            return dataBytes;
        }

        /// <summary>
        /// Чтение 16-битного беззнакового целого числа (big-endian).
        /// </summary>
        /// <returns>16-битное беззнаковое целое число.</returns>
        public UInt16 ReadUInt16()
        {
            byte[] dataBytes = ReadBytes(2);
            // The bytes are reversed so the value is read as big-endian on a little-endian
            // machine. For example, "1A2B" gives 0x1A2B.
            Array.Reverse(dataBytes);

            UInt16 value = BitConverter.ToUInt16(dataBytes, 0);

            return value;
        }

        /// <summary>
        /// Чтение 32-битного беззнакового целого числа.
        /// </summary>
        /// <returns>32-битное беззнаковое целое число.</returns>
        public UInt32 ReadUInt32()
        {
            byte[] dataBytes = ReadBytes(4);

            // The bytes are reversed so the value is read as big-endian on a little-endian
            // machine, as in ReadUInt16.
            Array.Reverse(dataBytes);
            UInt32 value = BitConverter.ToUInt32(dataBytes, 0);

            return value;
        }

    }
}

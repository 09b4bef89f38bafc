/*
 * Extension methods that read and write low-byte-first integers, floats and fixed-length arrays on
 * a MemoryStream, one byte at a time through ReadByte and WriteByte. Readers consume bytes from
 * the current position, so values must be read back in the same order and widths they were
 * written. End of stream is handled per method: some readers turn missing bytes into zero, while
 * those that pass ReadByte's -1 straight to Convert.ToByte throw OverflowException. The array
 * writers pad or cut to a fixed count so each record keeps a constant size.
 */
using System;
using System.Collections.Generic;
using System.IO;

using CommClassLib.Device;
using CommClassLib.Device.DevDataTypes;


namespace CommClassLib.Utils
{
    public static class MemStreamUtils
    {
        /// <summary>
        /// Returns 0 when the stream is at its end, so a real zero byte and end of stream look the
        /// same to the caller.
        /// </summary>
        public static byte MemStreamReadByte(this MemoryStream _stream)
        {
            byte result = 0;
            int res = _stream.ReadByte();
            if (res != -1)
            {
                result = Convert.ToByte(res);
            }
            return result;
        }
        public static void MemStreamWriteByte(this MemoryStream _stream, byte b)
        {
            _stream.WriteByte(b);
        }

        public static SByte MemStreamReadSByte(this MemoryStream _stream)
        {
            SByte result;
            Byte r =  Convert.ToByte(_stream.ReadByte());


            // Two's-complement conversion done by hand: for r = 0xFE, (~r + 1) & 0xFF is 2, so the
            // result is -2; bytes below 0x80 pass through unchanged.
            result = (SByte)((((r) & 0x80) > 0) ? -(((~r) + 1) & 0x00FF) : (r));
            return result;
        }

        //---------------------------------------------------
        public static float MemStreamReadFloat(this MemoryStream _stream)
        {
            byte[] mas = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                mas[i] = Convert.ToByte(_stream.ReadByte());
            }

            // BitConverter uses the machine's byte order, so the four bytes are taken in that
            // order with no swapping.
            return BitConverter.ToSingle(mas, 0);
        }

        //----------------------------------------------------
        public static UInt16 MemStreamReadUInt16(this MemoryStream _stream)
        {
            UInt16 result = 0;
            int res = _stream.ReadByte();
            int res2 = _stream.ReadByte();
            // Both bytes are consumed even if only the second is missing, and the result is 0
            // unless both exist; low byte first, so 0x34 then 0x12 gives 0x1234.
            if (res != -1 && res2 != -1)
            {
                result = (UInt16)(Convert.ToByte(res) + (Convert.ToByte(res2) << 8));
            }
            return result;
        }

        public static void MemStreamWriteUInt16(this MemoryStream stream, UInt16 v)
        {
            // GetBytes uses the machine's byte order, which matches the low-byte-first reader
            // above only on little-endian hosts.
            byte[] mas= BitConverter.GetBytes(v);
            stream.Write(mas, 0, mas.Length);
        }

        public static UInt32 MemStreamReadUInt24(this MemoryStream _stream)
        {
            UInt32 result = 0;
            result = Convert.ToByte(_stream.ReadByte());
            result += (UInt16)(Convert.ToByte(_stream.ReadByte()) << 8);
            result += (UInt32)(Convert.ToByte(_stream.ReadByte()) << 16);

            return result;
        }

        public static UInt32 MemStreamReadUInt32(this MemoryStream _stream)
        {
            UInt32 result = 0;
            result = Convert.ToByte(_stream.ReadByte());
            result += (UInt32)(Convert.ToByte(_stream.ReadByte()) << 8);
            result += (UInt32)(Convert.ToByte(_stream.ReadByte()) << 16);
            result += (UInt32)(Convert.ToByte(_stream.ReadByte()) << 24);

            return result;
        }

        public static UInt32 MemStreamReadUInt64(this MemoryStream _stream)
        {
            UInt32 result = 0;
            result = Convert.ToByte(_stream.ReadByte());
            result += (UInt16)(Convert.ToByte(_stream.ReadByte()) << 8);
            result += (UInt16)(Convert.ToByte(_stream.ReadByte()) << 16);
            result += (UInt16)(Convert.ToByte(_stream.ReadByte()) << 24);
            result += Convert.ToByte(_stream.ReadByte());
            result += (UInt16)(Convert.ToByte(_stream.ReadByte()) << 8);
            result += (UInt16)(Convert.ToByte(_stream.ReadByte()) << 16);
            result += (UInt16)(Convert.ToByte(_stream.ReadByte()) << 24);
            
            return result;
        }

        //-------------------------------------------------------------
        public static byte[] MemStreamReadByteArr(this Stream stream, int _count)
        {
            List<byte> ret_value = new List<byte>();
            int i = 0;

            while(i<_count)
            {
                int v = stream.ReadByte();
                // Missing bytes become zero, so the result always has exactly _count bytes; a zero
                // or negative count gives an empty array.
                if (v == -1) v = 0;
                ret_value.Add(Convert.ToByte(v));
                i ++;
            }

            return ret_value.ToArray();
        }

        public static void MemStreamWriteByteArr(this MemoryStream stream, byte[] array, int count)
        {
            // Writes exactly count bytes: the array is cut when longer and padded with zeros when
            // shorter, e.g. {1, 2} with count 4 writes 1, 2, 0, 0.
            for (int i = 0; i < count; i++)
            {
                byte v = 0;
                if (i< array.Length)
                {
                    v = array[i];
                }

                MemStreamWriteByte(stream , v);
            }

        }

        public static void MemStreamWriteUint16Arr(this MemoryStream stream, UInt16[] array , int count)
        {
            // Same fixed-size rule as MemStreamWriteByteArr with two bytes per element, so count
            // elements always take 2 * count bytes.
            for (int i = 0; i < count; i++)
            {
                UInt16 v= 0;
                if (i < array.Length)
                {
                   v = array[i];
                }

                MemStreamWriteUInt16(stream, v);
            }

        }

        public static UInt16[] MemStreamReadUint16Arr(this MemoryStream _stream, int _count)
        {
            List<UInt16> ret_value = new List<UInt16>();
            int i = 0;

            while (i < _count)
            {
                

                // Each value whose bytes are missing comes back as 0, so the array length always
                // equals _count.
                ret_value.Add(MemStreamReadUInt16(_stream));
                i++;
            }

            return ret_value.ToArray();
        }
    }
}

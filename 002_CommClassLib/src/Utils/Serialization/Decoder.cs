using System;
using System.IO;

namespace CommClassLib.Utils.Serialization
{
    /// <summary>
    /// Reads back what Encoder writes, in the same little-endian byte order. A read past the end
    /// throws EndOfStreamException.
    /// </summary>
    public class Decoder
    {
        protected System.IO.Stream Stream;

        public long GetPos()
        {
            return Stream.Position;
        }

        public long GetLength()
        {
            return Stream.Length;
        }

        public Decoder(byte[] data)
        {
            Stream = new MemoryStream(data, false);
        }

        /// <summary>
        /// Reads from the caller's stream from its current position.
        /// </summary>
        public Decoder(System.IO.Stream stream)
        {
            Stream = stream;
        }

        private byte[] Read(int count)
        {
            byte[] temp = new byte[count];
            int done = 0;
            while (done < count)
            {
                int n = Stream.Read(temp, done, count - done);
                if (n <= 0)
                    throw new EndOfStreamException();
                done += n;
            }
            return temp;
        }

        /// <summary>
        /// Skips count bytes.
        /// </summary>
        public void Pass(int count)
        {
            Read(count);
        }

        public byte Byte()
        {
            return Read(1)[0];
        }

        public ushort UInt16()
        {
            return BitConverter.ToUInt16(Read(2), 0);
        }

        public int Int32()
        {
            return BitConverter.ToInt32(Read(4), 0);
        }

        public uint UInt32()
        {
            return BitConverter.ToUInt32(Read(4), 0);
        }

        public ulong UInt64()
        {
            return BitConverter.ToUInt64(Read(8), 0);
        }
    }
}

/*
 * Wraps an OscFS1Header and exposes its fields as read-only properties, decoding a millisecond
 * timestamp and a counter from the user-data bytes. Until Set is called the properties read a
 * default struct. CheckCRC recomputes a CRC-32 over the marshalled header without its trailing
 * HeadCrc and compares the result with the stored value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommClassLib.Utils;
using CommClassLib.Utils.Serialization;

namespace CommClassLib.Device.DevDataTypes.Oscillograms
{
    public class OscHeader
    {
        protected OscFS1Header Struct;


        public DateTime DateTime
        {
            get
            {
                TimeSpan span = TimeSpan.FromMilliseconds(DateTimeMs);
                // Treats DateTimeMs as milliseconds counted from the epoch built here, so 86400000
                // yields one day after it; the result has DateTimeKind.Unspecified.
                DateTime time = new DateTime(1970, 1, 1) + span;
                return time;
            }
        }

        public ulong DateTimeMs
        {
            get
            {
                // The timestamp is the UInt64 read from the start of UserData.Data.
                Decoder d = new Decoder(Struct.UserData.Data);
                return d.UInt64();
            }
        }

        public Byte Version
        {
            get
            {
                return Struct.Generic.Version;
            }
        }

        public byte Type
        {
            get
            {
                return Struct.Generic.Type;
            }
        }

        public UInt32 Size
        {
            get
            {
                return Struct.Generic.Size;
            }
        }

        public Int32 Ctr
        {
            get
            {
                Decoder d = new Decoder(Struct.UserData.Data);
                // Skips the eight timestamp bytes so the counter is read from offset 8.
                d.Pass(8);
                return d.Int32();
            }
        }
        public UInt32 CRC
        {
            get
            {
                return Struct.HeadCrc;
            }
        }

        public UInt32 GetRecalcCRC()
        {
            List<byte> tmp = new List<byte>( CommonUtils.MarshallStructToArray(Struct));
            // Removes HeadCrc itself, so the CRC covers every byte before it.
            tmp.RemoveRange(tmp.Count - 4, 4);
            // Integer division leaves out any bytes past a multiple of four; for example 22
            // remaining bytes give 5 words.
            UInt32[] data = new UInt32[tmp.Count/4];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = BitConverter.ToUInt32(tmp.ToArray(), i*4);
            }

            // The CRC runs over 32-bit words with uint.MaxValue as its starting value.
            UInt32 res = CrcTool.CRC32ArrayCalc(uint.MaxValue, data);
            return res;
        }

        public bool CheckCRC()
        {
            uint recalccrc = GetRecalcCRC();
            return recalccrc == CRC;
        }


        public OscHeader()
        {

        }

        public void Set(OscFS1Header h)
        {
            Struct = h;
        }


        public OscFS1Header ToStruct()
        {
            return Struct;
        }

        public byte[] ToBytes()
        {
            return CommonUtils.MarshallStructToArray(Struct);
        }
    }
}

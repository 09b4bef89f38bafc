/*
 * Describes a one-byte-packed oscillogram header made of generic and user-data parts followed by
 * two CRC words; Parse maps a raw byte array onto this layout through a marshalling helper.
 */
using System;
using System.Runtime.InteropServices;
using CommClassLib.Utils;

namespace CommClassLib.Device.DevDataTypes.Oscillograms
{
    [StructLayout(LayoutKind.Sequential, Pack = MarshalUtils.SERIALIZE_ONE_BYTE_ALIGNMENT), Serializable]
    public struct OscFS1Header
    {
        public OscFS1HeaderGeneric Generic;
        public OscFS1HeaderUserData UserData;

        public UInt32 DataCrc;
        /// <summary>
        /// HeadCrc has to stay the last field, because OscHeader.GetRecalcCRC strips the final four
        /// marshalled bytes before recomputing it.
        /// </summary>
        public UInt32 HeadCrc;

        public static OscFS1Header Parse(byte[] data)
        {
            OscFS1Header result = (OscFS1Header)CommonUtils.MarshallArrayToStruct(data, typeof(OscFS1Header));
            return result;
        }
    }
}

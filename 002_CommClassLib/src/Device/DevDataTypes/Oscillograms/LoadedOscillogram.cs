/*
 * Byte-exact (Pack = 1) layouts for two oscillogram header records: OscFS1HeaderGeneric marshals
 * as 8 bytes (1 + 1 + 2 + 4) and OscFS1HeaderUserData as 48 bytes (1 + 47).
 */
using System;
using System.Runtime.InteropServices;

namespace CommClassLib.Device.DevDataTypes.Oscillograms
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct OscFS1HeaderGeneric
    {
        public byte Version;
        public byte Type;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.Struct)]
        public byte[] R;
        public uint Size;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct OscFS1HeaderUserData
    {
        /// <summary>
        /// Size is stored apart from Data, which always marshals as 47 bytes whatever Size holds.
        /// </summary>
        public byte Size;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 47, ArraySubType = UnmanagedType.Struct)]
        public byte[] Data;
    }

}

/*
 * Shared device types: machine kinds, a generic settings-changed delegate, and marshaling layouts
 * for extended state of the CCM, digital-channel and HF-channel blocks plus transceiver
 * properties. The ByValArray fields marshal inline with exactly SizeConst elements, so a field's
 * declared size is part of the wire layout.
 */
using System;
using System.Runtime.InteropServices;
using CommClassLib.Utils;

namespace CommClassLib.Device
{
    public enum MachineTypes
    {
        Kedr2 = 0,
        PVZU2 = 1,
    }

    public delegate void SettingsChangedHandler<T>(object sender, SettingsChangedArgs<T> e);

    /// <summary>
    /// Without StructLayout the struct is sequential with default packing: its fields take 42 bytes
    /// (8 + 8 + 4 + 8 + 12 + 1 + 1) and marshal as 44 after padding to 4-byte alignment.
    /// </summary>
    public struct t_ccm_ext_info
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public UInt32[] VirtInputs;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public UInt32[] VirtOutputs;
        public UInt32 ComKeys;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public UInt32[] OutKeys;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public byte[] MMKeys;
        public byte AlarmRelays;
        public byte BinaryInputs;
    }

    public struct t_rxtx_dgtl_ext_info
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public UInt32[] RxCmds;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public UInt32[] TxCmds;
        public byte RxTxErrWarn;
        public byte CsState;
    }

    public struct t_rxtx_hf_ext_info
    {
        public byte RxMssg;
        public byte TxMssg;
        public byte ErrWarn;
        public byte ErrWarn1;
    }

    /// <summary>
    /// With Pack = 1 the three floats marshal as exactly 12 bytes with no padding.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct t_rxtx_properties_struct
    {
        public float self_temper;
        public float tx_i_shift;
        public float tx_q_shift;
    }

}

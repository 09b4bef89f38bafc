/*
 * Fixed binary layouts for device settings, power state and test timing, nested in Device_t so
 * they can be marshalled byte for byte. Pack = 1 removes padding, so field order and widths alone
 * set each struct's size and offsets. The two HF settings structs share one layout and differ only
 * in the nested rx_tx_hf type and the attrFieldObj keys tagging their fields.
 */
using System;
using System.Runtime.InteropServices;
using CommClassLib.Reflection;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        /// <summary>
        /// Field order sets the byte offsets, so inserting or reordering fields shifts everything
        /// after them, including crc.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_rx_hf_settings_struct_v002
        {
            public UInt16 dev_version;

            [MarshalAs(UnmanagedType.Struct)]
            public t_profile_exe_pa_struct profile_exe_pa;

            [attrFieldObj(CommonPartSettingsEnum.LOCATION)]
            public byte location_in_cbnt;

            [MarshalAs(UnmanagedType.Struct)]
            public rx_tx_hf_sett_t_v001 rx_tx_hf;


            /// <summary>
            /// The marshaller copies exactly 88 bytes here, so the array should hold 88 entries.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 88)]
            [attrFieldObj(enum_rxtx_hf_settings_identity.RESERVE)]
            public byte[] reserve;  //88
            [attrFieldObj(enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO)]
            public byte cmds_process_scenario;

            [attrFieldObj(enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT)]
            public UInt32 global_alrm_sett;  //4

            //must be the last field in struct
            [attrFieldIgnoreWhenCompare(true)]
            public UInt16 crc;
        };

        /// <summary>
        /// Same field sequence as t_rx_hf_settings_struct_v002, but its nested settings use
        /// rx_tx_hf_sett_t instead of rx_tx_hf_sett_t_v001.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_rxtx_hf_settings_struct
        {
            public UInt16 dev_version;

            [MarshalAs(UnmanagedType.Struct)]
            public t_profile_exe_pa_struct profile_exe_pa;

            [attrFieldObj(enum_rxtx_hf_settings_identity.LOCATION)]
            public byte location_in_cbnt;

            [MarshalAs(UnmanagedType.Struct)]
            public rx_tx_hf_sett_t rx_tx_hf;


            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 88)]
            [attrFieldObj(enum_rxtx_hf_settings_identity.RESERVE)]
            public byte[] reserve;  //88
            [attrFieldObj(enum_rxtx_hf_settings_identity.CMDS_PROCESS_SCENARIO)]
            public byte cmds_process_scenario;

            [attrFieldObj(enum_rxtx_hf_settings_identity.GLOBAL_ALRM_SETT)]
            public UInt32 global_alrm_sett;  //4

            //must be the last field in struct
            [attrFieldIgnoreWhenCompare(true)]
            public UInt16 crc;
        };

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_sys_cntrl_pwr_state
        {
            /// <summary>
            /// Voltage is carried in millivolts, so 3300 means 3.3 V.
            /// </summary>
            public UInt32 voltage_in_mV;
            public SysPwrState_TypeDef state;
        };

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_test_struct
        {
            public UInt16 active_phase_ms;
            public UInt16 passive_phase_ms;
            public UInt16 period_change_phase_cnt_ms;
            public UInt16 ms;

            public UInt16 duration_s;
            public UInt16 duration_cnt_s;

            public UInt16 nbr;

            /// <summary>
            /// Always four bytes in the packed layout, placed between nbr and flags.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] state;
            public byte flags;
        };

        /// <summary>
        /// The byte base type makes each value occupy a single byte wherever it is marshalled.
        /// </summary>
        public enum transl_dir_t : byte
        {
            TRANSL_DIR_NONE = 0,
            TRANSL_DIR_DGTL_CH1 = 1,
            TRANSL_DIR_DGTL_CH2 = 2,
        };
    }
}

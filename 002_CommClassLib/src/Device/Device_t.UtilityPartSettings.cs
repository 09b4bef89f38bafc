/*
 * Defines, inside the partial Device_t class, the fixed binary layouts of the settings and
 * hardware-parameter blocks for several device parts, together with enums naming their modes,
 * versions, state indices and report options. Every layout struct is sequential with Pack = 1, so
 * fields sit back to back with no padding and the byte image follows declaration order exactly.
 * Each field carries an attrFieldObj tag naming an identity value, and that tag stays the same for
 * a field across every version struct that repeats it. Newer versions of a block usually repeat
 * the older field list and append fields at the end; LPA settings V4 is the exception.
 */
using System;
using CommClassLib.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Contexts;
using CommClassLib.Utils;
using static CommClassLib.Device.Device_t;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        #region     LPA_Work_Manager

        /// <summary>
        /// LF operating mode, one byte wide, stored in LPA settings V3 and V4. The members are the
        /// raw byte codes 0 to 3, so renumbering a member changes the byte that ends up in the
        /// marshalled layout.
        /// </summary>
        public enum LfMode : byte
        {
            Cedar2 = 0x00,
            VFPP = 0x01,
            VFPPK = 0x02,
            Auto = 0x03,
        }

        /// <summary>
        /// LF block revision, one byte wide, held in the LF_version field of all four LPA settings
        /// versions. The codes are explicit and run 0 to 5 in declaration order, so a new member
        /// needs a number that is not already used.
        /// </summary>
        public enum LF_block_ver_core_part_t : byte
        {
            USK_190_023_00 = 0,
            USK_190_023_00_01 = 1,
            USK_190_023_00_02 = 2,
            USK_190_020_00_041 = 3,
            USK_190_020_00_042 = 4,
            USK_190_020_00_043 = 5,
        }


        // PartSettingsV1
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct LpaWorkManagerPartSettingsV1
        {
            /// <summary>
            /// The V1 layout is six 4-byte floats, one 4-byte UInt32 and a 1-byte version enum, 6×4
            /// + 4 + 1 = 29 bytes under Pack = 1. Field order is byte order, so moving a field
            /// shifts the offset of every field after it.
            /// </summary>
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.U_LF_COEFF_1)]
            public float U_LF_coeff_1;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.U_LF_COEFF_2)]
            public float U_LF_coeff_2;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.I_LF_COEFF)]
            public float I_LF_coeff;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.I_LF_COEFF_0)]
            public float I_LF_coeff_0;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.U_IN_COEFF)]
            public float U_in_coeff;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.U_IN_COEFF_0)]
            public float U_in_coeff_0;
            /// <summary>
            /// Unsigned 32-bit value with range 0 to 4294967295; it starts at byte offset 24,
            /// directly after the six floats.
            /// </summary>
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.DDS_FREQ)]
            public UInt32 DDS_freq;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.LF_VERSION)]
            public Device_t.LF_block_ver_core_part_t LF_version;
        }

        // PartSettingsV2
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct LpaWorkManagerPartSettingsV2
        {
            /// <summary>
            /// V2 is V1 unchanged with a 2-byte Int16 appended, 29 + 2 = 31 bytes, so the first 29
            /// bytes of a V2 image read correctly through the V1 layout.
            /// </summary>
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.U_LF_COEFF_1)]
            public float U_LF_coeff_1;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.U_LF_COEFF_2)]
            public float U_LF_coeff_2;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.I_LF_COEFF)]
            public float I_LF_coeff;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.I_LF_COEFF_0)]
            public float I_LF_coeff_0;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.U_IN_COEFF)]
            public float U_in_coeff;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.U_IN_COEFF_0)]
            public float U_in_coeff_0;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.DDS_FREQ)]
            public UInt32 DDS_freq;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.LF_VERSION)]
            public Device_t.LF_block_ver_core_part_t LF_version;
            /// <summary>
            /// The one signed integer in the block, range -32768 to 32767. It sits at offset 29,
            /// the first byte past the V1 image.
            /// </summary>
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.THRESHOLD)]
            public Int16 Threshold;
        }

        // PartSettingsV3
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct LpaWorkManagerPartSettingsV3
        {
            /// <summary>
            /// V3 appends one LfMode byte to the V2 field list, 31 + 1 = 32 bytes, so the mode is
            /// the final byte of the image.
            /// </summary>
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.U_LF_COEFF_1)]
            public float U_LF_coeff_1;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.U_LF_COEFF_2)]
            public float U_LF_coeff_2;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.I_LF_COEFF)]
            public float I_LF_coeff;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.I_LF_COEFF_0)]
            public float I_LF_coeff_0;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.U_IN_COEFF)]
            public float U_in_coeff;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.U_IN_COEFF_0)]
            public float U_in_coeff_0;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.DDS_FREQ)]
            public UInt32 DDS_freq;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.LF_VERSION)]
            public Device_t.LF_block_ver_core_part_t LF_version;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.THRESHOLD)]
            public Int16 Threshold;
            /// <summary>
            /// Added in V3 at offset 31; it holds one of the LfMode byte codes 0 to 3.
            /// </summary>
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.MODE)]
            public Device_t.LfMode mode;
        }

        // PartSettingsV4
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct LpaWorkManagerPartSettingsV4
        {
            /// <summary>
            /// V4 keeps only the last four V3 fields and drops the six float coefficients: 4 + 1 +
            /// 2 + 1 = 8 bytes. Because its leading fields differ, a V4 image cannot be read
            /// through any earlier layout. Fields with the same names as the dropped coefficients
            /// appear in LpaWorkManagerPartHWRParametrsV2, tagged there with
            /// t_lpa_work_manager_settings_nt_enum identities.
            /// </summary>
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.DDS_FREQ)]
            public UInt32 DDS_freq;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.LF_VERSION)]
            public Device_t.LF_block_ver_core_part_t LF_version;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.THRESHOLD)]
            public Int16 Threshold;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_lpa_work_manager_identity.MODE)]
            public Device_t.LfMode mode;
        }

        /// <summary>
        /// Two 4-byte floats, 8 bytes in total. They are tagged with
        /// t_lpa_work_manager_settings_nt_enum identities, not the enum_lpa_work_manager_identity
        /// set that the LPA settings structs use.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct LpaWorkManagerPartHWRParametrsV1
        {
            /// <summary>
            /// Коэфф для перевода сигнала с ацп в напряжение на линии 
            /// </summary>
            [CommClassLib.Reflection.attrFieldObj(Device_t.t_lpa_work_manager_settings_nt_enum.U_LPA_coeff)]
            public Single U_LPA_coeff;

            /// <summary>
            /// Коэфф для перевода сигнала с ацп во входной ток
            /// </summary>
            [CommClassLib.Reflection.attrFieldObj(Device_t.t_lpa_work_manager_settings_nt_enum.I_LPA_coeff)]
            public Single I_LPA_coeff;
        };

        /// <summary>
        /// Begins with the same two floats as HWRParametrsV1 and appends six more, for eight floats
        /// or 32 bytes. The first 8 bytes therefore match the V1 hardware block field for field.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct LpaWorkManagerPartHWRParametrsV2
        {
            /// <summary>
            /// Коэфф для перевода сигнала с ацп в напряжение на линии 
            /// </summary>
            [CommClassLib.Reflection.attrFieldObj(Device_t.t_lpa_work_manager_settings_nt_enum.U_LPA_coeff)]
            public Single U_LPA_coeff;

            /// <summary>
            /// Коэфф для перевода сигнала с ацп во входной ток
            /// </summary>
            [CommClassLib.Reflection.attrFieldObj(Device_t.t_lpa_work_manager_settings_nt_enum.I_LPA_coeff)]
            public Single I_LPA_coeff;
            /// <summary>
            /// Коэф. для первого диапазона сигнала U LF в сумме
            /// </summary>
            [CommClassLib.Reflection.attrFieldObj(Device_t.t_lpa_work_manager_settings_nt_enum.U_LF_coeff_1)]
            public Single U_LF_coeff_1;
            /// <summary>
            /// Коэф. для второго диапазона сигнала U LF в сумме
            /// </summary>
            [CommClassLib.Reflection.attrFieldObj(Device_t.t_lpa_work_manager_settings_nt_enum.U_LF_coeff_2)]
            public Single U_LF_coeff_2;
            /// <summary>
            /// Коэф. для первого диапазона сигнала I LF в сумме
            /// </summary>
            [CommClassLib.Reflection.attrFieldObj(Device_t.t_lpa_work_manager_settings_nt_enum.I_LF_coeff)]
            public Single I_LF_coeff;
            /// <summary>
            /// Коэф. для первого диапазона сигнала I LF выходного тока
            /// </summary>
            [CommClassLib.Reflection.attrFieldObj(Device_t.t_lpa_work_manager_settings_nt_enum.I_LF_coeff_0)]
            public Single I_LF_coeff_0;
            /// <summary>
            /// Коэф. сигнала входного напряжения
            /// </summary>
            [CommClassLib.Reflection.attrFieldObj(Device_t.t_lpa_work_manager_settings_nt_enum.U_in_coeff)]
            public Single U_in_coeff;
            /// <summary>
            /// Коэф. сигнала входного напряжения для режима гуляния
            /// </summary>
            [CommClassLib.Reflection.attrFieldObj(Device_t.t_lpa_work_manager_settings_nt_enum.U_in_coeff_0)]
            public Single U_in_coeff_0;
        };

        /// <summary>
        /// Descriptor enum for LPA work manager state values. Numbering starts at U_0 = 0 and each
        /// later member adds one, so U_in is 1 and Mode is 13, for 14 members; inserting a member
        /// mid-list renumbers everything after it.
        /// </summary>
        public enum LpaWorkManagerStates_Desc
        {
            U_0 = 0,
            U_in,
            U_LPA,
            I_LPA,
            R_LPA,
            U_LF,
            I_LF,
            R_LF,
            Freq,
            Tempr,
            TX_state,
            State,
            Flags,
            /// <summary>
            /// The last member, with value 13; a new member added after it takes 14.
            /// </summary>
            Mode
        }

        #endregion
        #region     RelayDriver



        // PartSettingsV1
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RelaySpiPartSettingsV1
        {
            /// <summary>
            /// The outer dimension is declared as 32 entries through SizeConst. The identity tag
            /// names the RELAY_ON_DELAY_MS_0 entry, following the same tag pattern as
            /// relay_off_delay_ms below.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            [CommClassLib.Reflection.attrFieldObj(Device_t.t_relay_driver_settings_nt_enum.RELAY_ON_DELAY_MS_0)]
            public UInt16[][] relay_on_delay_ms;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            [CommClassLib.Reflection.attrFieldObj(Device_t.t_relay_driver_settings_nt_enum.RELAY_OFF_DELAY_MS_0)]
            public UInt16[][] relay_off_delay_ms;
            /// <summary>
            /// A single unsigned byte, so the value this field holds is limited to 0 to 255.
            /// </summary>
            [CommClassLib.Reflection.attrFieldObj(Device_t.t_relay_driver_settings_nt_enum.RELAY_SELFTEST_PERIOD_MS)]
            public byte relay_self_test_period_ms;
        };

        /// <summary>
        /// Descriptor enum for relay driver state values. Numbering runs from bRelay_state = 0 up
        /// to alarm_relay = 6.
        /// </summary>
        public enum RelayDriverStates_Desc
        {
            bRelay_state = 0,
            relay_on_cnt,
            relay_off_cnt,
            relay_flags,
            bCoil_state,
            self_test_relay_alarm,
            alarm_relay
        }

        /// <summary>
        /// Couples a RelayDriverStates_Desc value with two integer indices. It has no layout
        /// attributes, and a default-constructed value holds bRelay_state with both indices at 0.
        /// </summary>
        public struct RelayDriverStates_Desc_struct
        {
            public RelayDriverStates_Desc desc;
            public int index_i;
            public int index_j;
        }

        #endregion
        #region     RXTX_DGTL

        /// <summary>
        /// Digital transceiver settings V3. The marshalled layout reserves exactly two inline slots
        /// of the per-channel element type.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RxTxDgtlPartSettingsV3
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_dgtl_settings_identity.CHN_TYPE)]
            public dgtl_ch_sett_t_part[] by_channel;
        }

        /// <summary>
        /// Same shape as V3, with two inline slots, but each slot uses the dgtl_ch_sett_t_part_v4
        /// element type. Its total size therefore follows that element's layout rather than the V3
        /// element's.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RxTxDgtlPartSettingsV4
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_dgtl_settings_identity.CHN_TYPE)]
            public dgtl_ch_sett_t_part_v4[] by_channel;
        }

        // PartHWRParameters - отсутствует

        #endregion
        #region     MM

        // PartSettingsV1
        //MarshalAs+UnmanagedType+byvalarray
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MmPartSettingsV1
        {
            /// <summary>
            /// A device-type field followed by four inline byte arrays of 9, 9, 8 and 8 entries, so
            /// 34 bytes follow mm_type. Arrays in each pair share a length, so one index addresses
            /// the same position in both.
            /// </summary>
            [attrFieldObj(Device_t.enum_mm_settings_identity.DEV_TYPE)]
            public t_mm_type_enum mm_type;
            /// <summary>
            /// Nine bytes, the same count as key_lock_period below.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            [attrFieldObj(Device_t.enum_mm_settings_identity.KEY_ANTIBOUNCE)]
            public byte[] key_anti_bounce;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            [attrFieldObj(Device_t.enum_mm_settings_identity.KEY_LOCK_PERIOD)]
            public byte[] key_lock_period;
            /// <summary>
            /// Eight bytes, the same count as upask_input_lock_period below.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            [attrFieldObj(Device_t.enum_mm_settings_identity.UPASK_INPUT_ANTIBOUNCE)]
            public byte[] upask_input_anti_bounce;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            [attrFieldObj(Device_t.enum_mm_settings_identity.UPASK_INPUT_LOCK_PERIOD)]
            public byte[] upask_input_lock_period;
        };

        // PartHWRParameters - отсутствует

        #endregion


        #region     RXTX_HF

        // PartSettingsV3
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RxTxHfPartSettingsV3
        {
            /// <summary>
            /// HF transceiver settings V3. The layout holds two 64-byte inline arrays with scalar
            /// fields between and after them, and under Pack = 1 the Single field below sits
            /// wherever the preceding bytes end, with no alignment padding.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.COMMAND_TX_PRIO)]
            public Byte[] tx_com_prio;

            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_TX)]
            public UInt32 frequency_tx;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_RX)]
            public UInt32 frequency_rx;
            /// <summary>
            /// One byte, range 0 to 255.
            /// </summary>
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.GUARD_TRESHOLD)]
            public Byte guard_treshold;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN)]
            public Byte[] tx_com_flags_drtn;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.TRANSMISSION_LEVEL)]
            public Byte transmission_level;
            /// <summary>
            /// Both frequency plan fields share the F_PLAN_NbrTypeDef type, so they occupy equal
            /// space one after the other.
            /// </summary>
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_TX)]
            public F_PLAN_NbrTypeDef frequency_plan_tx;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_RX)]
            public F_PLAN_NbrTypeDef frequency_plan_rx;

            /// <summary>
            /// Stored as a raw byte rather than an enum, so any value from 0 to 255 passes through
            /// the layout unchecked.
            /// </summary>
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.CHANNEL_TYPE)]
            public Byte ch_type;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_WARN)]
            public Byte guard_margin_warn;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_FAULT)]
            public Byte guard_margin_fault;

            /// <summary>
            /// The only floating-point field in the HF settings, 4 bytes wide.
            /// </summary>
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.GUARD_POW_SENSE_LVL)]
            public Single rx_guard_pow_sense_lvl;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.PRG_ATT)]
            public Byte rx_prg_att;

            /// <summary>
            /// The last V3 field; the V4 and V5 layouts repeat everything up to here unchanged.
            /// </summary>
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.RX_TX_MODE_KEY)]
            public Byte rxtx_mode_key;
        }
        
        // PartSettingsV4
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RxTxHfPartSettingsV4
        {
            /// <summary>
            /// V4 repeats every V3 field in the same order, then appends loop_test_flags (4 bytes),
            /// loop_test_period_s (2), gnrl_prps_flags (4) and an eight-entry UInt32 array (32).
            /// That grows the image by 4 + 2 + 4 + 32 = 42 bytes, so a V3 image is the leading part
            /// of a V4 image.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.COMMAND_TX_PRIO)]
            public Byte[] tx_com_prio;

            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_TX)]
            public UInt32 frequency_tx;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_RX)]
            public UInt32 frequency_rx;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.GUARD_TRESHOLD)]
            public Byte guard_treshold;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN)]
            public Byte[] tx_com_flags_drtn;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.TRANSMISSION_LEVEL)]
            public Byte transmission_level;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_TX)]
            public F_PLAN_NbrTypeDef frequency_plan_tx;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_RX)]
            public F_PLAN_NbrTypeDef frequency_plan_rx;

            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.CHANNEL_TYPE)]
            public Byte ch_type;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_WARN)]
            public Byte guard_margin_warn;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_FAULT)]
            public Byte guard_margin_fault;

            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.GUARD_POW_SENSE_LVL)]
            public Single rx_guard_pow_sense_lvl;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.PRG_ATT)]
            public Byte rx_prg_att;

            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.RX_TX_MODE_KEY)]
            public Byte rxtx_mode_key;

            /// <summary>
            /// The first field absent from V3; everything from here down is what V4 adds.
            /// </summary>
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.LOOP_TEST_FLAGS)]
            public UInt32 loop_test_flags;
            /// <summary>
            /// UInt16, so the stored value ranges from 0 to 65535.
            /// </summary>
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.LOOP_TEST_PERIOD_S)]
            public UInt16 loop_test_period_s;

            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.GNRL_PRPS_FLAGS)]
            public UInt32 gnrl_prps_flags;

            /// <summary>
            /// Eight UInt32 values, 32 bytes. V5 places its new fields after this block rather than
            /// inside it, so the array keeps its size and offset in both V4 and V5.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.RSRV)]
            public UInt32[] rsrv;
        }
        
        // PartSettingsV5
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RxTxHfPartSettingsV5
        {
            /// <summary>
            /// V5 repeats all V4 fields in order and appends two UInt16 fields and two byte fields.
            /// That is 2 + 2 + 1 + 1 = 6 bytes more than V4, or 42 + 6 = 48 bytes more than V3.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.COMMAND_TX_PRIO)]
            public Byte[] tx_com_prio;

            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_TX)]
            public UInt32 frequency_tx;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_RX)]
            public UInt32 frequency_rx;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.GUARD_TRESHOLD)]
            public Byte guard_treshold;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN)]
            public Byte[] tx_com_flags_drtn;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.TRANSMISSION_LEVEL)]
            public Byte transmission_level;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_TX)]
            public F_PLAN_NbrTypeDef frequency_plan_tx;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_RX)]
            public F_PLAN_NbrTypeDef frequency_plan_rx;

            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.CHANNEL_TYPE)]
            public Byte ch_type;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_WARN)]
            public Byte guard_margin_warn;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_FAULT)]
            public Byte guard_margin_fault;

            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.GUARD_POW_SENSE_LVL)]
            public Single rx_guard_pow_sense_lvl;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.PRG_ATT)]
            public Byte rx_prg_att;

            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.RX_TX_MODE_KEY)]
            public Byte rxtx_mode_key;

            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.LOOP_TEST_FLAGS)]
            public UInt32 loop_test_flags;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.LOOP_TEST_PERIOD_S)]
            public UInt16 loop_test_period_s;

            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.GNRL_PRPS_FLAGS)]
            public UInt32 gnrl_prps_flags;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.RSRV)]
            public UInt32[] rsrv;

            /// <summary>
            /// The first field absent from V4; the four fields from here on make up the 6 bytes V5
            /// adds.
            /// </summary>
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.RX_COMP_MAIN)]
            public UInt16 rx_comp_main;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.RX_COMP_COARSE)]
            public UInt16 rx_comp_coarse;

            /// <summary>
            /// The two edge fields are single bytes, each limited to 0 to 255.
            /// </summary>
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.DT_EDGE_RISING)]
            public Byte dT_edge_rising;
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_hf_settings_identity.DT_EDGE_FALLING)]
            public Byte dT_edge_falling;
        }
        
        // PartHWRParametersV1
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RxTxHfPartHWRParametersV1
        {
            /// <summary>
            /// The TX calibration block followed directly by the RX calibration block, with no
            /// padding between them under Pack = 1. Unlike the settings structs, these two fields
            /// carry no attrFieldObj tags.
            /// </summary>
            public rxtx_hf_tx_calib_t tx_calib;
            public rxtx_hf_rx_calib_t rx_calib;
        }

        #endregion
        #region     RXTX_DGTL_PEF2256

        // PartHWRParametersV1
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RxTxDgtlPef2256PartHWRParametersV1
        {
            /// <summary>
            /// Two inline type bytes. They are tagged with the LINE_TYPE identity from
            /// enum_rxtx_dgtl_settings_identity, the same identity set the digital transceiver
            /// settings use.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            [CommClassLib.Reflection.attrFieldObj(Device_t.enum_rxtx_dgtl_settings_identity.LINE_TYPE)]
            public byte[] ch_types;
        };

        #endregion
    	# region 	61850
        /// <summary>
        /// Report option bits: each value is a distinct power of two from 1 to 0x80, so options
        /// combine by bitwise OR into a single byte. For example, sequence number, time stamp and
        /// data set give 1 | 2 | 8 = 11, and all eight give 0xFF; a single option is tested with
        /// (value &amp; option) != 0.
        /// </summary>
        public enum RPT_OPTS_61850
        {
            RPT_OPT_SEQ_NUM = 1,
            RPT_OPT_TIME_STAMP = 2,
            RPT_OPT_REASON_FOR_INCLUSION = 4,
            RPT_OPT_DATA_SET = 8,
            RPT_OPT_DATA_REFERENCE = 0x10,
            RPT_OPT_BUFFER_OVERFLOW = 0x20,
            RPT_OPT_ENTRY_ID = 0x40,
            /// <summary>
            /// The highest bit; no further option can be added without widening past one byte.
            /// </summary>
            RPT_OPT_CONF_REV = 0x80
        }

        /// <summary>
        /// A uint array with no MarshalAs or layout attributes, so its length is whatever the
        /// creating code allocates. In a default-constructed value the field is null.
        /// </summary>
        public struct Logs_61850_t
        {
            public uint[] MCU_Comm_xchange_state;
        }
        #endregion
	    /// <summary>
	    /// Loop-test settings: two bytes followed by a UInt16, 1 + 1 + 2 = 4 bytes under Pack = 1.
	    /// </summary>
	    [Serializable]
	    [StructLayout(LayoutKind.Sequential, Pack = 1)]
	    public struct LoopTestPartSettingsV1
	    {
		    [CommClassLib.Reflection.attrFieldObj(Device_t.t_loop_test_enum.Params)]
		    public byte Params;
		    [CommClassLib.Reflection.attrFieldObj(Device_t.t_loop_test_enum.TestCmd)]
		    public byte TestCmd;
		    /// <summary>
		    /// UInt16, so the stored value ranges from 0 to 65535; it starts at byte offset 2,
		    /// after the two single-byte fields.
		    /// </summary>
		    [CommClassLib.Reflection.attrFieldObj(Device_t.t_loop_test_enum.PeriodM)]
		    public UInt16 PeriodM;
	    };
       
    }
}

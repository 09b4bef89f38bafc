/*
 * Declares, inside the partial Device_t class, byte-backed and int-backed enums and fixed-layout
 * structs whose fields mirror binary blocks of device settings, state and properties. Every struct
 * uses sequential layout with Pack = 1, so fields sit in declaration order with no padding, and
 * each offset is the sum of the sizes before it. Inline arrays get their length from SizeConst.
 * Several settings blocks embed the same 19-byte profile struct and end with the same tail of
 * reserve, command scenario, alarm setting and checksum. Field attributes attach display text and
 * identity enum members, and the receiver blocks keep a separate struct for each numbered version
 * of their layout.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CommClassLib;
using CommClassLib.Reflection;


namespace CommClassLib.Device
{
    /// <summary>
    /// класс для управления устройствами
    /// </summary>
    public partial class Device_t
    {

        /// <summary>
        /// Byte-backed, so a value converts one-to-one with the byte t_erm_type field of
        /// t_erm_settings_struct. The non-zero members 1, 2 and 4 each occupy a separate bit, but
        /// the enum has no Flags attribute and names no combined value.
        /// </summary>
        public enum t_erm_type_enum : byte
        {
            /// <summary>
            /// Zero is also what a default-initialized t_erm_type byte holds, so an untouched
            /// struct reads as this member.
            /// </summary>
            ERM_TYPE_NONE = 0,
            ERM_TYPE_LEFT = 1,
            ERM_TYPE_RIGHT = 2,
            ERM_TYPE_NOBLOCK = 4,
        }


        /// <summary>
        /// Byte-backed to match the byte mm_type field of t_mm_settings_struct; values run from 0
        /// to 2, and 0 is what an unset field holds.
        /// </summary>
        public enum t_mm_type_enum : byte
        {
            MM_TYPE_NONE = 0,
            MM_TYPE_BUTTON = 1,
            MM_TYPE_SWITCH = 2,
        }

        /// <summary>
        /// Byte-backed to match the byte fault_scenario fields. Values 3 to 5 are numbered but have
        /// no descriptive name, so code can only set and compare them by number.
        /// </summary>
        public enum t_fault_scenario : byte
        {
            FAULT_SCENARIO_NONE = 0,
            FAULT_SCENARIO_WITHDRAWAL_ALL = 1,
            FAULT_SCENARIO_WITHDRAWAL_IF_OWN_FAILURE = 2,
            FAULT_SCENARIO_3 = 3,
            FAULT_SCENARIO_4 = 4,
            FAULT_SCENARIO_5 = 5,
        }

        
        /// <summary>
        /// Byte-backed with explicit values 0 to 2, so it fits a single byte field without a cast
        /// that loses data.
        /// </summary>
        public enum t_loop_test_enum : byte
        {
            Params = 0,
            TestCmd = 1,
            PeriodM = 2,
        }


        //-----------------------------------------------------------------------------------
        //          ЛПА
        //=======================================================================
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_erm_settings_struct
        {

            /// <summary>
            /// With Pack = 1 this block is 256 bytes. t_erm_type is at offset 0, the two 24-entry
            /// delay arrays at 1 and 49, dev_version at 97, the self-test period at 99, the 19-byte
            /// profile at 100, fault_scenario at 119 and location at 120. The reserve runs from 121
            /// to 248, cmds_process_scenario is at 249, global_alrm_sett at 250 and crc at 254.
            /// Inserting, removing or resizing any field shifts every offset after it.
            /// </summary>
            [attrFieldDescription("Тип устройства")]
            [attrFieldObj(enum_erm_settings_identity.DEV_TYPE)]
            public byte t_erm_type;


            /// <summary>
            /// Each of the 24 entries is a UInt16, so a delay ranges from 0 to 65535. The array
            /// must be allocated with exactly 24 elements before marshaling, because a by-value
            /// array whose length differs from SizeConst cannot be marshaled. The identity tag is
            /// RELAY_ON_DELAY_MS_0, the first member of an enum that names only eight on-delays.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U2, SizeConst = 24)]
            [attrFieldDescription("Задержка на включение, реле")]
            [attrFieldObj(Device_t.t_relay_driver_settings_nt_enum.RELAY_ON_DELAY_MS_0)]
            public UInt16[] relay_on_delay_ms;         // задержка на включение, мс

            /// <summary>
            /// Takes the same 24 × 2 = 48 bytes as the on-delay array and follows it directly. Its
            /// tag RELAY_OFF_DELAY_MS_0 has value 8 in t_relay_driver_settings_nt_enum.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U2, SizeConst = 24)]
            [attrFieldDescription("Задержка на выключение, реле")]
            [attrFieldObj(Device_t.t_relay_driver_settings_nt_enum.RELAY_OFF_DELAY_MS_0)]
            public UInt16[] relay_off_delay_ms;        // задержка на выключение, мс


            /// <summary>
            /// Two bytes at offset 97, between the delay arrays and the self-test period.
            /// </summary>
            [attrFieldDescription("Версия")]
            [attrFieldObj(enum_erm_settings_identity.DEV_VERSION)]
            public UInt16 dev_version;                 // версия устройства

            /// <summary>
            /// Declared as one byte, so the period ranges from 0 to 255. The matching field of
            /// t_relay_driver_settings_nt is also a single byte.
            /// </summary>
            [attrFieldDescription("Период самотестирования")]
            [attrFieldObj(Device_t.t_relay_driver_settings_nt_enum.RELAY_SELFTEST_PERIOD_MS)]
            public byte relay_self_test_period_ms;     // период самотестирования, мс

            /// <summary>
            /// Embedded by value, so its 19 bytes lie inline at offsets 100 to 118 and are not held
            /// as a reference. Here it carries only a description, while the same field in
            /// t_mm_settings_struct also has an identity tag.
            /// </summary>
            [MarshalAs(UnmanagedType.Struct)]
            [attrFieldDescription("Профиль исполнения ПА")]
            public Device_t.t_profile_exe_pa_struct profile_exe_pa;

            /// <summary>
            /// Stored as a raw byte: t_fault_scenario defines values 0 to 5, but the field itself
            /// accepts any of 256 values.
            /// </summary>
            [attrFieldDescription("Сценарий отработки неисправности")]
            [attrFieldObj(CommonPartSettingsEnum.FAULT_SCENARIO)]
            public byte fault_scenario;                // сценарий отработки неисправностей

            /// <summary>
            /// Tagged with the common LOCATION identity, the same tag that the location field of
            /// every settings block in this file carries.
            /// </summary>
            [attrFieldDescription("Местоположение")]
            [attrFieldObj(CommonPartSettingsEnum.LOCATION)]
            public byte location_in_cbnt;              // расположение в ЦБНТ

            /// <summary>
            /// 128 bytes filling offsets 121 to 248, with neither description nor identity tag. Its
            /// length decides where the common tail begins. If bytes are taken from it for a new
            /// field, later offsets stay put only when the new field is exactly as long as the
            /// bytes removed.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public Byte[] reserve;                     // резерв

            /// <summary>
            /// Starts the tail that t_mm_settings_struct and every receiver settings struct also
            /// end with. Its identity tags come from enum_one_for_all_settings_identity rather than
            /// from a per-device enum.
            /// </summary>
            [attrFieldObj(enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO)]
            public Byte cmds_process_scenario;                // сценарий обработки команд
            /// <summary>
            /// Pack = 1 places these four bytes at offset 250, which is not a multiple of four,
            /// with no padding before them.
            /// </summary>
            [attrFieldObj(enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT)]
            public UInt32 global_alrm_sett;                // глобальная настройка сигнализации

            /// <summary>
            /// The last two bytes of the block, offsets 254 and 255. It is marked with
            /// attrFieldIgnoreWhenCompare(true), as key_state is in t_mm_settings_struct.
            /// </summary>
            [attrFieldIgnoreWhenCompare(true)]
            public UInt16 crc;                         // контрольная сумма услужливо подсчитываемая в функции записи
        }


        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_profile_exe_pa_struct
        {
            /// <summary>
            /// The struct occupies 19 bytes: profile at offset 0, the mask at 1 to 8, the reserve
            /// at 9 to 16 and crc at 17 to 18. It is embedded inline in t_erm_settings_struct,
            /// t_mm_settings_struct and several receiver blocks, so changing its size shifts every
            /// field that follows it in each of them.
            /// </summary>
            [attrFieldObj(enum_profile_exe_pa_identity.DESC)]
            public byte profile;

            /// <summary>
            /// Eight bytes give 64 mask bits. The array must hold exactly 8 elements when
            /// marshaled.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            [attrFieldObj(enum_profile_exe_pa_identity.BIT_MASK)]
            public Byte[] pa_bit_mask;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public Byte[] reserve;                     // резерв

            /// <summary>
            /// Has no attributes, and inside an outer block it comes before that block's own crc,
            /// so each outer block contains two checksum fields.
            /// </summary>
            public UInt16 crc;
        }


        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_input_for_selftest_properties
        {
            /// <summary>
            /// A single byte, so the count ranges from 0 to 255.
            /// </summary>
            public byte inputs_for_selftest_amnt;
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_input_for_selftest_settings_nt
        {
            /// <summary>
            /// Two bytes, tagged with SLFTST_PERIOD, the only member of
            /// t_input_for_selftest_settings_nt_enum.
            /// </summary>
            [attrFieldObj(t_input_for_selftest_settings_nt_enum.SLFTST_PERIOD)]
            public UInt16 slftst_period;
        }

        /// <summary>
        /// Not byte-backed, so its members are int; SLFTST_PERIOD with value 0 is the only one.
        /// </summary>
        public enum t_input_for_selftest_settings_nt_enum
        {
            SLFTST_PERIOD = 0,
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_input_for_selftest_state
        {
            /// <summary>
            /// The struct is 36 bytes: 16 flag bytes at 0 to 15, 16 counter bytes at 16 to 31 and a
            /// four-byte word at 32.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public Byte[] flags;

            /// <summary>
            /// One byte per counter, so each counter ranges from 0 to 255.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public Byte[] err_cnt;

            public UInt32 binary_err_indi; 
        }

        //-----------------------------------------------------------------------------------
        //          Устройство управления положением крестовины стрелки
        //=======================================================================
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_input_state_scan_properties
        {
            /// <summary>
            /// A single byte, so the count ranges from 0 to 255.
            /// </summary>
            public byte inputs_for_state_scan_amnt;
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_input_state_scan_settings_nt
        {
            /// <summary>
            /// The 64 UInt16 values take 128 bytes, so the disable periods start at offset 128 and
            /// the struct totals 256 bytes. Each array needs exactly 64 elements when marshaled.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [attrFieldObj(t_input_state_scan_settings_nt_enum.ANTIBOUNCE_PERIOD)]
            public UInt16[] Anti_bounce_period_ms;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [attrFieldObj(t_input_state_scan_settings_nt_enum.DISA_PERIOD)]
            public UInt16[] Disa_period_ms;
        }



        /// <summary>
        /// Int-backed with implicit values: ANTIBOUNCE_PERIOD is 0 and DISA_PERIOD is 1, the same
        /// order as the struct's two arrays.
        /// </summary>
        public enum t_input_state_scan_settings_nt_enum
        {
            ANTIBOUNCE_PERIOD,
            DISA_PERIOD,
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_input_state_scan_state
        {
            /// <summary>
            /// 32 flag bytes followed by a four-byte word at offset 32, 36 bytes in all.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public Byte[] flags;                            // битсовое поле - устранение дребезга - исправен контакт - неисправен контакт - активен контакт

            public UInt32 binary_indication;                // бинарный сдвиг для сигнализации

        }
        //-----------------------------------------------------------------------------------
        //                  Приемник контроля напряжения
        //=======================================================================
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_input_vol_cntrl_properties
        {
            /// <summary>
            /// A single byte, so the count ranges from 0 to 255.
            /// </summary>
            public byte inputs_for_vol_cntrl_amnt;
        }
        //-----------------------------------------------------------------------------------
        //          Устройство управления питанием светофорных и маршрутных указателей
        //=======================================================================
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_inputs_short_circuit_cntrl_state
        {
            /// <summary>
            /// This byte is the whole struct, so its size is one byte.
            /// </summary>
            public byte flags;
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_inputs_vol_cntrl_state
        {
            /// <summary>
            /// The struct is 167 bytes: 32 flag bytes, 64 UInt16 voltages at offsets 32 to 159,
            /// source_voltage at 160, the four-byte error word at 162 and vol_source_flags at 166.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public Byte[] inputs_flags;

            /// <summary>
            /// Needs exactly 64 elements when marshaled; each value ranges from 0 to 65535.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public UInt16[] inputs_voltage;

            public UInt16 source_voltage;

            public UInt32 inputs_vol_err_bin_indi;

            public byte vol_source_flags;

        }

        //-----------------------------------------------------------------------------------
        //          FPA-индикация
        //=======================================================================
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_fpa_indi_state
        {                              //показания FPA-индикации
            /// <summary>
            /// The struct is 42 bytes: four 8-byte words at offsets 0, 8, 16 and 24, tx_cf at 32,
            /// rx_cf at 33, device_state at 34 and com_keys at 38.
            /// </summary>
            public UInt64 tx_cmds;        //переданные и выведенные на FPA-индикацию команды
            public UInt64 rx_cmds;        //команды, полученные от FPA и выведенные на FPA-индикацию
            public UInt64 disp_tx_cmds;   //переданные команды - выводимые на индикацию
            public UInt64 disp_rx_cmds;   //полученные команды - выводимые на индикацию
            public byte tx_cf;         //флаги состояния регистров передачи
            public byte rx_cf;         //флаги состояния байтов приема
            /// <summary>
            /// Four bytes at offset 34, the only field here without a comment.
            /// </summary>
            public UInt32 device_state;
            public UInt32 com_keys;       //состояние кнопок управления эмуляцией обмена со связью на FPA

        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_fpa_lcd_state
        {
            /// <summary>
            /// A signed byte ranging from -128 to 127, while tx_out_lvl is unsigned from 0 to 255.
            /// The struct takes 14 bytes: ten single-byte fields at 0 to 9 and dbg_cntr at 10 to
            /// 13.
            /// </summary>
            public sbyte rx_guard_pow;
            public sbyte rx_guard_snr;
            public byte tx_out_lvl;
            /// <summary>
            /// The opposite-side pair is declared in reverse order, snr before pow, so its offsets
            /// do not mirror rx_guard_pow and rx_guard_snr.
            /// </summary>
            public sbyte opp_rx_guard_snr;
            public sbyte opp_rx_guard_pow;
            public byte opp_tx_out_scale;
            public byte opp_last_rxd_com;
            public byte opp_last_txd_com;
            public byte opp_rxd_com_cnt;
            public byte opp_txd_com_cnt;

            /// <summary>
            /// Two ushort counters taking four bytes; the array needs exactly two elements when
            /// marshaled.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public ushort[] dbg_cntr;
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_fpa_indi_props
        {
            /// <summary>
            /// Both counts are single bytes ranging from 0 to 255.
            /// </summary>
            public byte rx_cmd_leds_amnt;
            public byte tx_cmd_leds_amnt;
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_indi_list
        {
            /// <summary>
            /// The struct is 69 bytes: curr_mess at 0, the two 32-byte arrays at 1 and 33, and
            /// flags at 65.
            /// </summary>
            public byte curr_mess;

            /// <summary>
            /// ArraySubType U1 makes each element one byte, and the array needs exactly 32 elements
            /// when marshaled.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)]
            public Byte[] indi_mode;

            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 32)]
            public Byte[] indi_mess;

            public UInt32 flags;
        }


        //-----------------------------------------------------------------------------------
        //          Устройство управления положением крестовины стрелки
        //=======================================================================
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_lpa_work_manager_settings_nt
        {
            /// <summary>
            /// The struct is 33 bytes: eight four-byte float coefficients at offsets 0 to 28 and
            /// LFVersion at 32. Only the first two fields are tagged with
            /// t_lpa_work_manager_settings_nt_enum; the others use enum_lpa_work_manager_identity.
            /// </summary>
            [attrFieldObj(t_lpa_work_manager_settings_nt_enum.U_LPA_coeff)]
            public float U_LPA_coeff;

            [attrFieldObj(t_lpa_work_manager_settings_nt_enum.I_LPA_coeff)]
            public float I_LPA_coeff;

            [attrFieldObj(enum_lpa_work_manager_identity.U_LF_COEFF_1)]
            public float U_LF_coeff_1;       

            [attrFieldObj(enum_lpa_work_manager_identity.U_LF_COEFF_2)]
            public float U_LF_coeff_2;

            [attrFieldObj(enum_lpa_work_manager_identity.I_LF_COEFF)]
            public float I_LF_coeff;

            [attrFieldObj(enum_lpa_work_manager_identity.I_LF_COEFF_0)]
            public float I_LF_coeff_0;

            [attrFieldObj(enum_lpa_work_manager_identity.U_IN_COEFF)]
            public float U_in_coeff;

            [attrFieldObj(enum_lpa_work_manager_identity.U_IN_COEFF_0)]
            public float U_in_coeff_0;

            /// <summary>
            /// A single byte at offset 32, after the eight floats.
            /// </summary>
            [attrFieldObj(enum_lpa_work_manager_identity.LF_VERSION)]
            public Byte LFVersion;       
        }

        /// <summary>
        /// Int-backed. The first eight members take implicit values 0 to 7 in the same order as the
        /// struct's eight float fields. max_ntime = 8 follows directly, so values run without a gap
        /// up to nu_path = 15. A member added before max_ntime without an explicit value would get
        /// 8 and collide with it.
        /// </summary>
        public enum t_lpa_work_manager_settings_nt_enum
        {
            U_LPA_coeff,       
            I_LPA_coeff,        
            U_LF_coeff_1,     
            U_LF_coeff_2,        
            I_LF_coeff,      
            I_LF_coeff_0,   
            U_in_coeff,      
            U_in_coeff_0,
            // используются окнами PelleLin; новые номера после последнего
            max_ntime = 8,
            max_off = 9,
            max_on = 10,
            min_ntime = 11,
            min_off = 12,
            min_on = 13,
            ntime_path = 14,
            nu_path = 15,      
        }



        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_mm_settings_struct
        {
            /// <summary>
            /// With Pack = 1 this block is 194 bytes. mm_type is at 0, the two 9-byte key arrays at
            /// 1 and 10, the two 8-byte input arrays at 19 and 27, key_state at 35, dev_version at
            /// 36, the 19-byte profile at 38, fault_scenario at 57 and location at 58. The reserve
            /// runs from 59 to 186, cmds_process_scenario is at 187, global_alrm_sett at 188 and
            /// crc at 192.
            /// </summary>
            [attrFieldObj(enum_mm_settings_identity.DEV_TYPE)]
            public byte mm_type;                               // тип исполнительного устройства

            /// <summary>
            /// Nine one-byte entries, each ranging from 0 to 255; the array needs exactly nine
            /// elements when marshaled.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            [attrFieldObj(enum_mm_settings_identity.KEY_ANTIBOUNCE)]
            public Byte[] key_anti_bounce;                     // устранение дребезга ключа  

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            [attrFieldObj(enum_mm_settings_identity.KEY_LOCK_PERIOD)]
            public Byte[] key_lock_period;

            /// <summary>
            /// Eight entries, one fewer than the key arrays above.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            [attrFieldObj(enum_mm_settings_identity.UPASK_INPUT_ANTIBOUNCE)]
            public Byte[] upask_input_anti_bounce;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            [attrFieldObj(enum_mm_settings_identity.UPASK_INPUT_LOCK_PERIOD)]
            public Byte[] upask_input_lock_period;

            /// <summary>
            /// Carries the same ignore-when-compare flag as crc, although it sits in the middle of
            /// the block at offset 35.
            /// </summary>
            [attrFieldIgnoreWhenCompare(true)]
            public byte key_state;                             // состояние ключа

            /// <summary>
            /// Has no attribute here, while the dev_version of t_erm_settings_struct carries a
            /// description and a DEV_VERSION tag.
            /// </summary>
            public UInt16 dev_version;                         // версия устройства

            /// <summary>
            /// Unlike the profile in t_erm_settings_struct, this one carries an identity tag,
            /// PROFILE_EXE_PA.
            /// </summary>
            [MarshalAs(UnmanagedType.Struct)]
            [attrFieldObj(enum_mm_settings_identity.PROFILE_EXE_PA)]
            public Device_t.t_profile_exe_pa_struct profile_exe_pa;

            [attrFieldObj(CommonPartSettingsEnum.FAULT_SCENARIO)]
            public byte fault_scenario;                        // сценарий отработки неисправностей

            [attrFieldObj(CommonPartSettingsEnum.LOCATION)]
            public byte location_in_cbnt;                      // расположение в ЦБНТ

            /// <summary>
            /// 128 bytes at offsets 59 to 186, the same length as the reserve of
            /// t_erm_settings_struct.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public Byte[] reserve;                             // резерв

            [attrFieldObj(enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO)]
            public Byte cmds_process_scenario;                // сценарий обработки команд

            [attrFieldObj(enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT)]
            public UInt32 global_alrm_sett;                // глобальная настройка сигнализации

            [attrFieldIgnoreWhenCompare(true)]
            public UInt16 crc;                                 // контрольная сумма услужливо подсчитываемая в функции записи
        }
        //-----------------------------------------------------------------------------------
        //          реле
        //=======================================================================
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_relay_driver_properties
        {
            /// <summary>
            /// A single byte, so the count ranges from 0 to 255.
            /// </summary>
            public byte relay_drivers_amnt;
        }

        /// <summary>
        /// Int-backed. Members 0 to 7 are the on-delays, 8 to 15 the off-delays and 16 the
        /// self-test period, all numbered implicitly. glob_triger_time = 17 follows
        /// RELAY_SELFTEST_PERIOD_MS directly, so values run without a gap up to triger_type_time2 =
        /// 22. A member inserted before 17 without a value would duplicate an explicit one.
        /// </summary>
        public enum t_relay_driver_settings_nt_enum
        {
            RELAY_ON_DELAY_MS_0,                                           // задержка на включение мс
            RELAY_ON_DELAY_MS_1,                                           // задержка на включение мс
            RELAY_ON_DELAY_MS_2,                                           // задержка на включение мс
            RELAY_ON_DELAY_MS_3,                                           // задержка на включение мс
            RELAY_ON_DELAY_MS_4,                                           // задержка на включение мс
            RELAY_ON_DELAY_MS_5,                                           // задержка на включение мс
            RELAY_ON_DELAY_MS_6,                                           // задержка на включение мс
            RELAY_ON_DELAY_MS_7,                                           // задержка на включение мс
            /// <summary>
            /// Value 8, eight after RELAY_ON_DELAY_MS_0.
            /// </summary>
            RELAY_OFF_DELAY_MS_0,                                          // задержка на выключение мс
            RELAY_OFF_DELAY_MS_1,                                          // задержка на выключение мс
            RELAY_OFF_DELAY_MS_2,                                          // задержка на выключение мс
            RELAY_OFF_DELAY_MS_3,                                          // задержка на выключение мс
            RELAY_OFF_DELAY_MS_4,                                          // задержка на выключение мс
            RELAY_OFF_DELAY_MS_5,                                          // задержка на выключение мс
            RELAY_OFF_DELAY_MS_6,                                          // задержка на выключение мс
            RELAY_OFF_DELAY_MS_7,                                          // задержка на выключение мс
            /// <summary>
            /// Value 16, the last implicitly numbered member.
            /// </summary>
            RELAY_SELFTEST_PERIOD_MS,                                      // период самотестирования мс
            // используются окнами PelleLin; новые номера после последнего
            glob_triger_time = 17,
            relay_sounds_upgrade_templt = 18,
            sbt_actiovation_indx_array = 19,
            scheduled_act_idx_array = 20,
            triger_type_time = 21,
            triger_type_time2 = 22,
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_relay_driver_settings_nt
        {
            /// <summary>
            /// Declared as an array of UInt16 arrays, unlike the flat UInt16[] delay arrays of
            /// t_erm_settings_struct, and tagged with the first on-delay member.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [attrFieldObj(t_relay_driver_settings_nt_enum.RELAY_ON_DELAY_MS_0)]
            public UInt16 [][] relay_on_delay_ms;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [attrFieldObj(t_relay_driver_settings_nt_enum.RELAY_OFF_DELAY_MS_0)]
            public UInt16[][] relay_off_delay_ms;

            /// <summary>
            /// One byte ranging from 0 to 255, the same as the period field of
            /// t_erm_settings_struct.
            /// </summary>
            [attrFieldObj(t_relay_driver_settings_nt_enum.RELAY_SELFTEST_PERIOD_MS)]
            public Byte relay_self_test_period_ms;
        }



        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_relay_driver_state
        {
            /// <summary>
            /// All fields here are jagged arrays except bCoil_state and self_test_relay_alarm,
            /// which are flat byte arrays of four and nine elements.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[][] bRelay_state;       

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public UInt16[][] relay_on_cnt;      

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public UInt16[][] relay_off_cnt;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
            public byte[][] relay_flags;      

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] bCoil_state;     

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            public byte[] self_test_relay_alarm;    
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_mx_reaction_struct
        {
            /// <summary>
            /// The struct is 88 bytes: 64 command bytes at 0 to 63 followed by 24 relay bytes at 64
            /// to 87. The relay count of 24 equals the length of the delay arrays in
            /// t_erm_settings_struct.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public byte[] cmd;      // команды

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
            public byte[] relay;    // реле
        }
        //-----------------------------------------------------------------------------------
        //          ИЭ101
        //=======================================================================
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_iec101_settings
        {
            /// <summary>
            /// The block is seven bytes: five single-byte settings at offsets 0 to 4 and crc at 5
            /// to 6. Each setting ranges from 0 to 255.
            /// </summary>
            [attrFieldDescription("Адрес устройства")]
            [attrFieldObj(enum_iec101_settings_identity.ADDR)]
            public byte addr;       // адрес устройства

            [attrFieldDescription("Количество байт адреса устройства")]
            [attrFieldObj(enum_iec101_settings_identity.DATA_LINK_ADDR)]
            public byte data_link_addr;    // количество байт в адресе устройства в кадре LT101

            [attrFieldDescription("Количество байт общего адреса ASDU")]
            [attrFieldObj(enum_iec101_settings_identity.COMMON_ADDR)]
            public byte common_addr;      // количество байт в общем адресе ASDU в ASDU

            [attrFieldDescription("Количество байт адреса объекта информации")]
            [attrFieldObj(enum_iec101_settings_identity.OBJECT_ADDR)]
            public byte object_addr;      // количество байт в адресе объекта информации в ASDU

            [attrFieldDescription("Количество байт причины передачи")]
            [attrFieldObj(enum_iec101_settings_identity.CAUSE_TRANSMISSION)]
            public byte cause_transmission;      // количество байт в причине передачи в ASDU

            /// <summary>
            /// Unlike the crc of the other settings blocks, this one has no ignore-when-compare
            /// attribute.
            /// </summary>
            public ushort crc;       // crc услужливо подсчитанная при записи настроек устройства         
        }
        //-----------------------------------------------------------------------------------
        //          приемник
        //=======================================================================

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_rx_dgtl_settings_struct_v003
        {
            /// <summary>
            /// Differs from v002 only in the type of rx_tx_dgtl, which is rx_tx_dgtl_sett_t_v003
            /// instead of rx_tx_dgtl_sett_t_v001. Every other field, including the 114-byte
            /// reserve, is the same and in the same order.
            /// </summary>
            public UInt16 dev_version;

            /// <summary>
            /// Has no tag and sits inline at offsets 2 to 20.
            /// </summary>
            [MarshalAs(UnmanagedType.Struct)]
            public Device_t.t_profile_exe_pa_struct profile_exe_pa;

            /// <summary>
            /// At offset 21, directly after the 19-byte profile.
            /// </summary>
            [attrFieldObj(CommonPartSettingsEnum.LOCATION)]
            public byte location_in_cbnt;

            [MarshalAs(UnmanagedType.Struct)]
            public Device_t.rx_tx_dgtl_sett_t_v003 rx_tx_dgtl;

            /// <summary>
            /// 114 bytes, the same in versions v001 to v003 and 26 more than the 88 bytes of v000.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 114)]
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.RESERVE)]
            public Byte[] reserve;

            [attrFieldObj(enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO)]
            public Byte cmds_process_scenario;
            [attrFieldObj(enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT)]
            public UInt32 global_alrm_sett;

            [attrFieldIgnoreWhenCompare(true)]
            public UInt16 crc;
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_rx_dgtl_settings_struct_v002
        {
            /// <summary>
            /// v002 is v001 with the 19-byte profile inserted after dev_version, so every field
            /// from location_in_cbnt onward sits 19 bytes later than in v001.
            /// </summary>
            public UInt16 dev_version;

            [MarshalAs(UnmanagedType.Struct)]
            public Device_t.t_profile_exe_pa_struct profile_exe_pa;

            [attrFieldObj(CommonPartSettingsEnum.LOCATION)]
            public byte location_in_cbnt;

            [MarshalAs(UnmanagedType.Struct)]
            public Device_t.rx_tx_dgtl_sett_t_v001 rx_tx_dgtl;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 114)]
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.RESERVE)]
            public Byte[] reserve;

            [attrFieldObj(enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO)]
            public Byte cmds_process_scenario;
            [attrFieldObj(enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT)]
            public UInt32 global_alrm_sett;

            [attrFieldIgnoreWhenCompare(true)]
            public UInt16 crc;
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_rx_dgtl_settings_struct_v001
        {
            /// <summary>
            /// v001 has neither profile nor fault scenario, so location_in_cbnt follows dev_version
            /// directly at offset 2.
            /// </summary>
            public UInt16 dev_version;

            [attrFieldObj(CommonPartSettingsEnum.LOCATION)]
            public byte location_in_cbnt;

            /// <summary>
            /// Uses the v001 settings type, which v002 also uses.
            /// </summary>
            [MarshalAs(UnmanagedType.Struct)]
            public Device_t.rx_tx_dgtl_sett_t_v001 rx_tx_dgtl;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 114)]
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.RESERVE)]
            public Byte[] reserve;

            [attrFieldObj(enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO)]
            public Byte cmds_process_scenario;
            [attrFieldObj(enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT)]
            public UInt32 global_alrm_sett;

            [attrFieldIgnoreWhenCompare(true)]
            public UInt16 crc;
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_rx_dgtl_settings_struct_v000
        {

            /// <summary>
            /// v000 is the only receiver version with fault_scenario. It sits between the profile
            /// and the location at offset 21, which moves location to 22. Its rx_tx_dgtl uses the
            /// v000 type, and its reserve is 88 bytes instead of 114.
            /// </summary>
            public UInt16 dev_version;   // fw version

            [MarshalAs(UnmanagedType.Struct)]
            public Device_t.t_profile_exe_pa_struct profile_exe_pa;

            [attrFieldObj(CommonPartSettingsEnum.FAULT_SCENARIO)]
            public byte fault_scenario;
            [attrFieldObj(CommonPartSettingsEnum.LOCATION)]
            public byte location_in_cbnt;

            [MarshalAs(UnmanagedType.Struct)]
            public Device_t.rx_tx_dgtl_sett_t_v000 rx_tx_dgtl;

            /// <summary>
            /// 88 bytes, 26 fewer than the reserve of v001 to v003.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 88)]
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.RESERVE)]
            public Byte[] reserve;

            [attrFieldObj(enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO)]
            public Byte cmds_process_scenario;
            [attrFieldObj(enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT)]
            public UInt32 global_alrm_sett;

            [attrFieldIgnoreWhenCompare(true)]
            public UInt16 crc;
        }

        //-----------------------------------------------------------------------------------
        //          ВЧ приемник
        //=======================================================================

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_rx_hf_settings_struct_v001
        {
            /// <summary>
            /// HF v001 drops the profile and the fault scenario of v000. location_in_cbnt therefore
            /// follows dev_version at offset 2, and the nested settings start 20 bytes earlier than
            /// in v000. Both versions keep an 88-byte reserve.
            /// </summary>
            public UInt16 dev_version;                     // версия устройства

            [attrFieldObj(CommonPartSettingsEnum.LOCATION)]
            public byte location_in_cbnt;                  // расположение в ЦБНТ

            /// <summary>
            /// Uses the v001 HF settings type, while v000 embeds rx_tx_hf_sett_t_v000.
            /// </summary>
            [MarshalAs(UnmanagedType.Struct)]
            public Device_t.rx_tx_hf_sett_t_v001 rx_tx_hf;


            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 88)]
            [attrFieldObj(enum_rxtx_hf_settings_identity.RESERVE)]
            public Byte[] reserve;

            [attrFieldObj(enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO)]
            public Byte cmds_process_scenario;
            [attrFieldObj(enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT)]
            public UInt32 global_alrm_sett;

            [attrFieldIgnoreWhenCompare(true)]
            public UInt16 crc;                             // контрольная сумма услужливо подсчитываемая в функции записи
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_rx_hf_settings_struct_v000
        {
            /// <summary>
            /// HF v000 places dev_version at 0, the profile from 2 to 20, fault_scenario at 21 and
            /// location at 22, the same leading order as receiver v000.
            /// </summary>
            public UInt16 dev_version;                     // версия устройства

            [MarshalAs(UnmanagedType.Struct)]
            public Device_t.t_profile_exe_pa_struct profile_exe_pa;

            [attrFieldObj(CommonPartSettingsEnum.FAULT_SCENARIO)]
            public byte fault_scenario;                    // сценарий отработки неисправностей

            [attrFieldObj(CommonPartSettingsEnum.LOCATION)]
            public byte location_in_cbnt;                  // расположение в ЦБНТ

            [MarshalAs(UnmanagedType.Struct)]
            public Device_t.rx_tx_hf_sett_t_v000 rx_tx_hf;


            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 88)]
            [attrFieldObj(enum_rxtx_hf_settings_identity.RESERVE)]
            public Byte[] reserve;                         // резерв

            [attrFieldObj(enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO)]
            public Byte cmds_process_scenario;                // сценарий обработки команд
            [attrFieldObj(enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT)]
            public UInt32 global_alrm_sett;                // глобальная настройка сигнализации

            [attrFieldIgnoreWhenCompare(true)]
            public UInt16 crc;                             // контрольная сумма услужливо подсчитываемая в функции записи
        }
        //-----------------------------------------------------------------------------------

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public partial struct t_fram
        {
            /// <summary>
            /// The struct is five bytes: a four-byte _addr at offset 0 and a one-byte _value at 4,
            /// with no padding because of Pack = 1.
            /// </summary>
            public uint _addr;
            public byte _value;
        }


    }
}

/*
 * Declares, as nested members of Device_t, byte-packed settings blocks for several device parts,
 * together with the enums and index descriptors that name their values, event codes and state
 * entries. The settings structs use sequential layout with Pack=1, so each field sits right after
 * the previous one with no padding, and a block can be marshaled to and from a byte buffer field
 * by field. Each settings field carries an attrFieldObj tag that pairs it with a member of an
 * identity enum, so a field can be matched to an identity value independently of its offset. The
 * static string classes hold constant descriptions for settings, and the *_Desc enums and structs
 * name entries of state tables, some of them paired with one or two indexes.
 */
namespace CommClassLib.Device
{
    using CommClassLib.Reflection;
    using System;
    using System.Runtime.InteropServices;

    public partial class Device_t
    {
        /// <summary>
        /// Byte-exact block whose field order is the byte order. ProtocolType takes one byte
        /// because ApkProtocolType is byte-backed; the offsets of PostsCount and every later field
        /// depend on the underlying types of ApkAutocontrolType and ApkAutocontrolPeriod, so
        /// changing either enum's backing type shifts all later bytes.
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct ApkPartSettingsV1Settings
        {
            /// <summary>
            /// Identity tags and byte order are independent: reordering these fields moves their
            /// bytes but keeps each tag on its own field.
            /// </summary>
            [attrFieldObj(Device_t.enum_apk_settings_identity.ProtocolType)]
            public Device_t.ApkProtocolType ProtocolType;
            [attrFieldObj(Device_t.enum_apk_settings_identity.AutocontrolType)]
            public Device_t.ApkAutocontrolType AutocontrolType;
            [attrFieldObj(Device_t.enum_apk_settings_identity.AutocontrolPeriod)]
            public Device_t.ApkAutocontrolPeriod AutocontrolPeriod;
            [attrFieldObj(Device_t.enum_apk_settings_identity.PostsCount)]
            public byte PostsCount;
            [attrFieldObj(Device_t.enum_apk_settings_identity.PostNumber)]
            public byte PostNumber;
            [attrFieldObj(Device_t.enum_apk_settings_identity.CommissioningDuration)]
            public byte CommissioningDuration;
            [attrFieldObj(Device_t.enum_apk_settings_identity.Flags)]
            public byte Flags;
        }

        /// <summary>
        /// Six one-byte values, six bytes in total with Pack=1, from CallPulseDuration at offset 0
        /// to ResponsePulseDuration at offset 5; its tags come from
        /// enum_apk_standard_proto_identity, a different identity enum from the block above.
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct ApkPartSettingsV1StandardProto
        {
            [attrFieldObj(Device_t.enum_apk_standard_proto_identity.CallPulseDuration)]
            public byte CallPulseDuration;
            [attrFieldObj(Device_t.enum_apk_standard_proto_identity.PausePulseDuration)]
            public byte PausePulseDuration;
            [attrFieldObj(Device_t.enum_apk_standard_proto_identity.LogPulseDuration0)]
            public byte LogPulseDuration0;
            [attrFieldObj(Device_t.enum_apk_standard_proto_identity.LogPulseDuration1)]
            public byte LogPulseDuration1;
            [attrFieldObj(Device_t.enum_apk_standard_proto_identity.ReceiptPulseDuration)]
            public byte ReceiptPulseDuration;
            [attrFieldObj(Device_t.enum_apk_standard_proto_identity.ResponsePulseDuration)]
            public byte ResponsePulseDuration;
        }

        /// <summary>
        /// Byte-backed so it fills exactly one byte in ApkPartSettingsV1Settings. Values run 0 to
        /// 11 with no gaps; a byte outside that range still casts to the enum, but Enum.IsDefined
        /// reports false for it.
        /// </summary>
        public enum ApkProtocolType : byte
        {
            FactoryTo250 = 0,
            FactoryAfter250 = 1,
            StandardFastPVZUE = 2,
            StandardSlowPVZUE = 3,
            StandardArbitrary = 4,
            PVZ90 = 5,
            PVZL = 6,
            PVZ = 7,
            AVZK = 8,
            StandardFastPVZUM = 9,
            STO = 10,
            EHF5 = 11
        }

        /// <summary>
        /// Int-backed event codes. Named values run without a gap from 1 to 0x3E (62), then 0x49
        /// (73) alone, then 100 to 0x71 (113) for the DBG entries; 0 and 63 to 72 have no name. Hex
        /// and decimal literals are mixed, and declaration order is not numeric order, so anything
        /// that relies on order must sort by value.
        /// </summary>
        public enum BI2_event_types
        {
            EVENT_TYPE_SRV61850SUB_START_CMD_FROM_GOOSE = 1,
            EVENT_TYPE_SRV61850SUB_END_CMD_FROM_GOOSE = 2,
            EVENT_TYPE_SRV61850SUB_INVALID_STNUM_FROM_GOOSE = 3,
            EVENT_TYPE_SRV61850SUB_CMD_TO_DIGITAL_IF = 4,
            EVENT_TYPE_SRV61850SUB_RESET_SUB_TIMEALLOWEDTOLIVE_END = 5,
            EVENT_TYPE_SRV61850_PUB_CMD_UPDATE = 6,
            EVENT_TYPE_SRV61850PUB_START_CMD_IN_DIGITAL_IF = 7,
            EVENT_TYPE_SRV61850PUB_END_CMD_IN_DIGITAL_IF = 8,
            EVENT_TYPE_SRV61850SUB_RCV_NEW_GOOSE_MSG_IN_PROCCESS = 9,
            EVENT_TYPE_DIGITAL_IF_ADD_MSG_TO_QUEUE = 10,
            EVENT_TYPE_DIGITAL_IF_GET_MSG_FROM_QUEUE = 11,
            EVENT_TYPE_SRV61850_SUB_LOSS_GOOSE = 12,
            EVENT_TYPE_SRV61850_SUB_NEW_STNUM = 13,
            EVENT_TYPE_SWITCH_INTERRUPTION = 14,
            EVENT_TYPE_SRV61850_SUB_FAIL_CHECK_INPUT_STATE_CHANGES = 15,
            EVENT_TYPE_ETH_PORT_CHNG_LINK_TO_UP = 0x10,
            EVENT_TYPE_ETH_PORT_CHNG_LINK_TO_DOWN = 0x11,
            EVENT_TYPE_ETH_PORT_ERROR = 0x12,
            EVENT_TYPE_SRV61850_SUB_FAIL = 0x13,
            EVENT_TYPE_SW_TICK_ERROR = 20,
            EVENT_TYPE_HARD_FAULT = 0x15,
            EVENT_TYPE_ACTIVATE = 0x16,
            EVENT_TYPE_DEACTIVATE = 0x17,
            EVENT_TYPE_ETH_ERROR_CALLBACK = 0x18,
            EVENT_TYPE_SRV61850_PUB_BEH_MOD = 0x19,
            EVENT_TYPE_SRV61850_KEYS_CMD_INPUT = 0x1a,
            EVENT_TYPE_SRV61850_KEYS_CMD_OUTPUT = 0x1b,
            EVENT_TYPE_SRV61850_KEYS_LLN0_INPUT = 0x1c,
            EVENT_TYPE_SRV61850_KEYS_LLN0_OUTPUT = 0x1d,
            EVENT_TYPE_SRV61850_SUB_PROCESSED_VALID = 30,
            EVENT_TYPE_SRV61850_SUB_PROCESSED_BLOCKED = 0x1f,
            EVENT_TYPE_SRV61850_SUB_PROCESSED_INVALID = 0x20,
            EVENT_TYPE_SRV_61850_SUB_PROCESSED_NOT_PROCESSED = 0x21,
            EVENT_TYPE_NTP_TIME_SYNCHRONIZED = 0x22,
            EVENT_TYPE_SUBTAB_SET_DEFAULT = 0x23,
            EVENT_TYPE_SUBTAB_WRITE_SUCCESS = 0x24,
            EVENT_TYPE_SUBTAB_WRITE_ERROR = 0x25,
            EVENT_TYPE_SRV61850_RCV_SIM_CONTROL = 0x26,
            EVENT_TYPE_SRV61850_LOCSTA_CONTROL = 0x27,
            EVENT_TYPE_SRV61850_SIM_CHANGES = 40,
            EVENT_TYPE_SRV61850_FAIL_CMD_RESULT = 0x29,
            EVENT_TYPE_KEYS_DENY = 0x2a,
            EVENT_TYPE_SRV61850_LOCKEY = 0x2b,
            EVENT_TYPE_SET_TIME_FROM_CP56 = 0x2c,
            EVENT_TYPE_DEVICE_START_CMD = 0x2d,
            EVENT_TYPE_DEVICE_END_CMD = 0x2e,
            EVENT_TYPE_SRV61850_CMDFAIL_RSAC_OFF = 0x2f,
            EVENT_TYPE_SRV61850_CMDFAIL_CMDKEY_OFF = 0x30,
            EVENT_TYPE_SRV61850_OUTPUT_START = 0x31,
            EVENT_TYPE_SRV61850_OUTPUT_END = 50,
            EVENT_TYPE_TEST_ON = 0x33,
            EVENT_TYPE_TEST_OFF = 0x34,
            EVENT_TYPE_NTP_TIME_WILL_BE_SYNCH = 0x35,
            EVENT_TYPE_SET_DEF_SETTINGS = 0x36,
            EVENT_TYPE_NTP_CHANGE_SERVER_LINK_STATE = 0x37,
            /// <summary>
            /// Declared before 0x38 to 0x3A but its value is 59; only the number matters when a
            /// received code is matched.
            /// </summary>
            EVENT_TYPE_SRV61850_SUB_NEW_GOOSE_RCVED = 0x3b,
            EVENT_TYPE_COMTRADE_READY = 0x38,
            EVENT_TYPE_COMTRADE_OSC_START = 0x39,
            EVENT_TYPE_COMTRADE_OSC_SAVED = 0x3a,
            EVENT_TYPE_SRV61850_LEDRS_CONTROL = 60,
            EVENT_TYPE_BOARD_TYPE_MASTER_SLAVE = 0x3d,
            EVENT_TYPE_BOARD_START = 0x3e,
            /// <summary>
            /// Isolated value 73; codes 63 to 72 between this and EVENT_TYPE_BOARD_START have no
            /// name.
            /// </summary>
            EVENT_TYPE_PC_PROTO_BASIC = 0x49,
            /// <summary>
            /// Value 100: the DBG codes start here and continue one by one up to 0x71.
            /// </summary>
            EVENT_TYPE_DBG_SRV61850_SUB_LAST_GOOSE_PCKT = 100,
            EVENT_TYPE_DBG_SRV61850_IIR_SELFTEST_RESULT = 0x65,
            EVENT_TYPE_DBG_SRV61850_SWITCH_SELFTEST_RESULT = 0x66,
            EVENT_TYPE_DBG_SRV61850_STNUM_CHANGES = 0x67,
            EVENT_TYPE_DBG_SRV61850_FIRST_SQNUM = 0x68,
            EVENT_TYPE_DBG_SRV61850_COMMAND_NUM = 0x69,
            EVENT_TYPE_DBG_SRV61850_UNSUCCESS_PARSE_GOOSE = 0x6a,
            EVENT_TYPE_DBG_SRV61850_PUB_STNUM_CHANGE = 0x6b,
            EVENT_TYPE_DBG_SRV61850_SIM_CHANGES = 0x6c,
            EVENT_TYPE_DBG_SRV61850_MAC_LOST = 0x6d,
            EVENT_TYPE_DBG_SRV61850_GOOSE_LOST_ONE = 110,
            EVENT_TYPE_DBG_COMMON = 0x6f,
            EVENT_TYPE_DBG_COMMON2 = 0x70,
            EVENT_TYPE_DBG_DEVICE_TIME_UPDATE = 0x71
        }

        /// <summary>
        /// Settings categories numbered 0 to 0x11 (17) without gaps; 0 is SETTINGS_TYPE_UNKNOWN, so
        /// a zero-initialized value reads as unknown.
        /// </summary>
        public enum BI2_settings_types
        {
            SETTINGS_TYPE_UNKNOWN = 0,
            SETTINGS_TYPE_NETWORK = 1,
            SETTINGS_TYPE_NTP = 2,
            SETTINGS_TYPE_COMMON_IEC61850 = 3,
            SETTINGS_TYPE_KEYS_STATE = 4,
            SETTINGS_TYPE_PUB_IEC61850 = 5,
            SETTINGS_TYPE_CONFIG = 6,
            SETTINGS_TYPE_RCB_IEC61850 = 7,
            SETTINGS_TYPE_COMTRADE = 8,
            SETTINGS_TYPE_DEBUG_MAC = 9,
            SETTINGS_TYPE_RS485 = 10,
            SETTINGS_TYPE_RS232 = 11,
            SETTINGS_TYPE_IEC101 = 12,
            SETTINGS_TYPE_IEC104 = 13,
            SETTINGS_TYPE_PTP = 14,
            SETTINGS_TYPE_NMEA = 15,
            SETTINGS_TYPE_DEVICE_SPEC = 0x10,
            SETTINGS_TYPE_61850COMM = 0x11
        }

        /// <summary>
        /// Values 0 to 11 with no gaps; NotAssigned is 7 rather than 0, so a zeroed value reads as
        /// Fault, not as unassigned.
        /// </summary>
        public enum CCMAlarmRelay
        {
            Fault = 0,
            Warning = 1,
            CmdTX = 2,
            CmdRX = 3,
            CmdAny = 4,
            RXDisable = 5,
            SmnElse = 6,
            NotAssigned = 7,
            AlwaysOn = 8,
            AnyInput = 9,
            AnyOutput = 10,
            AnyOutputInput = 11
        }

        /// <summary>
        /// The values are consecutive indices 0 and 1, not single-bit masks (0 has no set bit), so
        /// a mask has to be built as 1 &lt;&lt; value; for example CMD_IS_CONTINUOUS_FLAG gives 1
        /// &lt;&lt; 1 = 2.
        /// </summary>
        public enum CMD_BITS
        {
            CMD_CAN_INTERRUPT_FLAG = 0,
            CMD_IS_CONTINUOUS_FLAG = 1
        }

        /// <summary>
        /// Private to Device_t. The numbering is not in duration order: 0 means 50 ms, 1 to 4 mean
        /// 10 to 40 ms and 5 to 9 mean 60 to 100 ms, so milliseconds cannot be computed as (value +
        /// 1) * 10; 4 gives 40 ms, but 0 gives 50 ms rather than 10.
        /// </summary>
        private enum COM_DRTN
        {
            COM_DRTN_50MS = 0,
            COM_DRTN_10MS = 1,
            COM_DRTN_20MS = 2,
            COM_DRTN_30MS = 3,
            COM_DRTN_40MS = 4,
            COM_DRTN_60MS = 5,
            COM_DRTN_70MS = 6,
            COM_DRTN_80MS = 7,
            COM_DRTN_90MS = 8,
            COM_DRTN_100MS = 9
        }

        /// <summary>
        /// 0 is UNDEF, so a zeroed value reads as undefined; 1 to 4 are the concrete types.
        /// </summary>
        public enum CONTROLLER_61850_DEVICE_TYPES
        {
            CTRL_61850_DEVTYPE_UNDEF = 0,
            CTRL_61850_DEVTYPE_BI2 = 1,
            CTRL_61850_DEVTYPE_MASTER_CCM = 2,
            CTRL_61850_DEVTYPE_SLAVE_CCM = 3,
            CTRL_61850_DEVTYPE_SINGLE_CCM = 4
        }

        /// <summary>
        /// Six bytes with Pack=1: four bytes of alam_relay_usage at offsets 0 to 3, then two bytes
        /// of external_keys_assignment at 4 and 5. Both arrays are null in a default instance, and
        /// because ByValArray copies a fixed count inline, the marshaler expects each array to hold
        /// its SizeConst count.
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct CcmPartSettingsV2
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=4), attrFieldObj(Device_t.enum_ccm_settings_identity.ALARM_RELAY)]
            public byte[] alam_relay_usage;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=2), attrFieldObj(Device_t.enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT)]
            public byte[] external_keys_assignment;
        }

        /// <summary>
        /// Eleven bytes. It keeps V2's six bytes as its prefix and adds device_button_assgnmt at
        /// offset 6 and the four-byte control_sett at offsets 7 to 10; with Pack=1 the uint stays
        /// unaligned instead of being padded out to offset 8.
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct CcmPartSettingsV3
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=4), attrFieldObj(Device_t.enum_ccm_settings_identity.ALARM_RELAY)]
            public byte[] alam_relay_usage;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=2), attrFieldObj(Device_t.enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT)]
            public byte[] external_keys_assignment;
            [attrFieldObj(Device_t.enum_ccm_settings_identity.DEVICE_BUTTON_ASSIGNMENT)]
            public byte device_button_assgnmt;
            [attrFieldObj(Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS)]
            public uint control_sett;
        }

        /// <summary>
        /// Eighteen bytes. The two arrays grow to 10 and 3 elements, so V4 does not start with V3's
        /// layout: device_button_assgnmt moves to offset 13 and control_sett to offsets 14 to 17,
        /// while the identity tags stay the same as in V3.
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct CcmPartSettingsV4
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=10), attrFieldObj(Device_t.enum_ccm_settings_identity.ALARM_RELAY)]
            public byte[] alam_relay_usage;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=3), attrFieldObj(Device_t.enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT)]
            public byte[] external_keys_assignment;
            [attrFieldObj(Device_t.enum_ccm_settings_identity.DEVICE_BUTTON_ASSIGNMENT)]
            public byte device_button_assgnmt;
            [attrFieldObj(Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS)]
            public uint control_sett;
        }

        /// <summary>
        /// Forty-four bytes. V4's 18 bytes are kept unchanged as a prefix, followed by
        /// external_group_keys_index at 18, external_group_keys_mask at 19, eight bytes of
        /// external_group_keys_assignment at 20 to 27 and sixteen reserve bytes at 28 to 43
        /// (10+3+1+4+1+1+8+16 = 44).
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct CcmPartSettingsV5
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=10), attrFieldObj(Device_t.enum_ccm_settings_identity.ALARM_RELAY)]
            public byte[] alam_relay_usage;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=3), attrFieldObj(Device_t.enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT)]
            public byte[] external_keys_assignment;
            [attrFieldObj(Device_t.enum_ccm_settings_identity.DEVICE_BUTTON_ASSIGNMENT)]
            public byte device_button_assgnmt;
            [attrFieldObj(Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS)]
            public uint control_sett;
            [attrFieldObj(Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_INDEX)]
            public byte external_group_keys_index;
            [attrFieldObj(Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_MASK)]
            public byte external_group_keys_mask;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=8), attrFieldObj(Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_ASSIGNMENT)]
            public byte[] external_group_keys_assignment;
            /// <summary>
            /// 0x10 is 16 elements; changing this count changes the total size of the struct, not
            /// only the unused tail.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x10), attrFieldObj(Device_t.enum_ccm_settings_identity.RESERVE)]
            public byte[] reserve;
        }

        /// <summary>
        /// Values 0 to 7, then 9, 10 and 0xC (12); 8 and 11 have no name, so Enum.IsDefined is
        /// false for them even though a cast accepts them.
        /// </summary>
        public enum CmdsProcessScenario
        {
            All = 0,
            HF16_CC32 = 1,
            HF32_CC16 = 2,
            CC = 3,
            HF = 4,
            In2Out = 5,
            In2OutVirt = 6,
            NotWorking = 7,
            HF116_CC132 = 9,
            Switch = 10,
            Routing = 0xc
        }

        /// <summary>
        /// Identities for fields of CommonPartSettingsV1; RESERVE (2) tags no field in that struct.
        /// </summary>
        public enum CommonPartSettingsEnum
        {
            FAULT_SCENARIO = 0,
            LOCATION = 1,
            RESERVE = 2,
            DEV_VERSION = 3
        }

        /// <summary>
        /// Packed common block in field order: the two-byte dev_version, then profile_exe_pa, whose
        /// size comes from t_profile_exe_pa_struct, then location_in_cbnt, cmds_process_scenario,
        /// the four-byte glbl_alrm_sett and fault_scenario. Every offset after dev_version
        /// therefore depends on the layout of t_profile_exe_pa_struct.
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct CommonPartSettingsV1
        {
            [attrFieldObj(Device_t.CommonPartSettingsEnum.DEV_VERSION)]
            public ushort dev_version;
            /// <summary>
            /// Only field in this struct without an attrFieldObj tag, so no identity value is
            /// attached to it.
            /// </summary>
            public Device_t.t_profile_exe_pa_struct profile_exe_pa;
            [attrFieldObj(Device_t.CommonPartSettingsEnum.LOCATION)]
            public byte location_in_cbnt;
            /// <summary>
            /// Tagged from enum_one_for_all_settings_identity rather than CommonPartSettingsEnum,
            /// as is glbl_alrm_sett below; the tags in this struct mix two identity enums.
            /// </summary>
            [attrFieldObj(Device_t.enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO)]
            public byte cmds_process_scenario;
            [attrFieldObj(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT)]
            public uint glbl_alrm_sett;
            [attrFieldObj(Device_t.CommonPartSettingsEnum.FAULT_SCENARIO)]
            public Device_t.t_fault_scenario fault_scenario;
        }

        /// <summary>
        /// Twelve bytes: three 32-bit words, held in a uint array of length 3 that is null in a
        /// default instance.
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct DevUID
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=3)]
            public uint[] UID;
        }

        /// <summary>
        /// Compile-time constants. A const value is copied into each referencing assembly when it
        /// compiles, so a changed text reaches other assemblies only after they are rebuilt.
        /// </summary>
        public static class DeviceIEC101SettingsDescStrings
        {
            public const string IEC101_SETTINGS_DATALINK_ADDR_LENGTH_DESC = "Количество байт адреса устройства";
            public const string IEC101_SETTINGS_DEVADDR_DESC = "Адрес устройства";
            public const string IEC101_SETTINGS_OBJ_ADDR_LENGTH_DESC = "Количество байт адреса объекта информации";
            public const string IEC101_SETTINGS_TRANSMISSION_CAUSE_LENGTH_DESC = "Количество байт причины передачи";
            public const string IEC101_SETTINGS_COMMON_ADDR_LENGTH_DESC = "Количество байт общего адреса ASDU";
        }

        /// <summary>
        /// Constant descriptions for four coefficient settings, one const each.
        /// </summary>
        public static class DeviceLPASettingsDescStrings
        {
            public const string LPA_SETTINGS_U_LUM_COEF_DESC = "Коэффициент Ulum";
            public const string LPA_SETTINGS_I_LUM_COEF_DESC = "Коэффициент Ilum";
            public const string LPA_SETTINGS_U_LF_COEF_DESC = "Коэффициент Ulf";
            public const string LPA_SETTINGS_I_LF_COEF_DESC = "Коэффициент Ilf";
        }

        /// <summary>
        /// General settings descriptions. Some names end in _DESC and others (GUARD_MARGIN,
        /// CHANNEL_TYPE, PRG_ATT and more) do not, so they have to be referenced by exact name.
        /// </summary>
        public static class DeviceSettingsDescStrings
        {
            public const string COMMAND_BIT_MASK_DESC = "Битовая маска исполнения ПА";
            public const string COMMAND_INPUT_ANTIBOUNCE_DESC = "Задержка фиксации, ПА";
            public const string COMMAND_INPUT_LOCK_PERIOD_DESC = "Период блокировки, ПА";
            public const string DEV_TYPE_DESC = "Тип устройства";
            public const string DEV_VERSION_DESC = "Версия";
            public const string DEVSTATE_DESC = "Состояние";
            public const string FAULT_SCENARIO_DESC = "Сценарий отработки неисправности";
            public const string FREQ_PLAN_NUM_DESC = "Номер частотного плана";
            public const string FREQUENCY_RX_DESC = "Частота ПРМ";
            public const string FREQUENCY_TX_DESC = "Частота ПРД";
            public const string GUARD_MARGIN = "Номинальный уровень запаса КС";
            public const string GUARD_POW_SENSE_LVL = "Уровень чувствительности по КС";
            public const string GUARD_TRESHOLD_DESC = "Порог КЧ";
            public const string INPUT_ANTIBOUNCE_DESC = "Задержка фиксации, вход";
            public const string INPUT_DISABLE_PREIOD_DESC = "Период блокировки, вход";
            public const string KEY_ANTIBOUNCE_DESC = "Задержка фиксации, ключ";
            public const string KEY_LOCKPERIOD_DESC = "Период блокировки, ключ";
            public const string LOCATION_DESC = "Местоположение";
            public const string PERM_GUARD_MARGIN_DROP = "Допустимое снижения запаса по КС (предупредительная сигнализация)";
            public const string PROFILE_EXE_PA_DESC = "Профиль исполнения ПА";
            public const string RELAY_OFF_DELAY_DESC = "Задержка на выключение, реле";
            public const string RELAY_ON_DELAY_DESC = "Задержка на включение, реле";
            public const string SELFTEST_PERIOD_DESC = "Период самотестирования";
            public const string TRANSMISSION_LEVEL_DESC = "Уровень передачи";
            public const string UPASK_INPUT_ANTIBOUNCE_DESC = "Задержка фиксации, вход от УПАСК";
            public const string UPASK_INPUT_LOCKPERIOD_DESC = "Период блокировки, вход от УПАСК";
            public const string DELAY_DESC = "Задержка";
            public const string CHANNEL_TYPE = "Тип канала";
            public const string COMMAND_DURATION = "Длительность, ПА";
            public const string COMMAND_FLAGS_SET = "Длительность задержки приема команды и флаги";
            public const string COMMAND_TRESHOLD_DESC = "Порог ПА";
            public const string COMMAND_TX_PRIO = "Приоритет, ПА";
            public const string BUTTON_KEY_STATE = "Состояние кнопок/ключей";
            public const string PRG_ATT = "Программный аттенюатор";
        }

        /// <summary>
        /// One byte; erm_type carries the DEV_TYPE identity.
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct ErmPartSettingsV1
        {
            [attrFieldObj(Device_t.enum_erm_settings_identity.DEV_TYPE)]
            public byte erm_type;
        }

        /// <summary>
        /// Twelve bytes: ip at offsets 0 to 3, gw at 4 to 7 and mask at 8 to 11. Each array keeps
        /// its bytes in buffer order and has to hold exactly four elements before marshaling.
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct EthernetPartSettingsV1
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=4), attrFieldObj(Device_t.enum_eth_comm_identity.IP)]
            public byte[] ip;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=4), attrFieldObj(Device_t.enum_eth_comm_identity.GW)]
            public byte[] gw;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=4), attrFieldObj(Device_t.enum_eth_comm_identity.MASK)]
            public byte[] mask;
        }

        /// <summary>
        /// Byte-backed. Plans run 0 to 0x18 (24), and F_PLAN_MAX_NUM is 0x19 (25), equal to the
        /// number of members before it, so it works as an exclusive upper bound: value &lt;
        /// F_PLAN_MAX_NUM accepts 0 to 24. NONE_PLAN is 0, so a zeroed byte means no plan.
        /// </summary>
        public enum F_PLAN_NbrTypeDef : byte
        {
            NONE_PLAN = 0,
            CEDAR_base = 1,
            TRITON_base = 2,
            STO_004_base = 3,
            VCHTO1 = 4,
            VCHTO2 = 5,
            _2kBAND33COM_1 = 6,
            ANKA_AVPA_frwrd = 7,
            ANKA_AVPA_inv = 8,
            _4kBAND64COM_1 = 9,
            _3endTRITON16COM_1 = 10,
            _3endTRITON16COM_2 = 11,
            _3endTRITON8COM_1 = 12,
            _3endTRITON8COM_2 = 13,
            CEDAR_CS3600 = 14,
            CEDAR_4kBAND64COM = 15,
            ANKA_AVPA_CS3120_frwrd = 0x10,
            ANKA_AVPA_CS3120_inv = 0x11,
            AKPA_frwrd = 0x12,
            AKPA_inv = 0x13,
            TRITON_v1_2kHz = 20,
            TRITON_v6 = 0x15,
            TRITON_v5 = 0x16,
            RESERVE = 0x17,
            CEDAR_4kBAND64COM_v1 = 0x18,
            F_PLAN_MAX_NUM = 0x19
        }

        /// <summary>
        /// Names entries 0 to 9 with no gaps.
        /// </summary>
        public enum FpaIndiDriverStates_Desc
        {
            tx_cmds = 0,
            rx_cmds = 1,
            disp_tx_cmds = 2,
            disp_rx_cmds = 3,
            tx_cf1 = 4,
            tx_cf2 = 5,
            rx_cf1 = 6,
            rx_cf2 = 7,
            device_state = 8,
            com_keys = 9
        }

        /// <summary>
        /// One byte, tagged CMDS_CS_INDI_ROUTE.
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct FpaIndiPartSettingsV1
        {
            [attrFieldObj(Device_t.enum_fpa_identity.CMDS_CS_INDI_ROUTE)]
            public byte cmds_cs_indi_route;
        }

        /// <summary>
        /// Each nonzero value is a single bit from 1 to 0x80, so states combine with | and fit in
        /// one byte; test one with (state &amp; FpaIndiState.Warning) != 0. Without a [Flags]
        /// attribute, ToString of a combination such as FaultChannel | Warning (1 | 4 = 5) prints 5
        /// instead of member names.
        /// </summary>
        public enum FpaIndiState
        {
            Empty = 0,
            FaultChannel = 1,
            FaultUpask = 2,
            Warning = 4,
            Working = 8,
            TestGoose = 0x10,
            ControlLocal = 0x20,
            ControlRemote = 0x40,
            Output = 0x80
        }

        /// <summary>
        /// Entries 0 to 10 without gaps.
        /// </summary>
        public enum FpaLcdDriverStates_Desc
        {
            rx_guard_pow = 0,
            rx_guard_snr = 1,
            tx_out_lvl = 2,
            opp_rx_guard_snr = 3,
            opp_rx_guard_pow = 4,
            opp_tx_out_scale = 5,
            opp_last_rxd_com = 6,
            opp_last_txd_com = 7,
            opp_rxd_com_cnt = 8,
            opp_txd_com_cnt = 9,
            dbg_cntr = 10
        }

        /// <summary>
        /// Pairs an LCD state descriptor with an index; unlike the settings blocks, it has no
        /// StructLayout or Serializable attribute.
        /// </summary>
        public struct FpaLcdDriverStates_Desc_struct
        {
            public Device_t.FpaLcdDriverStates_Desc desc;
            public int index;
        }

        public enum InputDriverStates_Desc
        {
            input_state = 0,
            fault_state = 1
        }

        /// <summary>
        /// Like the LCD pair, but it carries two indexes, index_i and index_j, instead of one.
        /// </summary>
        public struct InputDriverStates_Desc_struct
        {
            public Device_t.InputDriverStates_Desc desc;
            public int index_i;
            public int index_j;
        }

        /// <summary>
        /// FLAGS0 to FLAGS32 are 33 consecutive values from 0 to 0x20, and BIN_ERR_INDI follows at
        /// 0x21 (33); there are 33 flag names, not 32.
        /// </summary>
        public enum InputForSelftestStates_Desc
        {
            FLAGS0 = 0,
            FLAGS1 = 1,
            FLAGS2 = 2,
            FLAGS3 = 3,
            FLAGS4 = 4,
            FLAGS5 = 5,
            FLAGS6 = 6,
            FLAGS7 = 7,
            FLAGS8 = 8,
            FLAGS9 = 9,
            FLAGS10 = 10,
            FLAGS11 = 11,
            FLAGS12 = 12,
            FLAGS13 = 13,
            FLAGS14 = 14,
            FLAGS15 = 15,
            FLAGS16 = 0x10,
            FLAGS17 = 0x11,
            FLAGS18 = 0x12,
            FLAGS19 = 0x13,
            FLAGS20 = 20,
            FLAGS21 = 0x15,
            FLAGS22 = 0x16,
            FLAGS23 = 0x17,
            FLAGS24 = 0x18,
            FLAGS25 = 0x19,
            FLAGS26 = 0x1a,
            FLAGS27 = 0x1b,
            FLAGS28 = 0x1c,
            FLAGS29 = 0x1d,
            FLAGS30 = 30,
            FLAGS31 = 0x1f,
            FLAGS32 = 0x20,
            BIN_ERR_INDI = 0x21
        }

        /// <summary>
        /// Two bytes; as a ushort the period can hold at most 65535.
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct InputSelftestPartSettingsV1
        {
            [attrFieldObj(Device_t.t_input_for_selftest_settings_nt_enum.SLFTST_PERIOD)]
            public ushort slftst_period_ms;
        }

        /// <summary>
        /// A single member, FLAGS, with value 0.
        /// </summary>
        public enum InputShortCircuitStates_Desc
        {
            FLAGS = 0
        }

        /// <summary>
        /// 256 bytes: Anti_bounce_period_ms holds 0x40 (64) ushorts at offsets 0 to 127, and
        /// Disa_period_ms another 64 at 128 to 255. Each value is capped at 65535, and both arrays
        /// need all 64 elements before marshaling.
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct InputStateScanPartSettingsV1
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x40), attrFieldObj(Device_t.t_input_state_scan_settings_nt_enum.ANTIBOUNCE_PERIOD)]
            public ushort[] Anti_bounce_period_ms;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=0x40), attrFieldObj(Device_t.t_input_state_scan_settings_nt_enum.DISA_PERIOD)]
            public ushort[] Disa_period_ms;
        }

        /// <summary>
        /// Same numbering as InputForSelftestStates_Desc: 33 flag names from 0 to 0x20, then
        /// BINARY_INDICATION at 0x21.
        /// </summary>
        public enum InputStateScanStates_Desc
        {
            FLAGS0 = 0,
            FLAGS1 = 1,
            FLAGS2 = 2,
            FLAGS3 = 3,
            FLAGS4 = 4,
            FLAGS5 = 5,
            FLAGS6 = 6,
            FLAGS7 = 7,
            FLAGS8 = 8,
            FLAGS9 = 9,
            FLAGS10 = 10,
            FLAGS11 = 11,
            FLAGS12 = 12,
            FLAGS13 = 13,
            FLAGS14 = 14,
            FLAGS15 = 15,
            FLAGS16 = 0x10,
            FLAGS17 = 0x11,
            FLAGS18 = 0x12,
            FLAGS19 = 0x13,
            FLAGS20 = 20,
            FLAGS21 = 0x15,
            FLAGS22 = 0x16,
            FLAGS23 = 0x17,
            FLAGS24 = 0x18,
            FLAGS25 = 0x19,
            FLAGS26 = 0x1a,
            FLAGS27 = 0x1b,
            FLAGS28 = 0x1c,
            FLAGS29 = 0x1d,
            FLAGS30 = 30,
            FLAGS31 = 0x1f,
            FLAGS32 = 0x20,
            BINARY_INDICATION = 0x21
        }

        /// <summary>
        /// Sparse: only 0, 40, 100, 0x65 (101) and 0x66 (102) are named, so a cast such as
        /// (InputVolCntrlStates_Desc)41 gives an unnamed value that Enum.IsDefined rejects and
        /// ToString prints as 41.
        /// </summary>
        public enum InputVolCntrlStates_Desc
        {
            INPUT_FLAGS0 = 0,
            INPUT_VOLTAGE0 = 40,
            SOURCE_VOLTAGE = 100,
            INPUT_VOL_ERR_BIN_INDI = 0x65,
            VOL_SOURCE_FLAGS = 0x66
        }

        /// <summary>
        /// Pairs one of the sparse InputVolCntrlStates_Desc values with a separate int index.
        /// </summary>
        public struct InputVolCntrlStates_Desc_struct
        {
            public Device_t.InputVolCntrlStates_Desc desc;
            public int index;
        }
    }
}

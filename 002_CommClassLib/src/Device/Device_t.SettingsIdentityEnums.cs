using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using CommClassLib;
using CommClassLib.Reflection;
using System.Windows.Forms;

namespace CommClassLib.Device
{
    /// <summary>
    /// Структура для хранения информации о установках устройства
    /// </summary>
    public partial class Device_t
    {
        #region COMMON

        /// <summary>
        /// These values are powers of two meant to be OR-ed into one flag word; for example ENABLED
        /// | USEVLAN = 5.
        /// </summary>
        public enum START_COND_GCB_61850
        {
            SERVER61850_PUB_GCB_FLAG_ENABLED = 1,
            SERVER61850_PUB_GCB_FLAG_OBJECT = 2,
            SERVER61850_PUB_GCB_FLAG_USEVLAN = 4,
        }

        /// <summary>
        /// These are bit flags combined with OR. BUFFERED | DS_OBJECTS = 9.
        /// </summary>
        public enum START_COND_RCB_61850
        {
            SERVER61850_RCB_FLAG_BUFFERED = 1,
            SERVER61850_RCB_FLAG_DS_HIERARCHY = 2,
            SERVER61850_RCB_FLAG_DS_ATTRIBUTES = 4,
            SERVER61850_RCB_FLAG_DS_OBJECTS = 8,
            SERVER61850_RCB_FLAG_CONFIGURABLE_DS = 16,
            SERVER61850_RCB_FLAG_UNUSED = 32,
            SERVER61850_RCB_FLAG_CONFIGURABLE_DS_DATA = 64,
        }

        [Serializable]
        public struct SingleSettingsWithType
        {
            public CONTROLLER_61850_DEVICE_TYPES subdev_type;
            public Settings_61850_t settings;
        }

        /// <summary>
        /// These are index names for a voltage and state pair, not flags, so the values 0 and 1 are
        /// positions.
        /// </summary>
        public enum SysPwrCntrlState_Desc
        {
            VOLTAGE_IN_MV,
            STATE

        }

        /// <summary>
        /// PWR_UNDEF is pinned to 0, so a zero-filled record reads as undefined. The members after
        /// it number from 1 in order, so inserting a member renumbers everything after it.
        /// </summary>
        public enum SysPwrState_TypeDef
        {
            PWR_UNDEF=0,
            PWR_OK,
            PWR_WARN_LOW,
            PWR_WARN_HIGH,
            PWR_FAULT_HIGH,
            PWR_FAULT_LOW,

        }

        /// <summary>
        /// These are trigger-option bits combined with OR. DATA_CHANGED | GI = 17.
        /// </summary>
        public enum TRG_OPTS_61850
        {
            TRG_OPT_DATA_CHANGED = 1,
            TRG_OPT_QUALITY_CHANGED = 2,
            TRG_OPT_DATA_UPDATE = 4,
            TRG_OPT_INTEGRITY = 8,
            TRG_OPT_GI = 16,
        }

        /// <summary>
        /// Сценарии отображения внешних и внутренних состояний реле
        /// </summary>
        public enum alarm_relay_scenario_t : byte
        {
            /// <summary>
            /// При любой неисправности реле
            /// </summary>
            ANY_FAULT = 0,
            /// <summary>
            /// При любом предупреждении или любой неисправности реле
            /// </summary>
            ANY_WARNING = 1,
            /// <summary>
            /// ТУ
            /// </summary>
            TX_CMD = 2,
            /// <summary>
            /// ТС
            /// </summary>
            RX_CMD = 3,
            /// <summary>
            /// ТУ или ТС
            /// </summary>
            ANY_CMD = 4,
            /// <summary>
            /// Запрет ТС
            /// </summary>
            RX_DISABLE = 5,
            /// <summary>
            /// Исправность пакета прослушивания каналов V6
            /// </summary>
            V6 = 6,
            /// <summary>
            /// Исправность пакета прослушивания каналов V7
            /// </summary>
            V7 = 7,
            /// <summary>
            /// Постоянно включено
            /// </summary>
            ALWAYS_ON = 8,
            /// <summary>
            /// Состояние любого входа = 1
            /// </summary>
            ANY_INPUT = 9,
            /// <summary>
            /// Состояние любого выхода = 1
            /// </summary>
            ANY_OUTPUT = 10,
            /// <summary>
            /// Состояние любого входа или выхода = 1
            /// </summary>
            OUTPUT_OR_INPUT = 11,
        }

        /// <summary>
        /// Тип применения каналов берётся из общих настроек
        /// </summary>
        public enum ch_service_usage_t : byte
        {
            /// <summary>
            /// Канал отключен
            /// </summary>
            CH_DISABLED = 0x0,
            /// <summary>
            /// Канал ТУ + ТС
            /// </summary>
            CH_RX_TX = 0x1,
            /// <summary>
            /// Канал ТУ
            /// </summary>
            CH_TX = 0x2,
            /// <summary>
            /// Канал ТС
            /// </summary>
            CH_RX = 0x3,
        }


        /// <summary>
        /// Тип применения каналов берётся из общих настроек
        /// </summary>
        public enum ch_service_usage_t_v29 : byte
        {
            /// <summary>
            /// Канал ТУ + ТС
            /// </summary>
            CH_RX_TX = 0x0,
            /// <summary>
            /// Канал ТУ
            /// </summary>
            CH_TX = 0x1,
            /// <summary>
            /// Канал ТС
            /// </summary>
            CH_RX = 0x2,
        }

        /// <summary>
        /// Pack = 1 lays this block out as 3 × 8 + 1 + 1 = 26 bytes with no padding. It is embedded
        /// first in every digital-channel struct, so changing its size shifts every field of those
        /// structs.
        /// </summary>
        [Serializable()]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct cmds_func_sett_t
        {
            /// <summary>
            /// Битовая маска ретрансляции
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.RELAYING_MASK)]
            public ulong relaying_mask;

            /// <summary>
            /// Битовая маска ТС для себя
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity. RX_OWN_USE)]
            public ulong rx_own_use_mask;

            /// <summary>
            /// Битовая маска ТУ для себя
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.TX_OWN_USE)]
            public ulong tx_own_use_mask;

            /// <summary>
            /// Направление ретрансляции
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.RELAYING_DIR)]
            public byte relaying_dir;

            /// <summary>
            /// На сколько бит сдвигается вправо ретранслируемия информация
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT)]
            public SByte relaying_shift;
        }

        /// <summary>
        /// Сценарии обработки команд
        /// </summary>
        public enum cmds_process_scenario_t : byte
        {
            /// <summary>
            /// Реле РПВ-311: Все команды и воздействия по ИЛИ
            /// </summary>
            ALL_CMDS_AND_IMPACTS_BY_OR = 0,
            /// <summary>
            /// Реле "Диапазон-8/16": 8 канала ВЧ в сторону ТУ, 8 каналов ВЧ в сторону ТС, 16 каналов цифровых сторону ТУ и 16 каналов цифровых сторону ТС
            /// </summary>
            CMDS_16_HF_CH_AND_16_DGTL_CH = 1,
            /// <summary>
            /// Реле "Диапазон-8/16": 16 каналов цифровых сторону ТУ, 16 каналов цифровых сторону ТС, 8 канала ВЧ в сторону ТУ, 8 каналов ВЧ в сторону ТС
            /// </summary>
            CMDS_16_DGTL_CH_AND_16_HF_CH = 2,
            /// <summary>
            /// Реле "Диапазон-7КС/12КС": Цифровой ТУ и цифровой ТС
            /// </summary>
            DIGITAL_RX_TX = 3,
            /// <summary>
            /// Реле "Диапазон-2КС/7КС": ВЧ ТУ и ВЧ ТС
            /// </summary>
            HF_RX_TX = 4,
            /// <summary>
            /// Реле "Диапазон-2КС/7КС": ТС в вЧ ТУ и ТС в дискрентные выходы
            /// </summary>
            RX_IMPACTS_TO_TX_IMPACTS = 5,
            /// <summary>
            /// Реле "Диапазон-4х2КС": GOOSE в выходы релейчиков, а входы релейчиков в GOOSE
            /// </summary>
            GOOSE2OUT_IN2GOOSE_IMPACTS = 6,
            /// <summary>
            /// Сценарий не задан
            /// </summary>
            CMDX_PROCESS_SCENARIO_NONE = 0xFF
        }

        /// <summary>
        /// This is a plain managed struct with strings and no layout attributes, so it is not part
        /// of any byte-for-byte device record.
        /// </summary>
        public struct dev_info_where_events_from
        {
            public int min_index;

            public int max_index;

            public string dev_info_for_event;

            public string filename;

        }

        /// <summary>
        /// Функции, реализуемые кнопкой устройства
        /// </summary>
        public enum device_button_assgnmt_t : byte
        {
            /// <summary>
            /// 0 is the zero-filled default, so a cleared setting reads as no assigned function.
            /// </summary>
            DEVICE_KEY_NONE = 0,
            /// <summary>
            /// Кнопка активации ручного ПРН
            /// </summary>
            DEVICE_KEY_RSAC = 1,
        }


        /// <summary>
        /// Структура, хранящяя настройки цифрового канала приёма передачи
        /// </summary>
        /// <remarks>Последний обновляемый протокол под наименованием "Протокол № 3013-рр. Приложение (Перечень параметров ЕМКОВ экрана)" от 14.01.2019</remarks>
        [Serializable()]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct dgtl_ch_sett_t
        {
            /// <summary>
            /// The whole 26-byte command block is inlined here, so the channel fields start at
            /// offset 26.
            /// </summary>
            public cmds_func_sett_t cmds_func_sett;

            /// <summary>
            /// Назначение цифрового канала
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_TYPE)]
            public ch_service_usage_t channel_type;


            /// <summary>
            /// Протокол передачи
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_PROTO)]
            public t_d_ch_proto channel_proto;

            /// <summary>
            /// Тип кодирования
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_CODING_TYPE)]
            public t_d_ch_coding_types channel_coding_type;

            /// <summary>
            /// Тип линии
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.LINE_TYPE)]
            public t_d_ch_line_types line_type;

            /// <summary>
            /// Тип конфигурации канала  ведущий/ведомый
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.MSTR_SLV_CONFC)]
            public t_d_ch_mstr_slv_conf mstr_slv_conf;

            /// <summary>
            /// Адрес "свой" для приёмника
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.RX_ADD)]
            public byte rx_add;

            /// <summary>
            /// Адрес "свой" для передатчика
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.TX_ADD)]
            public byte tx_add;

            /// <summary>
            /// Адрес "противоположный" для приёмника
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.RX_ADD_OPPOSITE)]
            public byte rx_add_opposite;

            /// <summary>
            /// Адрес "противоположный" для передатчика
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.TX_ADD_OPPOSITE)]
            public byte tx_add_opposite;

            /// <summary>
            /// Длительность команд "Логика выполнения"? - Общица
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.ALLWD2EXE_COM)]
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            public uint[] allwd2exe_com;
        }

        /// <summary>
        /// This is the same layout as dgtl_ch_sett_t up to the addresses. After them it holds a
        /// duration-flags block and an 18-byte reserve instead of the nine-word array. The two
        /// structs do not share the same byte map, so the right one must be chosen for the data
        /// being read.
        /// </summary>
        [Serializable()]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct dgtl_ch_sett_t_3
        {
            public cmds_func_sett_t cmds_func_sett;

            /// <summary>
            /// Назначение цифрового канала
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_TYPE)]
            public ch_service_usage_t channel_type;


            /// <summary>
            /// Протокол передачи
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_PROTO)]
            public t_d_ch_proto channel_proto;

            /// <summary>
            /// Тип кодирования
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_CODING_TYPE)]
            public t_d_ch_coding_types channel_coding_type;

            /// <summary>
            /// Тип линии
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.LINE_TYPE)]
            public t_d_ch_line_types line_type;

            /// <summary>
            /// Тип конфигурации канала  ведущий/ведомый
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.MSTR_SLV_CONFC)]
            public t_d_ch_mstr_slv_conf mstr_slv_conf;

            /// <summary>
            /// Адрес "свой" для приёмника
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.RX_ADD)]
            public byte rx_add;

            /// <summary>
            /// Адрес "свой" для передатчика
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.TX_ADD)]
            public byte tx_add;

            /// <summary>
            /// Адрес "противоположный" для приёмника
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.RX_ADD_OPPOSITE)]
            public byte rx_add_opposite;

            /// <summary>
            /// Адрес "противоположный" для передатчика
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.TX_ADD_OPPOSITE)]
            public byte tx_add_opposite;

            /// <summary>
            /// The size of the duration-flags block is set by its own type. The reserve after it
            /// pads the record to the length the device expects, so if the flags block grows the
            /// reserve must shrink by the same amount.
            /// </summary>
            public rxtx_d_ch_com_drtn_flags_t com_drtn;
            /// <summary>
            /// резерв
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 18)]
            public byte[] reserve;
        }

        /// <summary>
        /// Структура, хранящяя настройки цифрового канала приёма передачи
        /// </summary>
        /// <remarks>В данной структуре отсутствует ПОЛЕ - Длительность команд в микросекундах, т.к. присутствует одно иное поле и она не используется в WIN-приложении</remarks>
        [Serializable()]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct dgtl_ch_sett_t_part
        {
            /// <summary>
            /// This variant has no line_type field, so every field after channel_coding_type sits
            /// one byte (or the size of t_d_ch_line_types) earlier than in dgtl_ch_sett_t.
            /// </summary>
            public cmds_func_sett_t cmds_func_sett;

            /// <summary>
            /// Назначение цифрового канала
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_TYPE)]
            public ch_service_usage_t channel_type;


            /// <summary>
            /// Протокол передачи
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_PROTO)]
            public t_d_ch_proto channel_proto;

            /// <summary>
            /// Тип кодирования
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_CODING_TYPE)]
            public t_d_ch_coding_types channel_coding_type;

            /// <summary>
            /// Тип конфигурации канала  ведущий/ведомый
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.MSTR_SLV_CONFC)]
            public t_d_ch_mstr_slv_conf mstr_slv_conf;

            /// <summary>
            /// Адрес "свой" для приёмника
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.RX_ADD)]
            public byte rx_add;

            /// <summary>
            /// Адрес "свой" для передатчика
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.TX_ADD)]
            public byte tx_add;

            /// <summary>
            /// Адрес "противоположный" для приёмника
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.RX_ADD_OPPOSITE)]
            public byte rx_add_opposite;

            /// <summary>
            /// Адрес "противоположный" для передатчика
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.TX_ADD_OPPOSITE)]
            public byte tx_add_opposite;

            /// <summary>
            /// Длительность команд "Логика выполнения"? - Общица
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.ALLWD2EXE_COM)]
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            public uint[] allwd2exe_com;
        }

        /// <summary>
        /// Структура, хранящяя настройки цифрового канала приёма передачи
        /// </summary>
        [Serializable()]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct dgtl_ch_sett_t_part_v4
        {
            /// <summary>
            /// This variant also has no line_type. It adds two 16-bit timeouts after the duration
            /// flags and shrinks the reserve from 18 to 14 bytes. The 4 bytes the timeouts take are
            /// exactly the 4 bytes dropped from the reserve, so the tail length matches
            /// dgtl_ch_sett_t_3.
            /// </summary>
            public cmds_func_sett_t cmds_func_sett;

            /// <summary>
            /// Назначение цифрового канала
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_TYPE)]
            public ch_service_usage_t channel_type;


            /// <summary>
            /// Протокол передачи
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_PROTO)]
            public t_d_ch_proto channel_proto;

            /// <summary>
            /// Тип кодирования
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_CODING_TYPE)]
            public t_d_ch_coding_types channel_coding_type;

            /// <summary>
            /// Тип конфигурации канала  ведущий/ведомый
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.MSTR_SLV_CONFC)]
            public t_d_ch_mstr_slv_conf mstr_slv_conf;

            /// <summary>
            /// Адрес "свой" для приёмника
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.RX_ADD)]
            public byte rx_add;

            /// <summary>
            /// Адрес "свой" для передатчика
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.TX_ADD)]
            public byte tx_add;

            /// <summary>
            /// Адрес "противоположный" для приёмника
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.RX_ADD_OPPOSITE)]
            public byte rx_add_opposite;

            /// <summary>
            /// Адрес "противоположный" для передатчика
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.TX_ADD_OPPOSITE)]
            public byte tx_add_opposite;

            public rxtx_d_ch_com_drtn_flags_t com_drtn;

            /// <summary>
            /// A 16-bit value, range 0 to 65535.
            /// </summary>
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.SET_TIMEOUT)]
            public UInt16 set_timeout;

            [attrFieldObj(enum_rxtx_dgtl_settings_identity.RESET_TIMEOUT)]
            public UInt16 reset_timeout;

            /// <summary>
            /// резерв
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
            public byte[] reserve;
        }

        /// <summary>
        /// The low eight values are single flag bits. TIMEOUT_BITS = 0xFF overlaps all eight of
        /// them, so it cannot be a flag of its own; it only makes sense as a mask applied to a
        /// separate field. Bits 0x0100 to 0x0400 sit above the low byte, so the combined value
        /// needs at least 16 bits.
        /// </summary>
        public enum enumBITS_GlobalAlarmSett
        {
            ALL_DEV_FAULTS_WITHOUT_CHECK_BACK_BIT = 0x01,
            ALL_WARNINGS_WITHOUT_CHECK_BACK_BIT = 0x02,
            ALL_CH_FAULTS_WITHOUT_CHCK_BCK_BIT = 0x04,
            ERM_UNITED_FAULT_IS_WARNING = 0x08,
            OUTPUTS_UNITED_FAULT_IS_WARNING = 0x10,
            INPUTS_UNITED_SELFCHECK_FAULT_IS_WARNING = 0x20,
            INPUTS_UNITED_LEAKAGE_FAULT_IS_WARNING = 0x40,
            INPUTS_UNITED_SHORT_CIRCUIT_FAULT_IS_WARNING = 0x80,
            RX_LOCKING_WITHOUT_CHECK_BACK_BIT = 0x0100,
            TX_LOCKING_WITHOUT_CHECK_BACK_BIT = 0x0200,
            ADD_FIVE_SECONDS_GAP_BIT = 0x0400,
            TIMEOUT_BITS = 0xFF,
        }

        public enum enum_apk_intervals_identity
        {
            Normal = 0,
            Fast = 1,
            Debug = 2,
            RetestingNormalFast = 3,
            RetestingDebug = 4,
        }

        public enum enum_apk_other_identity
        {
            ProtectionStartUpDuration = 0,
            AKPeriodAfterProtectionWithdrawal = 1,
        }

        /// <summary>
        /// Задает режим увеличения задержки прямых команд в зависимости от провала несущей
        /// </summary>
        /// <remarks>
        /// Блок переменных в EEPROM - "Управление системой и автоконтроль"
        /// </remarks>
        /// <remarks>3011рр протокол от 07.12.2018, вкладка - "Управление системой и автоконтроль"</remarks>
        public enum enum_apk_params_identity
        {
            /// <summary>
            /// Time without manipulation (minutes)
            /// </summary>
            TimeWithoutManipulationMinutes,
            /// <summary>
            /// Interference interval testing
            /// </summary>
            InterferenceIntervalTesting,
            /// <summary>
            /// Threshold DFZ
            /// </summary>
            ThresholdDFZ,
            /// <summary>
            /// Time without manipulation (hours)
            /// </summary>
            TimeWithoutManipulationHours,
            /// <summary>
            /// Delay APC
            /// </summary>
            DelayAPC
        }

        public enum enum_apk_settings_identity
        {
            ProtocolType = 0,
            AutocontrolType = 1,
            AutocontrolPeriod = 2,
            PostsCount = 3,
            PostNumber = 4,
            CommissioningDuration = 5,
            Flags = 6,
            // используются окнами PelleLin; новые номера после последнего
            Teh = 7,
            Tus = 8,
            apkPeriod = 9,
            apk_intrfc = 10,
            apk_on = 11,
            mode = 12,
            pu_type = 13,
        }

        public enum enum_apk_standard_proto_identity
        {
            CallPulseDuration = 0,
            PausePulseDuration = 1,
            LogPulseDuration0 = 2,
            LogPulseDuration1 = 3,
            ReceiptPulseDuration = 4,
            ResponsePulseDuration = 5,
            // используются окнами PelleLin; новые номера после последнего
            DurationSignTh = 6,
            IntervalSignTh = 7,
            Ph = 8,
            TimeBetween = 9,
            TimeDelayPh = 10,
            TimeDelayTh = 11,
        }

        /// <summary>
        /// The values are not in declaration order: CONTROL_SETTINGS_MANAGE_TYPE_KEY is 19, while
        /// CABINET_ARCHY through EXT_GROUP_KEY_ASSIGNMENT use 14 to 18. Each identifier is tied to
        /// its number, not to its position, so keep the explicit values when editing.
        /// </summary>
        public enum enum_ccm_settings_identity
        {
            DEV_VERSION = 1,
            FAULT_SCENARIO = 2,
            LOCATION_IN_CBNT = 3,
            RESERVE = 4,
            CMDS_PROCESS_SCENARIO = 5,
            GLOBAL_ALRM_SETT = 6,
            DEV_STATE = 7,
            ALARM_RELAY = 8,
            EXT_KEY_ASSIGNMENT = 9,
            DEVICE_BUTTON_ASSIGNMENT = 10,
            CONTROL_SETTINGS = 11,
            CONTROL_SETTINGS_DEFAULT_CONTROL = 12,
            CONTROL_SETTINGS_SAC1 = 13,
            CONTROL_SETTINGS_MANAGE_TYPE_KEY = 19,
            CABINET_ARCHY = 14,
            MODE = 15,
            EXT_GROUP_KEY_INDEX = 16,
            EXT_GROUP_KEY_MASK = 17,
            EXT_GROUP_KEY_ASSIGNMENT = 18,
            // используются окнами PelleLin; новые номера после последнего
            ccm_anol_gear = 20,
            ccm_bl_ssrc_to_adc_value_type = 21,
            ccm_school_gear = 22,
            ccm_set_fl1 = 23,
            ccm_ssrc_to_adc_value_type = 24,
            ccm_vnom_limit = 25,
            mpz_vdd_pause = 26,
            protection_edsr = 27,
            save_events_on_sd = 28,
            ssc_flag = 29,
        }

        /// <summary>
        /// NONE = 0 means a zero-initialised marker reports no error.
        /// </summary>
        public enum enum_common_settings_error_marker
        {
            NONE = 0,
            DATA_LENGTH_NOTVALID = 1,
            CRC_NOTVALID = 2,
            ANOTHER_ERROR = 3,
        }

        public enum enum_common_settings_identity
        {
            DEV_VERSION = 0,
            FAULT_SCENARIO = 1,
            LOCATION_DESC = 2,
            CMDS_PROCESS_SCENARIO = 3,
            GLOBAL_ALRM_SETT = 4,
            DEV_STATE = 5,
            MODE = 6,
            // используются окнами PelleLin; новые номера после последнего
            alarm_IL_min_thld = 7,
        }

        public enum enum_erm_settings_identity
        {
            DEV_TYPE = 1,
            RELAY_ON_DELAY = 2,
            RELAY_OFF_DELAY = 3,
            DEV_VERSION = 4,
            SELFTEST_PERIOD = 5,
            PROFILE_EXE_PA = 6,
            FAULT_SCENARIO = 9,
            LOCATION = 10,
            RESERVE = 11,
            DEVSTATE = 12,
            CMDS_PROCESS_SCENARIO = 13,
            GLOBAL_ALRM_SETT = 14,
            MODE = 15,
            // используются окнами PelleLin; новые номера после последнего
            KEY_ACTION_TIME = 16,
            SYNC_TYPE = 17,
            en_concepts = 18,
            min_prot_ms = 19,
            voltage_attenuation = 20,
        }

        public enum enum_eth_comm_identity
        {
            IP = 0,
            GW = 1,
            MASK = 2,
        }

        public enum enum_fpa_identity
        {
            FPA_INDI_SCENARIO = 1,
            CMDS_CS_INDI_ROUTE = 2,
        }

        public enum enum_iec101_settings_identity
        {
            ADDR = 0,
            DATA_LINK_ADDR = 1,
            COMMON_ADDR = 2,
            OBJECT_ADDR = 3,
            CAUSE_TRANSMISSION = 4,
        }

        public enum enum_lpa_work_manager_hwrp_identity
        {
            I_LPA_COEFF = 1,
            U_LPA_COEFF = 2,
        }

        public enum enum_lpa_work_manager_identity
        {
            U_LF_COEFF_1 = 1,
            U_LF_COEFF_2 = 2,
            I_LF_COEFF = 3,
            I_LF_COEFF_0 = 4,
            U_IN_COEFF = 5,
            U_IN_COEFF_0 = 6,
            DDS_FREQ = 7,
            LF_VERSION = 8,
            THRESHOLD = 9,
            MODE = 10,
            // используются окнами PelleLin; новые номера после последнего
            DI_counter_Load = 11,
            Dio_duration_fif = 12,
            Dio_duration_fth = 13,
            Dio_duration_lst = 14,
            Dio_duration_rse = 15,
            Dio_duration_sec = 16,
            Dio_duration_thd = 17,
            Gnss_init0 = 18,
            Timer_period = 19,
            alarm_IL_min_thld = 20,
            nemessage_ongen_time = 21,
            none_indication = 22,
            nu_pos_porog = 23,
            pa_IL_meas_period = 24,
            pn_calc_porog = 25,
            radio_on_time = 26,
            stopwork_IL_min_thld = 27,
            transmit_nu_Spow_porog = 28,
            transmit_nu_Spow_porog_defolt = 29,
            transmit_packper_hand_porog = 30,
            trouble_FSC_max_thld = 31,
            trouble_IL_max_thld = 32,
            trouble_IL_min_thld = 33,
        }

        public enum enum_mm_settings_identity
        {
            DEV_TYPE = 1,
            KEY_ANTIBOUNCE = 2,
            KEY_LOCK_PERIOD = 3,
            UPASK_INPUT_ANTIBOUNCE = 4,
            UPASK_INPUT_LOCK_PERIOD = 5,
            KEY_STATE = 6,
            DEV_VERSION = 7,
            PROFILE_EXE_PA = 8,
            FAULT_SCENARIO_DESC = 11,
            LOCATION_DESC = 12,
            RESERVE = 13,
            DEVSTATE = 14,
            CMDS_PROCESS_SCENARIO = 15,
            GLOBAL_ALRM_SETT = 16,
            MODE = 17,
            // используются окнами PelleLin; новые номера после последнего
            attenuation_defolt_task = 18,
            bw_rx_16_32_mask = 19,
            bw_rx_1_15_mask = 20,
            bw_rx_33_50_mask = 21,
            bw_tx_1_15_mask = 22,
            en_concepts = 23,
        }

        public enum enum_one_for_all_settings_identity
        {
            CMDS_PROCESS_SCENARIO = 0,
            GLOBAL_ALRM_SETT = 1,
        }

        public enum enum_profile_exe_pa_identity
        {
            DESC = 1,
            BIT_MASK = 2,
            RESERVE = 3,
            // используются окнами PelleLin; новые номера после последнего
            wr_flash_profile_id = 4,
        }

        public enum enum_rx_dds_phase_regcorr_identity
        {
            Hysteresis = 0,
            Threshold = 1,
        }

        /// <summary>
        /// Declared as byte, so identifiers must stay within 0 to 255. The numbers are what
        /// attrFieldObj attaches to fields, so renumbering one detaches it from every field that
        /// uses it.
        /// </summary>
        public enum enum_rxtx_dgtl_settings_identity : byte
        {
            DEV_VERSION = 0,
            LOCATION = 1,
            RELAYING_MASK = 2,
            SHOW_RETRANSL_CMD = 3,
            TRANSL_DIR = 4,
            RX_OWN_USE = 5,
            TX_OWN_USE = 6,
            RELAYING_SHIFT = 7,
            RELAYING_DIR = 8,
            CHN_TYPE = 9,
            CHN_PROTO = 10,
            CHN_CODING_TYPE = 11,
            LINE_TYPE = 12,
            MSTR_SLV_CONFC = 13,
            RX_ADD = 14,
            TX_ADD = 15,
            RX_ADD_OPPOSITE = 16,
            TX_ADD_OPPOSITE = 17,
            ALLWD2EXE_COM = 18,
            RESERVE = 19,
            CMDS_PROCESS_SCENARIO = 20,
            GLOBAL_ALRM_SETT = 21,
            DEV_STATE = 22,
            FAULT_SCENARIO = 23,
            COM_DRTN = 24,
            COM_DRTN_CRC = 25,
            SET_TIMEOUT = 26,
            RESET_TIMEOUT = 27,
            DISP_RETRANSL_CMD = 28,
            MODE = 29,
            // используются окнами PelleLin; новые номера после последнего
            CodingSettings = 30,
            DemolatorShiftValue = 31,
            Mode_P = 32,
            ParityBit_P1 = 33,
            ParityBit_P_IP = 34,
            ParityBit_P_PT = 35,
            ParityTransform = 36,
            Rst_ReqAdr_flag = 37,
            Rxdgtl_type = 38,
            Ry1_out = 39,
            Ry2_out = 40,
            TableChan = 41,
            TableChanCRC = 42,
            TypeChR = 43,
            TypeIntf = 44,
            count_shift = 45,
            crptd_wtdg_flags = 46,
            crptd_wtdg_rplyDlyVar = 47,
            decrypt_mode = 48,
            eIPst_ip_dhcp = 49,
            modem_siml_fdbckLvl = 50,
        }

        /// <summary>
        /// DSP_SETTINGS_STRUCT is 29 and the next is 31, so 30 is unused. The numbers are keys used
        /// by attrFieldObj, so they must not be reused or shifted.
        /// </summary>
        public enum enum_rxtx_hf_settings_identity
        {
            DEV_VERSION = 1,
            COMMAND_TX_PRIO = 2,
            FAULT_SCENARIO = 3,
            LOCATION = 4,
            CHN_TYPE1 = 5,
            CHN_TYPE2 = 6,
            CHN_TYPE3 = 7,
            CHN_TYPE4 = 8,
            FREQUENCY_TX = 9,
            FREQUENCY_RX = 10,
            GUARD_TRESHOLD = 11,
            COMMAND_DURATION = 12,
            COMMAND_TYPE = 13,
            COMMAND_LONG = 14,
            TRANSMISSION_LEVEL = 15,
            FREQ_PLAN_NUM = 16,
            FREQ_PLAN_FUNC = 17,
            DURATION_DELAY = 18,
            CHANNEL_TYPE = 19,
            CMD_ENA = 20,
            GUARD_MARGIN_WARN = 21,
            GUARD_MARGIN_FAULT = 22,
            GUARD_POW_SENSE_LVL = 23,
            PRG_ATT = 24,
            RESERVE = 25,
            CMDS_PROCESS_SCENARIO = 26,
            GLOBAL_ALRM_SETT = 27,
            DEV_STATE = 28,
            DSP_SETTINGS_STRUCT = 29,
            DSP_SETTINGS_RX_STRUCT = 31,
            RX_FREQ_SHIFT = 32,
            RX_DDS_PHASE_REG0CORR = 33,
            RX_DDS_PHASE_REG2CORR = 34,
            DSP_SETTINGS_TX_STRUCT = 35,
            TX_FREQ_SHIFT = 36,
            TX_DDS_PHASE_REG0CORR = 37,
            TX_DDS_PHASE_REG2CORR = 38,
            TX_SCALE_I = 39,
            TX_SCALE_Q = 40,
            PERM_GUARD_MARGIN_DROP = 41,
            GUARD_MARGIN = 42,
            RX_COM_FLAG_SET = 43,
            FREQUENCY_PLAN_TX = 44,
            FREQUENCY_PLAN_RX = 45,
            RX_TX_MODE_KEY = 46,
            TX_COM_FLAGS_DRTN = 47,
            FREQ_PLAN_NUM_DISP = 48,
            RSRV = 49,
            LOOP_TEST_FLAGS = 50,
            LOOP_TEST_PERIOD_S = 51,
            GNRL_PRPS_FLAGS = 52,
            MODE = 53,
            RX_COMP_MAIN = 54,
            RX_COMP_COARSE = 55,
            DT_EDGE_RISING = 56,
            DT_EDGE_FALLING = 57,
            SNR_THRESHOLD = 58,
            NO_RX_FAULT_SET_TIMEOUT_MS = 59,
            NO_RX_RECOVER_TIMEOUT_MS = 60,
            RX_MARGIN_FAULT_RECOVER_TIMEOUT_MS = 61,
            // используются окнами PelleLin; новые номера после последнего
            AutoReplyEnableBM = 62,
            AutoThresholdPorog = 63,
            CjcWriteAllowRy = 64,
            DP2Speed = 65,
            DelayAutoThreshold = 66,
            EnableAutoByteISp = 67,
            HF_rx_band = 68,
            Hf_rx_limit_level = 69,
            Hf_rx_limit_level_ind = 70,
            IdentRXstr = 71,
            IdentTXstr = 72,
            LenIntervIPStr = 73,
            LevelFromTxToRx = 74,
            MinPauseBeginSendingTM = 75,
            MinPauseEndSendingTM = 76,
            Mode_P = 77,
            NtpServersIpAdr = 78,
            OwnAdrIP = 79,
            OwnAdrMAC = 80,
            Rdctn_msg_rscl = 81,
            RxTxchFrequencyBitF = 82,
            RyF1_analog = 83,
            RyF2_analog = 84,
            SignalStateDeflectionAngle = 85,
            TimeAutoThreshold = 86,
            TxFrequency = 87,
            bit_level = 88,
            byte_time_ = 89,
            eip_stat_ip_dhcp = 90,
            en_rs422v_RX = 91,
            freq_band = 92,
            ge_Min_hfrxPow = 93,
            log2_time_to_ber_err_rank_sec = 94,
            log2_time_to_byte_err_rank_sec = 95,
            mas_identity = 96,
            mgnt_prmt_rx_val = 97,
            min_time = 98,
            ne_Dusk_Ratio = 99,
            ne_Sel_Gate = 100,
            ne_user_gate = 101,
            po_level = 102,
            port_udp_proto = 103,
            reset_ber_len = 104,
            tx_save_eeprom_en = 105,
        }

        public enum enum_rxtx_hf_settings_rsrv
        {
            OMP = 0,
            OMP_OnOff = 1,
        }

        public enum enum_tx_dds_phase_reg0corr_identity
        {
            dTsp = 0,
            dTfr = 1,
        }

        /// <summary>
        /// Работа синхронизации со стороны ТУ
        /// </summary>
        /// <remarks>Протокол от 07.12.2018</remarks>
        public enum ext_key_assgnmt_t : byte
        {
            /// <summary>
            /// Клемма не задействована
            /// </summary>
            EXT_KEY_NONE = 0,
            /// <summary>
            /// Датчик открытого шкафа входит в ОСС
            /// </summary>
            EXT_KEY_CABINET_DOOR = 1,
            /// <summary>
            /// Управление
            /// </summary>
            EXT_KEY_MANAGEMENT = 2,

            /// <summary>
            /// Разрешения прихода GOOSE
            /// </summary>
            EXT_KEY_GOOSE_ENABLE = 3,

            /// <summary>
            /// Запуск тестирования ПРН
            /// </summary>
            EXT_KEY_RSAC = 4,

            /// <summary>
            /// Ретрансляция 1-го цифрового канала
            /// </summary>
            EXT_KEY_RELAYING_DGTL1_1 = 5,
            /// <summary>
            /// Перекрытие 1-го цифрового канала
            /// </summary>
            EXT_KEY_RELAYING_DGTL1_2 = 6,
            /// <summary>
            /// Ретрансляция 2-го цифрового канала
            /// </summary>
            EXT_KEY_RELAYING_DGTL2_1 = 7,
            /// <summary>
            /// Перекрытие 2-го цифрового канала
            /// </summary>
            EXT_KEY_RELAYING_DGTL2_2 = 8,
            /// <summary>
            /// Работа обоих цифровых каналов с ретрансляцией
            /// </summary>
            EXT_KEY_RELAYING_DGTL1_BOTH = 9,
            /// <summary>
            /// Работа обоих цифровых каналов без ретрансляции
            /// </summary>
            EXT_KEY_RELAYING_DGTL2_BOTH = 10,
            /// <summary>
            /// Работа обоих цифровых каналов с ретрансляцией, но в случае перекрытия одного из каналов - работает только оставшийся
            /// </summary>
            EXT_KEY_RELAYING_DGTL_ALL = 11,
            /// <summary>
            /// Синхронизация системного времени РЗА
            /// </summary>
            /// <remarks>04.07.2019</remarks>
            EXT_KEY_TSAC = 12
        }

        public enum hardware_version_enum
        {
            HWRendition = 0,
            HWVersion = 1,
        }

        public enum lpa_state_e
        {
            LPA_OFF_AFTER_FAULT = 0,
            LPA_TRIES_TO_TURN_ON = 1,
            LPA_CHECKS_STATE_AFTER_FAULT = 2,
            LPA_OK = 3,
            LPA_WARN = 4,
        }

        public enum lpa_tx_state_e
        {
            LPA_TX_CF,
            LPA_TX_CMD
        }

        /// <summary>
        /// A byte-sized value; 0 means no relaying direction, and the other values name the digital
        /// channel.
        /// </summary>
        public enum relaying_dir_t : byte
        {
            RELAYING_DIR_NONE = 0,
            RELAYING_DIR_DGTL_CH1 = 1,
            RELAYING_DIR_DGTL_CH2 = 2
        }

        #endregion

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RxTxHfPartSettingsV6
        {
            /// <summary>
            /// ByValArray with SizeConst = 64 makes this an inline block of exactly 64 bytes. The
            /// array must have exactly 64 elements when marshalled; a shorter array fails to
            /// marshal or is padded, and a longer one is cut.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [attrFieldObj(enum_rxtx_hf_settings_identity.COMMAND_TX_PRIO)]
            public byte[] tx_com_prio;

            /// <summary>
            /// The two frequencies are 4-byte unsigned values stored back to back, so tx sits at
            /// offset 64 and rx at offset 68, right after the 64-byte priority block.
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.FREQUENCY_TX)]
            public uint frequency_tx;
            [attrFieldObj(enum_rxtx_hf_settings_identity.FREQUENCY_RX)]
            public uint frequency_rx;

            /// <summary>
            /// This single byte ends at offset 73, and under Pack = 1 the next array starts at 73
            /// with no alignment gap.
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_TRESHOLD)]
            public byte guard_treshold;

            // Новое информация по каждой команде
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN)]
            public byte[] tx_com_flags_drtn;

            /// <summary>
            /// With the two 64-byte arrays, the two frequencies and the threshold byte ahead of it,
            /// this byte sits at offset 137 (64 + 4 + 4 + 1 + 64).
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.TRANSMISSION_LEVEL)]
            public byte transmission_level;

            /// <summary>
            /// The size and offset of the two plan fields depend on the underlying type of
            /// F_PLAN_NbrTypeDef. Changing that type moves every field after them.
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_TX)]
            public F_PLAN_NbrTypeDef frequency_plan_tx;
            [attrFieldObj(enum_rxtx_hf_settings_identity.FREQUENCY_PLAN_RX)]
            public F_PLAN_NbrTypeDef frequency_plan_rx;

            [attrFieldObj(enum_rxtx_hf_settings_identity.CHANNEL_TYPE)]
            public byte ch_type; // 0-с модуляцией А(больше), 1-с модуляцией В(меньше)

            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_MARGIN_WARN)]
            public byte guard_margin_warn;
            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_MARGIN_FAULT)]
            public byte guard_margin_fault;


            /// <summary>
            /// A 4-byte float that under Pack = 1 may start at an unaligned offset; the marshaller
            /// copies it as raw bytes, so the device must use the same float format.
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_POW_SENSE_LVL)]
            public float rx_guard_pow_sense_lvl;

            [attrFieldObj(enum_rxtx_hf_settings_identity.PRG_ATT)]
            public byte rx_prg_att;

            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_TX_MODE_KEY)]
            public byte rxtx_mode_key; // тип исполнения для Drop and Lock

            /// <summary>
            /// These flags are kept as a raw 32-bit mask; the meaning of each bit is not defined in
            /// this struct.
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.LOOP_TEST_FLAGS)]
            public uint loop_test_flags;
            [attrFieldObj(enum_rxtx_hf_settings_identity.LOOP_TEST_PERIOD_S)]
            public UInt16 loop_test_period_s;

            [attrFieldObj(enum_rxtx_hf_settings_identity.GNRL_PRPS_FLAGS)]
            public uint gnrl_prps_flags; // общие биты для настооек модуляции

            /// <summary>
            /// Eight 4-byte words, 32 bytes in all. The array must hold exactly 8 elements for
            /// marshalling, even if the device ignores its contents.
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.RSRV)]
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public uint[] rsrv;

            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_COMP_MAIN)]
            public UInt16 rx_comp_main;

            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_COMP_COARSE)]
            public UInt16 rx_comp_coarse;

            [attrFieldObj(enum_rxtx_hf_settings_identity.DT_EDGE_RISING)]
            public byte dT_edge_rising;
            [attrFieldObj(enum_rxtx_hf_settings_identity.DT_EDGE_FALLING)]
            public byte dT_edge_falling;
            [attrFieldObj(enum_rxtx_hf_settings_identity.SNR_THRESHOLD)]
            public byte snr_threshold;

            /// <summary>
            /// The three timeouts are 16-bit, so each is capped at 65535 ms, about 65.5 s. A larger
            /// value cannot be stored.
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.NO_RX_FAULT_SET_TIMEOUT_MS)]
            public UInt16 no_rx_fault_set_timeout_ms;
            [attrFieldObj(enum_rxtx_hf_settings_identity.NO_RX_RECOVER_TIMEOUT_MS)]
            public UInt16 no_rx_recover_timeout_ms;
            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_MARGIN_FAULT_RECOVER_TIMEOUT_MS)]
            public UInt16 rx_margin_fault_recover_timeout_ms;



        }

    }
}

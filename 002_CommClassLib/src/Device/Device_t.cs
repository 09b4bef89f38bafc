/*
 * Holds the state and constants of the device model: message tables, settings structures, command
 * matrices, byte layouts and event codes that the other parts of the partial class Device_t share.
 * Each settings array has a second array with the same size and an _rd suffix, so written and
 * read-back copies are kept apart. The arrays are created when the object is built, and struct
 * elements start as default values. The rows of the jagged command-matrix arrays start as null.
 * Event codes are plain int constants, and many values repeat across device families, so a number
 * alone does not name an event.
 */
using System;
using System.Collections.Generic;
using CommClassLib.Bootload;
using CommClassLib.Utils;
using CommClassLib.Utils.Observable;
using static CommClassLib.Utils.CommAppConsts;
using System.Windows.Forms;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        #region Members

        // Таблицы сообщений заполняют FillErrMessTypes и FillIndiModeTypes (Device_t_Event.cs).
        private IDictionary<err_mess, string> devErrMess = new Dictionary<err_mess, string>();

        /// <summary>
        /// Both message tables start empty. A lookup made before they are filled finds nothing: the
        /// Dictionary indexer throws KeyNotFoundException, and TryGetValue returns false.
        /// </summary>
        private IDictionary<indi_mode, string> devIndiMode = new Dictionary<indi_mode, string>();

        // Группы событий заполняет FillDevEventTypeGroups (Device_t.EventParamDescriptions.cs).
        private List<EventGroup> devEventTypeGroups = new List<EventGroup>();

        /// <summary>
        /// 760/1000 is computed at compile time as the float 0.76.
        /// </summary>
        private const float MCU_Voltage25C = 760.0f / 1000.0f;
        /// <summary>
        /// 2.5/1000 gives the float 0.0025. It is kept in float like the other MCU constants, so
        /// mixed arithmetic with them stays in single precision.
        /// </summary>
        private const float MCU_AVGSlope = 2.5f / 1000.0f;
        /// <summary>
        /// 4095 is the largest value a 12-bit count can hold, 2^12 − 1.
        /// </summary>
        private const float MCU_ADCMaxValue = 4095.0f;
        private const float T25C = 25.0f;
        /// <summary>
        /// V3_3 holds 3.3 as a float literal.
        /// </summary>
        private const float V3_3 = 3.3f;

        /// <summary>
        /// The 61850 input and output counts and the general input and output limits are all 64.
        /// Changing one does not change the others, so arrays sized by different constants stay
        /// independent.
        /// </summary>
        public const int SERVER61850_OUTPUTS_COUNT = 64;
        public const int SERVER61850_INPUTS_COUNT = 64;
        public const int INPUTS_MAX_COUNT = 64;
        public const int OUTPUTS_MAX_COUNT = 64;
        /// <summary>
        /// DEVICE_PHY_MAX_COUNT limits the number of physical interfaces to 6.
        /// </summary>
        public const int DEVICE_PHY_MAX_COUNT = 6;

        /// <summary>
        /// These three values are bit positions, not masks. A flag is tested with (flags &gt;&gt;
        /// bit) &amp; 1, and the mask for MANAGE_TYPE_KEY_IS_TOGGLE_SWITCH_BIT is 1 &lt;&lt; 2 = 4.
        /// </summary>
        public const int START_WITH_LOCAL_CONTROL_BIT = 0;
        public const int INTERNAL_RSAC_RESET_ENABLED_BIT = 1;
        public const int MANAGE_TYPE_KEY_IS_TOGGLE_SWITCH_BIT = 2;

        /// <summary>
        /// Each of these three display strings pairs with the byte code below that has the same
        /// suffix.
        /// </summary>
        public const string RX_TX_MODE_KEY_STR_TM_OFF = "ТМ выключена";
        public const string RX_TX_MODE_KEY_STR_TM_ON_NO_INVERSION = "ТМ включена без инверсии входных данных";
        public const string RX_TX_MODE_KEY_STR_TM_ON_WITH_INVERSION = "ТМ включена с инверсией входных данных";

        /// <summary>
        /// The code values are 0x01, 0x02 and 0x06. 0x06 is 0x02 | 0x04, so the inversion variant
        /// is the plain TM-on code with bit 2 also set.
        /// </summary>
        public const byte RX_TX_MODE_KEY_TM_OFF = 0x01;
        public const byte RX_TX_MODE_KEY_TM_ON_NO_INVERSION = 0x02;
        public const byte RX_TX_MODE_KEY_TM_ON_WITH_INVERSION = 0x06;

        /// <summary>
        /// A command byte is split into two nibbles. The duration is b &amp; 0x0F and the flags are
        /// b &gt;&gt; 4. For example, 0x35 gives duration 5 and flags 3, and (3 &lt;&lt; 4) | 5
        /// rebuilds 0x35.
        /// </summary>
        public const byte SET_COM_DRTN_MASK = 0x0F;
        public const byte SET_COM_FLAGS_SHIFT = 4;

        /// <summary>
        /// These messages are shown in place of a field value when the field is not supported or
        /// its value is outside the allowed range.
        /// </summary>
        public const string FIELD_NOT_SUPPORTED = "Поле не поддерживается";
        public const string FIELD_IS_OUT_OF_RANGE = "Поле вне границ диапазона";

        /// <summary>
        /// These are display strings for the command duration of a digital channel: "50" and "100"
        /// in milliseconds, or a continuous value.
        /// </summary>
        public const string STR_DGTL_RX_COM_DRTN_D_CH_50MS = "50";
        public const string STR_DGTL_RX_COM_DRTN_D_CH_100MS = "100";
        public const string STR_DGTL_COM_DRTN_D_CH_CONT = "Длительная";

        #region dev_rx_hf_settings
        //Размер зарезревированной области для текущей версии
        private const int DEV_RX_HF_SETTINGS_RESERVE_BYTE_SIZE_v000 = 88;
        /// <summary>
        /// The v000 and V001 versions of this block use the same reserve size of 88 bytes, so the
        /// reserve length does not change between these two layouts.
        /// </summary>
        private const int DEV_RX_HF_SETTINGS_RESERVE_BYTE_SIZE_V001 = 88;
        #endregion

        #region dev_rxtx_dgtl_settings
        //Размер зарезревированной области для текущей версии
        private const int DEV_RXTX_DGTL_SETTINGS_RESERVE_BYTE_SIZE_V000 = 88;
        #endregion

        // Максимальное количество цифровых каналов
        public const int MAX_AMNT_OF_DGTL_CHANNELS = 0x2;
        /// <summary>
        /// At most 9 commands are carried in one digital-channel packet.
        /// </summary>
        public const int MAX_TX_AMNT_IN_DGTL_CH_PCKT = 0x09;

        /// <summary>
        /// This is the configuration value for the master role in the master/slave setting.
        /// </summary>
        public const byte S_PDH_MSTR_SLV_CONF_MSTR = 0x01;

        /// <summary>
        /// The digital address range runs from 1 to 9. The maximum, 9, equals
        /// MAX_TX_AMNT_IN_DGTL_CH_PCKT.
        /// </summary>
        public const int DGTL_RX_ADD_MAX_ADDR_PRD = 0x09;
        public const int DGTL_RX_ADD_MIN_ADDR_PRD = 0x01;

        /// <summary>
        /// These are the display names for the four channel modes: off, receive and transmit,
        /// receive only, and transmit only.
        /// </summary>
        public const string DGTL_RX_CHN_TYPE_TRANSL_OFF = "Прием/передача команд выключена";
        public const string DGTL_RX_CHN_TYPE_RXTX = "Прием/Передача";
        public const string DGTL_RX_CHN_TYPE_RX = "Только прием";
        public const string DGTL_RX_CHN_TYPE_TX = "Только передача";

        /// <summary>
        /// These strings name the relay target of a digital channel: none, channel 1 or channel 2.
        /// There are two channel names, matching MAX_AMNT_OF_DGTL_CHANNELS = 2.
        /// </summary>
        public const string DGTL_RX_TRANSL_DIR_NONE = "НЕТ";
        public const string DGTL_RX_TRANSL_DIR_CH1 = "Цифровой канал №1";
        public const string DGTL_RX_TRANSL_DIR_CH2 = "Цифровой канал №2";

        /// <summary>
        /// These are the display names for the two line media of a digital channel, optical and
        /// copper.
        /// </summary>
        public const string DGTL_RX_PROTO_STR_LINETYPE_OPTIC = "Оптический";
        public const string DGTL_RX_PROTO_STR_LINETYPE_COOPER = "Медный";

        // CODING TYPE
        public const string DGTL_RX_CODING_STR_HDB3 = "HDB3";
        /// <summary>
        /// Along with HDB3, these strings are the four line-coding names offered for a digital
        /// channel.
        /// </summary>
        public const string DGTL_RX_CODING_STR_AMI = "AMI";
        public const string DGTL_RX_CODING_STR_CMI = "CMI";
        public const string DGTL_RX_CODING_STR_NRZ = "NRZ";

        #region dev_rx_dgtl_settings
        //Размер зарезревированной области для текущей версии
        private const int DEV_RX_DGTL_SETTINGS_RESERVE_BYTE_SIZE_V001 = 114;
        #endregion

        #region rxtx_properties_struct
        #region dev_rx_hf_settings
        /// <summary>
        /// This unversioned HF reserve size is also 88, the same as the v000 and V001 constants
        /// above.
        /// </summary>
        private const int DEV_RX_HF_SETTINGS_RESERVE_BYTE_SIZE = 88;

        

        /// <summary>
        /// RXTXHF_FLAG_MASK (0xF0) and RXTXHF_DURATION_MASK (0x0F) split a byte into two halves.
        /// For example, 0x2A gives the flags 0x20 and the duration nibble 0x0A.
        /// </summary>
        public const byte RXTXHF_FLAG_MASK = 0xF0;
        public const byte RXTXHF_DURATION_MASK = 0x0F;
        /// <summary>
        /// A shift of 4 moves a nibble between the low and the high half of the byte. For example,
        /// 0x0A &lt;&lt; 4 = 0xA0.
        /// </summary>
        public const byte RXTXHF_DURATION_SHIFT = 4;

        /// <summary>
        /// Despite the BITNUM names, these two constants hold masks, 0x10 (bit 4) and 0x20 (bit 5),
        /// and both lie inside RXTXHF_FLAG_MASK. For 0x2A, (0x2A &amp; 0x20) != 0 and (0x2A &amp;
        /// 0x10) == 0.
        /// </summary>
        public const byte RXTXHF_CMD_CAN_INTERRUPT_FLAG_BITNUM = 0x10;
        public const byte RXTXHF_CMD_IS_CONTINUOUS_FLAG_BITNUM = 0x20;

        /// <summary>
        /// The anti-bounce value takes bits 0 and 1 (mask 0x03), and the flags start at bit 2.
        /// RXTXHF_RX_COM_ENA_FLAG, 0x04, is 1 &lt;&lt; 2, the first flag bit. For example, 0x07
        /// gives anti-bounce 3 with the enable flag set.
        /// </summary>
        public const byte RXTXHF_SET_RX_COM_ANTIBOUNCE_MASK = 0x03;
        public const byte RXTXHF_SET_RX_COM_FLAGS_SHIFT = 0x02;
        public const byte RXTXHF_RX_COM_ENA_FLAG = 0x04;

        /// <summary>
        /// This byte constant, 64, sizes the per-PA command matrices pa_comm_mx and
        /// current_dev_pa_comm_mx.
        /// </summary>
        public const byte MAX_PA_AMOUNT = 64;

        // HF channel
        public t_rxtx_hf_settings_struct[] dev_rx_hf_settings = new t_rxtx_hf_settings_struct[MAX_ERM_AMOUNT];
        #endregion
        #endregion

        #region cbnt_spec
        /// <summary>
        /// 4 drivers with 8 relays each gives 32 relays.
        /// </summary>
        public const int MAX_RELAY_DRIVERS_AMOUNT = 4;
        public const int RELAYS_ON_DRIVER = 8;
        public const int RELAY_STATE_BYTES_AMOUNT = 2;
        public const int RELAY_FLAGS_BYTES_AMOUNT = 5;
        /// <summary>
        /// This evaluates to (2 * 2) + 5 = 9 bytes: two relay-state fields of
        /// RELAY_STATE_BYTES_AMOUNT bytes each, followed by the flag bytes.
        /// </summary>
        public const int MAX_RELAY_SELF_TEST_STATE_BYTE_SIZE = (RELAY_STATE_BYTES_AMOUNT * 2) + RELAY_FLAGS_BYTES_AMOUNT;
        #endregion

        #region network_comm_mx
        /// <summary>
        /// Each PA gets one command-matrix element, up to MAX_PA_AMOUNT = 64. Struct elements start
        /// as default values until they are filled.
        /// </summary>
        public t_erm_pa_comm_mx_struct[] pa_comm_mx = new t_erm_pa_comm_mx_struct[MAX_PA_AMOUNT];
        /// <summary>
        /// This is a fixed 256-byte parameter buffer. Its length does not depend on MAX_PA_AMOUNT.
        /// </summary>
        public byte[] pa_comm_mx_write_to_dev_params = new byte[256];
        #endregion


        #region preset_utilities
        //COMMON_UTIL
        private const int COMMON_UTIL_LIST_SIZE = 32;
        //UTILITIES_SETTINGS
        private const int UTILITIES_SETTINGS_BYTESIZE = 256;

        
        #endregion

        #region Строковые константы
        /// <summary>
        /// These are product designation strings. The -01, -02 and -041 to -043 suffixes are
        /// separate exact strings, so matching them needs the full text.
        /// </summary>
        public const string USK_190_023_00 = "УСК.190.023.00";
        public const string USK_190_023_00_01 = "УСК.190.023.00-01";
        public const string USK_190_023_00_02 = "УСК.190.023.00-02";
        public const string USK_190_020_00_041 = "УСК.190.020.00-041";
        public const string USK_190_020_00_042 = "УСК.190.020.00-042";
        public const string USK_190_020_00_043 = "УСК.190.020.00-043";

        /// <summary>
        /// FREQUENCY_PLAN_NONE is the display text for "no plan selected". The constants after it
        /// name the individual frequency plans.
        /// </summary>
        public const string FREQUENCY_PLAN_NONE = "Частотный план не выбран";
        public const string FREQUENCY_PLAN_CEDAR_BASE = "КЕДР1 базовый";
        public const string FREQUENCY_PLAN_TRITON_BASE = "ТРИТОН базовый";
        public const string FREQUENCY_PLAN_STO04 = "СТО04";
        public const string FREQUENCY_PLAN_VCHTO1 = "ВЧТО1";
        public const string FREQUENCY_PLAN_VCHTO2 = "ВЧТО2";
        public const string FREQUENCY_PLAN__2kBAND33COM_1 = "2+2 совмещенный";
        public const string FREQUENCY_PLAN_ANKA_AVPA_frwrd = "АНКА-АВПА прямой спектр";
        public const string FREQUENCY_PLAN_ANKA_AVPA_inv = "АНКА-АВПА инверсный спектр";
        public const string FREQUENCY_PLAN__4kBAND64COM_1 = "КЕДР2_64КПА";
        public const string FREQUENCY_PLAN__3endTRITON16COM_1 = "ТРИТОН 3С/1";
        public const string FREQUENCY_PLAN__3endTRITON16COM_2 = "ТРИТОН 3С/2";
        public const string FREQUENCY_PLAN__3endTRITON8COM_1 = "ТРИТОН 3о/1";
        public const string FREQUENCY_PLAN__3endTRITON8COM_2 = "ТРИТОН 3о/2";
        public const string FREQUENCY_PLAN_CEDAR_CS3850 = "КЕДР1КС3850";
        public const string FREQUENCY_PLAN__CEDAR_4kBAND64COM = "КЕДР1_64КПА";
        public const string FREQUENCY_PLAN_ANKA_AVPA_CS3120_frwrd = "АНКА-АВПА КС3120 прямой спектр";
        public const string FREQUENCY_PLAN_ANKA_AVPA_CS3120_inv = "АНКА-АВПА КС3120 инверсный спектр";
        public const string FREQUENCY_PLAN_AKPA_frwrd = "АКПА (АКПА-В) прямой спектр";
        public const string FREQUENCY_PLAN_AKPA_inv = "АКПА (АКПА-В) инверсный спектр";
        public const string FREQUENCY_PLAN_TRITON_v1_2kHz = "2кГц ТРИТОН в1";
        public const string FREQUENCY_PLAN_TRITON_v6 = "ТРИТОН 6";
        public const string FREQUENCY_PLAN_TRITON_v5 = "ТРИТОН 5";
        public const string FREQUENCY_PLAN_CEDAR_4kBAND64COM_v1 = "КЕДР1_64КПА двухчастотный";
        /// <summary>
        /// These are display names for the protocols of a digital channel. The last one describes a
        /// mixed setup with a different protocol on each of the two channels.
        /// </summary>
        public const string DGTL_RX_PROTO_STR_CEDAR1DOCL_PROTO = "КЕДР1ВОЛС";
        public const string DGTL_RX_PROTO_STR_FRAMER_PROTO = "СИНХРОННЫЙ(Е1/С37.94)";
        public const string DGTL_RX_PROTO_STR_CEDAR2DOCL_PROTO = "КЕДР2ВОЛС";
        public const string DGTL_RX_PROTO_STR_CH1CEDAR1DOCL_CH2FRAMER_PROTO = "КЕДР1ВОЛС(1 канал)/ Е1(2 канал)";
        /// <summary>
        /// These are the display names for the HF function modes: off, receive, transmit, and
        /// transmit/receive.
        /// </summary>
        public const string RXTXHF_FUNCTIONAL_OFF = "ВЫКЛЮЧЕН";
        public const string RXTXHF_FUNCTIONAL_RX = "ПРМ";
        public const string RXTXHF_FUNCTIONAL_TX = "ПРД";
        public const string RXTXHF_FUNCTIONAL_RXTX = "ПРД/ПРМ";
        /// <summary>
        /// These are display names for eight scenarios. Scenarios 7 and 8 only have generic names.
        /// </summary>
        public const string STR_FPA_SCENATIO_1 = "По умолчанию";
        public const string STR_FPA_SCENATIO_2 = "СФС(x1) ЦКС(x1) Раздельно";
        public const string STR_FPA_SCENATIO_3 = "СФС(x2) ИЛИ";
        public const string STR_FPA_SCENATIO_4 = "СФС(x2) Раздельно";
        public const string STR_FPA_SCENATIO_5 = "ПРМ раздельно, ПРД слитно";
        public const string STR_FPA_SCENATIO_6 = "ВХ и ВЫХ";
        public const string STR_FPA_SCENATIO_7 = "Сценарий 7";
        public const string STR_FPA_SCENATIO_8 = "Сценарий 8";
        /// <summary>
        /// These are display names for what an external key of the CCM can be assigned to. There
        /// are separate entries for each digital relay path, for both paths of one channel, and for
        /// all paths.
        /// </summary>
        public const string STR_CCM_EXT_KEY_NONE = "Не используется";
        public const string STR_CCM_EXT_KEY_CABINET_DOOR = "Дверь шкафа";
        public const string STR_CCM_EXT_KEY_MANAGEMENT = "Управление местн./дист.";
        public const string STR_CCM_EXT_KEY_GOOSE_ENABLE = "Запрет/Разреш. приема GOOSE";
        public const string STR_CCM_EXT_KEY_RSAC = "Работа/вывод приемника (SAC1)";
        public const string STR_CCM_EXT_KEY_RELAYING_DGTL1_1 = "Ввод/вывод ретрансляции ЦКС1.1";
        public const string STR_CCM_EXT_KEY_RELAYING_DGTL1_2 = "Ввод/вывод ретрансляции ЦКС1.2";
        public const string STR_CCM_EXT_KEY_RELAYING_DGTL2_1 = "Ввод/вывод ретрансляции ЦКС2.1";
        public const string STR_CCM_EXT_KEY_RELAYING_DGTL2_2 = "Ввод/вывод ретрансляции ЦКС2.2";
        public const string STR_CCM_EXT_KEY_RELAYING_DGTL1_BOTH = "Ввод/вывод ретрансляции ЦКС1";
        public const string STR_CCM_EXT_KEY_RELAYING_DGTL2_BOTH = "Ввод/вывод ретрансляции ЦКС2";
        public const string STR_CCM_EXT_KEY_TSAC = "Работа/вывод передатчика (TSAC)";
        public const string STR_CCM_EXT_KEY_RELAYING_DGTL_ALL = "Ввод/вывод ретрансляции ЦКС";


        /// <summary>
        /// These are display names for button assignment: not assigned, or assigned to the receiver
        /// work/withdraw function.
        /// </summary>
        public const string STR_CCM_DEVICE_BUTTON_ASSIGNMENT_KEY_NONE = "Кнопка не назначена";
        public const string STR_CCM_DEVICE_BUTTON_ASSIGNMENT_KEY_RSAC = "Кнопка \"Работа/вывод приемника(SAC1)";

        /// <summary>
        /// These are the two display names for the control location, local and remote.
        /// </summary>
        public const string STR_CCM_CONTROL_SETTINGS_ASSIGNMENT_LOCAL = "Местное";
        public const string STR_CCM_CONTROL_SETTINGS_ASSIGNMENT_DISTANT = "Дистанционное";

        /// <summary>
        /// Two predefined architecture profiles and one user-defined option.
        /// </summary>
        public const string STR_CCM_PROFILE_1 = "Архитектура 1";
        public const string STR_CCM_PROFILE_2 = "Архитектура 2";
        public const string STR_CCM_CUSTOM = "Пользовательская";

        /// <summary>
        /// "Not defined" is the first choice in each type list here, as it is for the MM and line
        /// types below.
        /// </summary>
        public const string STR_ERM_TYPE_NONE = "Не определен";

        public const string STR_ERM_TYPE_LEFT = "Левый";
        public const string STR_ERM_TYPE_RIGHT = "Правый";
        public const string STR_ERM_TYPE_NOBLOCK = "Режим без блокировки выходных реле";

        public const string STR_MM_TYPE_NONE = "Не определен";
        public const string STR_MM_TYPE_BUTTON = "Кнопки";
        public const string STR_MM_TYPE_SWITCH = "Ключи";

        public const string STR_LINE_TYPE_NONE = "Не определен";
        public const string STR_LINE_TYPE_COPPER = "8P8C (RJ45)";
        public const string STR_LINE_TYPE_OPTIC = "Оптический модуль";

        /// <summary>
        /// The first six entries (fault, warning, TX command, RX command, any command, RX
        /// withdrawn) are in the same order as the relay groups in the
        /// CCM_ALARM_RELAY_CHANGE_EVENT_PAR codes.
        /// </summary>
        public const string STR_CCM_ANY_FAULT = "Неисправность";
        public const string STR_CCM_ANY_WARNING = "Предупреждение";
        public const string STR_CCM_TX_CMD = "Команда ПРД";
        public const string STR_CCM_RX_CMD = "Команда ПРМ";
        public const string STR_CCM_ANY_CMD = "Команда";
        public const string STR_CCM_RX_DISABLE = "ПРМ выведен";
        public const string STR_CCM_7 = "Не назначено";
        public const string STR_CCM_ALWAYS_ON = "8";
        public const string STR_CCM_ANY_INPUT = "Срабатывание ВХ";
        public const string STR_CCM_ANY_OUTPUT = "Срабытывание ВЫХ";
        public const string STR_CCM_OUTPUT_OR_INPUT = "Срабатывание ВХ/ВЫХ";
        #endregion


        #region cbnt_ntwrk_spec
        public t_cbnt_ntwrk_spec_v1 cbnt_ntwrk_spec_v1; //Используется с версиями до АП010
        public t_cbnt_ntwrk_spec_v2 cbnt_ntwrk_spec_v2; //Используется с версиями начиная с АП010
        #endregion

        #region dev_info_struct
        /// <summary>
        /// This field stores a unique identifier of type DevUID.
        /// </summary>
        public DevUID MstrUID;
        #endregion

        #region t_indi_mode_struct
        /// <summary>
        /// This is the size of the indication message list: 32 entries.
        /// </summary>
        public const int INDI_LIST_MESS_AMOUNT = 32;
        #endregion

        /// <summary>
        /// A long field holds a calibration signal level between operations.
        /// </summary>
        public long rxtx_tmp_calib_signal_lvl;

        /// <summary>
        /// Because this field is static, one Type value is shared by every Device_t instance.
        /// Setting it from one device changes it for all of them.
        /// </summary>
        private static Type specType;

        #region События
        /// <summary>
        /// Event codes are plain integers. Many values repeat across device families, for example
        /// 0x0020 and 0x0030, so decoding a code also needs the family that logged it.
        /// </summary>
        public const int EVENT_RST = 0x0001;
        // Для ERM
        public const int EVENT_SIGNALIZATION_STATE = 0x0002;

        // Общие события
        public const int EVENT_DEV_OUT_OF_ORDER_ON = 0x0009;
        /// <summary>
        /// On/off pairs usually differ by one: 0x0009 means on and 0x000a means off.
        /// </summary>
        public const int EVENT_DEV_OUT_OF_ORDER_OFF = 0x000a;
        public const int EVENT_DEV_WORK_PAUSE_IS_NOT_ALLOWED = 0x000b;
        public const int EVENT_DEV_OUT_OF_ORDER_ON_BY_CBNT_NTWRK = 0x000c;
        public const int EVENT_DEV_WAS_REPLACED = 0x000d;

        /// <summary>
        /// The PA events come in on/off pairs from 0x0010 to 0x0015. 0x0016 and 0x0017 stand alone.
        /// </summary>
        public const int EVENT_PA_ON = 0x0010;
        public const int EVENT_PA_OFF = 0x0011;
        public const int EVENT_PA_EXT_LOCK_IS_IN_WORK = 0x0012;
        public const int EVENT_PA_EXT_LOCK_IS_NOT_IN_WORK = 0x0013;
        public const int EVENT_PA_TEST_ENA_KEY_IS_TURNED_ON = 0x0014;
        public const int EVENT_PA_TEST_ENA_KEY_IS_TURNED_OFF = 0x0015;
        public const int EVENT_PA_FIXED_MORE_THAN_ALLOWED_PROFILE = 0x0016; // До 3.0 АП - FAULT, после 3.0 - WARNING

        /// <summary>
        /// This code, 0x0017, sits right after the PA block.
        /// </summary>
        public const int EVENT_ALARM_WAS_RESET = 0x0017;

        /// <summary>
        /// This is another on/off pair, 0x0050 and 0x0051.
        /// </summary>
        public const int EVENT_POWER_REDUCTION_ON = 0x0050;
        public const int EVENT_POWER_REDUCTION_OFF = 0x0051;

        /// <summary>
        /// The success and failure results of a command-matrix change use consecutive codes, 0x0052
        /// and 0x0053.
        /// </summary>
        public const int EVENT_COMM_MX_CHANGE_SUCC = 0x0052;
        public const int EVENT_COMM_MX_CHANGE_FAIL = 0x0053;

        /// <summary>
        /// The codes 0x0054 to 0x0058 cover settings and information state. 0x0057 and 0x0058 are
        /// the success and failure results of a settings change.
        /// </summary>
        public const int EVENT_ERM_DEV_WRONG_PA_COMM_MX = 0x0054;
        public const int EVENT_DEV_WRONG_SETTINGS = 0x0055;
        public const int EVENT_DEV_INFO_NOT_FILLED = 0x0056;
        public const int EVENT_DEV_SETTINGS_CHANGE_SUCC = 0x0057;
        public const int EVENT_DEV_SETTINGS_CHANGE_FAIL = 0x0058;

        /// <summary>
        /// 0x0059 pairs with the loss event 0x0060 further down.
        /// </summary>
        public const int EVENT_CBNT_NTWRK_RECEPTION_RESUMED = 0x0059;

        /// <summary>
        /// The filled and erased codes, 0x005a and 0x005b, come after the "not filled" code 0x0056.
        /// </summary>
        public const int EVENT_DEV_INFO_FILLED = 0x005a;
        public const int EVENT_DEV_INFO_ERASED = 0x005b;

        /// <summary>
        /// 0x0060 is the lost-reception event. 0x0059 is where reception resumes.
        /// </summary>
        public const int EVENT_LOST_RECEPTION_ON_CBNT_NTWRK = 0x0060;

        #region ВЧ сеть
        /// <summary>
        /// The HF network events use 0x0061 to 0x0065. The link-quality drop and the lost device
        /// are on/off pairs.
        /// </summary>
        public const int EVENT_CBNT_NTWRK_DECREASE_LINK_QUALITY_ON = 0x0061;
        public const int EVENT_CBNT_NTWRK_DECREASE_LINK_QUALITY_OFF = 0x0062;
        public const int EVENT_CBNT_NTWRK_LOST_DEVICE = 0x0063;
        public const int EVENT_CBNT_NTWRK_UNLOST_DEVICE = 0x0064;
        public const int EVENT_CBNT_NTWRK_FIND_DEVICE_ON_FIRE = 0x0065;
        #endregion

        #region ЦС
        /// <summary>
        /// The receive and transmit block events use 0x0069 to 0x006c, as on/off pairs.
        /// </summary>
        public const int EVENT_BLOCK_RX_ON = 0x0069;
        public const int EVENT_BLOCK_RX_OFF = 0x006a;
        public const int EVENT_BLOCK_TX_ON = 0x006b;
        public const int EVENT_BLOCK_TX_OFF = 0x006c;
        #endregion

        #region Проверка
        /// <summary>
        /// External test events: 0x0070 is the start, then one code for a passed result and one for
        /// a failed result.
        /// </summary>
        public const int EVENT_EXTERNAL_TEST_START = 0x0070;
        public const int EVENT_EXTERNAL_TEST_END_OK = 0x0071;
        public const int EVENT_EXTERNAL_TEST_END_FAIL = 0x0072;
        #endregion

        #region Сессия
        /// <summary>
        /// Session, password, log, firmware and clock events take 0x0073 to 0x007c in a row.
        /// </summary>
        public const int EVENT_LINK_SESSION_OPEN = 0x0073;
        public const int EVENT_LINK_SESSION_CLOSE = 0x0074;
        public const int EVENT_LINK_SESSION_ACCESS_RIGHTS_CHANGE = 0x0075;
        public const int EVENT_LINK_PSSWRD_CHANGED = 0x0076;
        public const int EVENT_LINK_PSSWRD_IS_INCORRECT = 0x0077;
        public const int EVENT_LINK_PSSWRD_IS_CORRECT = 0x0078;
        public const int EVENT_LOG_READED = 0x0079;
        public const int EVENT_LOG_SAVED_TO_FILE = 0x007a;
        public const int EVENT_FW_UPDATED = 0x007b;
        public const int EVENT_CLOCK_CORRECTED = 0x007c;
        #endregion

        /// <summary>
        /// 0x001c is the single diagnostic event. What it means is carried by one of the DIAG_PARAM
        /// values below.
        /// </summary>
        public const int EVENT_DIAGNOSTIC_EVENT = 0x001c;

        /// <summary>
        /// This code, 0x005f, reports that a relay driver was not detected.
        /// </summary>
        public const int EVENT_RELAY_DRIVER_DETECTION_FAIL = 0x005f;

        /// <summary>
        /// 0x0003 has the same value as EVENT_HF_CH_TX_LongTxRx.
        /// </summary>
        public const int EVENT_NEW_ADDRESS_ADDED = 0x0003;


        /// <summary>
        /// The diagnostic parameters are numbered from 1 to 7, separately from the event codes.
        /// Their values overlap event codes such as EVENT_RST = 1, so the two cannot share one
        /// lookup table.
        /// </summary>
        public const int DIAG_PARAM_VBAT_BECAME_LOW = 0x0001;
        public const int DIAG_PARAM_VBAT_BECAME_OK = 0x0002;
        public const int DIAG_PARAM_TEMP_BECAME_HIGH = 0x0003;
        public const int DIAG_PARAM_TEMP_BECAME_OK = 0x0004;
        public const int DIAG_PARAM_FW_FAIL = 0x0005;
        public const int DIAG_PARAM_ROMEMORY_FAIL = 0x0006;
        public const int DIAG_PARAM_RAMEMORY_FAIL = 0x0007;

        // Для MM
        public const int EVENT_MM_KEY_ON = 0x0030;
        /// <summary>
        /// The MM key events use 0x0030 to 0x0034. The same values are used by events from other
        /// families.
        /// </summary>
        public const int EVENT_MM_KEY_OFF = 0x0031;
        public const int EVENT_MM_KEY_FAIL = 0x0032;
        public const int EVENT_MM_KEY_SELECTED = 0x0033;
        public const int EVENT_MM_KEY_DESELECTED_BY_TIMEOUT = 0x0034;

        /// <summary>
        /// The permit key on (0x0035) and off (0x0037) codes are not next to each other. 0x0036, a
        /// key change by IEC 101, sits between them. The CCM management key codes use the same
        /// layout.
        /// </summary>
        public const int EVENT_MM_PERMIT_KEY_ON = 0x0035;
        public const int EVENT_MM_KEY_CHANGED_BY_IEC101 = 0x0036;
        public const int EVENT_MM_PERMIT_KEY_OFF = 0x0037;
        //Входы УПАСК
        public const int EVENT_MM_UPASK_INPUT_ON = 0x0040; //Замыкание контакта
        public const int EVENT_MM_UPASK_INPUT_OFF = 0x0041; //Отмена замыкания контакта

        /// <summary>
        /// This input failure code is 0x0043, while the input on/off codes are 0x0040 and 0x0041.
        /// </summary>
        public const int EVENT_MM_UPASK_INPUT_FAIL = 0x0043;

        // Для ERM
        public const int EVENT_RELAY_SHORT_CIRCUIT = 0x0020;
        /// <summary>
        /// The ERM relay events use 0x0020 to 0x0025. 0x0020 to 0x0024 are also used by the FPA
        /// relay events further down.
        /// </summary>
        public const int EVENT_RELAY_OPEN_LOOP = 0x0021;
        public const int EVENT_PA_ISSUE2RELAY = 0x0022;
        public const int EVENT_RELAY_CLOSE = 0x0023;
        public const int EVENT_RELAY_OPEN = 0x0024;
        public const int EVENT_RELAY_CONTROL_CIRCUIT_ERR = 0x0025;

        // Для РЦС0
        public const int EVENT_HF_CH_TX_BY_EXT_REQ = 0x0022;
        /// <summary>
        /// The transmit codes 0x0020 to 0x0022 match the ERM relay codes, and 0x0040 to 0x0042
        /// match input and digital codes. The meaning depends on the source family.
        /// </summary>
        public const int EVENT_HF_CH_TX_APK = 0x0020;
        public const int EVENT_HF_CH_TX_PROTECT_OFF = 0x0021;
        public const int EVENT_HF_CH_TX_CMD_ON = 0x0040;
        public const int EVENT_HF_CH_TX_CMD_OFF = 0x0041;
        public const int EVENT_HF_CH_TX_CMD_LEVEL_LMT = 0x0042;

        // для ВЧКС (тестовый сигнал)
        public const int EVENT_HF_CH_LOOP_TEST_TX_CMD_ON = 0x0018;
        /// <summary>
        /// These are the on/off pairs for loop-test transmit and receive, 0x0018 to 0x001b.
        /// </summary>
        public const int EVENT_HF_CH_LOOP_TEST_TX_CMD_OFF = 0x0019;
        public const int EVENT_HF_CH_LOOP_TEST_RX_CMD_ON = 0x001a;
        public const int EVENT_HF_CH_LOOP_TEST_RX_CMD_OFF = 0x001b;
        /// <summary>
        /// 0x0030 and 0x0031 also appear as the digital loop-test and RDI codes.
        /// </summary>
        public const int EVENT_HF_CH_LOOP_TEST_EVENT = 0x0030;
        public const int EVENT_HF_CH_SNR_EVENT = 0x0031;

        //для ВЧКС
        public const int EVENT_HF_RX_OFF = 0x0067;
        /// <summary>
        /// The HF receive codes are 0x0068 for on and 0x0067 for off. The digital receive codes use
        /// the same two values the other way round: 0x0067 is on and 0x0068 is off.
        /// </summary>
        public const int EVENT_HF_RX_ON = 0x0068;


        // для РЦС0
        public const int EVENT_HF_CH_TX_LongTxRx = 0x0003;

        /// <summary>
        /// These are the start and end of simultaneous command and CS reception, 0x006d and 0x006e.
        /// </summary>
        public const int EVENT_HF_CH_RX_SMLTNS_RCV_COM_AND_CS_STRT = 0x006d;
        public const int EVENT_HF_CH_RX_SMLTNS_RCV_COM_AND_CS_END = 0x006e;

        //Для ЦС
        public const int EVENT_DGTL_CH_TX_CMD_ON = 64;
        /// <summary>
        /// 65 in decimal is 0x41, the same value as EVENT_HF_CH_TX_CMD_OFF. The "on" code before
        /// it, 64, is 0x40.
        /// </summary>
        public const int EVENT_DGTL_CH_TX_CMD_OFF = 65;
        /// <summary>
        /// 0x0066 reports that no digital receive signal is present.
        /// </summary>
        public const int EVENT_DGTL_NO_RX_SGNL = 0x0066;
        public const int EVENT_DGTL_RX_ON = 0x0067;
        public const int EVENT_DGTL_RX_OFF = 0x0068;
        /// <summary>
        /// The own-command events (0x0042/0x0043) and the relayed-command events (0x0044/0x0045)
        /// are two on/off pairs.
        /// </summary>
        public const int EVENT_DGTL_CH_RX_OWN_CMD_ON = 0x0042;
        public const int EVENT_DGTL_CH_RX_OWN_CMD_OFF = 0X0043;
        public const int EVENT_DGTL_CH_RX_RELAYING_CMD_ON = 0x0044;
        public const int EVENT_DGTL_CH_RX_RELAYING_CMD_OFF = 0X0045;
        /// <summary>
        /// The digital error events use 0x0030 to 0x0034. These numbers also appear under HF and MM
        /// events.
        /// </summary>
        public const int EVENT_DGTL_LOOP_TEST_EVENT = 0x0030;
        public const int EVENT_DGTL_RDI_ERROR_EVENT = 0x0031;
        public const int EVENT_DGTL_DATA_ERROR_EVENT = 0x0032;
        public const int EVENT_DGTL_ADDR_ERROR_EVENT = 0x0033;
        public const int EVENT_DGTL_BER_EVENT = 0x0034;
        //Для УПАСК
        public const int EVENT_IMPACT_STARTED_ON_INPUT = 0x0040;
        /// <summary>
        /// 0x0041 is the end of the input action that starts at 0x0040.
        /// </summary>
        public const int EVENT_IMPACT_ENDED_ON_INPUT = 0x0041;
        public const int EVENT_UPASK_INPUTS_SLFTS_START_TO_FAIL = 0x0044;  //Переход в неисправное состояние с самотестирования
        public const int EVENT_UPASK_INPUTS_SLFTS_END_TO_FAIL = 0x0045;  //Переход в неисправное состояние после окончания самотестирования
        public const int EVENT_UPASK_INPUTS_LEAKAGE_DETECTED = 0x0046;  //Утечка сигнала с обнаружена
        public const int EVENT_UPASK_INPUTS_LEAKAGE_VANISHED = 0x0047;  //Утечка сигнала пропала
        public const int EVENT_UPASK_INPUTS_VOLT_SRC_ERROR_DETECTED = 0x0048;  //Ошибка источника входного эл-го регнала обнаружена
        public const int EVENT_UPASK_INPUTS_VOLT_SRC_ERROR_VANISHED = 0x0049;  //Ошибка источника входного эл-го регнала пропала
        public const int EVENT_UPASK_INPUTS_SHORT_CIRCUIT_OCCURED = 0x004A;  //Внутреннее к.з. (в пределах УПАСК)
        public const int EVENT_UPASK_INPUTS_SHORT_CIRCUIT_VANISHED = 0x004B;  //Внутреннее к.з. (в пределах УПАСК) пропало

        /// <summary>
        /// This is the start and end of an input action with anti-bounce applied, 0x004C and
        /// 0x004D.
        /// </summary>
        public const int EVENT_IMPACT_STARTED_ANTIDREBEZG = 0x004C;
        public const int EVENT_IMPACT_ENDED_ANTIDREBEZ = 0x004D;

        // Для FPA
        public const int EVENT_OUT_RELAY_SHORT_CIRCUIT = 0x0020;
        /// <summary>
        /// The FPA output relay codes 0x0020 to 0x0024 have the same values as the ERM relay codes.
        /// </summary>
        public const int EVENT_OUT_RELAY_OPEN_LOOP = 0x0021;
        public const int EVENT_OUT_PA_ISSUE2RELAY = 0x0022;
        public const int EVENT_OUT_RELAY_CLOSE = 0x0023;
        public const int EVENT_OUT_RELAY_OPEN = 0x0024;

        /// <summary>
        /// The FPA button and user-connection events are 0x0030 and 0x0031.
        /// </summary>
        public const int EVENT_BUTTON_ON_FPA_WAS_PRESSED = 0x0030;
        public const int EVENT_USER_CONN_ON_FPA_NEW_STATE = 0x0031;

        // Для CCM

        public const int EVENT_CCM_KEY_SWITCHED_ON = 0x0030;
        /// <summary>
        /// These CCM codes use 0x0030 to 0x0033, the same values as codes in several other
        /// families.
        /// </summary>
        public const int EVENT_CCM_KEY_SWITCHED_OFF = 0x0031;
        public const int EVENT_CCM_BRIDGE_ALARM = 0x0032;
        public const int EVENT_CCM_CONFIG_ERROR = 0x0033;


        /// <summary>
        /// The management key codes are 0x0035 for on and 0x0037 for off, with an external change
        /// at 0x0036 between them.
        /// </summary>
        public const int EVENT_CCM_MANAGEMENT_KEY_ON = 0x0035;
        public const int EVENT_CCM_KEY_CHANGED_FROM_OUTSIDE = 0X0036;
        public const int EVENT_CCM_MANAGEMENT_KEY_OFF = 0x0037;

        /// <summary>
        /// The discrete input failure codes are 0x0038 and 0x0039. 0x0048 and 0x0049 are also used
        /// for the UPASK voltage source codes.
        /// </summary>
        public const int EVENT_CCM_DISCRETE_INPUT_STARTED_TO_FAIL = 0x0038;
        public const int EVENT_CCM_DISCRETE_INPUT_ENDED_TO_FAIL = 0x0039;
        public const int EVENT_CCM_BLOCK_SUBSCTITUTION = 0x0048;
        public const int EVENT_CCM_DEV_SPEC_ADDED = 0x0049;


        /// <summary>
        /// The virtual input codes, 0x0040 and 0x0041, have the same values as the input action
        /// codes.
        /// </summary>
        public const int EVENT_CCM_VIRTUAL_INPUT_ON = 0x0040;
        public const int EVENT_CCM_VIRTUAL_INPUT_OFF = 0x0041;

        /// <summary>
        /// 0x003a reports a mode change. 0x003b and 0x003c are the active/inactive pair for
        /// sub-signals.
        /// </summary>
        public const int EVENT_CCM_DEV_MODE_CHANGED = 0x003a;
        public const int EVENT_CCM_SUB_SIGNALS_ACTIVE = 0x003b;
        public const int EVENT_CCM_SUB_SIGNALS_INACTIVE = 0x003c;

        /// <summary>
        /// The network specification events, locked, unlocked and set to default, use 0x005c to
        /// 0x005e.
        /// </summary>
        public const int EVENT_CCM_CBNT_NTWRK_SPEC_LCKD = 0x005c;
        public const int EVENT_CCM_CBNT_NTWRK_SPEC_UNLCKD = 0x005d;
        public const int EVENT_CCM_CBNT_NTWRK_SPEC_SET_DFLT = 0x005e;

        /// <summary>
        /// 0x006f is an alarm relay change event. Its parameter is one of the
        /// CCM_ALARM_RELAY_CHANGE_EVENT_PAR values below.
        /// </summary>
        public const int EVENT_CCM_ALARM_RELAY_CHANGE_EVENT_NOT_COMMON = 0x006f;

        /// <summary>
        /// In these parameters, even values mean the relay closed and odd values mean it opened. p
        /// / 2 gives the group: fault, warning, TX, RX, any command, RX withdrawn. For example,
        /// 0x07 gives 7 / 2 = 3, the RX command group, and because 7 is odd the relay opened.
        /// </summary>
        public const int CCM_ALARM_RELAY_CHANGE_EVENT_PAR_FAULT_RELAY_CLOSE = 0x00;
        public const int CCM_ALARM_RELAY_CHANGE_EVENT_PAR_FAULT_RELAY_OPEN = 0x01;
        public const int CCM_ALARM_RELAY_CHANGE_EVENT_PAR_WARN_RELAY_CLOSE = 0x02;
        public const int CCM_ALARM_RELAY_CHANGE_EVENT_PAR_WARN_RELAY_OPEN = 0x03;
        public const int CCM_ALARM_RELAY_CHANGE_EVENT_PAR_TX_CMD_RELAY_CLOSE = 0x04;
        public const int CCM_ALARM_RELAY_CHANGE_EVENT_PAR_TX_CMD_RELAY_OPEN = 0x05;
        public const int CCM_ALARM_RELAY_CHANGE_EVENT_PAR_RX_CMD_RELAY_CLOSE = 0x06;
        public const int CCM_ALARM_RELAY_CHANGE_EVENT_PAR_RX_CMD_RELAY_OPEN = 0x07;
        public const int CCM_ALARM_RELAY_CHANGE_EVENT_PAR_ANY_CMD_RELAY_CLOSE = 0x08;
        public const int CCM_ALARM_RELAY_CHANGE_EVENT_PAR_ANY_CMD_RELAY_OPEN = 0x09;
        public const int CCM_ALARM_RELAY_CHANGE_EVENT_PAR_RX_DSBL_RELAY_CLOSE = 0x0A;
        public const int CCM_ALARM_RELAY_CHANGE_EVENT_PAR_RX_DSBL_RELAY_OPEN = 0x0B;

        /// <summary>
        /// The mode values run from 1 to 5. Simulation on and simulation off are the last two.
        /// </summary>
        public const int DEV_MODE_INOPERATE = 0x01;
        public const int DEV_MODE_TEST = 0x02;
        public const int DEV_MODE_DECOMMISSIONED = 0x03;
        public const int DEV_MODE_SIMULATION_ON = 0x04;
        public const int DEV_MODE_SIMULATION_OFF = 0x05;
        /// <summary>
        /// From 0x01 to 0x10, the bridge parameters come in start/end pairs, with the start odd and
        /// the end even. For example, GOOSE receive fault starts at 0x01 and ends at 0x02.
        /// </summary>
        public const int CCM_BRIDGE_PARAM_GOOSE_RCV_FAULT_START = 0x01;
        public const int CCM_BRIDGE_PARAM_GOOSE_RCV_FAULT_END = 0x02;
        public const int CCM_BRIDGE_PARAM_GOOSE_PUB_FAULT_START = 0x03;
        public const int CCM_BRIDGE_PARAM_GOOSE_PUB_FAULT_END = 0x04;
        public const int CCM_BRIDGE_PARAM_GOOSE_RCV_WARNING_START = 0x05;
        public const int CCM_BRIDGE_PARAM_GOOSE_RCV_WARNING_END = 0x06;
        public const int CCM_BRIDGE_PARAM_GOOSE_PUB_WARNING_START = 0x07;
        public const int CCM_BRIDGE_PARAM_GOOSE_PUB_WARNING_END = 0x08;
        public const int CCM_BRIDGE_PARAM_NO_MCU_LINK_FAULT_START = 0x09;
        public const int CCM_BRIDGE_PARAM_NO_MCU_LINK_FAULT_END = 0x0A;
        public const int CCM_BRIDGE_PARAM_EXT_KEYS_WARNING_START = 0x0B;
        public const int CCM_BRIDGE_PARAM_EXT_KEYS_WARNING_END = 0x0C;
        public const int CCM_BRIDGE_PARAM_PRP_LAN_A_WARNING_START = 0x0D;
        public const int CCM_BRIDGE_PARAM_PRP_LAN_A_WARNING_END = 0x0E;
        public const int CCM_BRIDGE_PARAM_PRP_LAN_B_WARNING_START = 0x0F;
        public const int CCM_BRIDGE_PARAM_PRP_LAN_B_WARNING_END = 0x10;
        /// <summary>
        /// From 0x11 onward, ports A and B alternate. Link up and link down for the same port are 2
        /// apart, for example port A up is 0x13 and port A down is 0x15.
        /// </summary>
        public const int CCM_BRIDGE_PARAM_TIMESRC_FOUND = 0x11;
        public const int CCM_BRIDGE_PARAM_TIMESRC_LOST = 0x12;
        public const int CCM_BRIDGE_PARAM_PORTA_LINK_UP = 0x13;
        public const int CCM_BRIDGE_PARAM_PORTB_LINK_UP = 0x14;
        public const int CCM_BRIDGE_PARAM_PORTA_LINK_DOWN = 0x15;
        public const int CCM_BRIDGE_PARAM_PORTB_LINK_DOWN = 0x16;
        public const int CCM_BRIDGE_PARAM_PORTA_ONEGOOSE_ERR_ON = 0x17;
        public const int CCM_BRIDGE_PARAM_PORTB_ONEGOOSE_ERR_ON = 0x18;
        public const int CCM_BRIDGE_PARAM_PORTA_ONEGOOSE_ERR_OFF = 0x19;
        public const int CCM_BRIDGE_PARAM_PORTB_ONEGOOSE_ERR_OFF = 0x1A;
        public const int CCM_BRIDGE_PARAM_PORTA_ALLGOOSE_ERR_ON = 0x1B;
        public const int CCM_BRIDGE_PARAM_PORTB_ALLGOOSE_ERR_ON = 0x1C;
        public const int CCM_BRIDGE_PARAM_PORTA_ALLGOOSE_ERR_OFF = 0x1D;
        public const int CCM_BRIDGE_PARAM_PORTB_ALLGOOSE_ERR_OFF = 0x1E;
        /// <summary>
        /// The invalid-signal state closes the list with the pair 0x1F and 0x20.
        /// </summary>
        public const int CCM_BRIDGE_PARAM_INVALID_SIGNALS_TRUE = 0x1F;
        public const int CCM_BRIDGE_PARAM_INVALID_SIGNALS_FALSE = 0x20;

        //События CCM
        public const int CCM_EVENT_IMPACT_STARTED_ON_INPUT = 66;
        /// <summary>
        /// These have the same names as the UPASK input events but use different numbers, 66 to 71
        /// (0x42 to 0x47), so the UPASK values do not decode CCM events.
        /// </summary>
        public const int CCM_EVENT_IMPACT_ENDED_ON_INPUT = 67;
        public const int CCM_EVENT_UPASK_INPUTS_SLFTS_START_TO_FAIL = 68;
        public const int CCM_EVENT_UPASK_INPUTS_SLFTS_END_TO_FAIL = 69;
        public const int CCM_EVENT_IMPACT_STARTED_ANTIDREBEZG = 70;
        public const int CCM_EVENT_IMPACT_ENDED_ANTIDREBEZ = 71;
        #endregion

        #region Event2Type

        /// <summary>
        /// The LPA temperature, voltage and load events come in groups of three, such as warning,
        /// fault, normal or low, high, normal, from 0x0040 to 0x004F.
        /// </summary>
        public const int EVENT_LPA_TEMPR_CAME_INTO_WARN_ZONE = 0x0040;
        public const int EVENT_LPA_TEMPR_CAME_INTO_FAULT_ZONE = 0x0041;
        public const int EVENT_LPA_TEMPR_CAME_INTO_NORMAL_ZONE = 0x0042;
        public const int EVENT_LPA_VT_ERROR_APPEARED = 0x0043;
        public const int EVENT_LPA_VT_ERROR_VANISHED = 0x0044;
        public const int EVENT_LPA_FAULT_APPEARED = 0x0045;
        public const int EVENT_LPA_FAULT_VANISHED = 0x0046;
        public const int EVENT_LPA_OUT_VOLTAGE_BECAME_LOW = 0x0047;
        public const int EVENT_LPA_OUT_VOLTAGE_BECAME_HIGH = 0x0048;
        public const int EVENT_LPA_OUT_VOLTAGE_BECAME_NORMAL = 0x0049;
        public const int EVENT_LPA_LOAD_BECAME_LOW = 0x004A;
        public const int EVENT_LPA_LOAD_BECAME_HIGH = 0x004B;
        public const int EVENT_LPA_LOAD_BECAME_NORMAL = 0x004C;
        public const int EVENT_LPA_INPUT_VOLTAGE_BECAME_LOW = 0x004D;
        public const int EVENT_LPA_INPUT_VOLTAGE_BECAME_HIGH = 0x004E;
        public const int EVENT_LPA_INPUT_VOLTAGE_BECAME_NORMAL = 0x004F;
        /// <summary>
        /// The output level codes use 0x0030 to 0x0032, and 0x0033 is for periodic temperature
        /// readings. These values are also used by other families.
        /// </summary>
        public const int EVENT_LPA_OUT_LEVEL_BECAME_NORMAL = 0x0030;
        public const int EVENT_LPA_OUT_LEVEL_BECAME_WARN = 0x0031;
        public const int EVENT_LPA_OUT_LEVEL_BECAME_FAULT = 0x0032;
        public const int EVENT_LPA_PERIODIC_TEMP_MEASUREMENTS = 0x0033;

        /// <summary>
        /// 0x0080 lies above all the event codes listed here.
        /// </summary>
        public const int EVENT_TEST_TYPE = 0x0080;

        #endregion

        /// <summary>
        /// The low-level connection type is fixed at compile time to the HID value.
        /// </summary>
        public const CommClassLib.Utils.t_lolevel_connection_type CONNECTION_TYPE = t_lolevel_connection_type.t_lolevel_connection_hid;

        //Строка, которой должен соответствовать дескриптор устройства с VID/PID успешно
        //инициализированных
        public const string USBD_PRODUCT_STRING_FS = "ALRORO Custom Human interface";

        /// <summary>
        /// These fields hold the link application, login, user, settings and information structures
        /// used for a session.
        /// </summary>
        public sLinkApp PACS_LinkApp;
        public sPACS_LoginInfo PACS_AuthInfo;
        public sPACS_User PACS_User;
        public sPACS_Settings PACS_Settings;
        public sPACS_Info PACS_Info;
        public LostDevices_t LostDevices;
        public Firmware FirmwareInProcess;
        public ObservableList<ExCommand> ExSch;
        /// <summary>
        /// Both power-state entries start as true.
        /// </summary>
        public bool[] PwrState = new bool[2] { true, true };
        // Списки FRAM создаются в конструкторе (Device_t.Fields.cs).
        public SynchList<t_fram>[] FRAM;
        /// <summary>
        /// The matrix reaction gets one element per ERM, up to MAX_ERM_AMOUNT.
        /// </summary>
        public t_mx_reaction_struct[] erm_mx_reaction = new t_mx_reaction_struct[MAX_ERM_AMOUNT];
        /// <summary>
        /// The command matrix of the connected device uses the v2 structure, one element per PA.
        /// </summary>
        public t_erm_pa_comm_mx_v2_struct[] current_dev_pa_comm_mx = new t_erm_pa_comm_mx_v2_struct[MAX_PA_AMOUNT];
        /// <summary>
        /// Only the outer array is created here. Each row is null until an array is assigned to it,
        /// and indexing into a null row throws NullReferenceException.
        /// </summary>
        public t_erm_pa_comm_mx_v2_struct[][] devices_comm_mx = new t_erm_pa_comm_mx_v2_struct[MAX_ERM_AMOUNT][];
        /// <summary>
        /// This has the same shape as devices_comm_mx. Its rows are also null at first. If the same
        /// row object were put in both arrays, a comparison would see identical data.
        /// </summary>
        public t_erm_pa_comm_mx_v2_struct[][] devices_comm_mx_for_compare = new t_erm_pa_comm_mx_v2_struct[MAX_ERM_AMOUNT][];
        public t_cbnt_key_state_struct cbnt_key_state;

        /// <summary>
        /// The device time is stored twice: as a BCD structure (sCP56) and as a DateTime.
        /// </summary>
        public sCP56 dev_time_BCD;
        public DateTime dev_time;
        /// <summary>
        /// The address is a byte, so it can only be from 0 to 255.
        /// </summary>
        public byte ConnectedDevAddr;
        public DevID MstrDevID;

        /// <summary>
        /// The settings arrays are sized by the ERM, MM and CCM counts and start with default
        /// struct elements.
        /// </summary>
        public t_erm_settings_struct[] dev_erm_settings = new t_erm_settings_struct[MAX_ERM_AMOUNT];
        public t_mm_settings_struct[] dev_mm_settings = new t_mm_settings_struct[MAX_MM_AMOUNT];
        public t_ccm_settings[] dev_ccm_settings = new t_ccm_settings[MAX_CCM_AMOUNT];

        /// <summary>
        /// The _rd arrays have the same element types and sizes as the arrays above, so the two
        /// sets can be compared index by index. dev_rx_hf_settings_rd matches dev_rx_hf_settings.
        /// </summary>
        public t_erm_settings_struct[] dev_erm_settings_rd = new t_erm_settings_struct[MAX_ERM_AMOUNT];
        public t_mm_settings_struct[] dev_mm_settings_rd = new t_mm_settings_struct[MAX_MM_AMOUNT];
        public t_rxtx_hf_settings_struct[] dev_rx_hf_settings_rd = new t_rxtx_hf_settings_struct[MAX_ERM_AMOUNT];

        public t_ccm_settings[] dev_ccm_settings_rd = new t_ccm_settings[MAX_CCM_AMOUNT];
        public t_cbnt_info_struct cbnt_info;

        //Устройство, к которому подключен MCU CCM, информация о сеесии
        public t_cbnt_session_info_struct session_info;

        /// <summary>
        /// The five offsets, 0 to 4, are consecutive indices. MM is first and CCM is last.
        /// </summary>
        public const int MM_NTWRK_SPEC_OFFSET = 0;
        public const int ERM_NTWRK_SPEC_OFFSET = 1;
        public const int RX_NTWRK_SPEC_OFFSET = 2;
        public const int COMMON_NTWRK_SPEC_OFFSET = 3;
        public const int CCM_NTWRK_SPEC_OFFSET = 4;

        #region DEV_SETTINGS_STRUCTS
        /// <summary>
        /// The reserve size is 231 bytes for CCM settings and 128 bytes for the other device types.
        /// </summary>
        private const int CCM_DEV_SETTINGS_RESERVE_BYTE_SIZE = 231;
        private const int DEFAULT_DEV_SETTINGS_RESERVE_BYTE_SIZE = 128;
        #endregion


        /// <summary>
        /// The reserve for PA execution in a profile is 8 bytes.
        /// </summary>
        private const int PROFILE_PA_EXE_RESERVE_BYTE_SIZE = 8;
        public string ConnectionInfo;
        public MachineTypes MachineType;
        public string _pw;
        public string _login;
        public t_iec101_settings iec101_settings;
        public t_rxtx_properties_struct rxtx_prop;


        #endregion // Members
    }
}

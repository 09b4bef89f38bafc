/*
 * Holds the numeric code tables for frames exchanged between the PC and the device: frame types,
 * register and subcommand addresses, status codes carried in the param field, write-request types,
 * 61850 controller and access-control codes, and script signatures. The enums have no behaviour;
 * their values are cast into and compared against frame fields, so the numbers, not the names, are
 * what must stay fixed. Several tables reuse the same number under different names, for example
 * 0xAA is a frame type, an acknowledgement marker and a response command. A value's meaning
 * therefore depends on the field it came from. ScriptSignatures ties script identities to
 * CommSignature so that both can be compared as uint.
 */
using System;

namespace CommClassLib.RequestManager
{
    // Code tables of the PC <-> device exchange (fields of comm_client.pc2device_frame).
    // Values come from the literals and comments of the request builders and answer handlers
    // (RequestManager_t.*); codes the code gives no number for take free values that collide
    // with none of the literal ones. The device stand-in uses these same tables.

    /// <summary>
    /// Тип ответа устройства (поле type)
    /// </summary>
    public enum t_rem_dbg_cmd_type : byte
    {
        /// <summary>
        /// The values are stored as byte; the largest is 0xAA, so each one fits in a single frame
        /// byte.
        /// </summary>
        t_rem_cbnt_ntwrk = 0,           //чтение регистров (контексты)
        t_rem_read_mx_cmd = 1,          //чтение матрицы коммуникаций
        t_rem_internal_service = 2,     //часы
        t_rem_clean_conf_cmd = 27,      //закрытие сессии
        t_rem_write_mx_cmd = 33,        //запись матрицы коммуникаций
        /// <summary>
        /// 0x80, 0x81, 0x87 and 0x88 are also the numbers of DEV_FW_READ_FLASH_CMD,
        /// DEV_FW_WRITE_FLASH_CMD, DEV_FW_CMD and DEV_FW_GET_EXE_AREA_CMD, and the values 128, 129,
        /// 135 and 136 of t_fw_world_commands.
        /// </summary>
        t_rem_firmware_load_read_part_data_to_device = 0x80,
        t_rem_firmware_load_write_part_data_to_flash = 0x81,
        t_rem_firmware_load_get_flash_start_addr = 0x87,
        t_rem_firmware_load_read_start_flash_executable_area = 0x88,
        /// <summary>
        /// 0x8C is 140, the same number as t_sections.bi2_world.
        /// </summary>
        t_rem_write_cmd = 0x8C,         //команды (140)
        /// <summary>
        /// 0x96 and 0x97 are 150 and 151, equal to t_sections.context and t_sections.transl_world.
        /// </summary>
        t_rem_storage_data_read_req_grp_num_1 = 0x96,   //журнал событий
        t_rem_storage_data_read_req_grp_num_2 = 0x97,   //тестовые события
        t_rem_test_device_cmd = 0x9A,
        /// <summary>
        /// A frame of this type carries a code from t_rem_cbnt_ntwrk_session_init_cmd_type in param
        /// instead of data.
        /// </summary>
        t_rem_cbnt_ntwrk_session_init = 0xAA    //ответ-статус, код в param
    }

    /// <summary>
    /// Регистр (поле addr) ответа типа t_rem_cbnt_ntwrk
    /// </summary>
    public enum t_rem_cbnt_ntwrk_cmd_type : ushort
    {
        /// <summary>
        /// Addresses 0 to 0x11 run consecutively; later ones mix decimal and hex: 0x14 is 20
        /// between 19 and 21, 0x18 is 24 after 23, and 0x1A is 26.
        /// </summary>
        t_rem_cbnt_ntwrk_cntxt_data = 0,
        t_rem_cbnt_ntwrk_dev_id = 1,            //UID
        t_rem_cbnt_ntwrk_specification = 2,
        t_rem_cbnt_ntwrk_info = 3,
        t_rem_cbnt_ntwrk_softbrake_cmd = 4,
        t_rem_cbnt_ntwrk_softcpureset_cmd = 5,
        /// <summary>
        /// 6 and 7 equal t_context_type.settings and t_context_type.hwrp; 6 is also
        /// t_DatagramAddr.CONTEXT_ADDR_CONFIG.
        /// </summary>
        t_rem_cbnt_ntwrk_mx_reaction = 6,       //настройки
        t_rem_cbnt_ntwrk_dev_params = 7,        //исполнения и калибровки
        t_rem_cbnt_ntwrk_key_lock_state = 8,
        t_rem_cbnt_ntwrk_get_mode_words = 9,
        t_rem_dev_ntwrk_session_info = 10,
        t_rem_cbnt_ntwrk_fram_read_req = 0x0B,
        t_rem_cbnt_ntwrk_sys_error_info_list = 0x0C,
        t_rem_cbnt_ntwrk_sys_error_list = 0x0D,
        t_rem_cbnt_ntwrk_dev_power_on = 0x0E,
        t_rem_cbnt_ntwrk_all_states_read_resp = 0x0F,
        t_rem_cbnt_ntwrk_store_to_flash = 0x10,
        t_rem_cbnt_ntwrk_get_cur_dev_addr = 0x11,
        t_rem_cbnt_ntwrk_dev_state = 18,
        t_rem_cbnt_ntwrk_dev_params_send = 19,  //свойства блоков
        t_rem_dev_logs = 0x14,
        t_rem_cbnt_ntwrk_link_ver_info = 21,
        t_rem_cbnt_ntwrk_sw_version = 22,
        t_rem_cbnt_ntwrk_hw_version = 23,
        t_rem_cbnt_ntwrk_structure_version_info = 0x18,
        t_rem_cbnt_ntwrk_erase_all_flash = 0x1A,
        t_rem_cbnt_ntwrk_all_states_ext_read_resp = 32
    }

    /// <summary>
    /// Код ответа-статуса (поле param ответа типа 0xAA)
    /// </summary>
    public enum t_rem_cbnt_ntwrk_session_init_cmd_type : ushort
    {
        /// <summary>
        /// 0x05 and 0x10 are the values of ack.done and ack.ok, so either enum can be used to test
        /// the same param.
        /// </summary>
        t_rem_reconnect = 0x01,
        t_rem_pwr_off = 0x02,           //устройство не отвечает / выключено
        t_rem_init_session = 0x04,
        t_rem_init_success = 0x05,      //выполнено
        t_rem_finish_session = 0x06,
        t_rem_store_to_flash = 0x08,
        t_rem_use_rx_tx_calib = 0x09,
        t_rem_right_error = 0x0A,       //недостаточно прав
        t_rem_clear_flash = 0x0B,
        t_rem_need_confirmation = 0x0C, //неверный пароль
        t_rem_long_request = 0x0D,
        t_fw_wr_ok = 0x10,              //часть принята
        t_fw_rd_only = 0x12,            //уровни доступа после ввода пароля
        t_fw_rd_switch = 0x13,
        t_fw_rd_write = 0x14,
        t_fw_rd_admin = 0x15,
        t_fw_login_staff = 0x16,
        /// <summary>
        /// 0x31 to 0x39 run consecutively, separate from the session codes 0x01 to 0x16.
        /// </summary>
        t_ftp_op_ok = 0x31,             //проверка прошивки пройдена
        t_ftp_op_bad = 0x32,            //проверка прошивки не пройдена
        t_fw_wr_err = 0x33,
        t_fw_erase = 0x34,
        t_fw_no_erase = 0x35,
        t_fw_erase_err = 0x36,
        t_fw_wr = 0x37,
        t_fw_wr_eof_data = 0x38,
        t_fw_disconnect = 0x39
    }

    /// <summary>
    /// Подкоманда (поле addr) ответа типа t_rem_write_cmd (0x8C)
    /// </summary>
    public enum t_rem_write_cmd_type : ushort
    {
        /// <summary>
        /// Stored as ushort because 257 to 260 (0x101 to 0x104) and 270 do not fit in a byte.
        /// </summary>
        t_clocks = 1,
        t_dev_info_retr = 6,
        t_mx_1b_tmp_wr = 10,
        t_tmp_wr = 11,
        t_rdr_tg_tx_wr = 257,
        t_rdr_tg_rx_wr = 258,
        t_rdr_fs_tx_wr = 259,
        t_rdr_fs_rx_wr = 260,
        t_rxtx_temp_wr = 270
    }

    /// <summary>
    /// Регистры чтения (addr при type 0) и запросы чтения
    /// </summary>
    public enum t_cmd_read_regs : ushort
    {
        /// <summary>
        /// UID = 1 matches t_rem_cbnt_ntwrk_dev_id, and 27 matches t_rem_clean_conf_cmd.
        /// </summary>
        UID = 1,
        SET_DEFAULT_PSWRD = 0x10,
        CMD_READ_R_61850_TEST_MODE_STATE = 18,
        CMD_READ_R_LCD_CNTRL = 25,
        CMD_READ_R_SESSION_CLOSE_REQUEST = 27,
        CMD_READ_R_OSC = 28,
        CMD_READ_R_SERVICE_FUNCTIONS = 0x2C
    }

    /// <summary>
    /// Запросы записи (поле type)
    /// </summary>
    public enum t_cmd_write_regs : ushort
    {
        /// <summary>
        /// Ordinary write types occupy 0x23 to 0x30; firmware requests start at 0x80, reusing the
        /// firmware frame-type numbers 0x80, 0x81, 0x87 and 0x88.
        /// </summary>
        ITEMS_INFO_REGS_ADDR = 0x23,
        SESSION_INFO_ADDR = 0x24,
        DEV_PASSWORD_WRITE_ADDR = 0x25,
        SETT_REGS_ADDR = 0x26,
        DEV_PASSWRD_CHANGE = 0x28,
        HWRP_REGS_ADDR = 0x29,
        DEV_LOGIN_ADDR = 0x2B,
        ITEMS_SUBSCR_REQUEST_ADDR = 0x2D,
        LOG_JOURNAL_INFO = 0x2E,
        CMD_WRITE_W_MODBUS_FUNC = 0x2F,
        CMD_WRITE_W_SERVICE_FUNCTIONS = 0x30,
        DEV_FW_READ_FLASH_CMD = 0x80,
        DEV_FW_WRITE_FLASH_CMD = 0x81,
        DEV_FW_WRITE_ADDR_CMD = 0x82,
        DEV_FW_ERASE_FLASH_CMD = 0x84,
        DEV_FW_SIZE_FLASH_CMD = 0x85,
        DEV_FW_KEY_CMD = 0x86,
        DEV_FW_CMD = 0x87,
        DEV_FW_GET_EXE_AREA_CMD = 0x88,
        DEV_FW_COMPLITE_CMD = 0x8A,
        DEV_FW_WRITE_VFY_BY_STR_DATA_CMD = 0x8D
    }

    public enum t_param_fw_flash_write : ushort
    {
        /// <summary>
        /// A two-value param for flash writes, 0 or 1.
        /// </summary>
        Decrypt_DIS = 0,
        Decrypt_EN = 1
    }

    public enum t_wr_modbusn_addr : ushort
    {
        WR_MODBUSN_USTIROVKA = 1,
        WR_MODBUSN_SUBSTITUTION = 2
    }

    public enum t_wr_srv_func_type : ushort
    {
        /// <summary>
        /// The write and read service-function tables both use 1 for the passport type; they stay
        /// separate enums, one for each direction.
        /// </summary>
        SRV_FUNC_TYPE_PASSPORT = 1
    }

    public enum t_wr_srv_func_pass_cmd_srv : ushort
    {
        DATE_OF_CHANGE = 1,
        COMMENTS = 2
    }

    public enum t_rd_srv_func_type : ushort
    {
        SRV_FUNC_TYPE_PASSPORT = 1
    }

    public enum t_rd_srv_func_pass_cmd_srv : ushort
    {
        FULL_PASSPORT = 0
    }

    public enum t_DevAddr : byte
    {
        /// <summary>
        /// 128 is 0x80; stored as byte.
        /// </summary>
        AddrПрограммныйКомплекс_1Mdb = 128
    }

    /// <summary>
    /// Ответ-подтверждение (type 0xAA) и его коды
    /// </summary>
    public enum _request_ansvers : byte
    {
        /// <summary>
        /// 0xAA is the same number as t_rem_cbnt_ntwrk_session_init, s_non_request and ANSW_LONG.
        /// </summary>
        ack = 0xAA
    }

    public enum ack : ushort
    {
        /// <summary>
        /// 0x05 equals t_rem_init_success and 0x10 equals t_fw_wr_ok.
        /// </summary>
        done = 0x05,
        ok = 0x10
    }

    /// <summary>
    /// Ответ-статус без запроса данных (type 0xAA) и код отказа в смене пароля: пароль уже
    /// используется на другом уровне доступа (CommScripts.ChangePassword: 0xAA / 0x27)
    /// </summary>
    public enum s_direction_byte : byte
    {
        s_non_request = 0xAA
    }

    public enum s_non_request_byte : byte
    {
        /// <summary>
        /// 0x27 is not among the values of t_rem_cbnt_ntwrk_session_init_cmd_type, so it cannot be
        /// confused with a session status code.
        /// </summary>
        s_change_pass = 0x27
    }

    public enum t_ResponseCommand : byte
    {
        /// <summary>
        /// 0 and 0xAA; the latter is shared with the other 0xAA codes above.
        /// </summary>
        OK = 0,
        ANSW_LONG = 0xAA
    }

    public enum t_DatagramAddr : byte
    {
        /// <summary>
        /// Each value equals a t_rem_cbnt_ntwrk_cmd_type address: 2 specification, 6 mx_reaction,
        /// 0x0B fram_read_req, 0x10 store_to_flash, 18 dev_state, 19 dev_params_send and 22
        /// sw_version.
        /// </summary>
        CBNT_NTWRK_DEV_SPEC_RESP = 2,
        CONTEXT_ADDR_CONFIG = 6,
        CONTEXT_ADDR_FRAM = 0x0B,
        MIN_BLOCK_INFO = 0x10,
        CONTEXT_ADDR_STATE = 18,
        CONTEXT_ADDR_BLOCK_PROPERTIES = 19,
        CONTEXT_ADDR_FIRMWARE_VER = 22
    }

    /// <summary>
    /// Команды (addr запроса типа 0x8C)
    /// </summary>
    public enum t_RequestCommand : byte
    {
        MIN_BLOCK_ENTER_SETUP_MODE = 13,
        MIN_BLOCK_INFO_CLEAR = 35
    }

    public enum command_req_type : byte
    {
        /// <summary>
        /// 36 and 37 are consecutive, and both are stored as byte.
        /// </summary>
        cmd_to_operate = 36,
        cmd_to_backup = 37
    }

    public enum t_device_command : ushort
    {
        RESET_INDIS = 7
    }

    public enum t_DEVICE_CMD_ID : byte
    {
        WRITE_REMOT_DEVICE_SETTINGS = 25
    }

    public enum dev_req_type : byte
    {
        cmd_write_dev_context = 50
    }

    public enum t_context_type : byte
    {
        /// <summary>
        /// 6 and 7 repeat the register numbers of t_rem_cbnt_ntwrk_mx_reaction and
        /// t_rem_cbnt_ntwrk_dev_params.
        /// </summary>
        settings = 6,
        hwrp = 7
    }

    #region 61850 controller
    public enum t_sections : byte
    {
        /// <summary>
        /// Stored as byte; 140, 150, 151 and 152 are 0x8C, 0x96, 0x97 and 0x98.
        /// </summary>
        all_world = 0,
        time_world = 2,
        settings_world = 25,
        bi2_world = 140,
        context = 150,
        transl_world = 151,
        log_world = 152
    }

    public enum t_sections_all_world : ushort
    {
        /// <summary>
        /// After 6, the values run consecutively from 17 to 25; DevCtxEnum repeats 6, 17, 22 and
        /// 24.
        /// </summary>
        read_from_cntxt = 6,
        read_subscript = 17,
        any_state = 18,
        common_access = 19,
        when_device_log_any = 20,
        when_device_log_io = 21,
        read_firmware_version = 22,
        when_login_command = 23,
        read_subscript_cmd = 24,
        password_for_iec101 = 25
    }

    public enum t_bi2_world_commands : ushort
    {
        /// <summary>
        /// 33 is 0x21, the same number as t_rem_write_mx_cmd.
        /// </summary>
        t_bi2_09 = 33
    }

    public enum t_fw_world_commands : byte
    {
        /// <summary>
        /// 128, 129, 135 and 136 are 0x80, 0x81, 0x87 and 0x88.
        /// </summary>
        FW_UPDATE_GET_ADDRESS = 128,
        FW_UPDATE_TRANSFER = 129,
        FW_UPDATE_BEGIN = 135,
        FW_UPDATE_GET_EXE_AREA = 136
    }

    public enum t_log_world_commands : ushort
    {
        /// <summary>
        /// Consecutive codes from 0 to 4.
        /// </summary>
        mcu_comm_log_errors_messages = 0,
        mcu_comm_log_bi2_messages = 1,
        mcu_comm_req_comm_clock = 2,
        mcu_comm_statistic = 3,
        mcu_comm_statistic_reset = 4
    }

    public enum CommandsEnum : ushort
    {
        /// <summary>
        /// 43 to 47 run consecutively, followed by the pair 51 and 52.
        /// </summary>
        COMMAND_61850_ENTER_TEST_MODE = 43,
        COMMAND_61850_EXIT_TEST_MODE = 44,
        COMMAND_61850_SUBSCRIPT_ENTER_WR = 45,
        COMMAND_61850_SUBSCRIPT_LEAVE_WR = 46,
        COMMAND_61850_RELOAD_SUBS = 47,
        COMMAND_ENABLE_RX_CMD_PROCESS = 51,
        COMMAND_DISABLE_RX_CMD_PROCESS = 52
    }

    public enum ClientProtoParamsEnum : ushort
    {
        PC_PROTO_PARAM_WR_ACK_BEGIN = 0x11,
        PC_PROTO_PARAM_WR_ACK_END = 0x12
    }

    public enum COMMMANDS_61850_WR_SUBSCR_STATUS_STAGE
    {
        /// <summary>
        /// No underlying type is declared, so this enum is int; 0xFF is 255.
        /// </summary>
        STAGE_ERR = 0xFF
    }

    public enum DevCtxEnum : ushort
    {
        /// <summary>
        /// Each value equals a member of t_sections_all_world: read_from_cntxt, read_subscript,
        /// read_firmware_version and read_subscript_cmd.
        /// </summary>
        CONTEXT_61850_SETTINGS = 6,
        CONTEXT_61850_SUBSCRIPT_BASE = 17,
        CONTEXT_FIRMWARE_VERSION = 22,
        CONTEXT_61850_NUMSUBSCRIT_CMD = 24
    }

    public enum DeviceSettingsEnum : ushort
    {
        /// <summary>
        /// 7 is also the number of t_context_type.hwrp.
        /// </summary>
        SettingsType_ReportSettings = 7     //Device_t.BI2_settings_types.SETTINGS_TYPE_RCB_IEC61850
    }
    #endregion

    #region PACS
    /// <summary>
    /// Запросы СКУД (поле type); ответ несёт тот же код
    /// </summary>
    public enum t_comm_payload_type : byte
    {
        /// <summary>
        /// The read-events and events-info answers reuse their request codes 0x60 and 0x62, so
        /// Enum.ToString on those values may return either of the two names.
        /// </summary>
        PACS_CMD_FWD_REQ = 0x52,
        PACS_TEST_LINK_REQ = 0x53,
        PACS_CREATE_USER_REQ = 0x54,
        PACS_EDIT_USER_REQ = 0x55,
        PACS_DELETE_USER_REQ = 0x56,
        PACS_RESTORE_DB_REQ = 0x57,
        PACS_GET_USERS_REQ = 0x58,
        PACS_READ_EVENTS_REQ = 0x60,
        PACS_READ_EVENTS_ANSW = 0x60,
        PACS_CLEAR_EVENTS_REQ = 0x61,
        PACS_GET_EVENTS_INFO_REQ = 0x62,
        PACS_GET_EVENTS_INFO_ANSW = 0x62,
        PACS_START_READ_EVENTS_REQ = 0x63,
        PACS_READ_CONFIG_REQ = 0x64,
        PACS_WRITE_CONFIG_REQ = 0x65,
        PACS_RESTORE_SETTINGS_REQ = 0x66,
        PACS_GET_INFO_REQ = 0x67,
        PACS_RESTORE_DEFAULTS_REQ = 0x68
    }

    /// <summary>
    /// Коды ошибок в записях журнала СКУД
    /// </summary>
    public enum pacs_event_error_code_type : byte
    {
        /// <summary>
        /// Error codes rise from 0x41 to 0x53 but are not contiguous.
        /// </summary>
        EVENT_ERROR_USER_EXIST = 0x41,
        EVENT_ERROR_NO_MEMORY = 0x42,
        EVENT_ERROR_USER_NOTFOUND = 0x43,
        EVENT_ERROR_AUTH = 0x44,
        EVENT_ERROR_ACESS = 0x45,
        EVENT_ERROR_LOG_CORRUPTED = 0x49,
        EVENT_ERROR_USER_CORRUPTED = 0x4A,
        EVENT_ERROR_DB_CORRUPTED = 0x4B,
        EVENT_ERROR_OPEN_DB = 0x4C,
        EVENT_ERROR_WRITE_DB = 0x4D,
        EVENT_ERROR_READ_DB = 0x4E,
        EVENT_ERROR_CLOSE_DB = 0x4F,
        EVENT_ERROR_CONFIG_WRITE = 0x50,
        EVENT_ERROR_AUTH_COUNTER = 0x53
    }
    #endregion

    public partial class RequestManager_t
    {
        #region 61850 controller
        /// <summary>
        /// The settings and subscription package sizes are separate constants, both 48.
        /// </summary>
        public const int DEVICE_61850_SETTINGS_PACKAGE_SIZE = 48;
        public const int DEVICE_61850_SUBCRIPTIONS_PACKAGE_SIZE = 48;
        public const ushort DEVICE_61850_SETTINGS_BEGIN = 1;    //Device_t.BI2_settings_types.SETTINGS_TYPE_NETWORK
        /// <summary>
        /// 0x11 is 17.
        /// </summary>
        public const ushort DEVICE_61850_SETTINGS_END = 0x11;   //Device_t.BI2_settings_types.SETTINGS_TYPE_61850COMM
        /// <summary>
        /// Pack counts for reading subscriptions (7) and subscription commands (3).
        /// </summary>
        public const ushort READ_61850_SUBSCIPT_PACK_NUM = 7;
        public const ushort READ_61850_SUBSCIPT_CMD_PACK_NUM = 3;
        #endregion

        /// <summary>
        /// Сигнатуры скриптов CommScripts. Нумерация - CommSignature: слушатели сравнивают
        /// сигнатуру завершившегося скрипта со значениями CommSignature.
        /// </summary>
        public enum ScriptSignatures : uint
        {
            /// <summary>
            /// Each member is cast from CommSignature, so its value equals that signature and
            /// compares directly against (uint)CommSignature; Break takes the UNKNOWN value.
            /// </summary>
            Break = (uint)CommSignature.UNKNOWN,
            Wait = (uint)CommSignature.WAIT,

            ReadDevInfo = (uint)CommSignature.DEV_INFO_READ,
            ReadHardVer = (uint)CommSignature.DEV_HARDVER_READ,
            ReadStructVer = (uint)CommSignature.DEV_STRUCTVER_READ,
            ReadFirmwareVer = (uint)CommSignature.DEV_FWVER_READ,
            ReadDevStates = (uint)CommSignature.DEV_STATES_READ,
            ReadDevContext = (uint)CommSignature.DEV_CONTEXT_READ,
            ReadDevContexts = (uint)CommSignature.DEV_CONTEXTS_READ,
            ReadAdvState = (uint)CommSignature.DEV_ADV_STATE_READ,
            ReadAdvStates = (uint)CommSignature.DEV_ADV_STATES_READ,
            ReadExtState = (uint)CommSignature.DEV_EXT_STATE_READ,
            ReadExtStates = (uint)CommSignature.DEV_EXT_STATES_READ,
            ReadIndilist = (uint)CommSignature.DEV_INDILIST_READ,
            ReadCommContext = (uint)CommSignature.DEV_COMCONTEXT_READ,
            GetSettings = (uint)CommSignature.DEV_SETTINGS_READ,
            ReadProperties = (uint)CommSignature.DEV_PROPERTIES_READ_ALL,

            WriteSettings = (uint)CommSignature.DEV_SETTINGS_WRITE,
            WriteHWRP_all = (uint)CommSignature.DEV_HWRP_WRITE,
            SendCmndIEC61850 = (uint)CommSignature.DEV_IEC61850_WRITE,
            ReadIEC101 = (uint)CommSignature.DEV_IEC101_READ_ALL,
            ReadSession = (uint)CommSignature.DEV_SESSION_READ,
            ReadEvents = (uint)CommSignature.DEV_EVENTS_READ,
            ReadFPAScreen = (uint)CommSignature.DEV_FPA_SCREENINFO_READ,
            ReadTestEvent = (uint)CommSignature.DEV_TEST_EVENT,

            CheckAPK = (uint)CommSignature.DEV_APK_CHECK,
            ReadExSch = (uint)CommSignature.DEV_COMMMX_READ,
            WriteExSch = (uint)CommSignature.DEV_COMMMX_WRITE,

            WriteBlank = (uint)CommSignature.DEV_BLANK_WRITE,
            EraseDevInfo = (uint)CommSignature.DEV_BLANK_ERASE,
            PutOffWork = (uint)CommSignature.DEV_WORK_OFF,
            ReadTime = (uint)CommSignature.DEV_TIME_READ,
            WriteTime = (uint)CommSignature.DEV_TIME_WRITE,
            ReadSpec = (uint)CommSignature.DEV_SPEC_READ,
            LockSpec = (uint)CommSignature.DEV_SPEC_LOCK,
            UnlockSpec = (uint)CommSignature.DEV_SPEC_UNLOCK,
            ResetSpec = (uint)CommSignature.DEV_SPEC_RESET,
            ResetMstr = (uint)CommSignature.DEV_SPEC_MSTRRESET,
            ReadAdditionalChipFirmware = (uint)CommSignature.DEV_PLIS_READ,
            ReadLog = (uint)CommSignature.DEV_LOG_READ,
            WritePassword = (uint)CommSignature.DEV_PASSWORD_WRITE,
            IsPasswordExists = (uint)CommSignature.DEV_PASSWORD_CHECK,
            ChangePassword = (uint)CommSignature.DEV_PASSWORD_CHANGE,
            ResetPassword = (uint)CommSignature.DEV_PASSWORD_RESET,
            ReadPasport = (uint)CommSignature.DEV_PASSPORT_READ,

            Test = (uint)CommSignature.DEV_TEST,
            Test_write = (uint)CommSignature.DEV_TEST_WRITE,
            Test_Start_Indi = (uint)CommSignature.DEV_TEST_START,
            Test_Start = (uint)CommSignature.DEV_TESTS_START,
            Test_Stop_Indi = (uint)CommSignature.DEV_TEST_STOP,
            Test_Stop = (uint)CommSignature.DEV_TESTS_STOP,
            HalfPowerMode = (uint)CommSignature.DEV_TEST_MODE,

            GetFW_Info = (uint)CommSignature.DEV_FW_INFO_READ,
            GetFW_VER = (uint)CommSignature.DEV_FW_VER_READ,
            EraseHeaderFW = (uint)CommSignature.DEV_FW_HEADER_ERASE,
            WriteHeaderFW = (uint)CommSignature.DEV_FW_HEADER_WRITE,
            EraseDataFW = (uint)CommSignature.DEV_FW_DATA_ERASE,
            WriteDataFW = (uint)CommSignature.DEV_FW_DATA_WRITE,
            FW_VERIFY = (uint)CommSignature.DEV_FW_VERIFY,
            FW_StrVERIFY = (uint)CommSignature.DEV_FW_STRVERIFY,
            UpdateFW = (uint)CommSignature.DEV_FW_UPDATE,
            FW_COMPLETE = (uint)CommSignature.DEV_FW_LAUNCH,
            EraseWaitDisplay = (uint)CommSignature.DEV_FW_WAITERASE,

            OpenSession = (uint)CommSignature.OPEN_SESSION,
            CloseSession = (uint)CommSignature.CLOSE_SESSION,
            RebootSession = (uint)CommSignature.REBOOT_SESSION,
            RequestManager = (uint)CommSignature.REQUESTMANAGER_INIT,
            RequestManagerDeinit = (uint)CommSignature.REQUESTMANAGER_DEINIT,

            StartRemoteTX = (uint)CommSignature.REMOTE_TX_START,
            RunLoopTest = (uint)CommSignature.LOOPTEST_RUN,

            LgRead = (uint)CommSignature.LG_READ,
            LgWrite = (uint)CommSignature.LG_WRITE,
            LgRun = (uint)CommSignature.LG_RUN,
            LgStop = (uint)CommSignature.LG_STOP,

            ReadOscHeaders = (uint)CommSignature.OSC_READ
        }
    }
}

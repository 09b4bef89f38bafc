/*
 * Declares the library's shared enumerations: event kinds, test stages and states, request handler
 * and view refresh kinds, device status bit positions, error and indicator codes, and one packed
 * one-byte struct. Most enums take implicit values counted from zero in declaration order, so
 * inserting or reordering a member renumbers every member after it. A few enums pin values
 * explicitly, either leaving gaps or continuing the implicit run. Three enums (t_flash_area_num,
 * err_mess, indi_mode) have no zero member, so their default value has no name. The two byte enums
 * at the end take their values from other constants and follow any change to them.
 */
using System;

namespace CommClassLib.Utils
{
    /// <summary>
    /// Values run 0 to 14 in declaration order, so error is 14 and a default-initialized value
    /// reads as system_started.
    /// </summary>
    public enum pacs_event_type
    {
        system_started,
        user_login,
        user_logout,
        user_logout_forced,
        user_disconected,
        user_created,
        user_edited,
        user_deleted,
        db_restored,
        log_cleared,
        log_readed,
        log_saved,
        config_saved,
        config_restored,
        error,
    }

    /// <summary>
    /// Стадии этапа прибора: тест.
    /// </summary>
    public enum t_dev_test_stage_type
    {
        /// <summary>
        /// NONE is 0 and the six documented stages follow in order, HOST_INIT 1 through STOP 6; the
        /// undocumented members after STOP continue at 7 (MM_DEV_RUN) through 16
        /// (CHECK_TEST_RESULT).
        /// </summary>
        NONE,
        /// <summary>
        /// Стадия 1: инициализация настроек проверяемого устройства. (32 байт)
        /// </summary>
        HOST_INIT,
        /// <summary>
        /// Стадия 2: запись настроек в проверяемое устройство. 
        /// Инициализация работаюшего ERM. (38 байт)
        /// </summary>
        ERM_DEV_INIT,
        /// <summary>
        /// Стадия 3: инициализация проверяемого устройства. (1 байт)
        /// </summary>
        MM_DEV_INIT,
        /// <summary>
        /// Стадия 4: процесс тестирования. (10 байт)
        /// </summary>
        ONGOING,
        /// <summary>
        /// Стадия 5: получение результатов тестирования проверяемого устройства. (135 байта)
        /// </summary>
        RESULT_GET,
        /// <summary>
        /// Стадия 6: команда прибору в проверяемом устройстве на останов теста. (1 байт)
        /// ERM: получение дампа настроек.
        /// </summary>
        STOP,

        MM_DEV_RUN,

        ERM_DEV_RUN,

        CBNT_INIT,

        RESULT_PROCESSING,

        PAUSE,

        CONTINUE_TEST_SEQ,

        /// <summary>
        /// These three names also exist in t_req_worker_handler_type but with other numbers,
        /// ERM_DEV_EVENT_TEST_START_WRITE being 13 here and 16 there, so a value moves between the
        /// two enums only by name, never by cast.
        /// </summary>
        ERM_DEV_EVENT_TEST_START_WRITE,

        ERM_DEV_EVENT_TEST_END_OK_WRITE,

        ERM_DEV_EVENT_TEST_END_FAIL_WRITE,

        CHECK_TEST_RESULT
    }

    /// <summary>
    /// Состояние прибора: тест.
    /// </summary>
    public enum t_dev_test_state_type
    {
        /// <summary>
        /// NONE is 0, ONGOING 1, PAUSE 2 and READY 3, so a default-initialized state is NONE rather
        /// than READY.
        /// </summary>
        NONE,
        /// <summary>
        /// Состояние: процесс инициализации или тестирования.
        /// </summary>
        ONGOING,
        /// <summary>
        /// Состояние: неиспользуемое.
        /// </summary>
        PAUSE,
        /// <summary>
        /// Состояние: готовность.
        /// </summary>
        READY,


    }

    /// <summary>
    /// Результат схемы тестирования: временные.
    /// </summary>
    public enum t_dev_test_result_type
    {
        /// <summary>
        /// NONE is 0, so a default-initialized result is neither SUCC (1) nor FAIL (2).
        /// </summary>
        NONE,
        /// <summary>
        /// Результат схемы тестирования: успешный.
        /// </summary>
        SUCC,
        /// <summary>
        /// Результат схемы тестирования: неуспешный.
        /// </summary>
        FAIL,
    }

    public enum t_DevInfoType
    {
        type_cbnt_ntwrk_stuct,
        type_tests,
    }
    public enum t_dev_type
    {
        /// <summary>
        /// Only the first value is pinned to 0; the rest follow as 1 to 4, so t_dev_type_pvzu2 is
        /// 4.
        /// </summary>
        t_dev_type_valbelor = 0,
        t_dev_type_cedar2,
        t_dev_type_cedar2_linkModule,
        t_dev_type_bi2,
        t_dev_type_pvzu2,
    }
    public enum t_view_man_refresh_view_type
    {
        /// <summary>
        /// The zero member means no refresh and is the default; every other kind is numbered
        /// implicitly in list order, so adding a kind anywhere but the end shifts all later values.
        /// </summary>
        view_man_refresh_view_types_none,

        view_man_refresh_view_types_all,
        view_man_refresh_view_types_fw,
        view_man_refresh_view_type_events,
        view_man_refresh_view_type_settings,
        view_man_refresh_view_type_verify_ok,
        view_man_refresh_view_type_verify_err,
        view_man_refresh_view_type_comm_mx,
        view_man_refresh_view_type_ntwrk_spec,
        view_man_refresh_view_type_ntwrk_devclock,
        view_man_refresh_view_type_ntwrk_devinfo,
        view_man_refresh_view_type_ntwrk_context,
        view_man_refresh_view_type_link_status,
        view_man_refresh_view_type_dev_state,
        view_man_refresh_view_type_details,
        view_man_refresh_view_mstr_dev_finded,
        view_man_refresh_view_type_dbg_read,
        view_man_refresh_view_type_read_subs,
        view_man_refresh_view_type_settings_wr,
        view_man_refresh_view_type_61850_test_mode,
        view_man_refresh_view_type_pacs_login,
        view_man_refresh_view_type_pacs_logout,
        view_man_refresh_view_type_pacs_get_users,
        view_man_refresh_view_type_pacs_restore_db,
        view_man_refresh_view_type_pacs_create_user,
        view_man_refresh_view_type_pacs_delete_user,
        view_man_refresh_view_type_pacs_edit_user,
        view_man_refresh_view_type_pacs_read_events,
        view_man_refresh_view_type_pacs_clear_events,
        view_man_refresh_view_type_pacs_access_denied_err,
        view_man_refresh_view_type_pacs_user_exist_err,
        view_man_refresh_view_type_pacs_full_mem_err,
        view_man_refresh_view_type_pacs_user_not_found_err,
        view_man_refresh_view_type_pacs_login_failed_err,
        view_man_refresh_view_type_pacs_ses_expired_err,
        view_man_refresh_view_type_pacs_not_user_ses_err,
        view_man_refresh_view_type_pacs_ses_busy_err,

        view_man_refresh_view_type_pacs_events_corrupted_err,

        view_man_refresh_view_type_pacs_user_corrupted,

        view_man_refresh_view_type_pacs_admin_restored,

        view_man_refresh_view_type_pacs_ext_mem_err,

        view_man_refresh_view_type_pacs_auth_blocked_err,


        view_man_refresh_view_type_pacs_log_info,

        view_man_refresh_view_type_pacs_read_settings,

        view_man_refresh_view_type_pacs_write_settings,

        view_man_refresh_view_type_pacs_restore_settings,
        view_man_refresh_view_type_pacs_get_info,
        view_man_refresh_view_type_pacs_restore_defaults,
        view_man_refresh_view_type_converter_restore,
        view_man_refresh_view_type_converter_get_log,
        view_man_refresh_view_type_converter_clear_log,

        view_man_refresh_view_type_settings_load_from_hdd,
        view_man_refresh_view_type_61850_fw_version_from_string,

        view_man_refresh_view_type_monitoring,
        view_man_refresh_view_type_read_subs_cmd,

        view_man_refresh_view_type_techno_events,

        view_man_refresh_view_type_operating_events,

        view_man_refresh_view_type_warning_events,

        view_man_refresh_view_type_tst_events,

        view_man_refresh_view_type_struct_versions_read,
    }

    //общий VM - формы отображения компонентов
    public enum t_view_man_form_designation
    {
        /// <summary>
        /// Values run from none at 0 to ending at 6.
        /// </summary>
        view_man_form_types_none,
        view_man_form_types_start,
        view_man_form_types_main,
        view_man_form_types_debug,
        view_man_form_types_passw,
        view_man_form_types_export,
        view_man_form_types_ending
    }

    //списки для хранения настроек

    public enum t_view_settings_type
    {

        /// <summary>
        /// t_ERM_MM_SETTINGS is 0 through t_POWER_SUPPLY_SETTINGS at 5, and t_CCM_SETTINGS follows
        /// directly as 6 despite the blank lines.
        /// </summary>
        t_ERM_MM_SETTINGS,
        t_IEC101_SETTINGS,
        t_RXTX_SETTINGS,
        t_INPUT_OUTPUT_SETTINGS,
        t_AMPL_LF_SETTINGS,
        t_POWER_SUPPLY_SETTINGS,



        t_CCM_SETTINGS,

    }

    /// <summary>
    /// Sequential layout with Pack = 1 and a single byte field gives a marshalled size of exactly
    /// one byte with no padding, and Serializable lets runtime serializers accept it.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct t_as_it_were_ntwrk_attr // LENGTH = 1 byte
    { // Fake attributes.
        public byte prefix;
    }

    public enum t_comm_client_errors
    {
        /// <summary>
        /// comm_client_crc_error is 0, so a default-initialized error value reads as a CRC error,
        /// not as no error.
        /// </summary>
        comm_client_crc_error,
        comm_client_no_answer_error,
        comm_client_transport_error,
        comm_client_timeout,
        comm_client_dbg,
        comm_client_non_valid_req
    }

    public enum t_req_worker_handler_type
    {
        /// <summary>
        /// NONE is 0 and the default; all other values are implicit, so their numbers come only
        /// from their position in this list, and an insertion in the middle renumbers everything
        /// after it.
        /// </summary>
        NONE,

        // Cmd Tests
        COMM_MX_GET,
        MX_REACTION_GET,
        ERM_DEV_TEST_INIT,
        KEY_STATE_GET,
        CBNT_NTWRK_SPEC_GET,

        // IEC 101
        DEV_INFO_READ,
        DEV_SETTINGS_READ,
        DEV_IEC_SETTINGS_READ,
        DEV_CLOCK_READ,
        DEV_SESSION_INFO_READ,
        DEV_2_PC_TRANSL_TEST,
        DEV_LOGIN_INFO_WRITE,
        CBNT_NTWRK_CONTEXT_GET,

        VERSION_STRUCT_GET,
        VERSION_STRUCT_GET_FOR_ALL,

        ERM_DEV_EVENT_TEST_START_WRITE,
        ERM_DEV_EVENT_TEST_END_OK_WRITE,
        ERM_DEV_EVENT_TEST_END_FAIL_WRITE,

        // BD
        DEV_INDILIST_READ,
        DEV_STATE_READ,
        DEV_FRAM_READ,
        DEV_PWR_STATE_READ,
        DEV_PSSWRD_CHANGE,
        CBNT_NTWRK_CONTEXT_FROM_ALL_GET,
        DEV_FW_VERIFY_BY_STRING,
        DEV_FW_VERIFY,
        DEV_FW_WRITE,
        DEV_FW_INFO_READ,
        DEV_FW_INFO_ERASE,
        DEV_GET_EVENTS,
        DEV_GET_EVENTS_FROM_ALL,
        DEV_GET_LOGS_FROM_DEV,

        // MX
        COMM_MX_FROM_ALL_GET,
        COMM_MX_SET,
        COMM_MX_FOR_ALL_SET,
        COMM_MX_ALL_FOR_ALL_SET,

        DEV_IEC_SETTINGS_WRITE,

        // Developers Form
        DEV_SETTINGS_SET,
        DEV_INFO_WRITE,

        DEV_INFO_CLEAR,

        DEV_INDILIST_FROM_ALL_READ,

        DEV_RESET_SETTINGS,

        SUSPEND_ALL,

        PUT_ON_OPERATE_MODE_ALL,

        DEV_BACKUP_BEFORE_EXIT,

        DEV_CLOSE_SESSION,

        COMMON_DEV_GET_UTIL_DESCRIPTION,

        IEC_61850_SUBSCR_WR,

        IEC_61850_SETTINGS_WR,

        IEC_61850_SETTINGS_RD,

        IEC_61850_LINK_TEST_RUN,

        DSP_TEMP_SENS_VALUE_GET,
        DSP_DAC_SHIFT_I_DELTA_SET,
        DSP_DAC_SHIFT_Q_DELTA_SET,
        DSP_DAC_SHIFT_I_VALUE_GET,
        DSP_DAC_SHIFT_Q_VALUE_GET,

        IEC_61850_SUBSCRIPTIONS_GET,
        IEC_61850_SUB_CMD_GET,

        CONVERTER_101_104_SETTINGS_WR,
        CONVERTER_101_104_SETTINGS_RD,
        CONVERTER_101_104_SETTINGS_RESTORE,
        CONVERTER_101_104_GET_LOG,
        CONVERTER_101_104_CLEAR_LOG,

        DEV_GET_EVENTS_FROM_ALL_DATE_REJECT,

        DEV_GET_EVENTS_FROM_DEV_DATE_REJECT,

        DEV_STATE_ADVANCED_READ,
        DEV_ALL_STATE_ADVANCED_READ,

        DEV_FIRMWARE_VER_READ,
        ALL_DEV_FIRMWARE_VER_READ,

        DEV_HARDWARE_VERSION_READ,
        ALL_DEV_HARDWARE_VER_READ,
        DEV_HARDWARE_VERSION_WRITE,
        DEV_SUPPORTED_LINK_VERSION_READ,

        DEV_EVENT_LST_SAVE_TO_FILE_WRITE,


        // PACS
        PACS_LOGIN,
        PACS_LOGOUT,
        PACS_CMD_FWD_REQ,
        READ_CLOCK_REQ,
        PACS_CREATE_USER_REQ,
        PACS_EDIT_USER_REQ,
        PACS_DELETE_USER_REQ,
        PACS_RESTORE_DB_REQ,
        PACS_GET_USERS_REQ,
        PACS_READ_EVENTS_REQ,
        PACS_CLEAR_EVENTS_REQ,
        PACS_GET_EVENTS_INFO_REQ,
        PACS_TEST_LINK_REQ,
        PACS_WRITE_CONFIG_REQ,
        PACS_READ_CONFIG_REQ,
        PACS_RESTORE_SETTINGS_REQ,
        PACS_GET_INFO_REQ,
        PACS_RESTORE_DEFAULTS_REQ,
        PACS_GET_USER_REQ,


        // 61850
        IEC_61850_DEVICE_SET_TEST,
        IEC_61850_DEVICE_RESET_TEST,
        IEC_61850_DEVICE_READ_STATE_TEST,

        READ_BLOCK_PROPERTIES,
        READ_ALL_BLOCK_PROPERTIES,
        DEV_SETTINGS_ONE_DEV_READ,

        DEV_SETTINGS_ONE_DEV_SET,

        IEC_61850_DEVICE_COMMAND_SEND,

        DEV_HWRP_ONE_DEV_READ,

        DEV_HWRP_READ,

        DEV_HWRP_WRITE,

        WRITE_TEST,

        DEV_RX_CMD_PROCESS_COMMAND_SEND,

        DEV_PSSWRD_SET_DEFAULT
    }

    public enum t_request_manager_req_holder_type
    {

        /// <summary>
        /// NONE is 0, so a holder type left unset reads as NONE.
        /// </summary>
        NONE, //Default
        SINGLE_CMD_TEST,
        MAIN_FORM,
        DEVELOPER_FORM,
        REG_FORM,
        ENDING_FORM,

    }

    public enum t_ReqManagerMssg
    {
        /// <summary>
        /// none is 0 and the default, so an unset message value carries no message.
        /// </summary>
        none,
        req2dev_when_cnnctd_dev_in_bootmode,
        psswrd_changed,
        fw_verify_err,
        fw_verify_ok,
        out_of_order_err,
        put_on_operate_err,
        comm_mx_have_no_changes,
        comm_mx_written,
        user_rights_err,
        wrong_pass,
        fw_process_err,
        set_settings_err,
        set_settings_ok,
        action_err,
        pacs_access_denied

    }

    public enum t_cmd_passing_test_type // тип теста проходжения команд
    {
        NONE,
        SINGLE_CMD
    }

    /// <summary>
    /// Состояние команд устройства: тест.
    /// </summary>
    public enum t_DevTestControlMethod
    {
        cntrl_command_passing
    }

    public enum t_status
    {
        /// <summary>
        /// status_none is the last member (4), not 0, so a default-initialized t_status reads as
        /// status_success.
        /// </summary>
        status_success,
        status_ready,
        status_busy,
        status_error,
        status_none
    }

    public enum t_lolevel_connection_type
    {
        /// <summary>
        /// kl3 follows eth and gets the value 4.
        /// </summary>
        t_lolevel_connection_none,
        t_lolevel_connection_cdc,
        t_lolevel_connection_hid,
        t_lolevel_connection_eth,
        kl3     // связь через программу-запускатель (режим pacs)

    }

    public enum t_app_type
    {
        t_APP_TYPE_NONE,
        t_APP_TYPE_ALICE,
        t_APP_TYPE_UPASK,
        t_APP_TYPE_ACS_CONTROLLER,
        t_APP_TYPE_ACS_CONVERTER,
        t_APP_TYPE_PACS
    }
    

    public enum t_flash_area_type
    {
        t_HEADER,
        t_APP
    }

    public enum t_flash_area_num
    {
        /// <summary>
        /// t_APP1 is pinned to 1 and t_APP2 follows as 2; no member is 0, so a default-initialized
        /// value has no name.
        /// </summary>
        t_APP1 = 1,
        t_APP2
    }

    /// <summary>
    /// Flags lets Good and Error combine, Good | Error being 3. No is 0, so HasFlag(No) returns
    /// true for every value, and a test for no status must compare with equality instead.
    /// </summary>
    [Flags]
    public enum t_ConnectionStat

    {
        No = 0x00,
        Good = 0x01,
        Error = 0x02
    }

    public enum t_SpecStatusBits

    { // Charecters of static byte (register) within cbnt_ntwrk_spec struct.
        /// <summary>
        /// The value is a bit position inside the status byte, so position 0 corresponds to the
        /// mask 0x01.
        /// </summary>
        DEV_LOCK_CBNT_NTWRK_SPEC_BIT = 0
    }

    public enum t_DevStateBits

    { // States of devices concerning some events.
        /// <summary>
        /// Values are bit positions 0 to 15, with 3, 7 and 14 unused, so the largest mask 1
        /// &lt;&lt; 15 (0x8000, for DEV_ON_TEST_BIT) still fits in 16 bits; DEV_BLANK_WRITTEN_BIT
        /// at 1 corresponds to the mask 0x02.
        /// </summary>
        DEV_HAS_CBNT_NTWRK_ADD_BIT = 0,
        DEV_BLANK_WRITTEN_BIT = 1,

        DEV_AVAIL_FOR_AUTO_RCRD_SETTINGS_BIT = 2,

        DEV_TX_CMD_PROCESS_DIS_BIT = 4,
        DEV_RX_CMD_PROCESS_DIS_BIT = 5,

        DEV_ON_FIRE_BIT = 6,

        DEV_TIME_IS_SYNCHRONIZED_BIT = 8,

        DEV_ON_LOADER_MODE_BIT = 9,

        DEV_CNNCTD2PC_BIT = 10,
        DEV_TEST_ENA_KEY_IS_TURNED_ON_BIT = 11,
        DEV_ON_CBNT_NTWRK_UTIL_BIT = 12,
        DEV_PERMIT_KEY_IS_TGGLD_BIT = 13,
        DEV_ON_TEST_BIT = 15
    }

    public enum t_cbnt_ntwrk_cmmn_dev_settings_ver

    {
        /// <summary>
        /// UNKNOWN_TYPE is 0 and therefore the default, followed by NEW_TYPE at 1 and OLD_TYPE at
        /// 2.
        /// </summary>
        UNKNOWN_TYPE,
        NEW_TYPE,
        OLD_TYPE
    }

    public enum t_cbnt_ntwrk_dev_subtype

    { // LENGTH = 1 byte
        DEV_SUBTYPE_NONE,

        DEV_SUBTYPE_INPUT,
        DEV_SUBTYPE_OUTPUT,

        DEV_SUBTYPE_LPA,
        DEV_SUBTYPE_FPA,

        DEV_SUBTYPE_TEST = 6,

        DEV_SUBTYPE_POWER_SUPPLY,

        DEV_SUBTYPE_RX_TX_HF_CHANNEL,
        DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL,

        DEV_SUBTYPE_ERM,
        DEV_SUBTYPE_MM,

        DEV_SUBTYPE_CCM,

        DEV_SUBTYPE_OTHER,
        // используются окнами PelleLin; новые номера после последнего
        BLOCK_GIVLKU20DO = 14,
        BLOCK_M5V6 = 15,
        BLOCK_RELE_KU = 16,
        ETH_COMMUNICATION = 17,
        GIVLK_RELAY_ANALYZE = 18,
        RR = 19,
        bp = 20,
        cfc = 21,
        ct = 22,
        drs = 23,
        firePanel_nt = 24,
        fpaIndipendentSettings_extendExternComm_nt = 25,
        @in = 26,
        inputStateScan_nt = 27,
        lpaWorkManaged_extendExternComm_nt = 28,
        mduRepeater_nt = 29,
        @out = 30,
        relayDriver_extendExternComm_nt = 31,
        rem = 32,
        sum = 33,
    }

    public enum t_cbnt_ntwrk_dev_type

    {
        /// <summary>
        /// NO_TYPE is 0 and ERM through ALL take 1 to 6; the pinned values from DEV_BSBGE at 7 to
        /// tedsfx at 13 continue that run.
        /// </summary>
        NO_TYPE,

        ERM,
        MM,
        RXTX,
        COMMON,
        CCM,
        ALL,
        // используются окнами PelleLin; новые номера после последнего
        DEV_BSBGE = 7,
        IntgPPS = 8,
        center = 9,
        ch = 10,
        mir = 11,
        mu = 12,
        tedsfx = 13,
    }

    public enum t_event_group_type
    {
        /// <summary>
        /// none is 0 and all is 1, so the remaining groups take 2 to 7, with test at 7.
        /// </summary>
        t_event_group_type_none,
        t_event_group_type_all,

        t_event_group_type_restart,
        t_event_group_type_inf_security,
        t_event_group_type_commands_routine,
        t_event_group_type_on_off_operate_mode,
        t_event_group_type_errors,

        t_event_group_type_test // ВНИМАНИЕ! индекс группы событий теста должен быть последним
        // чтобы спомошью енама определять последню группу сообщей

    }

    public enum t_DevSerializeTypes
    {
        t_101_SETTINGS,
        t_CBNT_NTWRK_SPEC,
        t_SESSION_INFO,
        t_CBNT_INFO,
        t_LOGIN_INFO,
        t_UID,
        t_EVENTS_ARR,
        t_UIDLIST,
        t_COMM_MX_ONE_DEVICE,
        t_COMM_MX_ONE_DEVICE_FROM_VALBELOR,
        t_ERM_SETTINGS_ONE_DEVICE,
        t_MM_SETTINGS_ONE_DEVICE,
        t_RXTX_SETTINGS_ONE_DEVICE,
        t_COMMON_SETTINGS_ONE_DEVICE,
        t_CCM_SETTINGS_ONE_DEVICE,
        t_WHOLE_CCM_SETTINGS,
        t_WHOLE_COMM_MX, // список всех структур
        t_WHOLE_COMM_MX_BYTE_ARR, // список всех структур
        t_WHOLE_COMM_MX_BYTE_ARR_FROM_VALBELOR, // список всех структур
        t_WHOLE_ERM_SETTINGS,
        t_WHOLE_MM_SETTINGS,
        t_RXTX_HF_SETTINGS_ONE_DEVICE,
        t_RXTX_DGTL_SETTINGS_ONE_DEVICE,
        t_WHOLE_RXTX_HF_SETTINGS,
        t_WHOLE_RXTX_DGTL_SETTINGS,
        t_WHOLE_COMMON_SETTINGS,

        t_SYNCH_EVENT_LST,

        t_CBNT_NTWRK_SPEC_APP_4rx_CCM_RAW,

        t_FIELD
    }

    public enum t_key_group_logic_type
    {
        L_TYPE_NONE,

        L_TYPE_OR,

        L_TYPE_AND
    }

    public enum t_key_group_state
    {
        /// <summary>
        /// KEY_END is 2, equal to the number of members before it.
        /// </summary>
        KEY_PROH_PA,
        KEY_PERM_PA,
        KEY_END
    }




    public enum t_dev_events_journal_type
    {
        LOG_TECHNO,
        LOG_OPER,
        LOG_WARN,
        LOG_INFO,
    }

    public enum t_mm_type
    {
        MM_TYPE_NONE,
        MM_TYPE_BUTTON,
        MM_TYPE_SWITCH
    }

    public enum t_erm_type
    {
        ERM_TYPE_NONE,
        ERM_TYPE_LEFT,
        ERM_TYPE_RIGHT
    }

    public enum t_ContainerType
    {
        t_NONE,
        t_EVENTS,
        t_CBNT_SAVED_STATE,
        t_DEVICE_RECOVERY,
        t_DEVICE_LIMITS,
        t_COMM_MX,          // исполнительная схема (.kedr2sch)
    }

    public enum t_show_form_cause
    {
        t_SHOW_PASS_CHANGE,
        t_SHOW_SETTINGS_EXPORT,
        t_SHOW_DEBUG,
        t_SHOW_ENDING
    }

    public enum err_mess
    {
        /// <summary>
        /// Codes 0, 2, 9, 18 and 19 have no member, and the explicit restarts at 3, 10 and 20 give
        /// the ranges 3 to 8, 10 to 17 and 20 to 26. Casting an unlisted number yields an unnamed
        /// value, whose ToString prints the number.
        /// </summary>
        ERR_CBNT_NTRWK_NO_RX_FAIL = 1,
        ERR_RELAY_OPEN_LOOP = 3,
        ERR_RELAY_SHORT_CIRCUIT,
        ERR_KEY,
        ERR_UPASK_INPUT,
        ERR_SOME_DEV_LOST_FROM_CBNT_NTWRK,
        ERR_DEV_IS_NOT_IN_OPERATE,
        ERR_CBNT_NTRWK_NO_TX_FAIL = 10,
        ERR_ERM_DEV_WRONG_PA_COMM_MX,
        ERR_FRAM_CRC_INCORRECT,
        ERR_KICK_FROM_OPERATE_BY_CBNT_NTWRK,
        ERR_SELFKICK_FROM_OPERATE,
        ERR_ALARM_RELAY_IS_CLOSED,
        ERR_DEV_WRONG_SETTINGS,
        ERR_FOREIGN_DEV_ON_FIRE,
        ERR_TRANSLATION_BREAK_BY_RPT = 20,
        ERR_WRONG_SETTINGS_INIT,
        ERR_WRONG_PA_COMM_MX_INIT,
        ERR_MCU_COMM_NO_RX,
        ERR_HF_TX_AMPL_TEMPR_WARN_LVL,
        ERR_HF_TX_AMPL_TEMPR_ERR_LVL,
        ERR_TX_TRSM_HF_COM_DRTN_EXCDD_LMT_WARN
    }

    public enum indi_mode
    {
        /// <summary>
        /// Values run 1 to 18 with no gap, from INDI_ERROR to INDI_BCKP_ONGOING, and no member is
        /// 0.
        /// </summary>
        INDI_ERROR = 1,
        INDI_CBNT_NTWRK_DEV_ADD,
        INDI_USB_DEV_STATE,
        INDI_TIME_SEC_STATE,
        INDI_EXE_APP_AREA,
        INDI_HRDW_FLT,
        INDI_SYS_PWR,
        INDI_LINK_QUALITY,
        INDI_PA_NBR,
        INDI_TEST,
        INDI_CBNT_NTWRK_TRANSLATES,
        INDI_TEST_ONGOING,
        INDI_CBNT_NTWRK_LOST_DEV_ADD,
        INDI_ERM_DEV_WRONG_PA_COMM_MX_ADD,
        INDI_DBG,
        INDI_DEV_WRONG_SETTINGS_ADD,
        INDI_DEV_FIRMWARE_ONGOING,
        INDI_BCKP_ONGOING
    }
    public enum t_FramContentViewType
    {
        t_Dec,
        t_Hex,
        t_Bin,
        t_ASCII
    }


    public enum t_fault_scenario
    {
        /// <summary>
        /// FAULT_SCENARIO_NONE is 0 and the default, and the numbered scenarios 3 to 5 have the
        /// values 3 to 5.
        /// </summary>
        FAULT_SCENARIO_NONE,
        FAULT_SCENARIO_WITHDRAWAL_ALL,
        FAULT_SCENARIO_WITHDRAWAL_IF_OWN_FAILURE,
        FAULT_SCENARIO_3,
        FAULT_SCENARIO_4,
        FAULT_SCENARIO_5
    }

    /// <summary>
    /// Подтип модуля, записываемый в поле sub_type спецификации сети.
    /// </summary>
    public enum t_cbnt_ntwrk_sub_dev_type : byte
    {
        /// <summary>
        /// These take the subtype values 10 (DEV_SUBTYPE_ERM) and 11 (DEV_SUBTYPE_MM), so they must
        /// fit in a byte and move with any renumbering of t_cbnt_ntwrk_dev_subtype.
        /// </summary>
        ERM_31KPE2 = t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_ERM,
        MM_31KPS5 = t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_MM,
    }

    /// <summary>
    /// Первые адреса, выдаваемые модулям при добавлении в спецификацию сети.
    /// </summary>
    public enum t_cbnt_ntwrk_adds : byte
    {
        /// <summary>
        /// Both values come from constants in Device.Consts.DevAddrs, which must be compile-time
        /// constants that fit in a byte for this declaration to compile.
        /// </summary>
        ERM_e2_2 = Device.Consts.DevAddrs.ERM_First,
        MM_8_1 = Device.Consts.DevAddrs.DefaultMasterMM,
    }
}

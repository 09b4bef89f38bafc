/*
 * Holds the numeric and text constants that the rest of the program shares for its PC-to-device
 * protocol: request and command codes, status codes, device address ranges, bit layouts, flash
 * sector addresses and UI labels. It also holds a few small sorting helpers for WinForms controls.
 * CommMxGroupBoxTag is the object stored in a control's Tag, and MiscCompare.CompareControlsByTag
 * orders such controls by it. ListViewComparerByTag and ListViewComparer are IComparer objects for
 * ListView items. Each one fixes its SortOrder in the constructor and negates the raw comparison
 * for any order other than Ascending. None of these types share mutable state with each other.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using static CommClassLib.Utils.CommAppConsts;

namespace CommClassLib.Utils
{
    /// <summary>
    /// Every member except LumVers is a compile-time const, so its value is copied into each
    /// calling assembly when that assembly is built. After changing a value here, rebuild every
    /// project that uses it, or that project keeps the old number. The static using directive above
    /// lets code in this namespace use the names without the class prefix.
    /// </summary>
    public class CommAppConsts
    {
        /// <summary>
        /// These request codes reuse numbers from the PACS_*_REQ group further down: 80, 81, 82,
        /// 84–89 and 96. A bare number therefore does not show which group it came from. In hex
        /// they are 0x50–0x59 and 0x60, so none has a low nibble above 9.
        /// </summary>
        public const int send_login_typereq = 80;
        public const int send_logout_typereq = 81;
        public const int send_cmd_fwd_typereq = 82;
        public const int send_read_clock_typereq = 83;
        public const int send_create_user_typereq = 84;
        public const int send_edit_user_typereq = 85;
        public const int send_delete_user_typereq = 86;
        public const int send_restore_db_typereq = 87;
        public const int send_get_users_typereq = 88;
        public const int send_read_log_typereq = 89;
        public const int send_clear_log_typereq = 96;

        /// <summary>
        /// Sizes used to lay out toolbar images and the progress bar.
        /// </summary>
        public const int DEF_TOOL_IMAGE_HEIGHT = 30;
        public const int DEF_TOOL_IMAGE_WIDTH = 30;
        public const int DEF_PROGRESSBAR_WIDTH = 350;

        /// <summary>
        /// Single Unicode glyphs kept as strings, so they can be joined straight into control text.
        /// </summary>
        public const string BLACK_SQUARE = "■";
        public const string WHITE_SQUARE = "□";
        public const string WHITE_CIRCLE = "○";
        public const string BLACK_CIRCLE = "●";
        public const string DEF_MAIN_TOOLSTRIP_NAME = "ts_Common";

        /// <summary>
        /// Cyrillic display captions, one for each device kind. Together they are five strings,
        /// which equals MAX_DEV_TYPES.
        /// </summary>
        public const string DEF_MSTR_DEV_CAPTION = "МАСТЕР";
        public const string DEF_MM_DEV_CAPTION = "МУ";
        public const string DEF_ERM_DEV_CAPTION = "МИР";
        public const string DEF_RX_DEV_CAPTION = "RX";
        public const string DEF_CCM_DEV_CAPTION = "ЦКК";

        public const int FW_DEF_SECTOR_COUNT = 16;   // in bip - default  
        /// <summary>
        /// Its value of 16 equals PC_PROTO_FIRMWARE_STRING_SIZE. The two need to stay equal if the
        /// firmware string is packed into one protocol field.
        /// </summary>
        public const int FW_DEF_STRING_LENGTH = 16;   //16 (15 + /0) bytes in one string
        public const int DEFAULT_FW_UPD_SPEED = 15;

        public const int MAX_LOG_COUNT = 1000;

        /// <summary>
        /// The two fixed-field counts differ by 13 − 9 = 4 bytes. Those 4 bytes are counted only in
        /// the size that includes the CRC.
        /// </summary>
        public const int CONST_FIELDS_SIZE_IN_PC2DEVICE_FRAME = 13;
        public const int CONST_FIELDS_NO_CRC_SIZE_IN_PC2DEVICE_FRAME = 9;

        /// <summary>
        /// 0xA001 is the bit-reversed form of the CRC-16 polynomial 0x8005. It is the constant that
        /// right-shifting CRC-16 routines such as CRC-16/MODBUS XOR into the register.
        /// </summary>
        public const int CRC_POLYNOME = 0xA001;

        public const int DEF_REQUEST_TIME = 300;
        public const int TRY_TO_INIT_COUNT = 16;

        public const byte HEAD_REQ_DEFSIZE = 7;

        /// <summary>
        /// 48 in decimal is 0x30, which is the value the trailing note refers to.
        /// </summary>
        public const int PC_PROTO_FRAME_MAX_DATA_SIZE = 48;// & 0x30
        public const int HUGE_PCKT_DATA_SIZE = 256;
        public const int PC_PROTO_FIRMWARE_STRING_SIZE = 16;

        /// <summary>
        /// 921600 is a standard high serial baud rate, so the port and the device must both support
        /// it.
        /// </summary>
        public const int BAUD_RATE = 921600;      //921600
        public const int SLEEP_TIME_AFTER_SEND = 10;
        /// <summary>
        /// The literal text "NULL", not a null reference. Code that checks for "no port chosen" has
        /// to compare strings.
        /// </summary>
        public const string DEF_PORT = "NULL";
        /// <summary>
        /// 128 * 1024 = 131072 bytes.
        /// </summary>
        public const int REQ_MNGR_TRANSL_TEST_BYTES_TO_SEND = 128 * 1024;

        /// <summary>
        /// Update flags take the consecutive indices 0 to 8. A new flag must take 9 so that no
        /// index is used twice.
        /// </summary>
        public const int REQ_MNGR_NTWRK_SPEC_UPD_FLAG = 0;
        public const int REQ_MNGR_NTWRK_CNTXT_UPD_FLAG = 1;
        public const int REQ_MNGR_NTWRK_EVENTS_UPD_FLAG = 2;
        public const int REQ_MNGR_NTWRK_TST_EVENTS_UPD_FLAG = 3;
        public const int REQ_MNGR_COMM_MX_UPD_FLAG = 4;
        public const int REQ_MNGR_DEV_TIME_UPD_FLAG = 5;
        public const int REQ_MNGR_CBNT_INFO_UPD_FLAG = 6;
        public const int REQ_MNGR_FW_UPD_FLAG = 7;
        public const int REQ_MNGR_SETTINGS_UPD_FLAG = 8;

        /// <summary>
        /// Has the same value, 0x00, as CRNT_DEV_PLUGGED2PC_ADDR below.
        /// </summary>
        public const byte DEVCNNCTD2PC_DEFAULT_ADDR = 0x00;
        /// <summary>
        /// Selects bit 0 only.
        /// </summary>
        public const int DEV_ON_OPERATE_MODE_BIT = 0x01;

        //в битах длина зашифрованной аранжировки;
        public const int COMM_PA_MX_V2_STR_LENGTH = 66;
        //ecли new_key_type=1 - ключ радиоуправляемый 
        //если new_key_type=2 - ключ подрывной 
        public const int L_TYPE_SHIFT = 6;

        /// <summary>
        /// A key byte is split into type and number. The type is (b &gt;&gt; L_TYPE_SHIFT) &amp;
        /// L_TYPE_MASK, which is bits 6–7, and the number is b &amp; KEY_NBR_MASK, which is bits
        /// 0–5. Example: 0x85 (133) gives type 133 &gt;&gt; 6 = 2 and number 133 &amp; 0x3F = 5.
        /// </summary>
        public const int L_TYPE_MASK = 3;
        public const int KEY_NBR_MASK = 0x3F;

        /// <summary>
        /// The marker values 0x0F and 0x10 lie below MIN_ADDR (0x12), so they do not overlap the
        /// ERM range that starts there.
        /// </summary>
        public const byte NONE_ADD = 0x0F;
        public const byte MSTR_DEF_ADDR_MM = 0x21;
        public const byte CRNT_DEV_PLUGGED2PC_ADDR = 0x00;
        public const byte ERM_ADDR_NONE = 0x10;

        /// <summary>
        /// Each device family owns a block of addresses. ERM covers 0x12–0x1E, MM covers 0x22–0x2D,
        /// RX covers 0x32–0x35, common devices cover 0x42–0x4E and CCM covers 0x51–0x53.
        /// MIN_MM_SLAVE_ADD repeats MM_ADDR_START, and MSTR_DEF_ADDR_MM (0x21) sits just below it.
        /// </summary>
        public const byte ERM_ADDR_START = 0x12;
        public const byte MM_ADDR_START = 0x22;
        public const byte MIN_CCM_ADD = 0x51;
        public const byte CCM_ADDR_START = (byte)MIN_CCM_ADD;
        public const byte MAX_CCM_ADD = 0x53;
        public const byte MIN_MM_SLAVE_ADD = 0x22;
        public const byte RX_ADDR_START = 0x32;

        /// <summary>
        /// The common-device sub-ranges below are chained from this base, and each begins one past
        /// the end of the previous one. Moving the base shifts all of them.
        /// </summary>
        public const byte MIN_COMMON_DEV_ADD = (byte)0x42;
        public const byte COMMON_DEV_ADDR_START = (byte)MIN_COMMON_DEV_ADD;
        /// <summary>
        /// 3 + 1 = 4 addresses each for inputs and outputs.
        /// </summary>
        public const byte MAX_COMMON_DEV_INPUT_AMOUNT = 3 + 1;
        public const byte MAX_COMMON_DEV_OUTPUT_AMOUNT = 3 + 1;
        public const byte MAX_COMMON_DEV_AMPLIFIER_AMOUNT = 1;
        public const byte MAX_COMMON_DEV_FPA_AMOUNT = 1;
        public const byte MAX_COMMON_DEV_POWER_SUPPLY_AMOUNT = 1;
        public const byte MAX_COMMON_DEV_OTHER_AMOUNT = 1;

        //для основного радиоблока
        public const byte MAX_RXTX_DEV_HF_AMOUNT = 2 * 1;
        //цифровой порт для передачи телеметрии
        public const byte MAX_RXTX_DEV_DGTL_AMOUNT = 2 * 1;

        public const byte MIN_COMMON_DEV_INPUT_ADD = (byte)MIN_COMMON_DEV_ADD;
        /// <summary>
        /// Range end = start + count − 1. Example: 0x42 + 4 − 1 = 0x45, so inputs use 0x42–0x45.
        /// </summary>
        public const byte MAX_COMMON_DEV_INPUT_ADD = (byte)(MIN_COMMON_DEV_INPUT_ADD + MAX_COMMON_DEV_INPUT_AMOUNT - 1);

        /// <summary>
        /// The cast applies only to the previous maximum, and the + 1 is done in int. The result
        /// still compiles as a byte const because it is a constant that fits in 0–255. If a larger
        /// count pushed any value in the chain past 255, the build would fail.
        /// </summary>
        public const byte MIN_COMMON_DEV_OUTPUT_ADD = (byte)MAX_COMMON_DEV_INPUT_ADD + 1;
        /// <summary>
        /// Outputs: 0x46 + 4 − 1 = 0x49.
        /// </summary>
        public const byte MAX_COMMON_DEV_OUTPUT_ADD = (byte)(MIN_COMMON_DEV_OUTPUT_ADD + MAX_COMMON_DEV_OUTPUT_AMOUNT - 1);

        public const byte MIN_COMMON_DEV_AMPLIFIER_ADD = (byte)MAX_COMMON_DEV_OUTPUT_ADD + 1;
        /// <summary>
        /// Amplifier: the range is the single address 0x4A, because its count is 1.
        /// </summary>
        public const byte MAX_COMMON_DEV_AMPLIFIER_ADD = (byte)(MIN_COMMON_DEV_AMPLIFIER_ADD + MAX_COMMON_DEV_AMPLIFIER_AMOUNT - 1);

        public const byte MIN_COMMON_DEV_FPA_ADD = (byte)MAX_COMMON_DEV_AMPLIFIER_ADD + 1;
        /// <summary>
        /// FPA: 0x4B.
        /// </summary>
        public const byte MAX_COMMON_DEV_FPA_ADD = (byte)(MIN_COMMON_DEV_FPA_ADD + MAX_COMMON_DEV_FPA_AMOUNT - 1);

        public const byte MIN_COMMON_DEV_POWER_SUPPLY_ADD = (byte)MAX_COMMON_DEV_FPA_ADD + 1;
        /// <summary>
        /// Power supply: 0x4C.
        /// </summary>
        public const byte MAX_COMMON_DEV_POWER_SUPPLY_ADD = (byte)(MIN_COMMON_DEV_POWER_SUPPLY_ADD + MAX_COMMON_DEV_POWER_SUPPLY_AMOUNT - 1);

        public const byte MIN_COMMON_DEV_OTHER_ADD = (byte)MAX_COMMON_DEV_POWER_SUPPLY_ADD + 1;
        /// <summary>
        /// Other: 0x4D. This ends the chain one below MAX_COMMON_DEV_ADD (0x4E).
        /// </summary>
        public const byte MAX_COMMON_DEV_OTHER_ADD = (byte)(MIN_COMMON_DEV_OTHER_ADD + MAX_COMMON_DEV_OTHER_AMOUNT - 1);

        public const byte MIN_RXTX_DEV_HF_ADD = 0x32;
        /// <summary>
        /// HF radio: 0x32 + 2 − 1 = 0x33.
        /// </summary>
        public const byte MAX_RXTX_DEV_HF_ADD = (byte)(MIN_RXTX_DEV_HF_ADD + MAX_RXTX_DEV_HF_AMOUNT - 1);

        public const byte MIN_RXTX_DEV_DGTL_ADD = 0x34;
        /// <summary>
        /// Digital port: 0x34–0x35. Together with the HF pair this fills RX_ADDR_START to
        /// RX_ADDR_END (0x32–0x35).
        /// </summary>
        public const byte MAX_RXTX_DEV_DGTL_ADD = (byte)(MIN_RXTX_DEV_DGTL_ADD + MAX_RXTX_DEV_DGTL_AMOUNT - 1);

        public const byte MIN_ADDR = 0x12;
        public const byte MAX_COMMON_DEV_ADD = (byte)0x4E;
        /// <summary>
        /// 8 blocks × 3 relays = 24, which is the value of ERM_REL_IN_MODULE. The same 24 appears
        /// as RELAY_AMOUNT = 3 drivers × 8 relays.
        /// </summary>
        public const int ERM_BLOCKS_COUNT = 8;
        public const int ERM_REL_IN_BLOCK_COUNT = 3;
        public const byte ERM_REL_IN_MODULE = 24;

        public const byte ERM_ADDR_END = (byte)0x1E;
        public const byte MM_ADDR_END = (byte)0x2D;

        //for rx-tx dev
        public const byte RX_ADDR_END = 0x35;
        /// <summary>
        /// Same value as MAX_COMMON_DEV_ADD.
        /// </summary>
        public const byte COMMON_DEV_ADDR_END = 0x4E;
        public const int PC_PROTO_MASTER_ADDR_HRD = 0x01;

        public const int INSERTED_REQ_CONTEXT_SIZE = 6;
        /// <summary>
        /// 5 + 6 = 11.
        /// </summary>
        public const int INSERTED_REQ_DEF_LENGTH = 5 + INSERTED_REQ_CONTEXT_SIZE;
        public const int CLIENT_TICK_MS = 1;

        public const int REQ_MANAGER_REQ_REPEAT_COUNT = 3;
        public const int DEVICE_MAX_EVENTS_COUNT = 1000;

        public const int MAX_COMM_MX_ELEMENTS_IN_REQ = 5;

        /// <summary>
        /// The read_* sub-codes below are numbered separately from the req_type_* request codes, so
        /// the same number can mean different things in the two groups.
        /// </summary>
        public const int req_type_read = 0;

        public const int CONTEXT_LOGIN_LIST_LENGTH = 10;

        /// <summary>
        /// Some names share a value. read_iec101_settings and read_hwrp_settings are both 7,
        /// read_bridge_test_state is read_common_dev_utils_state (18), and read_structures_ver and
        /// read_61850_subs_cmd are both 24. Two names with the same value cannot both be case
        /// labels in one switch. read_sсreen_fpa is spelled with a Cyrillic letter where a Latin c
        /// would be expected, so a reference to it must use that exact character.
        /// read_extended_devstate (32) is out of sequence.
        /// </summary>
        public const int
           read_cbnt_ntwrk_cntxt = 0,
           read_test_event_cntr = 1,
           read_cbnt_ntwrk_spec = 2,
           read_dev_info = 3,
           read_session_info = 4,
           read_dev_uid = 5,
           read_dev_settings = 6,
           read_iec101_settings = 7,
           read_hwrp_settings = 7,
           read_cbnt_key_state = 8,
           read_mx_reaction = 9,
           read_login_list = 10,
           read_fram = 11,
           read_mess_list = 12,
           read_err_list = 13,
           read_pwr_state = 14,
           read_devstate = 15,
           read_backup_state = 16,
           read_61850_subs = 17,
           read_common_dev_utils_state = 18,
           read_extended_devstate = 32,
           read_common_dev_utils_properties = 19,
           read_bridge_test_state = read_common_dev_utils_state,
           read_dev_log = 20,
           read_supported_link_ver = 21,
           read_dev_firmware_ver = 22,
           read_dev_hardware_ver = 23,
           read_sсreen_fpa = 25,
           read_structures_ver = 24,
           read_61850_subs_cmd = 24;

        /// <summary>
        /// 25 is also the value of read_sсreen_fpa in the sub-code group.
        /// </summary>
        public const int req_type_read_settings = 25;
        public const int req_type_read_dsr = 3;
        /// <summary>
        /// req_type_write_dsr and req_type_write_iec101_settings below are both 42.
        /// </summary>
        public const int req_type_write_dsr = 42;

        public const int req_type_read_pa_comm_matrix = 1;
        public const int req_type_read_devtime = 2;

        public const int req_type_set_password_to_default = 16;

        /// <summary>
        /// The write request codes shown run from 32 to 51.
        /// </summary>
        public const int req_type_write = 32;

        public const int req_type_write_pa_comm_matrix = 33;
        public const int req_type_write_comm_matrix_2_fram = 34;
        public const int req_type_write_dev_info = 35;
        public const int req_type_session_info = 36;
        public const int req_type_write_psswrd = 37;
        public const int req_type_write_login = 43;
        public const int req_type_switch_change = 38;
        public const int req_type_session_close = 39;
        public const int req_type_psswrd_change = 40;
        public const int req_type_write_settings = 41;
        public const int req_type_write_iec101_settings = 42;
        public const int req_type_log_message = 48;

        public const int req_type_61850_write_subscr = 49;

        public const int req_type_write_block_version = 50;

        public const int req_type_write_hw_related_param = 51;

        /// <summary>
        /// ushort values that select what a log write means: 0x00 or 0x01.
        /// </summary>
        public const ushort pc_proto_log_readed_write = 0x00;
        public const ushort pc_proto_log_saved_to_file_write = 0x01;

        /// <summary>
        /// Firmware request codes run from 128 to 139, plus 141. The value 140 is req_type_command,
        /// defined further down.
        /// </summary>
        public const int req_type_fw_read_flash = 128;
        public const int req_type_fw_write_flash = 129;

        public const int req_type_fw_set_wr_addr = 130;
        public const int req_type_fw_set_rd_addr = 131;

        public const int req_type_fw_erase_flash = 132;
        public const int req_type_fw_flash_size_get = 133;
        public const int req_type_fw_write_key = 134;

        public const int req_type_fw_flash_addr_get = 135;
        public const int req_type_fw_exe_area_get = 136;

        public const int req_type_fw_verify = 137;
        public const int req_type_fw_complete = 138;

        public const int req_type_fw_get_crc = 139;

        public const int req_type_fw_verify_by_string = 141;

        /// <summary>
        /// Event codes are 150–152, the passport request below is 155, and req_type_state is 170.
        /// </summary>
        public const int req_type_event = 150;
        public const int req_type_test_event = 151;
        public const int bridge_req_type_get_log = 152;
        public const int req_type_command = 140;

        public const int req_type_state = 170;

        //message confirm to client
        public const int PACS_LOGIN_REQ = 80;
        public const int PACS_LOGOUT_REQ = 81;
        public const int PACS_CMD_FWD_REQ = 82;

        public const int PACS_CREATE_USER_REQ = 84;
        public const int PACS_EDIT_USER_REQ = 85;
        public const int PACS_DELETE_USER_REQ = 86;
        public const int PACS_RESTORE_DB_REQ = 87;
        public const int PACS_GET_USERS_REQ = 88;
        public const int PACS_START_READ_EVENTS_REQ = 89;
        public const int PACS_READ_EVENTS_REQ = 96;
        public const int PACS_CLEAR_EVENTS_REQ = 97;
        public const int PACS_EVENTS_INFO_REQ = 98;

        public const int PACS_TEST_LINK_REQ = 99;
        public const int PACS_READ_CONFIG_REQ = 100;
        public const int PACS_WRITE_CONFIG_REQ = 101;

        public const int PACS_RESTORE_SETTINGS_REQ = 102;
        public const int PACS_GET_INFO_REQ = 103;
        public const int PACS_RESTORE_DEFAULTS_REQ = 104;
        /// <summary>
        /// An alias that shares PACS_RESTORE_DEFAULTS_REQ's value, 104.
        /// </summary>
        public const int CONVERTER_RESTORE_REQ = PACS_RESTORE_DEFAULTS_REQ;

        public const int CONVERTER_GET_LOGINFO_REQ = 105;
        public const int CONVERTER_GET_LOG_REQ = 112;
        public const int CONVERTER_GET_SCHEMA_REQ = 113;
        public const int CONVERTER_CLEAR_LOG_REQ = 114;

        /// <summary>
        /// command_mstr_reset_cbnt_ntwrk_spec and command_cbnt_ntwrk_spec_set_default are both 15.
        /// The numbers skip 7, 16–23, 27–28, 36–37, 39 and 43. Codes 257–260 and 270 are above 255,
        /// so they need more than one byte wherever a command code is stored.
        /// </summary>
        public const int command_time_synch = 1;
        public const int command_manage_events_fram_to_ram = 2;
        public const int command_write_test = 3;
        public const int command_softreset = 4;
        public const int command_events_clear = 5;
        public const int command_mx_tst_reaction_clr = 6;
        public const int command_reset_settings = 8;
        public const int command_enter_dev_on_operate_mode = 9;
        public const int command_enter_dev_on_suspend_mode = 10;
        public const int command_read_event_by_index = 11;
        public const int command_command_check_dev_state = 12;
        public const int command_mstr_lock_cbnt_ntwrk_spec_and_start_backup = 13;
        public const int command_mstr_unlock_cbnt_ntwrk_spec = 14;
        public const int command_mstr_reset_cbnt_ntwrk_spec = 15;
        public const int command_cbnt_ntwrk_spec_set_default = 15;
        public const int command_indi_rst = 24;
        public const int command_mstr_storage_all_dev_settings = 25;
        public const int command_mstr_storage_all_erm_comm_pa_mx = 26;
        public const int command_dev_test_init = 29;
        public const int command_mx_tst_reaction_get = 30;
        public const int command_dev_profile_exe_pa_set = 31;
        public const int command_debug_write = 32;
        public const int command_debug_read = 33;
        public const int command_blank_clr_settings_und_ntwrk_spec_set_default = 34;
        public const int command_blank_clr = 35;
        public const int command_write_event_about_test = 38;

        public const int command_61850_stop_subscr = 41;
        public const int command_61850_start_subscr = 42;
        public const int command_61850_apply_subscr = 44;
        public const int command_61850_set_test = 45;
        public const int command_61850_reset_test = 46;
        public const int command_61850_set_pubsim = 47;
        public const int command_61850_reset_pubsim = 48;
        public const int command_61850_set_subsim = 49;
        public const int command_61850_reset_subsim = 50;

        public const int command_61850_set_one_key = 51;
        public const int command_61850_reset_one_key = 52;

        /// <summary>
        /// 40 is defined out of numeric order, between the 61850 codes and the DSP codes.
        /// </summary>
        public const int command_write_clr_bckp = 40;

        public const int command_dsp_dac_shift_i_delta_set = 257;
        public const int command_dsp_dac_shift_q_delta_set = 258;
        public const int command_dsp_dac_shift_i_value_get = 259;
        public const int command_dsp_dac_shift_q_value_get = 260;

        public const int command_dsp_on_chip_T_sens_value_get = 270;

        /// <summary>
        /// Every status code from here through PC_PROTO_FW_VERIFY_ERR has a distinct value, so one
        /// switch can dispatch on them. The general states take 0x00–0x07, 0x0A and 0x10. Remote TX
        /// and loop test take 0x29–0x2A, access states 0x20–0x27, firmware states 0x30–0x32 and
        /// PACS results 0x40–0x49 and 0x50–0x53.
        /// </summary>
        public const int PC_PROTO_STATE_OK = 0x00;
        public const int PC_PROTO_STATE_BUSY = 0x01;
        public const int PC_PROTO_STATE_TIMEOUT = 0x02;
        public const int PC_PROTO_WRONG_REQ = 0x03;
        public const int PC_PROTO_NO_EVENTS = 0x04;
        public const int PC_PROTO_COMMAND_CONFIRM = 0x05;
        public const int PC_PROTO_STATE_ALARM = 0x06;
        public const int PC_PROTO_WRITE_COMPLETE = 0x10;
        public const int PC_PROTO_CANT_CHECK_PACKET = 0x0A;
        public const int PC_PROTO_END_OF_DATA = 0x07;
        public const int PC_PROTO_COMMAND_REMOTE_TX_START = 0x29;
        public const int PC_PROTO_COMMAND_RUN_LOOP_TEST = 0x2A;
        public const int PACS_NONE_ERROR = 0x40;
        public const int PACS_USER_EXIST = 0x41;
        public const int PACS_FULL_MEM = 0x42;
        public const int PACS_USER_NOT_FOUND = 0x43;
        public const int PACS_LOGIN_FAILED = 0x44;
        public const int PACS_ACCESS_DENIED = 0x45;
        public const int PACS_SESSION_EXPIRED = 0x46;
        public const int PACS_NOT_USER_SESSION = 0x47;
        public const int PACS_SESSION_BUSY = 0x48;
        public const int PACS_LOG_HEAD_CORRUPTED = 0x49;
        public const int PACS_USER_CORRUPTED = 0x50;
        public const int PACS_ADMIN_RESTORED = 0x51;
        public const int PACS_EXT_MEM_ERROR = 0x52;
        public const int PACS_AUTH_BLOCKED = 0x53;

        ////////////////////////////access giving states
        public const int PC_PROTO_ACCESS_DENIED = 0x20;
        public const int PC_PROTO_ACCESS_LEVEL_0 = 0x21;
        public const int PC_PROTO_ACCESS_LEVEL_1 = 0x22;
        public const int PC_PROTO_ACCESS_LEVEL_2 = 0x23;
        public const int PC_PROTO_ACCESS_LEVEL_3 = 0x24;
        public const int PC_PROTO_ACCESS_LEVEL_4 = 0x25;
        public const int PC_PROTO_INCORRECT_PASS = 0x26;
        public const int PC_PROTO_OCCUPIED_PASS = 0x27;
        /////////////////////////firmware states
        public const int PC_PROTO_ERR_OCCURED = 0x30;
        public const int PC_PROTO_FW_VERIFY_OK = 0x31;
        public const int PC_PROTO_FW_VERIFY_ERR = 0x32;

        // ******** определения для обработки битовой инф-ии состояния ПА
        public const int BIP_FW_DEF_ARRAY_SIZE = 128;

        //masks for devs
        public const int DEV_TYPE_MASK = 0xF0;
        /// <summary>
        /// Splits a device address byte into nibbles: the type is addr &amp; 0xF0 and the number
        /// within the family is addr &amp; 0x0F. Example: 0x23 gives 0x20 and 3.
        /// </summary>
        public const int DEV_ADD_MASK = 0x0F;
        /// <summary>
        /// The three-asterisk text used to split strings; any text that contains "***" will be
        /// split there.
        /// </summary>
        public const string SPLITTER = "***";
        public const int FIRMWARE_BLOCK_TYPE_BIP = 0x01;

        public const int LINK_QUAL_SIZE = 2;

        /// <summary>
        /// The limits for ERM and MM are both 12, for amount and for location alike.
        /// </summary>
        public const int MAX_ERM_AMOUNT = 12;
        public const int MAX_MM_AMOUNT = 12;

        public const int MAX_ERM_LOCATION = 12;
        public const int MAX_MM_LOCATION = 12;

        public const int MAX_RX_AMOUNT = 4;
        public const int MAX_COMMON_DEV_AMOUNT = 12;
        public const int MAX_CCM_AMOUNT = 2;
        public const int TIMESLOTS_AVLBL = 4;
        public const int TIMESLOT_MAX_FISSION = 2;
        public const int MAX_DEV_TYPES = 5;
        /// <summary>
        /// 64 equals the number of values that KEY_NBR_MASK (0x3F) can hold, 0–63.
        /// </summary>
        public const int MAX_PA_AMOUNT = 64;
        public const int RELAY_DRV_AMOUNT = 3;
        public const int RELAY_AMOUNT = 24;
        public const int RELAY_ON_DRV = 8;

        public const int MM_KEY_AMOUNT_TOTAL = 9;
        public const int MM_KEY_AMOUNT_FRONT_PANEL = 8;
        public const int UPASK_INPUT_AMOUNT = 8;
        /// <summary>
        /// Cyrillic labels used as UI text.
        /// </summary>
        public const string COMMAND_LABEL = "КОМАНДА";
        public const string SW_LABEL = "КЛЮЧ";
        public const string RELAY_LABEL = "РЕЛЕ";

        /// <summary>
        /// The display text for the logic codes below: NONE 0, OR 1, AND 2, NOT 3.
        /// </summary>
        public const string LOGIC_OR_LABEL = "OR";
        public const string LOGIC_AND_LABEL = "AND";
        public const string LOGIC_NONE_LABEL = "NONE";
        public const string LOGIC_NOT_LABEL = "NOT";

        public const string SWITCH_LABEL = "RSX";
        /// <summary>
        /// 0xFC keeps bits 2–7 and clears bits 0–1, where the two-bit logic code sits. Example: for
        /// 0x0B, 0x0B &amp; 0xFC = 0x08, and 0x0B &amp; 0x03 = 3, which is LOGIC_NOT.
        /// </summary>
        public const int LOGIC_MASK = 0xFC;
        public const int LOGIC_NONE = 0x00;
        public const int LOGIC_OR = 0x01;
        public const int LOGIC_AND = 0x02;
        public const int LOGIC_NOT = 0x03;

        /* FLASH USER AREA definition ******************************************************/
        //write/erase constraints
        /* Base address of Sector 0, 16 Kbytes */
        public const uint ADDR_FLASH_SECTOR_0 = 0x08000000;//134217728
                                                    /* Base address of Sector 1, 16 Kbytes */
        public const uint ADDR_FLASH_SECTOR_1 = 0x08004000;//134234112
                                                    /* Base address of Sector 2, 16 Kbytes */
        public const uint ADDR_FLASH_SECTOR_2 = 0x08008000;//134250496
                                                    /* Base address of Sector 3, 16 Kbytes */
        public const uint ADDR_FLASH_SECTOR_3 = 0x0800C000;//134266880
                                                    /* Base address of Sector 4, 16 Kbytes */
        public const uint ADDR_FLASH_SECTOR_4 = 0x08010000;//134283264
                                                    /* Base address of Sector 5, 64 Kbytes */
        public const uint ADDR_FLASH_SECTOR_5 = 0x08020000;//134348800
                                                    /* Base address of Sector 6, 128 Kbytes */
        public const uint ADDR_FLASH_SECTOR_6 = 0x08040000;//134479872
                                                    /* Base address of Sector 7, 128 Kbytes */
        public const uint ADDR_FLASH_SECTOR_7 = 0x08060000;//134610944
                                                    /* Base address of Sector 8, 128 Kbytes */
        public const uint ADDR_FLASH_SECTOR_8 = 0x08080000;//134742016
                                                    /* Base address of Sector 9, 128 Kbytes */
        public const uint ADDR_FLASH_SECTOR_9 = 0x080A0000;//134873088
                                                    /* Base address of Sector 10, 128 Kbytes */
        public const uint ADDR_FLASH_SECTOR_10 = 0x080C0000;//135004160
                                                     /* Base address of Sector 11, 128 Kbytes */
        public const uint ADDR_FLASH_SECTOR_11 = 0x080E0000;//135135232

        /// <summary>
        /// Each end address is the next sector's base minus 1, written as a literal rather than
        /// through the base constants, so changing a base means editing its end as well. Sectors
        /// 0–3 are 16 KB, sector 4 is 64 KB and sectors 5–11 are 128 KB. That adds up to 1 MB, from
        /// 0x08000000 to 0x080FFFFF.
        /// </summary>
        public const uint ADDR_FLASH_SECTOR_0_END = 0x08004000 - 1;//134234111
        public const uint ADDR_FLASH_SECTOR_1_END = 0x08008000 - 1;//134250495
        public const uint ADDR_FLASH_SECTOR_2_END = 0x0800C000 - 1;//134266879
        public const uint ADDR_FLASH_SECTOR_3_END = 0x08010000 - 1;//134283263
        public const uint ADDR_FLASH_SECTOR_4_END = 0x08020000 - 1;//134348799
        public const uint ADDR_FLASH_SECTOR_5_END = 0x08040000 - 1;//134479871
        public const uint ADDR_FLASH_SECTOR_6_END = 0x08060000 - 1;//134610943
        public const uint ADDR_FLASH_SECTOR_7_END = 0x08080000 - 1;//134742015
        public const uint ADDR_FLASH_SECTOR_8_END = 0x080A0000 - 1;//134873087
        public const uint ADDR_FLASH_SECTOR_9_END = 0x080C0000 - 1;//135004159
        public const uint ADDR_FLASH_SECTOR_10_END = 0x080E0000 - 1;//135135231
        public const uint ADDR_FLASH_SECTOR_11_END = 0x08100000 - 1;//135266303


        /// <summary>
        /// App 1 covers sectors 5–7: 128 + 128 + 128 KB = 393216 bytes = 0x60000. 0x08020000 +
        /// 0x60000 − 1 = 0x0807FFFF, which is ADDR_FLASH_SECTOR_7_END. Start, size and end must be
        /// changed together.
        /// </summary>
        public const uint FLASH_USER_APP1START_ADDR = ADDR_FLASH_SECTOR_5;//134348800
        public const uint FLASH_USER_APP1SECTOR_BYTE_SIZE = 128 * 1024 + 128 * 1024 + 128 * 1024;//393216
        public const uint FLASH_USER_APP1END_ADDR = ADDR_FLASH_SECTOR_7_END;//134742015

        /// <summary>
        /// The App 1 header takes all of sector 1, 0x08004000–0x08007FFF, which is 16384 bytes.
        /// </summary>
        public const uint FLASH_USER_APP1HEAD_START_ADDR = ADDR_FLASH_SECTOR_1;//134234112
        public const uint FLASH_USER_APP1HEAD_SECTOR_BYTE_SIZE = 16 * 1024;//16384
        public const uint FLASH_USER_APP1HEAD_END_ADDR = ADDR_FLASH_SECTOR_1_END;//134250495


        /// <summary>
        /// App 2 mirrors App 1 in sectors 8–10: 0x08080000 + 0x60000 − 1 = 0x080DFFFF, which is
        /// ADDR_FLASH_SECTOR_10_END. Sectors 0, 3, 4 and 11 lie outside every application or header
        /// range defined here.
        /// </summary>
        public const uint FLASH_USER_APP2START_ADDR = ADDR_FLASH_SECTOR_8;//134742016
        public const uint FLASH_USER_APP2SECTOR_BYTE_SIZE = 128 * 1024 + 128 * 1024 + 128 * 1024;//393216
        public const uint FLASH_USER_APP2END_ADDR = ADDR_FLASH_SECTOR_10_END;//135135231

        /// <summary>
        /// The App 2 header takes sector 2, 0x08008000–0x0800BFFF.
        /// </summary>
        public const uint FLASH_USER_APP2HEAD_START_ADDR = ADDR_FLASH_SECTOR_2;//134250496
        public const uint FLASH_USER_APP2HEAD_SECTOR_BYTE_SIZE = 16 * 1024;//16384
        public const uint FLASH_USER_APP2HEAD_END_ADDR = ADDR_FLASH_SECTOR_2_END;//134266879

        ////supports cmd2 tests
        public const int TEST_STATE_AMOUNT = 4;
        public const int TEST_STAGES = 3;
        /// <summary>
        /// A shift of 23 reaches bit 23, so the value it is applied to must be at least 24 bits
        /// wide, as an int or uint is.
        /// </summary>
        public const byte TEST_TYPE_SINGLE_CMD_SHIFT = 23;

        ////context
        public const int CNTXT_CBNT_NUM_LBL_SIZE = 10;
        /// <summary>
        /// Fixed text field lengths inside the context data. Strings longer than these would not
        /// fit their fields.
        /// </summary>
        public const int CNTXT_CBNT_PLACE_LBL_SIZE = 16;
        public const int CNTXT_CBNT_PERSONAL_NAME_LBL_SIZE = 16;
        public const int CNTXT_CBNT_COMPANY_NAME_LBL_SIZE = 16;
        public const int CNTXT_CBNT_PASS_LENGTH = 8;

        ////dev state masks
        public const int RCVD_UID_FROM_DEV_BIT = 0;
        /// <summary>
        /// These values are bit numbers, not masks: with a value of 0, RCVD_UID_FROM_DEV_BIT used
        /// as a mask would match nothing. A flag is tested as state &amp; (1 &lt;&lt; n); for
        /// example, DEV_LOST_FROM_CBNT_NTWRK_BIT gives 1 &lt;&lt; 5 = 0x20.
        /// </summary>
        public const int DEV_PERM_CBNT_NTRWK_ADD_BIT = 1;
        public const int DEV_GIVEN_OLD_CBNT_NTWRK_ADD_BIT = 2;
        public const int DEV_LOST_FROM_CBNT_NTWRK_BIT = 5;

        public const int COMM_PA_MX_CHANGED_FLAG = 0;

        /// <summary>
        /// Software strings end with 0xFF. The firmware strings described above end with a 0 byte
        /// instead.
        /// </summary>
        public const int SW_STRING_TERMINATOR = 0xFF;
        public const int MS_IN_SECOND = 1000;
        /// <summary>
        /// The front-panel button numbers start at 1, not 0, and run to 6 with the two FPA3 entries
        /// below.
        /// </summary>
        public const int FPA_START_BTN_NBR = 1;
        public const int FPA_RESET_BTN_NBR = 2;
        public const int FPA_TEST_BTN_NBR = 3;
        public const int FPA_AK_BTN_NBR = 4;
        //ФПА3 - регулировка уровня выхода
        public const int FPA_Adj_BTN_NBR = 5;
        //ФПА3 - передача из ПДА в МУ сообщения
        public const int FPA_Tx_BTN_NBR = 6;

        public const int ALARM_RESET_SOURCE_REMOTE = 0;
        public const int ALARM_RESET_SOURCE_LOCAL = 1;

        /// <summary>
        /// Log kinds are numbered from 1 to 5.
        /// </summary>
        public const int BRIDGE_PC_PROTO_LOG_MCU_COMM_CAUSE = 1;
        public const int BRIDGE_PC_PROTO_LOG_MCU_COMM_TRANSLATIONS = 2;
        public const int BRIDGE_PC_PROTO_LOG_BRIDGE2BRIDGE = 3;
        public const int BRIDGE_PC_PROTO_LOG_MMS_LOG = 4;
        public const int BRIDGE_PC_PROTO_LOG_RS485 = 5;
        ////////////////////////////light500 test osc read
        public static readonly string[] LumVers =
        {
           "УСК.190.080.01-01",
           "УСК.190.080.01-02",
           "УСК.190.080.01-03",
           "УСК.196.080.00",
           "УСК.196.080.00-01"
        };

        /// <summary>
        /// READ_HFRXTX_OSC selects the oscilloscope read. The steps that follow number its stages
        /// in order: header, pause, open, read, close.
        /// </summary>
        public const int READ_HFRXTX_OSC = 26;
        public const int OSC_READ_HEADER = 0;
        public const int OSC_GEN_SET_PAUSE = 1;
        public const int OSC_OPEN_FILE = 2;
        public const int OSC_READ_FILE = 3;
        public const int OSC_CLOSE_FILE = 4;

        public const int req_type_passport = 155;

        /// <summary>
        /// Passport field operations: 3 updates a field and 4 reads it.
        /// </summary>
        public const int PC_PROTO_PASSPORT_UPDATEFIELD = 3;
        public const int PC_PROTO_PASSPORT_READFIELD = 4;

        public const int DATE_SETTINGS_UPDATE = 9;
        public const int FW_VERSION_UPDATE_DATE = 8;

        //	lightnings, CAF
        public const int FPA_INDI_MAX_SECTIONS = 3;
    }

    /// <summary>
    /// Stored in a control's Tag so that CompareControlsByTag can order the controls by device
    /// number first and by command number second.
    /// </summary>
    public class CommMxGroupBoxTag
    {
        public byte dev_num;
        public byte command_num;

        public CommMxGroupBoxTag(byte _dev_num, byte _command_num)
        {
            dev_num = _dev_num;
            command_num = _command_num;
        }
    }

    /// <summary>
    /// Both methods have the shape int(Control, Control), so they fit the Comparison&lt;Control&gt;
    /// delegate and can be passed to List&lt;Control&gt;.Sort.
    /// </summary>
    public class MiscCompare
    {
        /// <summary>
        /// A null control sorts before any non-null one, and two nulls compare equal. When both
        /// controls have the same runtime type, the arguments are swapped so that text sorts in
        /// descending order: "A" against "B" returns "B".CompareTo("A") = 1, so "B" comes first.
        /// string.CompareTo uses the current culture. Controls of different types compare as 0.
        /// </summary>
        public static int CompareControlsByCaption(Control _cntrl1, Control _cntrl2)
        {
            if (_cntrl1 == null)
            {
                return _cntrl2 == null ? 0 : -1;
            }

            if (_cntrl2 == null)
            {
                return 1;
            }

            if (_cntrl1.GetType() == _cntrl2.GetType())
            {
                return _cntrl2.Text.CompareTo(_cntrl1.Text);
            }

            return 0;
        }

        /// <summary>
        /// Nulls are handled as in CompareControlsByCaption. Past that check, both controls must
        /// have a non-null Tag, because GetType() on a null Tag throws NullReferenceException. Only
        /// tags whose exact runtime type is CommMxGroupBoxTag are ordered, and a subclass of it
        /// compares as 0.
        /// </summary>
        public static int CompareControlsByTag(Control _cntrl1, Control _cntrl2)
        {
            if (_cntrl1 == null)
            {
                return _cntrl2 == null ? 0 : -1;
            }

            if (_cntrl2 == null)
            {
                return 1;
            }

            if (_cntrl1.Tag.GetType() == _cntrl2.Tag.GetType())
            {
                if (_cntrl1.Tag.GetType() == typeof(CommMxGroupBoxTag))
                {
                    var controlTag1 = _cntrl1.Tag as CommMxGroupBoxTag;
                    var controlTag2 = _cntrl2.Tag as CommMxGroupBoxTag;

                    // Both keys are compared with the arguments swapped, so the order is
                    // descending. Example: tags (1,5) and (2,0) give 2.CompareTo(1) = 1, so device
                    // 2 sorts first, and command_num decides only when the device numbers are
                    // equal.
                    if (controlTag1.dev_num != controlTag2.dev_num)
                        return controlTag2.dev_num.CompareTo(controlTag1.dev_num);
                    return controlTag2.command_num.CompareTo(controlTag1.command_num);
                }

                return 0;
            }

            return 0;
        }
    }

    /// <summary>
    /// Implements the non-generic IComparer that ListView.ListViewItemSorter expects. It orders
    /// items by a numeric Tag and falls back to item Text.
    /// </summary>
    public class ListViewComparerByTag : IComparer
    {
        private int ColumnNumber;
        /// <summary>
        /// The field has the same name as its enum type. C# resolves SortOrder.Ascending to the
        /// enum member, so the check in Compare still works.
        /// </summary>
        private SortOrder SortOrder;

        public ListViewComparerByTag(int column_number, SortOrder sort_order)
        {
            ColumnNumber = column_number;
            SortOrder = sort_order;
        }
        /// <summary>
        /// Both arguments must be ListViewItem objects, because the as cast yields null for
        /// anything else and reading .Tag then throws. When both tags' ToString() parse as uint,
        /// the numbers are compared. Example: "10" against "9" gives a positive result, where a
        /// text comparison would put "10" first. If either tag is null or does not parse, that pair
        /// is compared by item Text. Any SortOrder other than Ascending, including None, negates
        /// the result.
        /// </summary>
        public int Compare(object object_x, object object_y)
        {
            var list_view_item_x = object_x as ListViewItem;
            var list_view_item_y = object_y as ListViewItem;
            int result;
            if (list_view_item_x.Tag != null && list_view_item_y.Tag != null)
            {
                if (UInt32.TryParse(list_view_item_x.Tag.ToString(), out uint _x_value) &&
                    UInt32.TryParse(list_view_item_y.Tag.ToString(), out uint _y_value))
                {
                    result = _x_value.CompareTo(_y_value);
                }
                else
                {
                    //если не нашлось в старом методе, то сортируем по имени (тексту), а не по id
                    result = list_view_item_x.Text.CompareTo(list_view_item_y.Text);
                }
            }
            else
                result = list_view_item_x.Text.CompareTo(list_view_item_y.Text);


            if (SortOrder == SortOrder.Ascending)
            {
                return result;
            }
            else
            {
                return -result;
            }
        }

    }
    /// <summary>
    /// Implements IComparer over one column, using the text and Tag of SubItems[ColumnNumber]. An
    /// item with too few sub-items is treated as having empty text and a null tag.
    /// </summary>
    public class ListViewComparer : IComparer
    {
        private int ColumnNumber;
        private SortOrder SortOrder;

        public ListViewComparer(int column_number, SortOrder sort_order)
        {
            ColumnNumber = column_number;
            SortOrder = sort_order;
        }

        /// <summary>
        /// Arguments must be ListViewItem objects, for the same reason as in ListViewComparerByTag.
        /// Each pair is tried as whole numbers, then as doubles, then as DateTime tags, and finally
        /// as plain text. Every branch assigns the result, so the initial 0 is never returned
        /// unchanged.
        /// </summary>
        public int Compare(object object_x, object object_y)
        {
            var list_view_item_x = object_x as ListViewItem;
            var list_view_item_y = object_y as ListViewItem;

            var _x = (list_view_item_x.SubItems.Count > ColumnNumber) ? list_view_item_x.SubItems[ColumnNumber].Text : "";
            var _x_tag = (list_view_item_x.SubItems.Count > ColumnNumber) ? list_view_item_x.SubItems[ColumnNumber].Tag : null;

            var _y = (list_view_item_y.SubItems.Count > ColumnNumber) ? list_view_item_y.SubItems[ColumnNumber].Text : "";
            var _y_tag = (list_view_item_y.SubItems.Count > ColumnNumber) ? list_view_item_y.SubItems[ColumnNumber].Tag : null;

            int result = 0;

            {
                long _x_value;
                long _y_value;

                var _x_is_long = long.TryParse(_x, out _x_value);
                var _y_is_long = long.TryParse(_y, out _y_value);

                // Example: "2" against "10" parses as long and gives -1, so 2 sorts before 10
                // instead of after it as text.
                if (_x_is_long && _y_is_long)
                {
                    result = _x_value.CompareTo(_y_value);
                }
                else
                {
                    double _x_double;
                    double _y_double;



                    // double.TryParse without a culture argument uses the current culture's
                    // decimal and thousands separators. "1.5" against "10" fails the long parse
                    // for "1.5" but passes here and gives 1.5 < 10. An empty cell parses as
                    // neither number and falls to text comparison.
                    var _x_is_double = double.TryParse(_x, out _x_double);
                    var _y_is_double = double.TryParse(_y, out _y_double);

                    if (_x_is_double && _y_is_double)
                    {
                        result = _x_double.CompareTo(_y_double);
                    }
                    else

                    {
                        if (_x_tag != null && _y_tag != null)
                        {
                            // DateTime tags are compared by Ticks, so DateTimeKind plays no part
                            // in the order. If only one side, or neither, is a DateTime, the pair
                            // falls back to comparing cell text.
                            if (_x_tag is DateTime && _y_tag is DateTime)
                            {
                                long xTicks = ((DateTime)_x_tag).Ticks;
                                long yTicks = ((DateTime)_y_tag).Ticks;
                                if (xTicks < yTicks)
                                    result = -1;
                                else if (xTicks > yTicks)
                                    result = 1;
                                else
                                    result = 0;
                            }
                            else
                            {
                                result = _x.CompareTo(_y);
                            }
                        }
                        else
                            result = _x.CompareTo(_y);
                    }
                }
            }


            // The sign is flipped just as in ListViewComparerByTag, so None sorts the same way as
            // Descending.
            if (SortOrder == SortOrder.Ascending)
            {
                return result;
            }
            else
            {
                return -result;
            }
        }
    }
}

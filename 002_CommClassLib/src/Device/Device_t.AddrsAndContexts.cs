using System;
using System.Runtime.InteropServices;
using CommClassLib.Reflection;
using CommClassLib.Utils;

namespace CommClassLib.Device
{
    /// <summary>
    /// Члены модели устройства, на которые ссылаются остальные части: единственный экземпляр,
    /// разбор сетевого адреса, образы памяти блоков (Pack = 1, crc последним полем).
    /// </summary>
    public partial class Device_t
    {
        /// <summary>
        /// Модель устройства, общая для всей программы (поля instance и s_lock - в Device_t.EventTypesAndTypeDescs.cs).
        /// </summary>
        public static Device_t Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (s_lock)
                    {
                        if (instance == null)
                            instance = new Device_t();
                    }
                }
                return instance;
            }
        }

        #region Сетевой адрес
        // Адрес в ШС: старшая тетрада - тип устройства, младшая - номер (0x0F - свободен)
        public const byte DEV_TYPE_ERM = (byte)t_cbnt_ntwrk_dev_type.ERM;
        public const byte DEV_TYPE_MM = (byte)t_cbnt_ntwrk_dev_type.MM;
        public const byte DEV_TYPE_RXTX = (byte)t_cbnt_ntwrk_dev_type.RXTX;
        public const byte DEV_TYPE_COMMON = (byte)t_cbnt_ntwrk_dev_type.COMMON;
        public const byte DEV_TYPE_CCM = (byte)t_cbnt_ntwrk_dev_type.CCM;

        // Первые адреса диапазонов (Consts.DevAddrs)
        public const byte CBNT_NTWRK_DEV_ADD_ERM_1 = Consts.DevAddrs.ERM_First;
        public const byte CBNT_NTWRK_DEV_ADD_MM_1 = Consts.DevAddrs.MM_First;
        public const byte CBNT_NTWRK_DEV_ADD_RXTX = Consts.DevAddrs.HFChannel_First;
        public const byte CBNT_NTWRK_DEV_ADD_DTTP = Consts.DevAddrs.DigitalChannel_First;
        public const byte CBNT_NTWRK_DEV_ADD_INPUT = Consts.DevAddrs.Input_First;
        public const byte CBNT_NTWRK_DEV_ADD_OUTPUT = Consts.DevAddrs.Output_First;
        public const byte CBNT_NTWRK_DEV_ADD_LPA = Consts.DevAddrs.LPA_First;
        public const byte CBNT_NTWRK_DEV_ADD_COMMON_FPA = Consts.DevAddrs.FPA_First;
        public const byte CBNT_NTWRK_DEV_ADD_POWER_SUPPLY = Consts.DevAddrs.PowerSupply_First;
        public const byte CBNT_NTWRK_DEV_ADD_OTHER = Consts.DevAddrs.Other_First;

        /// <summary>
        /// Тип устройства по сетевому адресу (значение t_cbnt_ntwrk_dev_type).
        /// </summary>
        public static byte CBNT_NTWRK_DEV_TYPE_GET(byte addr)
        {
            return (byte)((addr & CommAppConsts.DEV_TYPE_MASK) >> 4);
        }

        /// <summary>
        /// Номер устройства внутри типа по сетевому адресу; 15 - адрес не занят.
        /// </summary>
        public static byte CBNT_NTWRK_DEV_ADD_GET(byte addr)
        {
            return (byte)(addr & CommAppConsts.DEV_ADD_MASK);
        }
        #endregion

        // Длина строки ключей одной записи исполнительной схемы
        public const int NET_MODULE_SW_STRING_MAX_SIZE = 66;
        // Записей подписки на команды МЭК 61850 в одном ответе
        public const int MAX_PARTS_SUBSCR_CMD = 16;

        /// <summary>
        /// Состояние блока в спецификации сети (битовые маски поля status).
        /// </summary>
        [Flags]
        public enum t_cbnt_ntwrk_dev_status_mask : uint
        {
            SESSION = 0x00000001,   // блок в сеансе обмена
            LOST = 0x00000020,      // блок потерян в ШС: ему не пишут (RequestManager.Settings.cs, бит 5)
        }

        /// <summary>
        /// Один блок спецификации сети, 18 байт.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_cbnt_ntwrk_unit_spec
        {
            public byte dev_add;        // сетевой адрес
            public byte sub_type;       // подтип (t_cbnt_ntwrk_dev_subtype)
            public UInt32 status;       // t_cbnt_ntwrk_dev_status_mask
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public UInt32[] id;         // UID блока
        }

        /// <summary>
        /// Запись исполнительной схемы: приоритет, строка ключей, crc.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_erm_pa_comm_mx_v2_struct
        {
            public byte priority;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = NET_MODULE_SW_STRING_MAX_SIZE)]
            public byte[] sw_str;
            public UInt16 crc;
        }

        /// <summary>
        /// Запись исполнительной схемы первой версии (без приоритета).
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_erm_pa_comm_mx_struct
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = NET_MODULE_SW_STRING_MAX_SIZE)]
            public byte[] sw_str;
            public UInt16 crc;
        }

        /// <summary>
        /// Тип объекта информации записи журнала (obj_ie): коды событий, значение которых
        /// уточняет старший бит hb_add_ie (номер канала или появление/пропадание неисправности).
        /// </summary>
        public enum t_enm_obj_ie : byte
        {
            EN_IEOBJ_TYPE_PARAMETERS_FILTER_SETTINGS = EVENT_PA_ON,
            EN_POST_CONFIGURING = EVENT_PA_OFF,
            EN_KD1 = EVENT_DGTL_CH_TX_CMD_ON,
            EN_KD2 = EVENT_DGTL_CH_TX_CMD_OFF,
            KD1 = EVENT_DGTL_CH_RX_OWN_CMD_ON,
            KD2 = EVENT_DGTL_CH_RX_OWN_CMD_OFF,
            EN_SETTINGS_IDENTICAL_ADDITIONAL_CHANNEL = EVENT_DGTL_CH_RX_RELAYING_CMD_ON,
            EN_CHANGE_SETTING = EVENT_DGTL_CH_RX_RELAYING_CMD_OFF,
            EN_FAULT_WORD = 0x7F,   // слово неисправности: бит 7 hb_add_ie - появилась/пропала
        }

        /// <summary>
        /// Версия обобщённой части настроек (StructuresVersion.GetGeneralizedSettingsVer).
        /// </summary>
        public enum GeneralizedSettingsVer
        {
            SETTINGS_VER_N0 = 0,
            SETTINGS_VER_N1 = 1,
        }

        /// <summary>
        /// Временные параметры состояния ЛУ, показываемые на странице калибровок.
        /// </summary>
        public enum t_lpa_work_manager_state_cond
        {
            t_1_ton_1,
            t_1_tpause,
            t_2_ton_2,
            t_2_tpause,
        }

        #region Цифровой канал
        public enum t_d_ch_proto : byte
        {
            DGTL_CH_PROTO_NONE = 0,
            DGTL_CH_CEDAR1DOCL_PROTO = 1,
            DGTL_CH_FRAMER_PROTO = 2,
            DGTL_CH_CEDAR2DOCL_PROTO = 3,
            DGTL_CH_CH1CEDAR1DOCL_CH2FRAMER_PROTO = 4,
        }

        public enum t_d_ch_coding_types : byte
        {
            S_PDH_CODING_TYPE_NONE = 0,
            S_PDH_CODING_TYPE_HDB3 = 1,
            S_PDH_CODING_TYPE_AMI = 2,
            S_PDH_CODING_TYPE_CMI = 3,
            S_PDH_CODING_TYPE_NRZ = 4,
        }

        public enum t_d_ch_line_types : byte
        {
            S_PDH_LINE_TYPE_NONE = 0,
            S_PDH_LINE_TYPE_OPTIC = 1,
            S_PDH_LINE_TYPE_COOPPER = 2,
        }

        public enum t_d_ch_mstr_slv_conf : byte
        {
            S_PDH_MSTR_SLV_CONF_SLV = 0,
            S_PDH_MSTR_SLV_CONF_MSTR = Device_t.S_PDH_MSTR_SLV_CONF_MSTR,
        }

        /// <summary>
        /// Длительность команды цифрового канала (двухбитовый код).
        /// </summary>
        public enum t_com_drtn_d_ch : byte
        {
            COM_DRTN_D_CH_50MS = 0,
            COM_DRTN_D_CH_100MS = 1,
            COM_DRTN_D_CH_CONT = 2,
        }
        #endregion

        #region МЭК 61850 COMTRADE
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_comtrade_osc_channels_v2_settings
        {
            public UInt32 ChannelsMask;     // каналы группы, по биту на канал
            public byte Type;
            public UInt32 Edge;             // фронт срабатывания, по биту на канал
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_comtrade_osc_channels_v1_settings
        {
            public UInt32 ChannelsMask;
            public byte Type;
            public byte Edge;               // 1 - по фронту для всех каналов группы
        }
        #endregion

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_device_phy_settings
        {
            public byte speed;
            public byte duplex;
        }

        /// <summary>
        /// Настройки ЦКК, версия 0; crc - по всем байтам, кроме двух последних.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_ccm_settings
        {
            [attrFieldObj(enum_ccm_settings_identity.DEV_VERSION)]
            public UInt16 dev_version;                         // версия устройства

            [attrFieldObj(CommonPartSettingsEnum.FAULT_SCENARIO)]
            public byte fault_scenario;                        // сценарий отработки неисправностей

            [attrFieldObj(CommonPartSettingsEnum.LOCATION)]
            public byte location_in_cbnt;                      // расположение в ЦБНТ

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public Byte[] reserve;                             // резерв

            [attrFieldObj(enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO)]
            public Byte cmds_process_scenario;                 // сценарий обработки команд

            [attrFieldObj(enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT)]
            public UInt32 global_alrm_sett;                    // глобальная настройка сигнализации

            [attrFieldIgnoreWhenCompare(true)]
            public UInt16 crc;
        }

        /// <summary>
        /// Настройки блока COMMON старого формата: список утилит (32) и их настройки (256 байт).
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_cmmn_dev_settings
        {
            public UInt16 dev_version;
            [MarshalAs(UnmanagedType.Struct)]
            public t_profile_exe_pa_struct profile_exe_pa;
            public byte fault_scenario;
            public byte location_in_cbnt;
            public byte cmds_process_scenario;
            public UInt32 global_alrm_sett;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] Utilities_list;
            [MarshalAs(UnmanagedType.Struct)]
            public t_cmmn_dev_utilities Utilities;
            public UInt16 crc;
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_cmmn_dev_utilities
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public byte[] ByteArr;
        }

        [Serializable]
        public struct t_common_dev_settings_serializable
        {
            public t_cmmn_dev_settings data;
            public CommonDevUtilityDesc.t_common_device_desc description;
        }

        #region Контексты сети
        /// <summary>
        /// Заголовок контекста без массивов; размер - 8 байт.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_cbnt_ntwrk_context_MAXmm_MAXerm_unfxd_size
        {
            public UInt16 size;
            public byte mm_dev_amount;
            public byte erm_dev_amount;
            public byte pckt_type;
            public byte state;
            public byte dev_add;
            public byte dev_type;
        }

        /// <summary>
        /// Контекст сети с ЦКК, двумя RXTX и COMMON: поля t_cbnt_ntwrk_context_MAXmm_MAXerm, затем адрес ведущего, подтип и качество связи до остальных блоков.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_2rx_MAXcmmn
        {
            public UInt16 size;
            public byte mm_dev_amount;
            public byte erm_dev_amount;
            public byte pckt_type;
            public byte state;
            public byte dev_add;
            public byte dev_type;
            [attrFieldDescription("Передано пакетов")]
            [attrFieldIgnoreWhenCompare(true)]
            public UInt32 tx_pckt;
            [attrFieldDescription("Принято пакетов")]
            public UInt32 proto_pckt;
            public UInt32 proto_err;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U4)]
            public UInt32[] proto_err_in1000sec;
            public UInt32 cbnt_ntwrk_err;
            public UInt32 cbnt_ntwrk_crc_err;
            public UInt32 cbnt_ntwrk_usart_err;
            [attrFieldDescription("Качество связи")]
            public float link_quality_curr;
            public float link_quality_previous;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12, ArraySubType = UnmanagedType.U4)]
            public UInt32[] tx_bc_pckt_mm;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12, ArraySubType = UnmanagedType.U4)]
            public UInt32[] tx_bc_pckt_erm;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12, ArraySubType = UnmanagedType.U4)]
            public UInt32[] cnt_noansw_mm;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12, ArraySubType = UnmanagedType.U4)]
            public UInt32[] cnt_noansw_erm;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            public float[] qual_mm;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            public float[] qual_erm;
            public byte curr_to_dev_add;
            public UInt32 flags;
            public ushort ms;
            public byte addr_dev_to_communicate;
            public byte addr_dev_cnnctd_101_mstr;
            public byte addr_cbnt_ntwrk_mstr;   // адрес ведущего устройства сети
            public byte dev_subtype;            // подтип устройства этого контекста
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public float[] qual_rx;        // качество связи до каждого устройства RXTX
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            public float[] qual_cmmn;      // качество связи до каждого устройства COMMON
            public float qual_ccm;         // качество связи до ЦКК
        }

        /// <summary>
        /// То же с четырьмя RXTX.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_4rx_MAXcmmn
        {
            public UInt16 size;
            public byte mm_dev_amount;
            public byte erm_dev_amount;
            public byte pckt_type;
            public byte state;
            public byte dev_add;
            public byte dev_type;
            [attrFieldDescription("Передано пакетов")]
            [attrFieldIgnoreWhenCompare(true)]
            public UInt32 tx_pckt;
            [attrFieldDescription("Принято пакетов")]
            public UInt32 proto_pckt;
            public UInt32 proto_err;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U4)]
            public UInt32[] proto_err_in1000sec;
            public UInt32 cbnt_ntwrk_err;
            public UInt32 cbnt_ntwrk_crc_err;
            public UInt32 cbnt_ntwrk_usart_err;
            [attrFieldDescription("Качество связи")]
            public float link_quality_curr;
            public float link_quality_previous;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12, ArraySubType = UnmanagedType.U4)]
            public UInt32[] tx_bc_pckt_mm;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12, ArraySubType = UnmanagedType.U4)]
            public UInt32[] tx_bc_pckt_erm;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12, ArraySubType = UnmanagedType.U4)]
            public UInt32[] cnt_noansw_mm;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12, ArraySubType = UnmanagedType.U4)]
            public UInt32[] cnt_noansw_erm;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            public float[] qual_mm;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            public float[] qual_erm;
            public byte curr_to_dev_add;
            public UInt32 flags;
            public ushort ms;
            public byte addr_dev_to_communicate;
            public byte addr_dev_cnnctd_101_mstr;
            public byte addr_cbnt_ntwrk_mstr;   // адрес ведущего устройства сети
            public byte dev_subtype;            // подтип устройства этого контекста
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public float[] qual_rx;        // качество связи до каждого устройства RXTX
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            public float[] qual_cmmn;      // качество связи до каждого устройства COMMON
            public float qual_ccm;         // качество связи до ЦКК
        }

        /// <summary>
        /// То же для ведущего ЦКК с двумя ведомыми.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_cbnt_ntwrk_context_MAXmm_MAXerm_ccm_mstr_2slaves_4rx_MAXcmmn
        {
            public UInt16 size;
            public byte mm_dev_amount;
            public byte erm_dev_amount;
            public byte pckt_type;
            public byte state;
            public byte dev_add;
            public byte dev_type;
            [attrFieldDescription("Передано пакетов")]
            [attrFieldIgnoreWhenCompare(true)]
            public UInt32 tx_pckt;
            [attrFieldDescription("Принято пакетов")]
            public UInt32 proto_pckt;
            public UInt32 proto_err;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U4)]
            public UInt32[] proto_err_in1000sec;
            public UInt32 cbnt_ntwrk_err;
            public UInt32 cbnt_ntwrk_crc_err;
            public UInt32 cbnt_ntwrk_usart_err;
            [attrFieldDescription("Качество связи")]
            public float link_quality_curr;
            public float link_quality_previous;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12, ArraySubType = UnmanagedType.U4)]
            public UInt32[] tx_bc_pckt_mm;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12, ArraySubType = UnmanagedType.U4)]
            public UInt32[] tx_bc_pckt_erm;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12, ArraySubType = UnmanagedType.U4)]
            public UInt32[] cnt_noansw_mm;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12, ArraySubType = UnmanagedType.U4)]
            public UInt32[] cnt_noansw_erm;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            public float[] qual_mm;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            public float[] qual_erm;
            public byte curr_to_dev_add;
            public UInt32 flags;
            public ushort ms;
            public byte addr_dev_to_communicate;
            public byte addr_dev_cnnctd_101_mstr;
            public byte addr_cbnt_ntwrk_mstr;   // адрес ведущего устройства сети
            public byte dev_subtype;            // подтип устройства этого контекста
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public float[] qual_rx;        // качество связи до каждого устройства RXTX
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            public float[] qual_cmmn;      // качество связи до каждого устройства COMMON
            public float qual_ccm;         // качество связи до ЦКК
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public float[] qual_ccm_slaves; // качество связи до двух ведомых ЦКК
        }
        #endregion
    }
}

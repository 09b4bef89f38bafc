using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CommClassLib.Utils;
using CommClassLib.Reflection;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
       
        /// <summary>
        /// There is no StructLayout here, so the default sequential layout applies. Every field
        /// below is a UInt32, so default packing adds no padding. 32 inline entries of 36 bytes
        /// give 1152 bytes.
        /// </summary>
        public struct server61850_dbg_monitor 
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public server61850_dbg_monitor_sub[] subs_info;
        }

        /// <summary>
        /// Nine UInt32 at offsets 0, 4, … 32, making 36 bytes per entry. Order matters because
        /// entries are read positionally.
        /// </summary>
        public struct server61850_dbg_monitor_sub
        {
            public UInt32 state;
            public UInt32 gMissed;
            public UInt32 rData3;
            public UInt32 rCmd;
            public UInt32 curStNum;
            public UInt32 curSqNum;
            public UInt32 rErrors;
            public UInt32 rData8;
            public UInt32 rData9;
        }

        /// <summary>
        /// Every member has an explicit value, 0 to 36 with no gaps. Reordering members therefore
        /// leaves the numbers unchanged, and a new member needs a new explicit value.
        /// </summary>
        public enum t_CommonDevUtilityNum
        {
            U_ENUM_NONE = 0,
            U_ENUM_SYS_PWR_CNTRL = 1,
            U_ENUM_FRAM_SPI = 2,
            U_ENUM_RTC = 3,
            U_ENUM_RELAY_SPI_DRIVER = 4,
            U_ENUM_RELAY_PWR_MANAGEMENT = 5,
            U_ENUM_EXTERNAL_WATCH_DOG = 6,
            U_ENUM_SEVEN_SEG_INDI = 7,
            U_ENUM_DBG_LEDS = 8,
            U_ENUM_INPUTS_STATE_SCAN = 9,
            U_ENUM_INPUTS_SELFTEST = 10,
            U_ENUM_INPUTS_VOL_CNTRL = 11,
            U_ENUM_INPUTS_SHORT_CIRCUIT_CNTRL = 12,
            U_ENUM_USART_IEC_101 = 13,
            U_ENUM_ALARM_RELAY = 14,
            U_ENUM_DRIVERS_TLC59213_MANAGER = 15,
            U_ENUM_FPA_INDI = 16,
            U_ENUM_BUTTONS_MANAGER = 17,
            U_ENUM_BUFFERS_MC74AC245DT_MANAGER = 18,
            U_ENUM_INPUT_PINS_MANAGER = 19,
            U_ENUM_LEDS_ON_DRIVERS = 20,
            U_ENUM_LCD_WH2004A = 21,
            U_ENUM_FPA_LCD = 22,
            U_ENUM_ACCESS_STICK = 23,
            U_ENUM_THERMOMETER_DS18B20 = 24,
            U_ENUM_ADC_MANAGER = 25,
            U_ENUM_FREQUENCY_MEASUREMENT = 26,
            U_ENUM_LPA_WORK_MANAGER = 27,
            U_ENUM_VAL_IN_CHAR_ARR_MNGR = 28,
            U_ENUM_LPA_PC_CONNECTION = 29,
            U_ENUM_DIGITAL_JUNCTION = 30,
            U_ENUM_E1_ON_PEF2256 = 31,
            U_ENUM_INTERNAL_WATCHDOG = 32,
            U_ENUM_ETHERNET_COMM = 33,
            U_ENUM_FPGA_COMM = 34,
            U_ENUM_BOARD_FUNCTIONAL_CONTROL = 35,
            U_ENUM_DDS_AD9833 = 36
        }

        /// <summary>
        /// Pack = 1 makes this exactly 256 bytes, with Size at offset 0 and ByteArr at 2. ByteArr
        /// must be allocated with 254 elements: a shorter array makes Marshal.StructureToPtr throw.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_CommonDevSettingUtility
        {
            public UInt16 Size;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 254, ArraySubType = UnmanagedType.U1)]
            public byte[] ByteArr;
        }

        /// <summary>  
        /// Основнеая настройка DGTL канала 
        /// </summary>
        /// v000 - версия
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct rx_tx_dgtl_sett_t_v000
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_TYPE)]
            public byte[] channels_types;      

            /// <summary>
            /// 4 + 228 = 232 bytes in all. channels_types and reserve must be allocated at exactly
            /// these lengths to marshal.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 228)]
            public byte[] reserve;
        }

        /// <summary>  
        /// Основнеая настройка DGTL канала 
        /// </summary>
        /// v0001 - версия
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct rx_tx_dgtl_sett_t_v001
        {         
            /// <summary>
            /// Two per-channel records back to back, so this struct is twice the size of
            /// dgtl_ch_sett_t. Unlike v000 it has no reserve tail.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_TYPE)]
            public dgtl_ch_sett_t[] by_channel;
        }

        /// <summary>  
        /// Основнеая настройка DGTL канала 
        /// </summary>
        /// v003 - версия
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct rx_tx_dgtl_sett_t_v003
        {
            /// <summary>
            /// Two dgtl_ch_sett_t_3 records back to back. The size follows that element type, not
            /// the v001 one.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.CHN_TYPE)]
            public dgtl_ch_sett_t_3[] by_channel;
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct rxtx_d_ch_com_drtn_flags_t
        {
            /// <summary>
            /// Four UInt32 give 128 flag bits. crc follows at offset 16 with no padding, for 18
            /// bytes in all.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.COM_DRTN)]
            public UInt32[] flags;        // Включить\Отключить соответствующую команду из общего списка ОК
            [attrFieldObj(enum_rxtx_dgtl_settings_identity.COM_DRTN_CRC)]
            public UInt16 crc;
        }

        /// <summary>  
        /// Основнеая настройка HF каналов - "Время передачи" часть "Приём". 
        /// </summary>
        // Временно доступна только для отображения
        // для разных ЦОВов положение переменных разлилчается.
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct rx_tx_hf_sett_t
        {
            /// <summary>  
            /// Массив приоритетов передачи для отдельных команд
            /// Размер - 64 ячеек по 8 бит. 
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [attrFieldObj(enum_rxtx_hf_settings_identity.COMMAND_TX_PRIO)]
            public byte[] tx_com_prio;           // Приоритет ком для передачи OK
            [attrFieldObj(enum_rxtx_hf_settings_identity.FREQUENCY_TX)]
            public UInt32 frequency_tx;          // Частота передачи (для передачи) 
            [attrFieldObj(enum_rxtx_hf_settings_identity.FREQUENCY_RX)]
            public UInt32 frequency_rx;          // Частота передачи (для приёма) 
            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_TRESHOLD)]
            public byte guard_treshold;           // Порог передачки траспортного сигнала OK

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN)]
            public byte[] tx_com_flags_drtn;       // Включить\Отключить соответствующую команду из общего списка ОК
            [attrFieldObj(enum_rxtx_hf_settings_identity.TRANSMISSION_LEVEL)]
            public byte transmission_level;       // Уровень передачи
            /// <summary>  
            /// Номер плана частот 
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM)]
            public byte frequency_plan_num;
            [attrFieldObj(enum_rxtx_hf_settings_identity.CHANNEL_TYPE)]
            public byte ch_type;                  // Тип передачи(простирие/полудуплекс)

            /// <summary>  
            /// Регулируемый порог несущей вниз
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_MARGIN_WARN)]
            public byte guard_margin_warn;        // Порого несущей - Порог поддержания неисправности 

            /// <summary>  
            /// Постоянный порог несущей вниз
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_MARGIN_FAULT)]
            public byte guard_margin_fault;       // Порого несущей - Порог возникновения неисправности

            /// <summary>
            /// With Pack = 1 this float sits at offset 142, off a 4-byte boundary, and the
            /// marshaller copies it in place. Earlier offsets: tx_com_prio 0–63, frequency_tx 64,
            /// frequency_rx 68, guard_treshold 72, tx_com_flags_drtn 73–136, then single bytes at
            /// 137–141. rx_prg_att is at 146 and the 21-byte ex1_dsp_settings (14 tx + 6 rx + 1
            /// key) is at 147. That makes 168 bytes in all.
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_POW_SENSE_LVL)]
            public float rx_guard_pow_sense_lvl;

            /// <summary>  
            /// Управляемый программно предусилитель
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.PRG_ATT)]
            public byte rx_prg_att;

            /// <summary>  
            /// Подстройка коэффициентов DSP(DDS_PHASE_REG0, DDS_PHASE_REG2) и частоты
            /// в зависимости от режима работы канала передачи.
            /// </summary>
            [MarshalAs(UnmanagedType.Struct)]
            public s_ex1_dsp_settings ex1_dsp_settings;

        }

        /// <summary>  
        /// Основнеая настройка HF каналов - "Время передачи" часть "Передача". 
        /// </summary>
        // Временно доступна только для отображения
        // для разных ЦОВов положение переменных разлилчается.
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct rx_tx_hf_sett_t_v000
        {
            /// <summary>  
            /// Массив приоритетов передачи для отдельных команд
            /// Размер - 64 ячеек по 8 бит. 
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [attrFieldObj(enum_rxtx_hf_settings_identity.COMMAND_TX_PRIO)]
            public byte[] tx_com_prio;           // Приоритет ком для передачи OK

            /// <summary>
            /// frequency_tx at 64 and frequency_rx at 68 are the same in every HF settings version.
            /// The versions first differ at offset 140.
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.FREQUENCY_TX)]
            public UInt32 frequency_tx;          // Частота передачи (для передачи) 

            [attrFieldObj(enum_rxtx_hf_settings_identity.FREQUENCY_RX)]
            public UInt32 frequency_rx;          // Частота передачи (для приёма) 

            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_TRESHOLD)]
            public byte guard_treshold;           // Порог передачки траспортного сигнала OK

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN)]
            public byte[] tx_com_flags_drtn;     // Включить\Отключить соответствующую команду из общего списка ОК 

            [attrFieldObj(enum_rxtx_hf_settings_identity.TRANSMISSION_LEVEL)]
            public byte transmission_level;       // Уровень передачи 

            /// <summary>  
            /// Номер плана частот 
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM)]
            public byte frequency_plan_num;
            [attrFieldObj(enum_rxtx_hf_settings_identity.CHANNEL_TYPE)]
            public byte ch_type;                  // Тип передачи(простирие/полудуплекс) 

            /// <summary>
            /// This 64-byte array exists only in v000. It pushes every later field 64 bytes further
            /// than in rx_tx_hf_sett_t and v001. Reading one version's bytes with another version's
            /// struct therefore misreads everything from offset 140 on.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_COM_FLAG_SET)]
            public byte[] rx_com_flags_set;      // Включить\Отключить соответствующую команду из общего списка ОК 

            /// <summary>  
            /// Регулируемый порог несущей вниз
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_MARGIN)]
            public byte guard_margin;        // Порого несущей - Порог возникновения неисправности            

            /// <summary>  
            /// Регулируемый порог несущей вниз
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.PERM_GUARD_MARGIN_DROP)]
            public byte permssbl_guard_margin_drop;

            /// <summary>
            /// Because of rx_com_flags_set this float lands at offset 206 instead of 142.
            /// rx_prg_att is at 210 and ex1_dsp_settings at 211, so v000 is 232 bytes in all.
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_POW_SENSE_LVL)]
            public float rx_guard_pow_sense_lvl;

            /// <summary>  
            /// Управляемый программно предусилитель
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.PRG_ATT)]
            public byte rx_prg_att;

            /// <summary>  
            /// Подстройка коэффициентов DSP(DDS_PHASE_REG0, DDS_PHASE_REG2) и частоты
            /// в зависимости от режима работы канала передачи.
            /// </summary>
            [MarshalAs(UnmanagedType.Struct)]
            public s_ex1_dsp_settings_v000 ex1_dsp_settings;
        }

        /// <summary>  
        /// Основнеая настройка HF каналов - "Время передачи" часть "Передача". 
        /// </summary>
        // Временно доступна только для отображения
        // v001 - версия , для разных ЦОВов положение переменных разлилчается.
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct rx_tx_hf_sett_t_v001
        {
            /// <summary>  
            /// Массив приоритетов передачи для отдельных команд
            /// Размер - 64 ячеек по 8 бит. 
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [attrFieldObj(enum_rxtx_hf_settings_identity.COMMAND_TX_PRIO)]
            public byte[] tx_com_prio;           // Приоритет ком для передачи OK

            [attrFieldObj(enum_rxtx_hf_settings_identity.FREQUENCY_TX)]
            public UInt32 frequency_tx;          // Частота передачи (для передачи) 

            [attrFieldObj(enum_rxtx_hf_settings_identity.FREQUENCY_RX)]
            public UInt32 frequency_rx;          // Частота передачи (для приёма) 

            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_TRESHOLD)]
            public byte guard_treshold;           // Порог передачки траспортного сигнала OK

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_COM_FLAGS_DRTN)]
            public byte[] tx_com_flags_drtn;     // Включить\Отключить соответствующую команду из общего списка ОК 

            [attrFieldObj(enum_rxtx_hf_settings_identity.TRANSMISSION_LEVEL)]
            public byte transmission_level;       // Уровень передачи 

            /// <summary>  
            /// Номер плана частот 
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.FREQ_PLAN_NUM)]
            public byte frequency_plan_num;
            [attrFieldObj(enum_rxtx_hf_settings_identity.CHANNEL_TYPE)]
            public byte ch_type;                  // Тип передачи(простирие/полудуплекс) 

            /// <summary>  
            /// Регулируемый порог несущей вниз
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_MARGIN_WARN)]
            public byte guard_margin_warn;        // Порого несущей - Порог поддержания неисправности 

            /// <summary>  
            /// Регулируемый порог несущей вниз
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_MARGIN_FAULT)]
            public byte guard_margin_fault;       // Порого несущей - Порог возникновения неисправности

            /// <summary>
            /// Byte for byte this matches rx_tx_hf_sett_t: the float is at 142, ex1_dsp_settings at
            /// 147, and the total is 168 bytes.
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.GUARD_POW_SENSE_LVL)]
            public float rx_guard_pow_sense_lvl;

            /// <summary>  
            /// Управляемый программно предусилитель
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.PRG_ATT)]
            public byte rx_prg_att;

            /// <summary>  
            /// Подстройка коэффициентов DSP(DDS_PHASE_REG0, DDS_PHASE_REG2) и частоты
            /// в зависимости от режима работы канала передачи.
            /// </summary>
            [MarshalAs(UnmanagedType.Struct)]
            public s_ex1_dsp_settings_v001 ex1_dsp_settings;
        }

        /// <summary>  
        /// Калибровочные параметры операционого усилителя DSP на приёмном тракте HF каналов 
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct rxtx_hf_rx_calib_t
        {
            /// <summary>
            /// Same field order and 6-byte size as s_ex1_rx_dsp_settings, so the two line up byte
            /// for byte.
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_FREQ_SHIFT)]
            public Int16 freq_shift;         // Сдвиг частоты (Тиков аккумулятором) 
            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_DDS_PHASE_REG0CORR)]
            public Int16 dds_phase_reg0corr;     // Регистр фазы передачи ОУ
            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_DDS_PHASE_REG2CORR)]
            public Int16 dds_phase_reg2corr;     // Регистр фазы приёма ОУ 
        }

        /// <summary>  
        /// Калибровочные параметры операционого усилителя DSP на передающем тракте HF каналов 
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct rxtx_hf_tx_calib_t
        {
            /// <summary>
            /// The floats come first here, at offsets 0 and 4, with freq_shift at 8.
            /// s_ex1_tx_dsp_settings holds the same five values but puts the Int16 fields first and
            /// scale_i at 6. Both structs are 14 bytes, so a raw byte copy from one into the other
            /// would put every field in the wrong place. Copy them field by field.
            /// </summary>
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_SCALE_I)]
            public float scale_i;            // Коэффициент усиления канала I  
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_SCALE_Q)]
            public float scale_q;            // Коэффициент усиления канала Q
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_FREQ_SHIFT)]
            public Int16 freq_shift;         // Сдвиг частоты (Тиков аккумулятором) 
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_DDS_PHASE_REG0CORR)]
            public Int16 dds_phase_reg0corr;     // Регистр фазы передачи ОУ
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_DDS_PHASE_REG2CORR)]
            public Int16 dds_phase_reg2corr;     // Регистр фазы приёма ОУ
        }

        /*
         * Подстройка коэффициентов DSP(DDS_PHASE_REG0, DDS_PHASE_REG2) и частоты
         * в зависимости от режима работы канала передачи.
         */
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct s_ex1_rx_dsp_settings
        {
            /// Сдвиг частоты к номинальной 
            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_FREQ_SHIFT)]
            public Int16 freq_shift;         // [tick]
            /// Регистр фазы приёма ОУ
            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_DDS_PHASE_REG0CORR)]
            public Int16 dds_phase_reg0corr;     // [tick]
            /// Регистр фазы приёма ОУ
            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_DDS_PHASE_REG2CORR)]
            public Int16 dds_phase_reg2corr;     // [tick]

        };

        /*
         * Подстройка коэффициентов DSP(DDS_PHASE_REG0, DDS_PHASE_REG2) и частоты
         * в зависимости от режима работы канала передачи.
         */
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct s_ex1_rx_dsp_settings_v000
        {

            /// Сдвиг частоты к номинальной 
            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_FREQ_SHIFT)]
            public Int16 freq_shift;         // [tick]
            /// Регистр фазы приёма ОУ
            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_DDS_PHASE_REG0CORR)]
            public Int16 dds_phase_reg0corr;     // [tick]
            /// Регистр фазы приёма ОУ
            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_DDS_PHASE_REG2CORR)]
            public Int16 dds_phase_reg2corr;     // [tick]
        };

        /*
         * Подстройка коэффициентов DSP(DDS_PHASE_REG0, DDS_PHASE_REG2) и частоты
         * в зависимости от режима работы канала передачи.
         */
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct s_ex1_rx_dsp_settings_v001
        {

            /// Сдвиг частоты к номинальной 
            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_FREQ_SHIFT)]
            public Int16 freq_shift;         // [tick]
            /// Регистр фазы приёма ОУ
            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_DDS_PHASE_REG0CORR)]
            public Int16 dds_phase_reg0corr;     // [tick]
            /// Регистр фазы приёма ОУ
            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_DDS_PHASE_REG2CORR)]
            public Int16 dds_phase_reg2corr;     // [tick]
        };

        /*
         * Подстройка коэффициентов DSP(DDS_PHASE_REG0, DDS_PHASE_REG2) и частоты
         * в зависимости от режима работы канала передачи.
         */
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct s_ex1_tx_dsp_settings
        {

            /// Сдвиг частоты к номинальной 
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_FREQ_SHIFT)]
            public Int16 freq_shift;         // [tick]
            /// Регистр фазы передачи ОУ
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_DDS_PHASE_REG0CORR)]
            public Int16 dds_phase_reg0corr;     // [tick]
            // Регистр фазы приёма ОУ
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_DDS_PHASE_REG2CORR)]
            public Int16 dds_phase_reg2corr;     // [tick]
            /// Коэффициент усиления канала I
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_SCALE_I)]
            public float scale_i;            // коэффициент 
            /// Коэффициент усиления канала Q
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_SCALE_Q)]
            public float scale_q;            // коэффициент

        };

        /*
         * Подстройка коэффициентов DSP(DDS_PHASE_REG0, DDS_PHASE_REG2) и частоты
         * в зависимости от режима работы канала передачи.
         */
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct s_ex1_tx_dsp_settings_v000
        {
            /// Сдвиг частоты к номинальной 
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_FREQ_SHIFT)]
            public Int16 freq_shift;         // [tick]
            /// Регистр фазы передачи ОУ
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_DDS_PHASE_REG0CORR)]
            public Int16 dds_phase_reg0corr;     // [tick]
            /// Регистр фазы приёма ОУ
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_DDS_PHASE_REG2CORR)]
            public Int16 dds_phase_reg2corr;     // [tick]
            /// Коэффициент усиления канала I
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_SCALE_I)]
            public float scale_i;            // коэффициент 
            /// Коэффициент усиления канала Q
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_SCALE_Q)]
            public float scale_q;            // коэффициент

        };

        /*
         * Подстройка коэффициентов DSP(DDS_PHASE_REG0, DDS_PHASE_REG2) и частоты
         * в зависимости от режима работы канала передачи.
         */
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct s_ex1_tx_dsp_settings_v001
        {
            /// Сдвиг частоты к номинальной 
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_FREQ_SHIFT)]
            public Int16 freq_shift;         // [tick]
            /// Регистр фазы передачи ОУ
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_DDS_PHASE_REG0CORR)]
            public Int16 dds_phase_reg0corr;     // [tick]
            /// Регистр фазы приёма ОУ
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_DDS_PHASE_REG2CORR)]
            public Int16 dds_phase_reg2corr;     // [tick]
            /// Коэффициент усиления канала I
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_SCALE_I)]
            public float scale_i;            // коэффициент 
            /// Коэффициент усиления канала Q
            [attrFieldObj(enum_rxtx_hf_settings_identity.TX_SCALE_Q)]
            public float scale_q;            // коэффициент

        };

        /*
         * Подстройка коэффициентов DSP(DDS_PHASE_REG0, DDS_PHASE_REG2) и частоты
         * в зависимости от режима работы канала передачи.
         */
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct s_ex1_dsp_settings
        {
            /// Параметры передачи
            [MarshalAs(UnmanagedType.Struct)]
            public s_ex1_tx_dsp_settings tx;
            /// Параметры приёма
            [MarshalAs(UnmanagedType.Struct)]
            public s_ex1_rx_dsp_settings rx;

            /// Ключ приёма передачи
            public byte rxtx_mode_key;

        };

        /*
         * Подстройка коэффициентов DSP(DDS_PHASE_REG0, DDS_PHASE_REG2) и частоты
         * в зависимости от режима работы канала передачи.
         */
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct s_ex1_dsp_settings_v000
        {
            /// Параметры передачи
            [MarshalAs(UnmanagedType.Struct)]
            public s_ex1_tx_dsp_settings_v000 tx;
            /// Параметры приёма
            [MarshalAs(UnmanagedType.Struct)]
            public s_ex1_rx_dsp_settings_v000 rx;
            /// Ключ приёма передачи
            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_TX_MODE_KEY)]
            public byte rxtx_mode_key;

        };

        /*
         * Подстройка коэффициентов DSP(DDS_PHASE_REG0, DDS_PHASE_REG2) и частоты
         * в зависимости от режима работы канала передачи.
         */
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct s_ex1_dsp_settings_v001
        {
            /// Параметры передачи
            [MarshalAs(UnmanagedType.Struct)]
            public s_ex1_tx_dsp_settings_v001 tx;
            /// Параметры приёма
            [MarshalAs(UnmanagedType.Struct)]
            public s_ex1_rx_dsp_settings_v001 rx;
            /// Ключ приёма передачи
            [attrFieldObj(enum_rxtx_hf_settings_identity.RX_TX_MODE_KEY)]
            public byte rxtx_mode_key;

        };

        /// <summary>
        /// Pack = 1 record. num_ev is at 0, the three element bytes at 2–4 and time at 5. jrnl_num
        /// and crc follow time directly with no padding.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_Event
        {
            public UInt16 num_ev;      // номер события
            /// <summary>
            /// The element address is split over two bytes, high byte first. For example, hb_add_ie
            /// = 0x12 and lb_add_ie = 0x34 give 0x1234. Held as two bytes, the order is fixed by
            /// the layout rather than by host endianness.
            /// </summary>
            public byte hb_add_ie;     // старший байт адреса информационного элемента 
            public byte lb_add_ie;     // младший байт адреса информационного элемента 
            public byte obj_ie;        // состояние объекта
            [MarshalAs(UnmanagedType.Struct)]
            public sCP56 time;         // метка времени
	        public byte jrnl_num;      // номер журнала, хранящего события
            public UInt16 crc;			// CRC события
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_cbnt_info_struct
        {
            /// <summary>
            /// StructLayout gives no CharSet, so the default Ansi applies. Each char here marshals
            /// as one byte through the system ANSI code page, and characters that code page lacks
            /// do not round-trip. Marshalling also needs each array allocated at exactly its
            /// SizeConst length. The six labels take 10 + 5 × 16 = 90 bytes.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public char[] cbnt_num_lbl;             // номер стойки
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public char[] cbnt_place_lbl;           // объект (место)
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public char[] cbnt_worker_name;         // Имя
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public char[] cbnt_worker_surname;      // Фамилия
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public char[] cbnt_worker_patronym;     // Отчество
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public char[] cbnt_company_lbl;         // Организация
            /// <summary>
            /// time starts at offset 90. If sCP56 is 7 bytes, as the note says, crc sits at 97 and
            /// the whole record is 99 bytes.
            /// </summary>
            [MarshalAs(UnmanagedType.Struct)]
            public Utils.sCP56 time;		                 // 7 байт	метка времени
            public UInt16 crc;			                // CRC CRC ячейки памяти
        }

        /// <summary>
        /// Pack = 1 layout of 345 bytes. Everything up to qual_erm falls on 4-byte boundaries.
        /// After the one-byte curr_to_dev_add at 336, the later multi-byte fields are unaligned.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_cbnt_ntwrk_context_MAXmm_MAXerm
        {
            public UInt16 size;               // сумма 16 бит всех байт
            public byte mm_dev_amount;        // количество устройств MM         
            /// <summary>
            /// The per-device arrays below always have 12 slots, whatever these counts say. A count
            /// above 12 has no slot to index.
            /// </summary>
            public byte erm_dev_amount;       // количество устройств ERM, таким образом оба эти параметр определяют размер массива 

            public byte pckt_type;            // тип пакета
            public byte state;                // состояние в сети
            public byte dev_add;              // номер устройства этого контекста
            public byte dev_type;             // тип устройства этого контекста
            [attrFieldDescription("Передано пакетов")]
            [attrFieldIgnoreWhenCompare(true)]
            public UInt32 tx_pckt; //idescr:Передано пакетов:idesrc
            [attrFieldDescription("Принято пакетов")]
            public UInt32 proto_pckt;         // число принятых пакетов
            public UInt32 proto_err;          // число потерянных пакетов
            /// <summary>
            /// Worked example: entries of 3 and 5 give 8 missed packets over the last 1000 seconds.
            /// The array marshals as exactly two UInt32, 8 bytes at offset 20.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.U4)]
            public UInt32[] proto_err_in1000sec;     // массив последних двух независимых по времени 16 битных счётчиков прпоущенных пакетов (от ЦОВ). их суммирование позволяет получить число прпоущенных пакетов за 1000 секунд. это используется для расчёта публичных параметров канала на странице "Резервированный канал"

            public UInt32 cbnt_ntwrk_err;       // число ошибок при работе с цновом
            public UInt32 cbnt_ntwrk_crc_err;   // число ошибок crc при работе с цновом         
            public UInt32 cbnt_ntwrk_usart_err;   // число ошибок при передачи через UART/FT-LAN

            /// <summary>
            /// In this context must receive all linkquality value
            /// </summary>
            [attrFieldDescription("Качество связи")]
            public float link_quality_curr;        // качество связи                         ///<===
            public float link_quality_previous;        // качество связи                      ///<===

            /// <summary>
            /// Each of the six per-device arrays is 12 four-byte entries, 48 bytes. tx_bc_pckt_mm
            /// starts at 48, tx_bc_pckt_erm at 96, cnt_noansw_mm at 144, cnt_noansw_erm at 192,
            /// qual_mm at 240 and qual_erm at 288.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12, ArraySubType = UnmanagedType.U4)]
            public UInt32[] tx_bc_pckt_mm;     // число отправляемых широковещательных пакетов существующим устройствам MM, пока одно свойство не работает
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12, ArraySubType = UnmanagedType.U4)]
            public UInt32[] tx_bc_pckt_erm;    // то же самое для устройств ERM

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12, ArraySubType = UnmanagedType.U4)]
            public UInt32[] cnt_noansw_mm;     // число неответов от устройства MM. Этот массив заполняться не будет, он должен только скоординировать порядок чтения состояний в сетевом менеджере, т.к. по этому свойству состояние MM Static или MM Disabled не может считаться надёжным- всегда практически есть неответы. Пока неответы фиксировались в 2 раза чаще чем читалось состояние, в итоге состояние просто всегда было MM Static. Чтение состояния переставили выше других опросов, результатов по-прежнему нет
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12, ArraySubType = UnmanagedType.U4)]
            public UInt32[] cnt_noansw_erm;    // то же самое для устройств ERM

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            public float[] qual_mm;        // качество связи до каждого устройства MM
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            public float[] qual_erm;       // то же самое для устройств ERM

            public byte curr_to_dev_add;   // адрес по которому информация будет передана в комбинированный пакет на следующей итерации. Если он равен 0, то адрес больше не нажат.
            /// <summary>
            /// Offset 337, straight after the one-byte curr_to_dev_add, so with Pack = 1 this
            /// UInt32 is unaligned.
            /// </summary>
            public UInt32 flags; // Флаги этого контекста, просто эквивалент аналогичного свойства открытого устройства
            /// <summary>
            /// UInt16, so only 0 to 65535 milliseconds fit. ms sits at offset 341, and the two
            /// address bytes follow at 343 and 344.
            /// </summary>
            public ushort ms;              // количество прошедших миллисекунд, нужно просто для технической информации окна
            public byte addr_dev_to_communicate;  // адрес устройства цифрового канала, с которым будет осуществляться связь
            public byte addr_dev_cnnctd_101_mstr;  // адрес устройства ERM, подключённого к terminal серевр протоколу 60870-5-101 или 104 через UART/FT-LAN
        }

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct t_cbnt_key_state_struct
        {
            /// <summary>
            /// Only bytes, so no padding: exactly 12 bytes. The array must be allocated with 12
            /// elements to marshal.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            public byte[] bKey;
        }

        /// <summary>
        /// Without StructLayout and with a managed string field, this struct does not map to a
        /// fixed byte layout like the others in this file.
        /// </summary>
        public struct stFiltrationSet
        {
            public int num_event;
            public Utils.t_cbnt_ntwrk_dev_type block_type;
            public Utils.t_cbnt_ntwrk_dev_subtype block_subtype;
            public string desc;
        }
    }
}

using System;
using System.Runtime.InteropServices;
using CommClassLib.Utils;



namespace CommClassLib.Device
{
    public class UtilityHeader
    {
        /// <summary>
        /// Settings part identifiers count down from 0xFFFFFFFD. Utility function identifiers are
        /// small values. Both share one 32-bit id field.
        /// </summary>
        public enum IdStruct : UInt32
        {
            SETT_COMMON_PART_ID = 0xFFFFFFFD,               //Идентификатор общей индексированной части FLASH
            SETT_SPECIFIC_PART_ERM_ID = 0xFFFFFFFC,         //Идентификатор специфической части FLASH каналов тока
            SETT_SPECIFIC_PART_MM_ID = 0xFFFFFFFB ,          //Идентификатор специфической части FLASH каналов напряжения
            SETT_SPECIFIC_PART_RXTX_HF_ID = 0xFFFFFFFA,     //Идентификатор специфической части FLASH высокочастотных каналов
            SETT_SPECIFIC_PART_RXTX_DGTL_ID = 0xFFFFFFF9,   //Идентификатор специфической части FLASH цифровых каналов передачи данных
            SETT_SPECIFIC_PART_CCM_ID = 0xFFFFFFF8,   //Идентификатор специфической части FLASH блока ССЦ


            UTIL_RELAY_SPI_DRIVER = 0x04,                   //Идентификатор функции управления реле по SPI. Отладочная функция
            UTIL_INPUTS_STATE_SCAN = 0x09,                  //Идентификатор функции опроса состояния входных реле
            UTIL_INPUTS_SELFTEST = 0x0A,                    //Идентификатор функции тестирования входных реле
            UTIL_FPA_INDI = 0x10,                           //Идентификатор функции работы с индикацией FPA
            UTIL_LPA_WORK_MANAGER = 0x1B,                   //Идентификатор функции менеджера поведения FPA
            UTIL_PEF2256 = 0x1F,                            //Идентификатор функции работы с мостовым контроллером PEF2256
            UTIL_ETHERNET_COMM = 0x21,                      //Идентификатор функции ethernet-коммуникатора
            UTIL_KEDR2_RXTX_HF_CALIBRATION = 0x28,          //Идентификатор функции калибровки высокочастотных каналов
            UTIL_APK = 0x33,                                //Идентификатор основного ПО
            LoopTest = 0x37                                     //Идентификатор функции проверки работоспособности шлейфов (а также кроссов и реле)
        }

        /// <summary>
        /// With Pack = 1 there is no padding, so the header is 4 + 4 + 4 + 2 = 14 bytes, in the
        /// field order below.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        [Serializable]
        public struct UtilityHeaderStruct
        {
            public UInt32 part_size_t;
            public IdStruct part_id_t;
            public UInt32 part_ver_t;
            public UInt16 part_crc_t;
        }

        private UtilityHeaderStruct header = new UtilityHeaderStruct();     //заголовок утилиты
        public bool IsParsed { get; }
        public UtilityHeaderStruct Data { get { return header; } }

        public UtilityHeader(byte[] _data)
        {
            // Only an array of exactly the header size is accepted. Any other length leaves the
            // header zeroed and IsParsed false.
            if(Marshal.SizeOf(header)==_data.Length)
            {
                header = (UtilityHeaderStruct)CommonUtils.MarshallArrayToStruct(_data, 
                                    typeof(UtilityHeaderStruct));
                IsParsed = true;
            }
            else
            {
                IsParsed = false;
            }
        }

        public static int GetHeaderStructLength()
        {
            return Marshal.SizeOf(typeof(UtilityHeaderStruct));
        }
        public byte[] GetByteArray()
        {
            return CommonUtils.MarshallStructToArray(header);
        }
        /// <summary>
        /// This changes only the header held here. GetByteArray then returns the bytes with the new
        /// CRC.
        /// </summary>
        public void SetCrc(UInt16 _crc)
        {
            header.part_crc_t = _crc;
        }
    }
}

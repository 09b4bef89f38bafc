using System;

namespace CommClassLib.Utils
{
    /// <summary>
    /// Контрольные суммы кадров и структур устройства.
    /// CRC16: полином CommAppConsts.CRC_POLYNOME (0xA001, сдвиг вправо, младший бит первым),
    /// начальное значение 0xFFFF. CRC32: полином 0x04C11DB7 над 32-битными словами (слово
    /// целиком, старший бит первым), без инверсии результата.
    /// </summary>
    public static class CrcTool
    {
        private static readonly UInt16[] crc16_table = MakeCrc16Table();

        private static UInt16[] MakeCrc16Table()
        {
            UInt16[] table = new UInt16[256];
            for (int i = 0; i < 256; i++)
            {
                int crc = i;
                for (int j = 0; j < 8; j++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ CommAppConsts.CRC_POLYNOME : crc >> 1;
                table[i] = (UInt16)crc;
            }
            return table;
        }

        /// <summary>
        /// CRC16 первых _len байт массива.
        /// </summary>
        public static UInt16 CRC16ArrTable(this byte[] _arr, int _len)
        {
            return Crc16(_arr, 0, _len);
        }

        private static UInt16 Crc16(byte[] _arr, int _offset, int _len)
        {
            UInt16 crc = 0xFFFF;
            for (int i = _offset; i < _offset + _len; i++)
                crc = (UInt16)((crc >> 8) ^ crc16_table[(crc ^ _arr[i]) & 0xFF]);
            return crc;
        }

        /// <summary>
        /// CRC16 структуры без её последнего поля UInt16 crc.
        /// </summary>
        public static UInt16 CRC16ArrTable(object _struct)
        {
            byte[] arr = CommonUtils.MarshallStructToArray(_struct);
            return Crc16(arr, 0, arr.Length - 2);
        }

        /// <summary>
        /// Сравнивает CRC16 участка массива с ожидаемым значением.
        /// </summary>
        public static bool CheckCRC(byte[] _arr, int _offset, int _len, UInt16 _crc)
        {
            if (_arr == null || _offset < 0 || _len < 0 || _offset + _len > _arr.Length)
                return false;
            return Crc16(_arr, _offset, _len) == _crc;
        }

        /// <summary>
        /// Структура с последним полем UInt16 crc: CRC16 всех её байт, кроме двух последних,
        /// должна совпасть с этим полем.
        /// </summary>
        public static bool CheckStructCRC(object _struct)
        {
            if (_struct == null)
                return false;
            byte[] arr = CommonUtils.MarshallStructToArray(_struct);
            if (arr == null || arr.Length < 2)
                return false;
            UInt16 crc = BitConverter.ToUInt16(arr, arr.Length - 2);
            return Crc16(arr, 0, arr.Length - 2) == crc;
        }

        /// <summary>
        /// CRC32 последовательности 32-битных слов, продолжая с _init.
        /// </summary>
        public static UInt32 CRC32ArrayCalc(UInt32 _init, UInt32[] _data)
        {
            UInt32 crc = _init;
            foreach (UInt32 word in _data)
            {
                crc ^= word;
                for (int i = 0; i < 32; i++)
                    crc = (crc & 0x80000000) != 0 ? (crc << 1) ^ 0x04C11DB7 : crc << 1;
            }
            return crc;
        }
    }
}

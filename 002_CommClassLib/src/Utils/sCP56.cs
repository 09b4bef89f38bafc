using System;
using System.Runtime.InteropServices;

namespace CommClassLib.Utils
{
    /// <summary>
    /// Метка времени CP56Time2a, 7 байт: миллисекунды вместе с секундами (2 байта), минуты, часы,
    /// день, месяц, год от 2000.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct sCP56
    {
        private UInt16 ms;
        public byte Min;
        public byte Hour;
        public byte Day;
        public byte Month;
        public byte Year;

        /// <summary>
        /// Секунды * 1000 + миллисекунды.
        /// </summary>
        public uint mSec
        {
            get { return ms; }
            set { ms = (UInt16)value; }
        }

        public DateTime ToDateTime()
        {
            return CommonUtils.GetDateTimeFromCP56(this);
        }

        public override string ToString()
        {
            return string.Format("{0:D2}.{1:D2}.{2:D4} {3:D2}:{4:D2}:{5:D2}.{6:D3}",
                Day, Month, Year + 2000, Hour, Min, mSec / 1000, mSec % 1000);
        }
    }
}

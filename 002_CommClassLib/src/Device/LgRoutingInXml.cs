using System.Collections.Generic;

namespace CommClassLib.Device
{
    /// <summary>
    /// Bit-mask values for input groups. Most members are a single bit, but
    /// DSR_INPUTS_SET_RX_HF_2_33_48 (12288), DSR_INPUTS_SET_RX_HF_2_49_64 (24576) and the
    /// DSR_INPUTS_SET_MM_* members from 20480 upward combine two bits that other members also use.
    /// A mask containing one of them therefore also contains those other members.
    /// </summary>
    public enum LgRoutingIn
    {
        /// <summary>
        /// Входы 1-16 блока ВХ1
        /// </summary>
        DSR_INPUTS_SET_DISCRETE_INPUT_1_16 = 1,

        /// <summary>
        /// Входы 1-16 блока ВХ2
        /// </summary>
        DSR_INPUTS_SET_DISCRETE_INPUT_17_32 = 32,

        /// <summary>
        /// Входы 1-16 блока ВХ3
        /// </summary>
        DSR_INPUTS_SET_DISCRETE_INPUT_33_48 = 64,

        /// <summary>
        /// Входы 1-16 блока ВХ4
        /// </summary>
        DSR_INPUTS_SET_DISCRETE_INPUT_49_64 = 128,

        /// <summary>
        /// Виртуальные входы (GOOSE) 1-16 блока ЦКК
        /// </summary>
        DSR_INPUTS_SET_VIRTUAL_INPUT_1_16 = 2,

        /// <summary>
        /// Виртуальные входы (GOOSE) 17-32 блока ЦКК
        /// </summary>
        DSR_INPUTS_SET_VIRTUAL_INPUT_17_32 = 4,

        /// <summary>
        /// Виртуальные входы (GOOSE) 33-48 блока ЦКК
        /// </summary>
        DSR_INPUTS_SET_VIRTUAL_INPUT_33_48 = 8,

        /// <summary>
        /// Виртуальные входы (GOOSE) 49-64 блока ЦКК
        /// </summary>
        DSR_INPUTS_SET_VIRTUAL_INPUT_49_64 = 16,

        /// <summary>
        /// Прием команд 1-16 ЦКС1 канал 1
        /// </summary>
        DSR_INPUTS_SET_RX_DGTL_1_CH_1_1_16 = 256,

        /// <summary>
        /// Прием команд 17-32 ЦКС1 канал 1
        /// </summary>
        DSR_INPUTS_SET_RX_DGTL_1_CH_1_17_32 = 512,

        /// <summary>
        /// Прием команд 33-48 ЦКС1 канал 1
        /// </summary>
        DSR_INPUTS_SET_RX_DGTL_1_CH_1_33_48 = 1024,

        /// <summary>
        /// Прием команд 49-64 ЦКС1 канал 1
        /// </summary>
        DSR_INPUTS_SET_RX_DGTL_1_CH_1_49_64 = 2048,

        /// <summary>
        /// Прием команд 1-16 ЦКС1 канал 2
        /// </summary>
        DSR_INPUTS_SET_RX_DGTL_1_CH_2_1_16 = 268435456,

        /// <summary>
        /// Прием команд 17-32 ЦКС1 канал 2
        /// </summary>
        DSR_INPUTS_SET_RX_DGTL_1_CH_2_17_32 = 536870912,

        /// <summary>
        /// Прием команд 33-48 ЦКС1 канал 2
        /// </summary>
        DSR_INPUTS_SET_RX_DGTL_1_CH_2_33_48 = 1073741824,

        /// <summary>
        /// Прием команд 49-64 ЦКС1 канал 2
        /// </summary>
        DSR_INPUTS_SET_RX_DGTL_1_CH_2_49_64 = -2147483648,

        /// <summary>
        /// Прием команд 1-16 ЦКС2 канал 1
        /// </summary>
        DSR_INPUTS_SET_RX_DGTL_2_CH_1_1_16 = 65536,

        /// <summary>
        /// Прием команд 17-32 ЦКС2 канал 1
        /// </summary>
        DSR_INPUTS_SET_RX_DGTL_2_CH_1_17_32 = 131072,

        /// <summary>
        /// Прием команд 33-48 ЦКС2 канал 1
        /// </summary>
        DSR_INPUTS_SET_RX_DGTL_2_CH_1_33_48 = 262144,

        /// <summary>
        /// Прием команд 49-64 ЦКС2 канал 1
        /// </summary>
        DSR_INPUTS_SET_RX_DGTL_2_CH_1_49_64 = 524288,

        /// <summary>
        /// Прием команд 1-16 ЦКС2 канал 2
        /// </summary>
        DSR_INPUTS_SET_RX_DGTL_2_CH_2_1_16 = 16777216,

        /// <summary>
        /// Прием команд 17-32 ЦКС2 канал 2
        /// </summary>
        DSR_INPUTS_SET_RX_DGTL_2_CH_2_17_32 = 33554432,

        /// <summary>
        /// Прием команд 33-48 ЦКС2 канал 2
        /// </summary>
        DSR_INPUTS_SET_RX_DGTL_2_CH_2_33_48 = 67108864,

        /// <summary>
        /// Прием команд 49-64 ЦКС2 канал 2
        /// </summary>
        DSR_INPUTS_SET_RX_DGTL_2_CH_2_49_64 = 134217728,

        /// <summary>
        /// Прием команд 1-16 СФС1
        /// </summary>
        DSR_INPUTS_SET_RX_HF_1_1_16 = 1048576,

        /// <summary>
        /// Прием команд 17-32 СФС1
        /// </summary>
        DSR_INPUTS_SET_RX_HF_1_17_32 = 2097152,

        /// <summary>
        /// Прием команд 33-48 СФС1
        /// </summary>
        DSR_INPUTS_SET_RX_HF_1_33_48 = 4194304,

        /// <summary>
        /// Прием команд 49-64 СФС1
        /// </summary>
        DSR_INPUTS_SET_RX_HF_1_49_64 = 8388608,

        /// <summary>
        /// Прием команд 1-16 СФС2
        /// </summary>
        DSR_INPUTS_SET_RX_HF_2_1_16 = 8192,

        /// <summary>
        /// Прием команд 17-32 СФС2
        /// </summary>
        DSR_INPUTS_SET_RX_HF_2_17_32 = 32768,

        /// <summary>
        /// Прием команд 33-48 СФС2
        /// </summary>
        DSR_INPUTS_SET_RX_HF_2_33_48 = 12288,

        /// <summary>
        /// Прием команд 49-64 СФС2
        /// </summary>
        DSR_INPUTS_SET_RX_HF_2_49_64 = 24576,

        /// <summary>
        /// Входы 1-8 МУ1 и МУ2
        /// </summary>
        DSR_INPUTS_SET_MM_1_16 = 4096,

        /// <summary>
        /// Входы 1-8 МУ3 и МУ4
        /// </summary>
        DSR_INPUTS_SET_MM_17_32 = 16384,

        /// <summary>
        /// Входы 1-8 МУ5 и МУ6
        /// </summary>
        DSR_INPUTS_SET_MM_33_48 = 20480,

        /// <summary>
        /// Входы 1-8 МУ7 и МУ8
        /// </summary>
        DSR_INPUTS_SET_MM_49_64 = 36864,

        /// <summary>
        /// Входы 1-8 МУ9 и МУ10
        /// </summary>
        DSR_INPUTS_SET_MM_65_80 = 40960,

        /// <summary>
        /// Входы 1-8 МУ11 и МУ12
        /// </summary>
        DSR_INPUTS_SET_MM_81_96 = 49152,

        /// <summary>
        /// All 32 bits set. Parse(string) returns this for unknown text. Parse(uint) lists it only
        /// when the mask is 0xFFFFFFFF.
        /// </summary>
        DSR_INPUTS_SET_UNDEF = -1,
    }

    public static class LgRoutingInEx
    {
        /// <summary>
        /// Enum.GetValues orders members by unsigned value. DSR_INPUTS_SET_UNDEF and
        /// DSR_INPUTS_SET_RX_DGTL_1_CH_2_49_64 are negative as int, so they come last, not first.
        /// </summary>
        public static string[] ToStringsAll()
        {
            var types = (LgRoutingIn[])System.Enum.GetValues(typeof(LgRoutingIn));
            var strings = new string[types.Length];
            for (int i = 0; i < strings.Length; i++)
            {
                var type = types[i];
                strings[i] = ToString(type);
            }
            return strings;
        }

        public static string[] ToString(LgRoutingIn[] types)
        {
            var strings = new string[types.Length];
            for (int i = 0; i < strings.Length; i++)
            {
                var type = types[i];
                strings[i] = ToString(type);
            }
            return strings;
        }

        /// <summary>
        /// DSR_INPUTS_SET_UNDEF and any combined value fall through to "-".
        /// </summary>
        public static string ToString(LgRoutingIn type)
        {
            string str = "-";
            switch (type)
            {
                case LgRoutingIn.DSR_INPUTS_SET_DISCRETE_INPUT_1_16: str = "Входы 1-16 блока ВХ1"; break;
                case LgRoutingIn.DSR_INPUTS_SET_DISCRETE_INPUT_17_32: str = "Входы 1-16 блока ВХ2"; break;
                case LgRoutingIn.DSR_INPUTS_SET_DISCRETE_INPUT_33_48: str = "Входы 1-16 блока ВХ3"; break;
                case LgRoutingIn.DSR_INPUTS_SET_DISCRETE_INPUT_49_64: str = "Входы 1-16 блока ВХ4"; break;
                case LgRoutingIn.DSR_INPUTS_SET_VIRTUAL_INPUT_1_16: str = "Виртуальные входы (GOOSE) 1-16 блока ЦКК"; break;
                case LgRoutingIn.DSR_INPUTS_SET_VIRTUAL_INPUT_17_32: str = "Виртуальные входы (GOOSE) 17-32 блока ЦКК"; break;
                case LgRoutingIn.DSR_INPUTS_SET_VIRTUAL_INPUT_33_48: str = "Виртуальные входы (GOOSE) 33-48 блока ЦКК"; break;
                case LgRoutingIn.DSR_INPUTS_SET_VIRTUAL_INPUT_49_64: str = "Виртуальные входы (GOOSE) 49-64 блока ЦКК"; break;
                case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_1_1_16: str = "Прием команд 1-16 ЦКС1 канал 1"; break;
                case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_1_17_32: str = "Прием команд 17-32 ЦКС1 канал 1"; break;
                case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_1_33_48: str = "Прием команд 33-48 ЦКС1 канал 1"; break;
                case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_1_49_64: str = "Прием команд 49-64 ЦКС1 канал 1"; break;
                case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_2_1_16: str = "Прием команд 1-16 ЦКС1 канал 2"; break;
                case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_2_17_32: str = "Прием команд 17-32 ЦКС1 канал 2"; break;
                case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_2_33_48: str = "Прием команд 33-48 ЦКС1 канал 2"; break;
                case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_2_49_64: str = "Прием команд 49-64 ЦКС1 канал 2"; break;
                case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_1_1_16: str = "Прием команд 1-16 ЦКС2 канал 1"; break;
                case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_1_17_32: str = "Прием команд 17-32 ЦКС2 канал 1"; break;
                case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_1_33_48: str = "Прием команд 33-48 ЦКС2 канал 1"; break;
                case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_1_49_64: str = "Прием команд 49-64 ЦКС2 канал 1"; break;
                case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_2_1_16: str = "Прием команд 1-16 ЦКС2 канал 2"; break;
                case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_2_17_32: str = "Прием команд 17-32 ЦКС2 канал 2"; break;
                case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_2_33_48: str = "Прием команд 33-48 ЦКС2 канал 2"; break;
                case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_2_49_64: str = "Прием команд 49-64 ЦКС2 канал 2"; break;
                case LgRoutingIn.DSR_INPUTS_SET_RX_HF_1_1_16: str = "Прием команд 1-16 СФС1"; break;
                case LgRoutingIn.DSR_INPUTS_SET_RX_HF_1_17_32: str = "Прием команд 17-32 СФС1"; break;
                case LgRoutingIn.DSR_INPUTS_SET_RX_HF_1_33_48: str = "Прием команд 33-48 СФС1"; break;
                case LgRoutingIn.DSR_INPUTS_SET_RX_HF_1_49_64: str = "Прием команд 49-64 СФС1"; break;
                case LgRoutingIn.DSR_INPUTS_SET_RX_HF_2_1_16: str = "Прием команд 1-16 СФС2"; break;
                case LgRoutingIn.DSR_INPUTS_SET_RX_HF_2_17_32: str = "Прием команд 17-32 СФС2"; break;
                case LgRoutingIn.DSR_INPUTS_SET_RX_HF_2_33_48: str = "Прием команд 33-48 СФС2"; break;
                case LgRoutingIn.DSR_INPUTS_SET_RX_HF_2_49_64: str = "Прием команд 49-64 СФС2"; break;
                case LgRoutingIn.DSR_INPUTS_SET_MM_1_16: str = "Входы 1-8 МУ1 и МУ2"; break;
                case LgRoutingIn.DSR_INPUTS_SET_MM_17_32: str = "Входы 1-8 МУ3 и МУ4"; break;
                case LgRoutingIn.DSR_INPUTS_SET_MM_33_48: str = "Входы 1-8 МУ5 и МУ6"; break;
                case LgRoutingIn.DSR_INPUTS_SET_MM_49_64: str = "Входы 1-8 МУ7 и МУ8"; break;
                case LgRoutingIn.DSR_INPUTS_SET_MM_65_80: str = "Входы 1-8 МУ9 и МУ10"; break;
                case LgRoutingIn.DSR_INPUTS_SET_MM_81_96: str = "Входы 1-8 МУ11 и МУ12"; break;
                default: break;
            }
            return str;
        }

        /// <summary>
        /// The cast to uint keeps the bit pattern, so -2147483648 becomes 0x80000000 and -1 becomes
        /// 0xFFFFFFFF. An empty array gives 0.
        /// </summary>
        public static uint ToUInt32(LgRoutingIn[] values)
        {
            uint i = 0;
            foreach (var v in values)
                i |= (uint)v;
            return i;
        }

        /// <summary>
        /// Exact-match inverse of ToString(LgRoutingIn). Unmatched text, including "-", gives
        /// DSR_INPUTS_SET_UNDEF, not 0.
        /// </summary>
        public static LgRoutingIn Parse(string str)
        {
            LgRoutingIn v = LgRoutingIn.DSR_INPUTS_SET_UNDEF;
            switch (str)
            {
                case "Входы 1-16 блока ВХ1": v = LgRoutingIn.DSR_INPUTS_SET_DISCRETE_INPUT_1_16; break;
                case "Входы 1-16 блока ВХ2": v = LgRoutingIn.DSR_INPUTS_SET_DISCRETE_INPUT_17_32; break;
                case "Входы 1-16 блока ВХ3": v = LgRoutingIn.DSR_INPUTS_SET_DISCRETE_INPUT_33_48; break;
                case "Входы 1-16 блока ВХ4": v = LgRoutingIn.DSR_INPUTS_SET_DISCRETE_INPUT_49_64; break;
                case "Виртуальные входы (GOOSE) 1-16 блока ЦКК": v = LgRoutingIn.DSR_INPUTS_SET_VIRTUAL_INPUT_1_16;  break;
                case "Виртуальные входы (GOOSE) 17-32 блока ЦКК": v = LgRoutingIn.DSR_INPUTS_SET_VIRTUAL_INPUT_17_32; break;
                case "Виртуальные входы (GOOSE) 33-48 блока ЦКК": v = LgRoutingIn.DSR_INPUTS_SET_VIRTUAL_INPUT_33_48; break;
                case "Виртуальные входы (GOOSE) 49-64 блока ЦКК": v = LgRoutingIn.DSR_INPUTS_SET_VIRTUAL_INPUT_49_64; break;
                case "Прием команд 1-16 ЦКС1 канал 1": v = LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_1_1_16; break;
                case "Прием команд 17-32 ЦКС1 канал 1": v = LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_1_17_32; break;
                case "Прием команд 33-48 ЦКС1 канал 1": v = LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_1_33_48; break;
                case "Прием команд 49-64 ЦКС1 канал 1": v = LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_1_49_64; break;
                case "Прием команд 1-16 ЦКС1 канал 2": v = LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_2_1_16; break;
                case "Прием команд 17-32 ЦКС1 канал 2": v = LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_2_17_32; break;
                case "Прием команд 33-48 ЦКС1 канал 2": v = LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_2_33_48; break;
                case "Прием команд 49-64 ЦКС1 канал 2": v = LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_2_49_64; break;
                case "Прием команд 1-16 ЦКС2 канал 1": v = LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_1_1_16; break;
                case "Прием команд 17-32 ЦКС2 канал 1": v = LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_1_17_32; break;
                case "Прием команд 33-48 ЦКС2 канал 1": v = LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_1_33_48; break;
                case "Прием команд 49-64 ЦКС2 канал 1": v = LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_1_49_64; break;
                case "Прием команд 1-16 ЦКС2 канал 2": v = LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_2_1_16; break;
                case "Прием команд 17-32 ЦКС2 канал 2": v = LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_2_17_32; break;
                case "Прием команд 33-48 ЦКС2 канал 2": v = LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_2_33_48; break;
                case "Прием команд 49-64 ЦКС2 канал 2": v = LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_2_49_64; break;
                case "Прием команд 1-16 СФС1": v = LgRoutingIn.DSR_INPUTS_SET_RX_HF_1_1_16; break;
                case "Прием команд 17-32 СФС1": v = LgRoutingIn.DSR_INPUTS_SET_RX_HF_1_17_32; break;
                case "Прием команд 33-48 СФС1": v = LgRoutingIn.DSR_INPUTS_SET_RX_HF_1_33_48; break;
                case "Прием команд 49-64 СФС1": v = LgRoutingIn.DSR_INPUTS_SET_RX_HF_1_49_64; break;
                case "Прием команд 1-16 СФС2": v = LgRoutingIn.DSR_INPUTS_SET_RX_HF_2_1_16; break;
                case "Прием команд 17-32 СФС2": v = LgRoutingIn.DSR_INPUTS_SET_RX_HF_2_17_32; break;
                case "Прием команд 33-48 СФС2": v = LgRoutingIn.DSR_INPUTS_SET_RX_HF_2_33_48; break;
                case "Прием команд 49-64 СФС2": v = LgRoutingIn.DSR_INPUTS_SET_RX_HF_2_49_64; break;
                case "Входы 1-8 МУ1 и МУ2": v = LgRoutingIn.DSR_INPUTS_SET_MM_1_16; break;
                case "Входы 1-8 МУ3 и МУ4": v = LgRoutingIn.DSR_INPUTS_SET_MM_17_32; break;
                case "Входы 1-8 МУ5 и МУ6": v = LgRoutingIn.DSR_INPUTS_SET_MM_33_48; break;
                case "Входы 1-8 МУ7 и МУ8": v = LgRoutingIn.DSR_INPUTS_SET_MM_49_64; break;
                case "Входы 1-8 МУ9 и МУ10": v = LgRoutingIn.DSR_INPUTS_SET_MM_65_80; break;
                case "Входы 1-8 МУ11 и МУ12": v = LgRoutingIn.DSR_INPUTS_SET_MM_81_96; break;
                default: break;
            }
            return v;
        }

        /// <summary>
        /// Returns members whose bits are all in the mask. Mask 12288 gives DSR_INPUTS_SET_MM_1_16
        /// (4096), DSR_INPUTS_SET_RX_HF_2_1_16 (8192) and DSR_INPUTS_SET_RX_HF_2_33_48 (12288).
        /// Mask 0 gives an empty array, because no member is 0.
        /// </summary>
        public static LgRoutingIn[] Parse(uint i)
        {
            LgRoutingIn ii = (LgRoutingIn)i;
            var list = new List<LgRoutingIn>();
            var enumValues = System.Enum.GetValues(typeof(LgRoutingIn));
            foreach (LgRoutingIn value in enumValues)
            {
                if ((ii & value) == value)
                {
                    list.Add(value);
                }
            }
            return list.ToArray();
        }
    };
}

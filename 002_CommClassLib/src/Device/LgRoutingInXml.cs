/*
 * Converts LgRoutingIn members, each naming a range of sixteen inputs, to the Russian descriptions
 * shown for them, back again, and to and from 32-bit masks. ToString and Parse(string) are paired
 * switches over the same 38 strings, so an edit to one label must be made in both. Unlike the
 * output-type helpers, an unmatched string parses to DSR_INPUTS_SET_UNDEF. The mask decoder also
 * skips no member, so UNDEF is listed whenever its bits, if it has any, are in the mask.
 */
using System.Collections.Generic;

namespace CommClassLib.Device
{
    public static class LgRoutingInEx
    {
        /// <summary>
        /// Returns one string per member in ascending value order. Members without a case, such as
        /// DSR_INPUTS_SET_UNDEF, appear as "-".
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

        /// <summary>
        /// Maps element by element and keeps order and length, so an empty array gives an empty
        /// array. A null array throws on types.Length.
        /// </summary>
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
        /// Labels count inputs within each source, not across the whole range.
        /// DSR_INPUTS_SET_DISCRETE_INPUT_17_32 is shown as inputs 1-16 of the second ВХ block. Each
        /// MM range of sixteen is shown as inputs 1-8 of two МУ units, so MM_17_32 reads "Входы 1-8
        /// МУ3 и МУ4". The virtual and command-receive labels keep the range from the member name.
        /// </summary>
        public static string ToString(LgRoutingIn type)
        {
            // The "-" default covers UNDEF, combined masks and numbers that are no member.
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
        /// ORs the member values into one mask, and an empty array gives 0. A repeated member
        /// changes nothing, so [A, A] gives the same mask as [A]. The mask only works as a set when
        /// members occupy separate bits.
        /// </summary>
        public static uint ToUInt32(LgRoutingIn[] values)
        {
            uint i = 0;
            foreach (var v in values)
                i |= (uint)v;
            return i;
        }

        public static LgRoutingIn Parse(string str)
        {
            // Any unmatched input returns DSR_INPUTS_SET_UNDEF instead of throwing; that includes
            // "-", null, and text that differs in case or spacing. As a result, ToString followed
            // by Parse gives back every labelled member, while "-" comes back as UNDEF.
            LgRoutingIn v = LgRoutingIn.DSR_INPUTS_SET_UNDEF;
            // Labels must match exactly and map by block, not by number. For example, "Входы 1-16
            // блока ВХ2" gives DISCRETE_INPUT_17_32 and not a member with 1_16 in its name.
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
        /// Reverses ToUInt32 for single-bit members. ToUInt32 followed by this gives back the
        /// distinct members, ordered by value rather than by their original order.
        /// </summary>
        public static LgRoutingIn[] Parse(uint i)
        {
            // The cast lets members be tested with &; bits that belong to no member are ignored.
            LgRoutingIn ii = (LgRoutingIn)i;
            var list = new List<LgRoutingIn>();
            var enumValues = System.Enum.GetValues(typeof(LgRoutingIn));
            // Enum.GetValues yields members sorted by value, so the result comes out in ascending
            // order.
            foreach (LgRoutingIn value in enumValues)
            {
                // A member is listed only when all of its bits are in the mask. Nothing here
                // filters any member out, so a member whose value is 0 passes for every mask,
                // because x & 0 equals 0.
                if ((ii & value) == value)
                {
                    list.Add(value);
                }
            }
            // Builds a new array on each call; the array is empty when no member matches.
            return list.ToArray();
        }
    };
}

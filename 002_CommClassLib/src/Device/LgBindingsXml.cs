/*
 * Converts between LgOutTypes flag members, the short Cyrillic labels shown for them, and 32-bit
 * masks, and declares the binding records these types describe. ToString and Parse(string) are
 * paired switches over the same 21 label strings, so a label changed in one must be changed in the
 * other or it no longer parses back. The mask methods rely on each member being a single bit.
 * LgBindings does no decoding or encoding itself: Parse and ToBytes hand the whole object to a
 * decoder or encoder through their Router methods.
 */
using System.Collections.Generic;

namespace CommClassLib.Device
{
    public static class LgOutTypesEx
    {
        /// <summary>
        /// Labels every member in the order Enum.GetValues returns them, which is ascending by
        /// value. None has no case below, so it comes out as "-". The result has one entry per
        /// member even where no label exists.
        /// </summary>
        public static string[] ToStringsAll()
        {
            var types = (LgOutTypes[])System.Enum.GetValues(typeof(LgOutTypes));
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
        public static string[] ToString(LgOutTypes[] types)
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
        /// Only single members have a case. None, a combined mask or a number that is no member all
        /// fall to the default and give "-".
        /// </summary>
        public static string ToString(LgOutTypes type)
        {
            string str = "-";
            switch (type)
            {
                case LgOutTypes.DSR_BLOCK_OUT_OUTPUT_1_16: str = "ВЫХ(1-16)"; break;
                case LgOutTypes.DSR_BLOCK_OUT_OUTPUT_17_32: str = "ВЫХ(17-32)"; break;
                case LgOutTypes.DSR_BLOCK_OUT_OUTPUT_33_48: str = "ВЫХ(33-48)"; break;
                case LgOutTypes.DSR_BLOCK_OUT_OUTPUT_49_64: str = "ВЫХ(49-64)"; break;
                case LgOutTypes.DSR_BLOCK_OUT_CCM_01_32: str = "ЦКК(1-32)"; break;
                case LgOutTypes.DSR_BLOCK_OUT_CCM_33_64: str = "ЦКК(33-64)"; break;
                case LgOutTypes.DSR_BLOCK_OUT_CMD_DGTL_1_1_01_32: str = "ЦКС1.1(1-32)"; break;
                case LgOutTypes.DSR_BLOCK_OUT_CMD_DGTL_1_1_33_64: str = "ЦКС1.1(33-64)"; break;
                case LgOutTypes.DSR_BLOCK_OUT_CMD_DGTL_1_2_01_32: str = "ЦКС1.2(1-32)"; break;
                case LgOutTypes.DSR_BLOCK_OUT_CMD_DGTL_1_2_33_64: str = "ЦКС1.2(33-64)"; break;
                case LgOutTypes.DSR_BLOCK_OUT_CMD_DGTL_2_1_01_32: str = "ЦКС2.1(1-32)"; break;
                case LgOutTypes.DSR_BLOCK_OUT_CMD_DGTL_2_1_33_64: str = "ЦКС2.1(33-64)"; break;
                case LgOutTypes.DSR_BLOCK_OUT_CMD_DGTL_2_2_01_32: str = "ЦКС2.2(1-32)"; break;
                case LgOutTypes.DSR_BLOCK_OUT_CMD_DGTL_2_2_33_64: str = "ЦКС2.2(33-64)"; break;
                case LgOutTypes.DSR_BLOCK_OUT_CMD_HF_1_01_32: str = "СФС1(1-32)"; break;
                case LgOutTypes.DSR_BLOCK_OUT_CMD_HF_1_33_64: str = "СФС1(33-64)"; break;
                case LgOutTypes.DSR_BLOCK_OUT_CMD_HF_2_01_32: str = "СФС2(1-32)"; break;
                case LgOutTypes.DSR_BLOCK_OUT_CMD_HF_2_33_64: str = "СФС2(33-64)"; break;
                case LgOutTypes.DSR_BLOCK_OUT_CMDLEDS_01_32: str = "ФПА(1-32)"; break;
                case LgOutTypes.DSR_BLOCK_OUT_CMDLEDS_33_64: str = "ФПА(33-64)"; break;
                case LgOutTypes.DSR_BLOCK_OUT_CMDLEDS_65_96: str = "ФПА(65-96)"; break;
                default: break;
            }
            return str;
        }

        /// <summary>
        /// ORs the raw values together. Each member is one bit, so the mask keeps every member of
        /// the set. An empty array gives 0.
        /// </summary>
        public static uint ToUInt32(LgOutTypes[] values)
        {
            uint i = 0;
            foreach (var v in values)
                i |= (uint)v;
            return i;
        }

        public static LgOutTypes Parse(string str)
        {
            // Starts at 0, so an unmatched string returns the value with no bits set instead of
            // throwing; that covers "-", null, and a label that differs in case or spacing.
            // Matching is exact, so the ToString output of any labelled member parses back to that
            // same member.
            LgOutTypes v = 0;            
            switch (str)
            {
                case "ВЫХ(1-16)": v = LgOutTypes.DSR_BLOCK_OUT_OUTPUT_1_16; break;
                case "ВЫХ(17-32)": v = LgOutTypes.DSR_BLOCK_OUT_OUTPUT_17_32; break;
                case "ВЫХ(33-48)": v = LgOutTypes.DSR_BLOCK_OUT_OUTPUT_33_48; break;
                case "ВЫХ(49-64)": v = LgOutTypes.DSR_BLOCK_OUT_OUTPUT_49_64; break;
                case "ЦКК(1-32)": v = LgOutTypes.DSR_BLOCK_OUT_CCM_01_32; break;
                case "ЦКК(33-64)": v = LgOutTypes.DSR_BLOCK_OUT_CCM_33_64; break;
                case "ЦКС1.1(1-32)": v = LgOutTypes.DSR_BLOCK_OUT_CMD_DGTL_1_1_01_32; break;
                case "ЦКС1.1(33-64)": v = LgOutTypes.DSR_BLOCK_OUT_CMD_DGTL_1_1_33_64; break;
                case "ЦКС1.2(1-32)": v = LgOutTypes.DSR_BLOCK_OUT_CMD_DGTL_1_2_01_32; break;
                case "ЦКС1.2(33-64)": v = LgOutTypes.DSR_BLOCK_OUT_CMD_DGTL_1_2_33_64; break;
                case "ЦКС2.1(1-32)": v = LgOutTypes.DSR_BLOCK_OUT_CMD_DGTL_2_1_01_32; break;
                case "ЦКС2.1(33-64)": v = LgOutTypes.DSR_BLOCK_OUT_CMD_DGTL_2_1_33_64; break;
                case "ЦКС2.2(1-32)": v = LgOutTypes.DSR_BLOCK_OUT_CMD_DGTL_2_2_01_32; break;
                case "ЦКС2.2(33-64)": v = LgOutTypes.DSR_BLOCK_OUT_CMD_DGTL_2_2_33_64; break;
                case "СФС1(1-32)": v = LgOutTypes.DSR_BLOCK_OUT_CMD_HF_1_01_32; break;
                case "СФС1(33-64)": v = LgOutTypes.DSR_BLOCK_OUT_CMD_HF_1_33_64; break;
                case "СФС2(1-32)": v = LgOutTypes.DSR_BLOCK_OUT_CMD_HF_2_01_32; break;
                case "СФС2(33-64)": v = LgOutTypes.DSR_BLOCK_OUT_CMD_HF_2_33_64; break;
                case "ФПА(1-32)": v = LgOutTypes.DSR_BLOCK_OUT_CMDLEDS_01_32; break;
                case "ФПА(33-64)": v = LgOutTypes.DSR_BLOCK_OUT_CMDLEDS_33_64; break;
                case "ФПА(65-96)": v = LgOutTypes.DSR_BLOCK_OUT_CMDLEDS_65_96; break;
                default: break;
            }
            return v;
        }

        /// <summary>
        /// Lists every member whose bit is set in the mask, in ascending numeric order; None is
        /// never listed. Mask 3 gives DSR_BLOCK_OUT_OUTPUT_1_16 and DSR_BLOCK_OUT_OUTPUT_17_32.
        /// </summary>
        public static LgOutTypes[] Parse(uint i)
        {
            // The cast lets the & test below work on members; bits in the mask that belong to no
            // member are ignored.
            LgOutTypes ii = (LgOutTypes)i;
            var list = new List<LgOutTypes>();            
            var enumValues = System.Enum.GetValues(typeof(LgOutTypes));
            foreach (LgOutTypes value in enumValues)
            {
                // Comparing (ii & value) == value instead of testing for non-zero lists a member
                // only when all of its bits are present. None is skipped by name so it never
                // appears in the result.
                if (value != LgOutTypes.None && (ii & value) == value)
                {
                    list.Add(value);
                }
            }
            return list.ToArray();
        }
    };

    /// <summary>
    /// Holds one binding set in public fields: input bindings, output bindings, keys and a CRC. The
    /// constructor creates the three lists empty so callers can add to them at once; CRC starts at
    /// 0.
    /// </summary>
    public class LgBindings
    {
        public List<LgBindingsIn> In;

        public List<LgBindingsOut> Out;

        public List<LgKeysTypes> Keys;

        public ushort CRC;

        public LgBindings()
        {
            In = new List<LgBindingsIn>();
            Out = new List<LgBindingsOut>();
            Keys = new List<LgKeysTypes>();
        }
        
        /// <summary>
        /// Builds a decoder over the given bytes and passes this object to its Router, which
        /// decides what is read into the fields. Nothing here clears the lists before that call.
        /// </summary>
        public void Parse(byte[] data)
        {
            var decoder = new LgDecoder(data);
            decoder.Router(this);
        }

        /// <summary>
        /// Mirrors Parse by routing a new encoder over this object and returning what it collected.
        /// Because each call creates its own encoder, no encoder state carries over between calls.
        /// </summary>
        public byte[] ToBytes()
        {
            var encoder = new LgEncoder();
            encoder.Router(this);
            return encoder.GetData();
        }
    };

    public class LgBindingsIn
    {
        public LgInTypes AllowedType;

        public int Shift;

        public int Size;
    };

    /// <summary>
    /// Unlike the input record, an output binding carries a list of destinations. The constructor
    /// creates that list empty, so it is not null unless it is reassigned.
    /// </summary>
    public class LgBindingsOut
    {
        public LgOutTypes AllowedType;

        public int Shift;

        public int Size;

        public List<LgBindingsOutDst> Destinations;

        public LgBindingsOut()
        {
            Destinations = new List<LgBindingsOutDst>();
        }
    };

    public class LgBindingsOutDst
    {
        /// <summary>
        /// Тип назначения 
        /// </summary>
        public LgOutTypes AllowedType;
        
        /// <summary>
        /// Индекс типа назначения
        /// </summary>
        public int AllowedTypeIndex;
                
        public int Shift;
    };
}

/*
 * Types for a routing configuration: section type codes, the numbered output mask sets, the
 * one-byte numbering of routing keys, and structures for a mask, a key with its input blocks, and
 * a whole routing table with its CRC16. A key points into LgRoutingKeyNums through its num byte, a
 * mask names its set with a 1-based number, and LgRoutingStRouting gathers masks and keys into
 * arrays whose bounds its constants give. The code here only defines shapes; counts and checksums
 * stored beside the arrays are set by whoever builds the data.
 */
using System;

namespace CommClassLib.Device
{
    /// <summary>
    /// Values are set explicitly rather than by order, so inserting members between them leaves the
    /// existing codes unchanged.
    /// </summary>
    public enum LgTypes
    {
        Header = 0x0101,
        Sch = 0x1001,
        Bindings = 0x2001,
        Routing = 0x3300,
    }

    /// <summary>
    /// 0 marks an undefined set; after it come nine families of eight sets (outputs, virtual
    /// outputs, four digital TX channels, two HF TX, ERM), each set covering eight consecutive
    /// signals of 1..64, so a family's set for signals n..n+7 is its base + (n - 1) / 8. Example:
    /// DSR_MASK_SET_TX_HF_2_33_40 = 57 + 32 / 8 = 61, and the last value is 72.
    /// </summary>
    public enum LgRoutingOut
    {
        DSR_MASK_SET_UNDEF = 0,
        DSR_MASK_SET_OUTPUT_1_8 = 1,
        DSR_MASK_SET_OUTPUT_9_16 = 2,
        DSR_MASK_SET_OUTPUT_17_24 = 3,
        DSR_MASK_SET_OUTPUT_25_32 = 4,
        DSR_MASK_SET_OUTPUT_33_40 = 5,
        DSR_MASK_SET_OUTPUT_41_48 = 6,
        DSR_MASK_SET_OUTPUT_49_56 = 7,
        DSR_MASK_SET_OUTPUT_57_64 = 8,
        DSR_MASK_SET_VIRTUAL_OUTPUT_1_8 = 9,
        DSR_MASK_SET_VIRTUAL_OUTPUT_9_16 = 10,
        DSR_MASK_SET_VIRTUAL_OUTPUT_17_24 = 11,
        DSR_MASK_SET_VIRTUAL_OUTPUT_25_32 = 12,
        DSR_MASK_SET_VIRTUAL_OUTPUT_33_40 = 13,
        DSR_MASK_SET_VIRTUAL_OUTPUT_41_48 = 14,
        DSR_MASK_SET_VIRTUAL_OUTPUT_49_56 = 15,
        DSR_MASK_SET_VIRTUAL_OUTPUT_57_64 = 16,
        DSR_MASK_SET_TX_DGTL_1_CH_1_1_8 = 17,
        DSR_MASK_SET_TX_DGTL_1_CH_1_9_16 = 18,
        DSR_MASK_SET_TX_DGTL_1_CH_1_17_24 = 19,
        DSR_MASK_SET_TX_DGTL_1_CH_1_25_32 = 20,
        DSR_MASK_SET_TX_DGTL_1_CH_1_33_40 = 21,
        DSR_MASK_SET_TX_DGTL_1_CH_1_41_48 = 22,
        DSR_MASK_SET_TX_DGTL_1_CH_1_49_56 = 23,
        DSR_MASK_SET_TX_DGTL_1_CH_1_57_64 = 24,
        DSR_MASK_SET_TX_DGTL_1_CH_2_1_8 = 25,
        DSR_MASK_SET_TX_DGTL_1_CH_2_9_16 = 26,
        DSR_MASK_SET_TX_DGTL_1_CH_2_17_24 = 27,
        DSR_MASK_SET_TX_DGTL_1_CH_2_25_32 = 28,
        DSR_MASK_SET_TX_DGTL_1_CH_2_33_40 = 29,
        DSR_MASK_SET_TX_DGTL_1_CH_2_41_48 = 30,
        DSR_MASK_SET_TX_DGTL_1_CH_2_49_56 = 31,
        DSR_MASK_SET_TX_DGTL_1_CH_2_57_64 = 32,
        DSR_MASK_SET_TX_DGTL_2_CH_1_1_8 = 33,
        DSR_MASK_SET_TX_DGTL_2_CH_1_9_16 = 34,
        DSR_MASK_SET_TX_DGTL_2_CH_1_17_24 = 35,
        DSR_MASK_SET_TX_DGTL_2_CH_1_25_32 = 36,
        DSR_MASK_SET_TX_DGTL_2_CH_1_33_40 = 37,
        DSR_MASK_SET_TX_DGTL_2_CH_1_41_48 = 38,
        DSR_MASK_SET_TX_DGTL_2_CH_1_49_56 = 39,
        DSR_MASK_SET_TX_DGTL_2_CH_1_57_64 = 40,
        DSR_MASK_SET_TX_DGTL_2_CH_2_1_8 = 41,
        DSR_MASK_SET_TX_DGTL_2_CH_2_9_16 = 42,
        DSR_MASK_SET_TX_DGTL_2_CH_2_17_24 = 43,
        DSR_MASK_SET_TX_DGTL_2_CH_2_25_32 = 44,
        DSR_MASK_SET_TX_DGTL_2_CH_2_33_40 = 45,
        DSR_MASK_SET_TX_DGTL_2_CH_2_41_48 = 46,
        DSR_MASK_SET_TX_DGTL_2_CH_2_49_56 = 47,
        DSR_MASK_SET_TX_DGTL_2_CH_2_57_64 = 48,
        DSR_MASK_SET_TX_HF_1_1_8 = 49,
        DSR_MASK_SET_TX_HF_1_9_16 = 50,
        DSR_MASK_SET_TX_HF_1_17_24 = 51,
        DSR_MASK_SET_TX_HF_1_25_32 = 52,
        DSR_MASK_SET_TX_HF_1_33_40 = 53,
        DSR_MASK_SET_TX_HF_1_41_48 = 54,
        DSR_MASK_SET_TX_HF_1_49_56 = 55,
        DSR_MASK_SET_TX_HF_1_57_64 = 56,
        DSR_MASK_SET_TX_HF_2_1_8 = 57,
        DSR_MASK_SET_TX_HF_2_9_16 = 58,
        DSR_MASK_SET_TX_HF_2_17_24 = 59,
        DSR_MASK_SET_TX_HF_2_25_32 = 60,
        DSR_MASK_SET_TX_HF_2_33_40 = 61,
        DSR_MASK_SET_TX_HF_2_41_48 = 62,
        DSR_MASK_SET_TX_HF_2_49_56 = 63,
        DSR_MASK_SET_TX_HF_2_57_64 = 64,
        DSR_MASK_SET_ERM_1_8 = 65,
        DSR_MASK_SET_ERM_9_16 = 66,
        DSR_MASK_SET_ERM_17_24 = 67,
        DSR_MASK_SET_ERM_25_32 = 68,
        DSR_MASK_SET_ERM_33_40 = 69,
        DSR_MASK_SET_ERM_41_48 = 70,
        DSR_MASK_SET_ERM_49_56 = 71,
        DSR_MASK_SET_ERM_57_64 = 72,
    };

    /// <summary>
    /// Four ranges share one byte: Com1..Com32 are 0..31, Out1..Out64 are 32..95, In1..In64 are
    /// 96..159 and Mm1..Mm96 are 160..255, so every value fits LgRoutingStKey.num. Member k of a
    /// range is its base + k - 1, e.g. In10 = 96 + 9 = 105.
    /// </summary>
    public enum LgRoutingKeyNums
    {
        Com1 = 0,
        Com2,
        Com3,
        Com4,
        Com5,
        Com6,
        Com7,
        Com8,
        Com9,
        Com10,
        Com11,
        Com12,
        Com13,
        Com14,
        Com15,
        Com16,
        Com17,
        Com18,
        Com19,
        Com20,
        Com21,
        Com22,
        Com23,
        Com24,
        Com25,
        Com26,
        Com27,
        Com28,
        Com29,
        Com30,
        Com31,
        Com32,
        /// <summary>
        /// The explicit 32 continues straight on from Com32 = 31, so the ranges stay contiguous
        /// with no gaps.
        /// </summary>
        Out1 = 32,
        Out2,
        Out3,
        Out4,
        Out5,
        Out6,
        Out7,
        Out8,
        Out9,
        Out10,
        Out11,
        Out12,
        Out13,
        Out14,
        Out15,
        Out16,
        Out17,
        Out18,
        Out19,
        Out20,
        Out21,
        Out22,
        Out23,
        Out24,
        Out25,
        Out26,
        Out27,
        Out28,
        Out29,
        Out30,
        Out31,
        Out32,
        Out33,
        Out34,
        Out35,
        Out36,
        Out37,
        Out38,
        Out39,
        Out40,
        Out41,
        Out42,
        Out43,
        Out44,
        Out45,
        Out46,
        Out47,
        Out48,
        Out49,
        Out50,
        Out51,
        Out52,
        Out53,
        Out54,
        Out55,
        Out56,
        Out57,
        Out58,
        Out59,
        Out60,
        Out61,
        Out62,
        Out63,
        Out64,
        In1 = 96,
        In2,
        In3,
        In4,
        In5,
        In6,
        In7,
        In8,
        In9,
        In10,
        In11,
        In12,
        In13,
        In14,
        In15,
        In16,
        In17,
        In18,
        In19,
        In20,
        In21,
        In22,
        In23,
        In24,
        In25,
        In26,
        In27,
        In28,
        In29,
        In30,
        In31,
        In32,
        In33,
        In34,
        In35,
        In36,
        In37,
        In38,
        In39,
        In40,
        In41,
        In42,
        In43,
        In44,
        In45,
        In46,
        In47,
        In48,
        In49,
        In50,
        In51,
        In52,
        In53,
        In54,
        In55,
        In56,
        In57,
        In58,
        In59,
        In60,
        In61,
        In62,
        In63,
        In64,
        Mm1 = 160,
        Mm2,
        Mm3,
        Mm4,
        Mm5,
        Mm6,
        Mm7,
        Mm8,
        Mm9,
        Mm10,
        Mm11,
        Mm12,
        Mm13,
        Mm14,
        Mm15,
        Mm16,
        Mm17,
        Mm18,
        Mm19,
        Mm20,
        Mm21,
        Mm22,
        Mm23,
        Mm24,
        Mm25,
        Mm26,
        Mm27,
        Mm28,
        Mm29,
        Mm30,
        Mm31,
        Mm32,
        Mm33,
        Mm34,
        Mm35,
        Mm36,
        Mm37,
        Mm38,
        Mm39,
        Mm40,
        Mm41,
        Mm42,
        Mm43,
        Mm44,
        Mm45,
        Mm46,
        Mm47,
        Mm48,
        Mm49,
        Mm50,
        Mm51,
        Mm52,
        Mm53,
        Mm54,
        Mm55,
        Mm56,
        Mm57,
        Mm58,
        Mm59,
        Mm60,
        Mm61,
        Mm62,
        Mm63,
        Mm64,
        Mm65,
        Mm66,
        Mm67,
        Mm68,
        Mm69,
        Mm70,
        Mm71,
        Mm72,
        Mm73,
        Mm74,
        Mm75,
        Mm76,
        Mm77,
        Mm78,
        Mm79,
        Mm80,
        Mm81,
        Mm82,
        Mm83,
        Mm84,
        Mm85,
        Mm86,
        Mm87,
        Mm88,
        Mm89,
        Mm90,
        Mm91,
        Mm92,
        Mm93,
        Mm94,
        Mm95,
        Mm96,
    }

    /// <summary>
    /// set counts from 1, in line with LgRoutingOut, where 0 is DSR_MASK_SET_UNDEF.
    /// </summary>
    public unsafe struct LgRoutingStMask
    {
        public byte set;    //номер DSR_PARAM_MASK_SET, 1-based
        public byte value;  //номер маски
    }

    /// <summary>
    /// value stores a bool in a byte, 0 for false.
    /// </summary>
    public unsafe struct LgRoutingStKeyBlock
    {
        public byte in_num;     //номер входного сигнала (0..63)
        public byte value;      //bool: если false - то по выключению
    }

    /// <summary>
    /// blocksCount is kept apart from blocks.Length and nothing in the struct ties them, so whoever
    /// fills a key sets both; a default instance has blocks null and blocksCount 0.
    /// </summary>
    public unsafe struct LgRoutingStKey
    {
        public byte num;            //номер ключа lg_routing_ключ_t (0..LgRouting.COUNTS.KEYS-1)

        public byte blocksCount;    //количество блоков
        public LgRoutingStKeyBlock[] blocks;
    }

    /// <summary>
    /// The arrays are managed references with no fixed size in the struct; the const members give
    /// their limits (16 input sets, 512 masks, 320 keys) but, being constants, take no space in an
    /// instance and are not checked here. keysCount sits beside dsr_keys_array the same way
    /// blocksCount sits beside blocks.
    /// </summary>
    unsafe public struct LgRoutingStRouting
    {
        /// <summary>
        /// As a UInt32, the mask has room for at most 32 flags.
        /// </summary>
        public UInt32 parameters;   //битмаска наличия выходных наборов

        public LgRoutingIn[] inputs_sets;   //группы входов, для которых будет построена конфигурация

        //входные сигналы
        public const UInt32 DSR_INPUT_SETS_MAX_COUNT = 16;

        public LgRoutingStMask[] masks;

        //массив масок
        public const UInt32 DSR_MASKS_COUNT = 512;

        public UInt32 keysCount;    //количество ключей
        public LgRoutingStKey[] dsr_keys_array;

        //массив ключей
        public const UInt32 DSR_KEYS_ARRAY_SIZE = 320;

        //CRC16 считают по всей структуре, включая поля DSR_ROUT_OP_PARAM_XXX_SET
        //кроме поля ex_crc16
        public UInt16 CRC16;
    };

}

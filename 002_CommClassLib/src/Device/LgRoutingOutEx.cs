/*
 * Converts LgRoutingOut values, which the code combines and tests as bit flags, to and from
 * Russian display text and a UInt32 mask. ToString and Parse(String) are mirror switches over the
 * same texts: text that matches no case gives DSR_MASK_SET_UNDEF, and a value with no case gives
 * "-". ToUInt32 ORs a selection into one mask. Parse(UInt32) splits a mask back into the members
 * whose bits it fully contains, in Enum.GetValues order. ToStringsAll and the array overload of
 * ToString apply the single-value ToString element by element.
 */
using System;
using System.Collections.Generic;


namespace CommClassLib.Device
{
    public static class LgRoutingOutEx
    {
        public static LgRoutingOut[] GetValues()
        {
            // Enum.GetValues returns the members sorted by their underlying value as unsigned
            // numbers, in a new array on each call, so callers may change the result freely.
            return (LgRoutingOut[])Enum.GetValues(typeof(LgRoutingOut));
        }

        /// <summary>
        /// Возвращает массив всех возможных элементов в виде строк
        /// </summary>
        public static String[] ToStringsAll()
        {
            // Covers every member, DSR_MASK_SET_UNDEF included, so the result holds "-" for each
            // member that ToString has no case for.
            LgRoutingOut[] ts = (LgRoutingOut[])Enum.GetValues(typeof(LgRoutingOut));

            String[] res = new String[ts.Length];

            for (Int32 i = 0; i < res.Length; i++)
            {
                LgRoutingOut src = ts[i];
                // Index i of the result always describes ts[i], so a caller can map a chosen text
                // back by position or through Parse(String).
                res[i] = ToString(src);
            }

            return res;
        }

        /// <summary>
        /// Конвертация типов выхода в строку
        /// </summary>
        public static String[] ToString(LgRoutingOut[] types)
        {
            // A null array throws at types.Length, and an empty array gives an empty result.
            String[] res = new String[types.Length];

            for (Int32 i = 0; i < res.Length; i++)
            {
                LgRoutingOut src = types[i];
                res[i] = ToString(src);
            }

            return res;
        }

        public static String ToString(LgRoutingOut type)
        {
            // Starts as "-", so DSR_MASK_SET_UNDEF and any number cast to the enum that equals no
            // case return "-" rather than throwing.
            String res = "-";

            // Each text here is also the key that Parse(String) matches exactly; editing a text in
            // one switch without the other makes the round trip end in DSR_MASK_SET_UNDEF.
            switch (type)
            {
                // Outputs of block ВЫХ1. The enum names count outputs 1-64 across both output
                // blocks, while the text numbers each block from 1 to 32, so names 1_8 to 25_32
                // belong to ВЫХ1 unchanged.
                case LgRoutingOut.DSR_MASK_SET_OUTPUT_1_8:
                    res = "Выходы 1-8 блока ВЫХ1";
                    break;
                case LgRoutingOut.DSR_MASK_SET_OUTPUT_9_16:
                    res = "Выходы 9-16 блока ВЫХ1";
                    break;
                case LgRoutingOut.DSR_MASK_SET_OUTPUT_17_24:
                    res = "Выходы 17-24 блока ВЫХ1";
                    break;
                case LgRoutingOut.DSR_MASK_SET_OUTPUT_25_32:
                    res = "Выходы 25-32 блока ВЫХ1";
                    break;

                // For block ВЫХ2 the label is the name's range minus 32. For example, OUTPUT_33_40
                // is shown as outputs 1-8 and OUTPUT_57_64 as outputs 25-32.
                case LgRoutingOut.DSR_MASK_SET_OUTPUT_33_40:
                    res = "Выходы 1-8 блока ВЫХ2";
                    break;
                case LgRoutingOut.DSR_MASK_SET_OUTPUT_41_48:
                    res = "Выходы 9-16 блока ВЫХ2";
                    break;
                case LgRoutingOut.DSR_MASK_SET_OUTPUT_49_56:
                    res = "Выходы 17-24 блока ВЫХ2";
                    break;
                case LgRoutingOut.DSR_MASK_SET_OUTPUT_57_64:
                    res = "Выходы 25-32 блока ВЫХ2";
                    break;


                // Virtual GOOSE outputs of block ЦКК keep the name's numbering in the text, eight
                // groups of eight from 1-8 to 57-64, with no per-block shift.
                case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_1_8:
                    res = "Виртуальные выходы (GOOSE) 1-8 блока ЦКК";
                    break;
                case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_9_16:
                    res = "Виртуальные выходы (GOOSE) 9-16 блока ЦКК";
                    break;
                case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_17_24:
                    res = "Виртуальные выходы (GOOSE) 17-24 блока ЦКК";
                    break;
                case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_25_32:
                    res = "Виртуальные выходы (GOOSE) 25-32 блока ЦКК";
                    break;

                // The upper four ЦКК groups continue the same numbering, so here the label and the
                // name's range are equal (33-40 up to 57-64).
                case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_33_40:
                    res = "Виртуальные выходы (GOOSE) 33-40 блока ЦКК";
                    break;
                case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_41_48:
                    res = "Виртуальные выходы (GOOSE) 41-48 блока ЦКК";
                    break;
                case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_49_56:
                    res = "Виртуальные выходы (GOOSE) 49-56 блока ЦКК";
                    break;
                case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_57_64:
                    res = "Виртуальные выходы (GOOSE) 57-64 блока ЦКК";
                    break;


                // Command transmission for ЦКС1 channel 1. The digital groups are laid out as ЦКС1
                // and ЦКС2, each with channels 1 and 2, and each pair gets eight ranges that cover
                // commands 1-64.
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_1_8:
                    res = "Передача команд 1-8 ЦКС1 канал 1";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_9_16:
                    res = "Передача команд 9-16 ЦКС1 канал 1";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_17_24:
                    res = "Передача команд 17-24 ЦКС1 канал 1";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_25_32:
                    res = "Передача команд 25-32 ЦКС1 канал 1";
                    break;

                // Upper half of ЦКС1 channel 1. The text repeats the range from the name directly,
                // for example TX_DGTL_1_CH_1_41_48 becomes commands 41-48.
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_33_40:
                    res = "Передача команд 33-40 ЦКС1 канал 1";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_41_48:
                    res = "Передача команд 41-48 ЦКС1 канал 1";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_49_56:
                    res = "Передача команд 49-56 ЦКС1 канал 1";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_57_64:
                    res = "Передача команд 57-64 ЦКС1 канал 1";
                    break;


                // ЦКС1 channel 2 uses the same eight ranges; only the channel number at the end of
                // the text differs from the block above.
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_1_8:
                    res = "Передача команд 1-8 ЦКС1 канал 2";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_9_16:
                    res = "Передача команд 9-16 ЦКС1 канал 2";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_17_24:
                    res = "Передача команд 17-24 ЦКС1 канал 2";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_25_32:
                    res = "Передача команд 25-32 ЦКС1 канал 2";
                    break;

                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_33_40:
                    res = "Передача команд 33-40 ЦКС1 канал 2";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_41_48:
                    res = "Передача команд 41-48 ЦКС1 канал 2";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_49_56:
                    res = "Передача команд 49-56 ЦКС1 канал 2";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_57_64:
                    res = "Передача команд 57-64 ЦКС1 канал 2";
                    break;


                // ЦКС2 channel 1. In the text, the device number after ЦКС matches the digit after
                // DGTL in the name, and the channel matches the digit after CH.
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_1_8:
                    res = "Передача команд 1-8 ЦКС2 канал 1";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_9_16:
                    res = "Передача команд 9-16 ЦКС2 канал 1";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_17_24:
                    res = "Передача команд 17-24 ЦКС2 канал 1";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_25_32:
                    res = "Передача команд 25-32 ЦКС2 канал 1";
                    break;

                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_33_40:
                    res = "Передача команд 33-40 ЦКС2 канал 1";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_41_48:
                    res = "Передача команд 41-48 ЦКС2 канал 1";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_49_56:
                    res = "Передача команд 49-56 ЦКС2 канал 1";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_57_64:
                    res = "Передача команд 57-64 ЦКС2 канал 1";
                    break;



                // ЦКС2 channel 2 completes the four digital device and channel pairs, each with
                // its 1-64 command span.
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_1_8:
                    res = "Передача команд 1-8 ЦКС2 канал 2";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_9_16:
                    res = "Передача команд 9-16 ЦКС2 канал 2";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_17_24:
                    res = "Передача команд 17-24 ЦКС2 канал 2";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_25_32:
                    res = "Передача команд 25-32 ЦКС2 канал 2";
                    break;

                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_33_40:
                    res = "Передача команд 33-40 ЦКС2 канал 2";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_41_48:
                    res = "Передача команд 41-48 ЦКС2 канал 2";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_49_56:
                    res = "Передача команд 49-56 ЦКС2 канал 2";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_57_64:
                    res = "Передача команд 57-64 ЦКС2 канал 2";
                    break;



                // The HF groups are shown as СФС1 and СФС2. Unlike the ЦКС groups they have no
                // channel part, so the text carries only the device and the range.
                case LgRoutingOut.DSR_MASK_SET_TX_HF_1_1_8:
                    res = "Передача команд 1-8 СФС1";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_HF_1_9_16:
                    res = "Передача команд 9-16 СФС1";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_HF_1_17_24:
                    res = "Передача команд 17-24 СФС1";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_HF_1_25_32:
                    res = "Передача команд 25-32 СФС1";
                    break;

                case LgRoutingOut.DSR_MASK_SET_TX_HF_1_33_40:
                    res = "Передача команд 33-40 СФС1";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_HF_1_41_48:
                    res = "Передача команд 41-48 СФС1";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_HF_1_49_56:
                    res = "Передача команд 49-56 СФС1";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_HF_1_57_64:
                    res = "Передача команд 57-64 СФС1";
                    break;


                // СФС2 mirrors СФС1 range for range, from 1-8 to 57-64.
                case LgRoutingOut.DSR_MASK_SET_TX_HF_2_1_8:
                    res = "Передача команд 1-8 СФС2";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_HF_2_9_16:
                    res = "Передача команд 9-16 СФС2";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_HF_2_17_24:
                    res = "Передача команд 17-24 СФС2";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_HF_2_25_32:
                    res = "Передача команд 25-32 СФС2";
                    break;

                case LgRoutingOut.DSR_MASK_SET_TX_HF_2_33_40:
                    res = "Передача команд 33-40 СФС2";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_HF_2_41_48:
                    res = "Передача команд 41-48 СФС2";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_HF_2_49_56:
                    res = "Передача команд 49-56 СФС2";
                    break;
                case LgRoutingOut.DSR_MASK_SET_TX_HF_2_57_64:
                    res = "Передача команд 57-64 СФС2";
                    break;


                // The ERM groups are labelled as inputs 1-64 of the МИР execution scheme, the one
                // family worded as inputs although they sit in this output type.
                case LgRoutingOut.DSR_MASK_SET_ERM_1_8:
                    res = "Входы 1-8 исполнительной схемы МИР";
                    break;
                case LgRoutingOut.DSR_MASK_SET_ERM_9_16:
                    res = "Входы 9-16 исполнительной схемы МИР";
                    break;
                case LgRoutingOut.DSR_MASK_SET_ERM_17_24:
                    res = "Входы 17-24 исполнительной схемы МИР";
                    break;
                case LgRoutingOut.DSR_MASK_SET_ERM_25_32:
                    res = "Входы 25-32 исполнительной схемы МИР";
                    break;

                case LgRoutingOut.DSR_MASK_SET_ERM_33_40:
                    res = "Входы 33-40 исполнительной схемы МИР";
                    break;
                case LgRoutingOut.DSR_MASK_SET_ERM_41_48:
                    res = "Входы 41-48 исполнительной схемы МИР";
                    break;
                case LgRoutingOut.DSR_MASK_SET_ERM_49_56:
                    res = "Входы 49-56 исполнительной схемы МИР";
                    break;
                case LgRoutingOut.DSR_MASK_SET_ERM_57_64:
                    res = "Входы 57-64 исполнительной схемы МИР";
                    break;
            }

            // Exactly one case, or none, sets res, because each case breaks right after its
            // assignment.
            return res;
        }

        public static UInt32 ToUInt32(LgRoutingOut[] values)
        {
            // Starting at 0 means an empty array gives 0. A repeated member adds nothing, because
            // OR keeps bits already set, so {A, A, B} gives the same mask as {A, B}.
            UInt32 res = 0;

            foreach (LgRoutingOut type in values)
            {
                // A null array throws when the foreach starts, before any bit is set.
                res |= (UInt32)type;
            }

            return res;
        }

        public static LgRoutingOut Parse(String str)
        {
            // The result for a null string and for any text that matches no case, since the switch
            // has no default.
            LgRoutingOut res = LgRoutingOut.DSR_MASK_SET_UNDEF;

            // Matching is exact and case-sensitive on the whole text, spaces, hyphen and
            // parentheses included. A null string matches no case and does not throw.
            switch (str)
            {
                // The ВЫХ1 texts map straight back to the names with the same range.
                case "Выходы 1-8 блока ВЫХ1":
                    res = LgRoutingOut.DSR_MASK_SET_OUTPUT_1_8;
                    break;
                case "Выходы 9-16 блока ВЫХ1":
                    res = LgRoutingOut.DSR_MASK_SET_OUTPUT_9_16;
                    break;
                case "Выходы 17-24 блока ВЫХ1":
                    res = LgRoutingOut.DSR_MASK_SET_OUTPUT_17_24;
                    break;
                case "Выходы 25-32 блока ВЫХ1":
                    res = LgRoutingOut.DSR_MASK_SET_OUTPUT_25_32;
                    break;

                // This reverses the ВЫХ2 shift from ToString by adding 32: "Выходы 1-8 блока ВЫХ2"
                // gives OUTPUT_33_40.
                case "Выходы 1-8 блока ВЫХ2":
                    res = LgRoutingOut.DSR_MASK_SET_OUTPUT_33_40;
                    break;
                case "Выходы 9-16 блока ВЫХ2":
                    res = LgRoutingOut.DSR_MASK_SET_OUTPUT_41_48;
                    break;
                case "Выходы 17-24 блока ВЫХ2":
                    res = LgRoutingOut.DSR_MASK_SET_OUTPUT_49_56;
                    break;
                case "Выходы 25-32 блока ВЫХ2":
                    res = LgRoutingOut.DSR_MASK_SET_OUTPUT_57_64;
                    break;


                // The ЦКК texts carry no shift, so the range in the text is the range in the name.
                case "Виртуальные выходы (GOOSE) 1-8 блока ЦКК":
                    res = LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_1_8;
                    break;
                case "Виртуальные выходы (GOOSE) 9-16 блока ЦКК":
                    res = LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_9_16;
                    break;
                case "Виртуальные выходы (GOOSE) 17-24 блока ЦКК":
                    res = LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_17_24;
                    break;
                case "Виртуальные выходы (GOOSE) 25-32 блока ЦКК":
                    res = LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_25_32;
                    break;

                case "Виртуальные выходы (GOOSE) 33-40 блока ЦКК":
                    res = LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_33_40;
                    break;
                case "Виртуальные выходы (GOOSE) 41-48 блока ЦКК":
                    res = LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_41_48;
                    break;
                case "Виртуальные выходы (GOOSE) 49-56 блока ЦКК":
                    res = LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_49_56;
                    break;
                case "Виртуальные выходы (GOOSE) 57-64 блока ЦКК":
                    res = LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_57_64;
                    break;

                // The ЦКС1 channel 1 texts. Any text here must equal the one ToString produces for
                // the same member, or a round trip through text returns DSR_MASK_SET_UNDEF.
                case "Передача команд 1-8 ЦКС1 канал 1":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_1_8;
                    break;
                case "Передача команд 9-16 ЦКС1 канал 1":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_9_16;
                    break;
                case "Передача команд 17-24 ЦКС1 канал 1":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_17_24;
                    break;
                case "Передача команд 25-32 ЦКС1 канал 1":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_25_32;
                    break;

                case "Передача команд 33-40 ЦКС1 канал 1":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_33_40;
                    break;
                case "Передача команд 41-48 ЦКС1 канал 1":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_41_48;
                    break;
                case "Передача команд 49-56 ЦКС1 канал 1":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_49_56;
                    break;
                case "Передача команд 57-64 ЦКС1 канал 1":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_57_64;
                    break;


                // ЦКС1 channel 2, told apart from channel 1 only by the final digit of the text.
                case "Передача команд 1-8 ЦКС1 канал 2":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_1_8;
                    break;
                case "Передача команд 9-16 ЦКС1 канал 2":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_9_16;
                    break;
                case "Передача команд 17-24 ЦКС1 канал 2":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_17_24;
                    break;
                case "Передача команд 25-32 ЦКС1 канал 2":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_25_32;
                    break;

                case "Передача команд 33-40 ЦКС1 канал 2":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_33_40;
                    break;
                case "Передача команд 41-48 ЦКС1 канал 2":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_41_48;
                    break;
                case "Передача команд 49-56 ЦКС1 канал 2":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_49_56;
                    break;
                case "Передача команд 57-64 ЦКС1 канал 2":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_57_64;
                    break;


                // ЦКС2 channel 1; the digit after ЦКС selects the DGTL number in the name.
                case "Передача команд 1-8 ЦКС2 канал 1":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_1_8;
                    break;
                case "Передача команд 9-16 ЦКС2 канал 1":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_9_16;
                    break;
                case "Передача команд 17-24 ЦКС2 канал 1":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_17_24;
                    break;
                case "Передача команд 25-32 ЦКС2 канал 1":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_25_32;
                    break;

                case "Передача команд 33-40 ЦКС2 канал 1":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_33_40;
                    break;
                case "Передача команд 41-48 ЦКС2 канал 1":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_41_48;
                    break;
                case "Передача команд 49-56 ЦКС2 канал 1":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_49_56;
                    break;
                case "Передача команд 57-64 ЦКС2 канал 1":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_57_64;
                    break;



                // ЦКС2 channel 2, the last of the four digital device and channel pairs.
                case "Передача команд 1-8 ЦКС2 канал 2":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_1_8;
                    break;
                case "Передача команд 9-16 ЦКС2 канал 2":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_9_16;
                    break;
                case "Передача команд 17-24 ЦКС2 канал 2":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_17_24;
                    break;
                case "Передача команд 25-32 ЦКС2 канал 2":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_25_32;
                    break;

                case "Передача команд 33-40 ЦКС2 канал 2":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_33_40;
                    break;
                case "Передача команд 41-48 ЦКС2 канал 2":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_41_48;
                    break;
                case "Передача команд 49-56 ЦКС2 канал 2":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_49_56;
                    break;
                case "Передача команд 57-64 ЦКС2 канал 2":
                    res = LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_57_64;
                    break;



                // The СФС1 texts map to the HF_1 names, with no channel part.
                case "Передача команд 1-8 СФС1":
                    res = LgRoutingOut.DSR_MASK_SET_TX_HF_1_1_8;
                    break;
                case "Передача команд 9-16 СФС1":
                    res = LgRoutingOut.DSR_MASK_SET_TX_HF_1_9_16;
                    break;
                case "Передача команд 17-24 СФС1":
                    res = LgRoutingOut.DSR_MASK_SET_TX_HF_1_17_24;
                    break;
                case "Передача команд 25-32 СФС1":
                    res = LgRoutingOut.DSR_MASK_SET_TX_HF_1_25_32;
                    break;

                case "Передача команд 33-40 СФС1":
                    res = LgRoutingOut.DSR_MASK_SET_TX_HF_1_33_40;
                    break;
                case "Передача команд 41-48 СФС1":
                    res = LgRoutingOut.DSR_MASK_SET_TX_HF_1_41_48;
                    break;
                case "Передача команд 49-56 СФС1":
                    res = LgRoutingOut.DSR_MASK_SET_TX_HF_1_49_56;
                    break;
                case "Передача команд 57-64 СФС1":
                    res = LgRoutingOut.DSR_MASK_SET_TX_HF_1_57_64;
                    break;


                // The СФС2 texts map to the HF_2 names over the same eight ranges.
                case "Передача команд 1-8 СФС2":
                    res = LgRoutingOut.DSR_MASK_SET_TX_HF_2_1_8;
                    break;
                case "Передача команд 9-16 СФС2":
                    res = LgRoutingOut.DSR_MASK_SET_TX_HF_2_9_16;
                    break;
                case "Передача команд 17-24 СФС2":
                    res = LgRoutingOut.DSR_MASK_SET_TX_HF_2_17_24;
                    break;
                case "Передача команд 25-32 СФС2":
                    res = LgRoutingOut.DSR_MASK_SET_TX_HF_2_25_32;
                    break;

                case "Передача команд 33-40 СФС2":
                    res = LgRoutingOut.DSR_MASK_SET_TX_HF_2_33_40;
                    break;
                case "Передача команд 41-48 СФС2":
                    res = LgRoutingOut.DSR_MASK_SET_TX_HF_2_41_48;
                    break;
                case "Передача команд 49-56 СФС2":
                    res = LgRoutingOut.DSR_MASK_SET_TX_HF_2_49_56;
                    break;
                case "Передача команд 57-64 СФС2":
                    res = LgRoutingOut.DSR_MASK_SET_TX_HF_2_57_64;
                    break;



                // The МИР input texts map to the ERM names, range for range.
                case "Входы 1-8 исполнительной схемы МИР":
                    res = LgRoutingOut.DSR_MASK_SET_ERM_1_8;
                    break;
                case "Входы 9-16 исполнительной схемы МИР":
                    res = LgRoutingOut.DSR_MASK_SET_ERM_9_16;
                    break;
                case "Входы 17-24 исполнительной схемы МИР":
                    res = LgRoutingOut.DSR_MASK_SET_ERM_17_24;
                    break;
                case "Входы 25-32 исполнительной схемы МИР":
                    res = LgRoutingOut.DSR_MASK_SET_ERM_25_32;
                    break;

                case "Входы 33-40 исполнительной схемы МИР":
                    res = LgRoutingOut.DSR_MASK_SET_ERM_33_40;
                    break;
                case "Входы 41-48 исполнительной схемы МИР":
                    res = LgRoutingOut.DSR_MASK_SET_ERM_41_48;
                    break;
                case "Входы 49-56 исполнительной схемы МИР":
                    res = LgRoutingOut.DSR_MASK_SET_ERM_49_56;
                    break;
                case "Входы 57-64 исполнительной схемы МИР":
                    res = LgRoutingOut.DSR_MASK_SET_ERM_57_64;
                    break;
            }

            return res;
        }

        public static LgRoutingOut[] Parse(UInt32 i)
        {
            // The cast does no validation. Bits that belong to no member stay in lgRoutingOut, but
            // no member tests them, so they are silently left out of the result.
            LgRoutingOut lgRoutingOut = (LgRoutingOut)i;

            List<LgRoutingOut> list = new List<LgRoutingOut>();

            Array a = Enum.GetValues(typeof(LgRoutingOut));

            foreach (LgRoutingOut type in a)
            {
                // A member is added only when all of its bits are set in the input. A member whose
                // value is zero would pass this test for any input, and a member made of several
                // bits is added alongside any single-bit members it contains.
                if ((lgRoutingOut & type) == type)
                {
                    list.Add(type);
                }
            }

            // The order follows Enum.GetValues rather than the caller's original order. For
            // example, if i is the OR of two single-bit members, the result lists both once, lower
            // value first, however ToUInt32 received them.
            return list.ToArray();
        }

    }
}

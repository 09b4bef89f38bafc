/*
 * Names fixed one-byte device addresses, grouped into inclusive first/last ranges per device
 * family, plus a marker for an absent device. The two lookup methods share one switch shape: the
 * device type picks a range directly, or, for the RXTX and COMMON types, the subtype picks it.
 * Calling both with the same pair gives the inclusive bounds of one range. A pair that no case
 * covers yields None (15) from both.
 */
using CommClassLib.Utils;

namespace CommClassLib.Device.Consts
{
    /// <summary>
    /// All ranges are inclusive at both ends, so a family whose First and Last are equal, such as
    /// LPA at 74, occupies exactly one address.
    /// </summary>
    public static class DevAddrs
    {
        // Общая постоянная для отсутствующего устройства (пустой значок РЛМ)
        public const byte None = 15;

        // Постоянные МКО
        public const byte DefaultMasterMM = 33;     // МКО по умолчанию

        /// <summary>
        /// ERM addresses run 18 to 29, twelve in all; MM below runs 34 to 45, also twelve.
        /// </summary>
        public const byte ERM_First = 18;           // Первое РЛМ-С
        public const byte ERM_Last = 29;            // Последнее РЛМ-С

        public const byte MM_First = 34;            // Первое МКО
        public const byte MM_Last = 45;             // Последнее МКО

        // Постоянные МПУАД
        public const byte Common_First = 66;        // Первое МПУАД (БВВ)
        /// <summary>
        /// Common_First..Common_Last (66..77) spans the input, output, LPA, FPA, power supply and
        /// Other ranges below, which tile it without gaps: 66-69, 70-73, 74, 75, 76, 77.
        /// </summary>
        public const byte Common_Last = 77;         // Последнее МПУАД (МТОК)

        public const byte CCM_First = 81;           // Первое ПМ
        public const byte CCM_Last = 82;            // Последнее ПМ

        public const byte Input_First = 66;         // Первое входное (БВВ)
        public const byte Input_Last = 69;          // Последнее входное (МПИ)

        public const byte Output_First = 70;        // Первое выходное (КОМ-К)
        public const byte Output_Last = 73;         // Последнее выходное (КОМ-Д)

        public const byte LPA_First = 74;           // Первое ЛУ
        public const byte LPA_Last = 74;            // Последнее ЛУ

        public const byte FPA_First = 75;           // Первое ВУ
        public const byte FPA_Last = 75;            // Последнее ВУ

        public const byte PowerSupply_First = 76;   // Первое ИП
        public const byte PowerSupply_Last = 76;    // Последнее ИП

        public const byte Other_First = 77;         // Первое М-ТоК
        public const byte Other_Last = 77;          // Последнее М-ТоК

        // Постоянные ПРО
        public const byte HFChannel_First = 50;     // Первый ВЧ-канал
        /// <summary>
        /// The HF and digital channel pairs (50-51 and 52-53) are adjacent, so 50..53 covers both
        /// channel kinds.
        /// </summary>
        public const byte HFChannel_Last = 51;      // Последний ВЧ-канал
        public const byte DigitalChannel_First = 52; // Первый дискретный канал
        public const byte DigitalChannel_Last = 53;  // Последний дискретный канал

        /// <summary>
        /// Returns the lower bound of the range for a type/subtype pair. For ERM, MM and CCM the
        /// subtype is ignored; for RXTX and COMMON it selects the range. Example: COMMON with
        /// DEV_SUBTYPE_OUTPUT gives 70, and LastByTypeAndSub gives 73 for the same pair, so that
        /// range holds four addresses.
        /// </summary>
        public static byte FirstByTypeAndSub(t_cbnt_ntwrk_dev_type devType, t_cbnt_ntwrk_dev_subtype devSub)
        {
            // Starts as None, so every type or subtype without a case returns 15, including an
            // RXTX subtype other than the two channel kinds.
            byte retAdr = None;
            switch (devType)
            {
                case t_cbnt_ntwrk_dev_type.ERM:
                    retAdr = ERM_First;
                    break;

                case t_cbnt_ntwrk_dev_type.MM:
                    retAdr = MM_First;
                    break;

                case t_cbnt_ntwrk_dev_type.RXTX:
                    switch (devSub)
                    {
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:
                            retAdr = HFChannel_First;
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
                            retAdr = DigitalChannel_First;
                            break;
                    }
                    break;

                // Under COMMON the subtype can also select the channel, ERM or MM ranges, so
                // COMMON with DEV_SUBTYPE_ERM returns 18, the same as type ERM.
                case t_cbnt_ntwrk_dev_type.COMMON:
                    switch (devSub)
                    {
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
                            retAdr = Input_First;
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
                            retAdr = Output_First;
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
                            retAdr = LPA_First;
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                            retAdr = FPA_First;
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY:
                            retAdr = PowerSupply_First;
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:
                            retAdr = HFChannel_First;
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
                            retAdr = DigitalChannel_First;
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_ERM:
                            retAdr = ERM_First;
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_MM:
                            retAdr = MM_First;
                            break;
                    }
                    break;

                case t_cbnt_ntwrk_dev_type.CCM:
                    retAdr = CCM_First;
                    break;
            }
            return retAdr;
        }

        /// <summary>
        /// Upper-bound twin of FirstByTypeAndSub with the same cases. Keep the two switches in
        /// step, since a case added to only one would pair a real bound with None.
        /// </summary>
        public static byte LastByTypeAndSub(t_cbnt_ntwrk_dev_type devType, t_cbnt_ntwrk_dev_subtype devSub)
        {
            byte retAdr = None;
            switch (devType)
            {
                case t_cbnt_ntwrk_dev_type.ERM:
                    retAdr = ERM_Last;
                    break;
                case t_cbnt_ntwrk_dev_type.MM:
                    retAdr = MM_Last;
                    break;
                // As in the lower-bound method, RXTX only knows the two channel subtypes; any
                // other subtype falls through to None.
                case t_cbnt_ntwrk_dev_type.RXTX:
                    switch (devSub)
                    {
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:
                            retAdr = HFChannel_Last;
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
                            retAdr = DigitalChannel_Last;
                            break;
                    }
                    break;
                case t_cbnt_ntwrk_dev_type.COMMON:
                    switch (devSub)
                    {
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
                            retAdr = Input_Last;
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
                            retAdr = Output_Last;
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
                            retAdr = LPA_Last;
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                            retAdr = FPA_Last;
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY:
                            retAdr = PowerSupply_Last;
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:
                            retAdr = HFChannel_Last;
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
                            retAdr = DigitalChannel_Last;
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_ERM:
                            retAdr = ERM_Last;
                            break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_MM:
                            retAdr = MM_Last;
                            break;
                    }
                    break;
                case t_cbnt_ntwrk_dev_type.CCM:
                    retAdr = CCM_Last;
                    break;
            }
            return retAdr;
        }
    }
}

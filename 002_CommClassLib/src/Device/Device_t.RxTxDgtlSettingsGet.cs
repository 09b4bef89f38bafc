/*
 * Reads one setting of a digital RX/TX block and returns it as an object the caller can show,
 * choosing the stored structure by the block's settings version. Both GetRxTxDgtlSettingsValue
 * overloads turn the block address into a slot in the per-version arrays
 * dev_rx_dgtl_v000_settings, dev_rx_dgtl_v001_settings and dev_rx_dgtl_v002_settings. They ask
 * DictBlockStructureVersion which version that address uses, then switch on the requested
 * identifier. Raw codes become display constants such as DGTL_RX_CHN_TYPE_RX or
 * DGTL_RX_CODING_STR_HDB3, bit masks are unpacked into bool arrays, and plain fields are returned
 * as stored. A value that cannot be read yields FIELD_NOT_SUPPORTED, and a stored code the target
 * enum or mapping rejects yields FIELD_IS_OUT_OF_RANGE; the methods only read the arrays, which
 * must hold filled entries before anything but these markers comes back.
 */
using System;
using System.Collections.Generic;

namespace CommClassLib.Device
    {
    //**************************************************
    // Класс номенклатуры частных случаев версий структур настроек устройства
    // Например, RX/TX DGTL v02, v00. Описывается в конкретном устройстве.
    // 
    // Заполняется в функции проверки параметров связи
    public partial class Device_t
        {
        
        // ПОЛЬЗОВАТЕЛЬ ДОЛЖЕН ЗАПОЛНИТЬ ВСЕ 3 МАССИВА !!

        #region _Версия структуры RX/TX DGTL. V002
        // 
        // Массив c готовыми структурами на платформе-клиенте, в соотвествии с количеством блоков на уст-ве
        // ===================
        // Кол-во элементов массива соотв-ю колву блоков на уст-ве 
        // 

        #endregion _Версия структуры RX/TX DGTL. V002
        //
        #region _Версия структуры RX/TX DGTL. V001
        // 
        // Массив c готовыми структурами на платформе-клиенте, в соотвествии с количеством блоков на уст-ве
        // ===================
        // Кол-во элементов массива соотв-ю колву блоков на уст-ве 
        // 
        #endregion _Версия структуры RX/TX DGTL. V001
        //
        #region _Версия структуры RX/TX DGTL. V000
        // 
        // Массив c готовыми структурами на платформе-клиенте, в соотвествии с количеством блоков на уст-ве
        // ===================
        // Кол-во элементов массива соотв-ю колву блоков на уст-ве 
        // 
        #endregion _Версия структуры RX/TX DGTL. V000        

        //==========================================================================
        //        Получение значения из буфера по идентификаторам структуры        
        //==========================================================================
        // Для RX/TX DGTL Settings Услуга Цифрового Т-Р
        //
        public object GetRxTxDgtlSettingsValue(byte _addr, enum_rxtx_dgtl_settings_identity enumViewDescriptor, int _index1, int _index2)
            {
            // Starts as FIELD_NOT_SUPPORTED and is overwritten only by a matching case. So an
            // unknown version, a failed guard, an identifier missing from that version's switch,
            // or an empty case such as MSTR_SLV_CONFC all return this value. _index1 picks a
            // channel and _index2 picks a word within allwd2exe_com. Both are used directly as
            // array indexes, so the caller must keep them inside the stored arrays.
            object retVal = FIELD_NOT_SUPPORTED;
            // Block addresses map onto array slots by subtracting 52: address 52 reads slot 0 and
            // address 54 reads slot 2. The byte cast keeps the low 8 bits, so an address below 52
            // wraps; 50 becomes 254, which the Length checks below reject for any array of fewer
            // than 255 entries.
            byte tmpBlckAddrIdx = (byte)(_addr - 52);
            // если v0
            if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 0)
                {
                // Version 0 branch, taken when DictBlockStructureVersion reports specific settings
                // version 0 for this address. The guard stops a null array, a slot past its end,
                // and an entry whose reserve is null. Because && short-circuits, the slot is
                // indexed only after the Length test passes. A null reserve therefore makes every
                // field of that entry return FIELD_NOT_SUPPORTED.
                if ((dev_rx_dgtl_v000_settings != null) && (dev_rx_dgtl_v000_settings.Length > tmpBlckAddrIdx) && (dev_rx_dgtl_v000_settings[tmpBlckAddrIdx].reserve != null))
                    {
                    // Version 0 handles only DEV_VERSION, LOCATION, CHN_TYPE and RESERVE. Any
                    // other identifier, RELAYING_MASK for example, falls out of the switch with
                    // FIELD_NOT_SUPPORTED.
                    switch (enumViewDescriptor)
                        {
                        // DEV_VERSION and LOCATION are returned exactly as stored in the entry,
                        // with no conversion or range check.
                        case enum_rxtx_dgtl_settings_identity.DEV_VERSION:
                            retVal = dev_rx_dgtl_v000_settings[tmpBlckAddrIdx].dev_version;
                            break;

                        case enum_rxtx_dgtl_settings_identity.LOCATION:
                            retVal = dev_rx_dgtl_v000_settings[tmpBlckAddrIdx].location_in_cbnt;
                            break;

                        case enum_rxtx_dgtl_settings_identity.CHN_TYPE:
                            // Version 0 keeps channel types in a flat channels_types array indexed
                            // by _index1. Versions 1 and 2 instead keep channel_type inside
                            // by_channel. Enum.IsDefined runs first, so a raw value that names no
                            // ch_service_usage_t member returns FIELD_IS_OUT_OF_RANGE instead of
                            // being cast and switched on.
                            if (Enum.IsDefined(typeof(ch_service_usage_t), dev_rx_dgtl_v000_settings[tmpBlckAddrIdx].rx_tx_dgtl.channels_types[_index1]))
                                {
                                // Each of the four usage kinds maps to its own display constant;
                                // CH_DISABLED is shown as DGTL_RX_CHN_TYPE_TRANSL_OFF.
                                switch ((ch_service_usage_t)dev_rx_dgtl_v000_settings[tmpBlckAddrIdx].rx_tx_dgtl.channels_types[_index1])
                                    {
                                    case ch_service_usage_t.CH_DISABLED:
                                        retVal = DGTL_RX_CHN_TYPE_TRANSL_OFF;
                                        break;

                                    case ch_service_usage_t.CH_RX:
                                        retVal = DGTL_RX_CHN_TYPE_RX;
                                        break;

                                    case ch_service_usage_t.CH_TX:
                                        retVal = DGTL_RX_CHN_TYPE_TX;
                                        break;

                                    case ch_service_usage_t.CH_RX_TX:
                                        retVal = DGTL_RX_CHN_TYPE_RXTX;
                                        break;

                                    // Catches any defined ch_service_usage_t member other than the
                                    // four listed above and reports it as out of range, like an
                                    // undefined value.
                                    default:
                                        retVal = FIELD_IS_OUT_OF_RANGE;
                                        break;
                                    }
                                }
                            else
                                {
                                retVal = FIELD_IS_OUT_OF_RANGE;
                                }

                            break;

                        // Returns the reserve array reference itself, which the guard above has
                        // already shown to be non-null.
                        case enum_rxtx_dgtl_settings_identity.RESERVE:
                            retVal = dev_rx_dgtl_v000_settings[tmpBlckAddrIdx].reserve;
                            break;
                        }
                    }
                }
            // или v1
            else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 1)
                {
                // Version 1 branch, with the same three-part guard as version 0 but on
                // dev_rx_dgtl_v001_settings. Here per-channel fields live in
                // rx_tx_dgtl.by_channel, indexed by _index1, and command settings sit in its
                // cmds_func_sett.
                if ((dev_rx_dgtl_v001_settings != null) && (dev_rx_dgtl_v001_settings.Length > tmpBlckAddrIdx) && (dev_rx_dgtl_v001_settings[tmpBlckAddrIdx].reserve != null))
                    {
                    switch (enumViewDescriptor)
                        {
                        case enum_rxtx_dgtl_settings_identity.DEV_VERSION:
                            retVal = dev_rx_dgtl_v001_settings[tmpBlckAddrIdx].dev_version;
                            break;

                        case enum_rxtx_dgtl_settings_identity.LOCATION:
                            retVal = dev_rx_dgtl_v001_settings[tmpBlckAddrIdx].location_in_cbnt;
                            break;

                        // Unpacks the 64-bit relaying_mask into a new 64-element bool array where
                        // element i is true when bit i is set. For a mask of 0x5, elements 0 and 2
                        // are true and the rest stay false.
                        case enum_rxtx_dgtl_settings_identity.RELAYING_MASK:
                            bool[] arTmp = new bool[64];
                            for (byte mtiIdx = 0; mtiIdx < arTmp.Length; mtiIdx++)
                                {
                                // Only set bits are written; clear bits keep the false that new
                                // bool[] starts with, so the array matches the mask bit for bit.
                                // The shift is done on 1UL so bits 32 to 63 are reached, because
                                // an int shift count would be taken modulo 32.
                                if ((dev_rx_dgtl_v001_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_mask & (UInt64)(1UL << mtiIdx)) != 0)
                                    arTmp[mtiIdx] = (dev_rx_dgtl_v001_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_mask & (UInt64)(1UL << mtiIdx)) == 0 ? false : true;
                                }
                            retVal = arTmp;
                            break;

                        // The top bit (0x80) of relaying_dir is a flag read apart from the
                        // direction held in the low seven bits. A relaying_dir of 0x81 gives true
                        // here, and 0x01 gives false.
                        case enum_rxtx_dgtl_settings_identity.SHOW_RETRANSL_CMD:
                            if ((dev_rx_dgtl_v001_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir & 0x80) != 0)
                                retVal = true;
                            else
                                retVal = false;
                            break;

                        // Masking with 0x7F drops the flag bit that SHOW_RETRANSL_CMD reads. So
                        // 0x81 and 0x01 both yield raw direction 1, which must then be a defined
                        // transl_dir_t value to map to a DGTL_RX_TRANSL_DIR_ constant.
                        case enum_rxtx_dgtl_settings_identity.TRANSL_DIR:
                            byte rawValue = (byte)(dev_rx_dgtl_v001_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir & 0x7F);
                            // A raw direction that names no transl_dir_t member returns
                            // FIELD_IS_OUT_OF_RANGE. So does a defined member outside the three
                            // handled cases, through the inner default.
                            if (Enum.IsDefined(typeof(transl_dir_t), rawValue))
                                {
                                switch ((transl_dir_t)rawValue)
                                    {
                                    case transl_dir_t.TRANSL_DIR_NONE:
                                        retVal = DGTL_RX_TRANSL_DIR_NONE;
                                        break;

                                    case transl_dir_t.TRANSL_DIR_DGTL_CH1:
                                        retVal = DGTL_RX_TRANSL_DIR_CH1;
                                        break;

                                    case transl_dir_t.TRANSL_DIR_DGTL_CH2:
                                        retVal = DGTL_RX_TRANSL_DIR_CH2;
                                        break;

                                    default:
                                        retVal = FIELD_IS_OUT_OF_RANGE;
                                        break;
                                    }
                                }
                            else
                                {
                                retVal = FIELD_IS_OUT_OF_RANGE;
                                }

                            break;

                        // Same bit-to-bool unpacking as RELAYING_MASK, but over rx_own_use_mask
                        // and assigning every element directly. A mask of 0x8000000000000000 sets
                        // only element 63.
                        case enum_rxtx_dgtl_settings_identity.RX_OWN_USE:
                            bool[] rx_own_use = new bool[64];
                            for (byte mtiIdx = 0; mtiIdx < rx_own_use.Length; mtiIdx++)
                                {
                                rx_own_use[mtiIdx] = (dev_rx_dgtl_v001_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.rx_own_use_mask & (UInt64)(1UL << mtiIdx)) > 0 ? true : false;
                                }
                            retVal = rx_own_use;
                            break;

                        // Mirror of RX_OWN_USE over tx_own_use_mask. A new 64-element array is
                        // built on each call, so a caller can change it without touching the
                        // stored mask.
                        case enum_rxtx_dgtl_settings_identity.TX_OWN_USE:
                            bool[] tx_own_use = new bool[64];
                            for (byte mtiIdx = 0; mtiIdx < tx_own_use.Length; mtiIdx++)
                                {
                                tx_own_use[mtiIdx] = (dev_rx_dgtl_v001_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.tx_own_use_mask & (UInt64)(1UL << mtiIdx)) > 0 ? true : false;
                                }
                            retVal = tx_own_use;
                            break;

                        // relaying_shift is returned as stored, with no enum or range check.
                        case enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT:
                            retVal = dev_rx_dgtl_v001_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_shift;
                            break;

                        // channel_type is already typed ch_service_usage_t here, so it is switched
                        // on without a cast. The mapping to DGTL_RX_CHN_TYPE_ constants is the
                        // same as in version 0.
                        case enum_rxtx_dgtl_settings_identity.CHN_TYPE:
                            if (Enum.IsDefined(typeof(ch_service_usage_t), dev_rx_dgtl_v001_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].channel_type))
                                {
                                switch (dev_rx_dgtl_v001_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].channel_type)
                                    {
                                    case ch_service_usage_t.CH_DISABLED:
                                        retVal = DGTL_RX_CHN_TYPE_TRANSL_OFF;
                                        break;

                                    case ch_service_usage_t.CH_RX:
                                        retVal = DGTL_RX_CHN_TYPE_RX;
                                        break;

                                    case ch_service_usage_t.CH_TX:
                                        retVal = DGTL_RX_CHN_TYPE_TX;
                                        break;

                                    case ch_service_usage_t.CH_RX_TX:
                                        retVal = DGTL_RX_CHN_TYPE_RXTX;
                                        break;

                                    default:
                                        retVal = FIELD_IS_OUT_OF_RANGE;
                                        break;
                                    }
                                }
                            else
                                {
                                retVal = FIELD_IS_OUT_OF_RANGE;
                                }

                            break;

                        // Maps the stored protocol to a DGTL_RX_PROTO_STR_ constant. This switch
                        // has no default, so a defined t_d_ch_proto value outside the four cases
                        // keeps FIELD_NOT_SUPPORTED. An undefined value takes the else branch and
                        // returns FIELD_IS_OUT_OF_RANGE.
                        case enum_rxtx_dgtl_settings_identity.CHN_PROTO:
                            if (Enum.IsDefined(typeof(t_d_ch_proto), dev_rx_dgtl_v001_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].channel_proto))
                                {
                                switch (dev_rx_dgtl_v001_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].channel_proto)
                                    {
                                    case t_d_ch_proto.DGTL_CH_CEDAR1DOCL_PROTO:
                                        retVal = DGTL_RX_PROTO_STR_CEDAR1DOCL_PROTO;
                                        break;

                                    case t_d_ch_proto.DGTL_CH_CEDAR2DOCL_PROTO:
                                        retVal = DGTL_RX_PROTO_STR_CEDAR2DOCL_PROTO;
                                        break;

                                    case t_d_ch_proto.DGTL_CH_FRAMER_PROTO:
                                        retVal = DGTL_RX_PROTO_STR_FRAMER_PROTO;
                                        break;

                                    case t_d_ch_proto.DGTL_CH_CH1CEDAR1DOCL_CH2FRAMER_PROTO:
                                        retVal = DGTL_RX_PROTO_STR_CH1CEDAR1DOCL_CH2FRAMER_PROTO;
                                        break;
                                    }
                                }
                            else
                                {
                                retVal = FIELD_IS_OUT_OF_RANGE;
                                }

                            break;

                        // Line coding maps to DGTL_RX_CODING_STR_ constants. Undefined codes and
                        // defined ones other than HDB3, AMI, CMI and NRZ both return
                        // FIELD_IS_OUT_OF_RANGE.
                        case enum_rxtx_dgtl_settings_identity.CHN_CODING_TYPE:
                            if (Enum.IsDefined(typeof(t_d_ch_coding_types), dev_rx_dgtl_v001_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].channel_coding_type))
                                {
                                switch (dev_rx_dgtl_v001_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].channel_coding_type)
                                    {
                                    case t_d_ch_coding_types.S_PDH_CODING_TYPE_HDB3:
                                        retVal = DGTL_RX_CODING_STR_HDB3;
                                        break;

                                    case t_d_ch_coding_types.S_PDH_CODING_TYPE_AMI:
                                        retVal = DGTL_RX_CODING_STR_AMI;
                                        break;

                                    case t_d_ch_coding_types.S_PDH_CODING_TYPE_CMI:
                                        retVal = DGTL_RX_CODING_STR_CMI;
                                        break;

                                    case t_d_ch_coding_types.S_PDH_CODING_TYPE_NRZ:
                                        retVal = DGTL_RX_CODING_STR_NRZ;
                                        break;
                                    default:
                                        retVal = FIELD_IS_OUT_OF_RANGE;
                                        break;
                                    }
                                }
                            else
                                {
                                retVal = FIELD_IS_OUT_OF_RANGE;
                                }
                            break;

                        // The line medium maps to either the optic or the copper string constant.
                        // The enum member is spelled COOPPER while the constant is
                        // LINETYPE_COOPER, so a text search for one spelling will not find the
                        // other.
                        case enum_rxtx_dgtl_settings_identity.LINE_TYPE:
                            if (Enum.IsDefined(typeof(t_d_ch_line_types), dev_rx_dgtl_v001_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].line_type))
                                {
                                switch (dev_rx_dgtl_v001_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].line_type)
                                    {
                                    case t_d_ch_line_types.S_PDH_LINE_TYPE_OPTIC:
                                        retVal = DGTL_RX_PROTO_STR_LINETYPE_OPTIC;
                                        break;

                                    case t_d_ch_line_types.S_PDH_LINE_TYPE_COOPPER:
                                        retVal = DGTL_RX_PROTO_STR_LINETYPE_COOPER;
                                        break;

                                    default:
                                        retVal = FIELD_IS_OUT_OF_RANGE;
                                        break;
                                    }
                                }
                            else
                                {
                                retVal = FIELD_IS_OUT_OF_RANGE;
                                }

                            break;

                        // MSTR_SLV_CONFC, RX_ADD, RX_ADD_OPPOSITE, CMDS_PROCESS_SCENARIO,
                        // GLOBAL_ALRM_SETT and DEV_STATE have empty cases, so for version 1 they
                        // return FIELD_NOT_SUPPORTED.
                        case enum_rxtx_dgtl_settings_identity.MSTR_SLV_CONFC:
                            break;

                        case enum_rxtx_dgtl_settings_identity.RX_ADD:
                            break;

                        // Only the TX side of the add settings is read, as tx_add and
                        // tx_add_opposite; both are returned unconverted.
                        case enum_rxtx_dgtl_settings_identity.TX_ADD:
                            retVal = dev_rx_dgtl_v001_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].tx_add;
                            break;

                        case enum_rxtx_dgtl_settings_identity.RX_ADD_OPPOSITE:
                            break;

                        case enum_rxtx_dgtl_settings_identity.TX_ADD_OPPOSITE:
                            retVal = dev_rx_dgtl_v001_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].tx_add_opposite;
                            break;

                        // Unpacks one 32-bit word of allwd2exe_com, chosen by _index2 within
                        // channel _index1, into 32 bools. A word of 0x3 gives true at elements 0
                        // and 1.
                        case enum_rxtx_dgtl_settings_identity.ALLWD2EXE_COM:
                            bool[] allwd = new bool[32];
                            for (byte mtiIdx = 0; mtiIdx < allwd.Length; mtiIdx++)
                                {
                                // The shift here is on an int, so for bit 31 the value 1 << 31 is
                                // negative. In the default unchecked context the UInt32 cast turns
                                // it into 0x80000000, so the top bit is still tested.
                                allwd[mtiIdx] = ((dev_rx_dgtl_v001_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].allwd2exe_com[_index2] & (UInt32)(1 << mtiIdx)) > 0) ? true : false;
                                }
                            retVal = allwd;
                            break;

                        // Same reserve reference as in version 0, non-null by the guard above.
                        case enum_rxtx_dgtl_settings_identity.RESERVE:
                            retVal = dev_rx_dgtl_v001_settings[tmpBlckAddrIdx].reserve;
                            break;

                        case enum_rxtx_dgtl_settings_identity.CMDS_PROCESS_SCENARIO:
                            break;

                        case enum_rxtx_dgtl_settings_identity.GLOBAL_ALRM_SETT:
                            break;

                        case enum_rxtx_dgtl_settings_identity.DEV_STATE:
                            break;
                        }
                    }
                }
            // или v2
            else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 2)
                {
                // Version 2 branch, which reads dev_rx_dgtl_v002_settings with the same fields and
                // conversions as version 1. The two branches must be edited together to keep
                // returning the same results. A version other than 0, 1 or 2 skips all three
                // branches and returns FIELD_NOT_SUPPORTED.
                if ((dev_rx_dgtl_v002_settings != null) && (dev_rx_dgtl_v002_settings.Length > tmpBlckAddrIdx) && (dev_rx_dgtl_v002_settings[tmpBlckAddrIdx].reserve != null))
                    {
                    switch (enumViewDescriptor)
                        {
                        case enum_rxtx_dgtl_settings_identity.DEV_VERSION:
                            retVal = dev_rx_dgtl_v002_settings[tmpBlckAddrIdx].dev_version;
                            break;

                        case enum_rxtx_dgtl_settings_identity.LOCATION:
                            retVal = dev_rx_dgtl_v002_settings[tmpBlckAddrIdx].location_in_cbnt;
                            break;

                        // As in version 1, bit i of relaying_mask becomes element i of a new
                        // 64-element array.
                        case enum_rxtx_dgtl_settings_identity.RELAYING_MASK:
                            bool[] arTmp = new bool[64];
                            for (byte mtiIdx = 0; mtiIdx < arTmp.Length; mtiIdx++)
                                {
                                // Clear bits are skipped, leaving the false set by new bool[].
                                // Using 1UL keeps the shift 64-bit so bits 32 to 63 are tested.
                                if ((dev_rx_dgtl_v002_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_mask & (UInt64)(1UL << mtiIdx)) != 0)
                                    arTmp[mtiIdx] = (dev_rx_dgtl_v002_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_mask & (UInt64)(1UL << mtiIdx)) == 0 ? false : true;
                                }
                            retVal = arTmp;
                            break;

                        // Bit 7 of relaying_dir alone decides this flag: 0x7F gives false and 0x80
                        // gives true.
                        case enum_rxtx_dgtl_settings_identity.SHOW_RETRANSL_CMD:
                            if ((dev_rx_dgtl_v002_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir & 0x80) != 0)
                                retVal = true;
                            else
                                retVal = false;
                            break;

                        // The direction is the low seven bits of relaying_dir; 0x82 yields raw 2,
                        // which is then checked against transl_dir_t.
                        case enum_rxtx_dgtl_settings_identity.TRANSL_DIR:
                            byte rawValue = (byte)(dev_rx_dgtl_v002_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_dir & 0x7F);
                            if (Enum.IsDefined(typeof(transl_dir_t), rawValue))
                                {
                                switch ((transl_dir_t)rawValue)
                                    {
                                    case transl_dir_t.TRANSL_DIR_NONE:
                                        retVal = DGTL_RX_TRANSL_DIR_NONE;
                                        break;

                                    case transl_dir_t.TRANSL_DIR_DGTL_CH1:
                                        retVal = DGTL_RX_TRANSL_DIR_CH1;
                                        break;

                                    case transl_dir_t.TRANSL_DIR_DGTL_CH2:
                                        retVal = DGTL_RX_TRANSL_DIR_CH2;
                                        break;

                                    default:
                                        retVal = FIELD_IS_OUT_OF_RANGE;
                                        break;
                                    }
                                }
                            else
                                {
                                retVal = FIELD_IS_OUT_OF_RANGE;
                                }
                            break;

                        // Unpacks rx_own_use_mask bit by bit into a new array, as in version 1.
                        case enum_rxtx_dgtl_settings_identity.RX_OWN_USE:
                            bool[] rx_own_use = new bool[64];
                            for (byte mtiIdx = 0; mtiIdx < rx_own_use.Length; mtiIdx++)
                                {
                                rx_own_use[mtiIdx] = (dev_rx_dgtl_v002_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.rx_own_use_mask & (UInt64)(1UL << mtiIdx)) > 0 ? true : false;
                                }
                            retVal = rx_own_use;
                            break;

                        case enum_rxtx_dgtl_settings_identity.TX_OWN_USE:
                            bool[] tx_own_use = new bool[64];
                            for (byte mtiIdx = 0; mtiIdx < tx_own_use.Length; mtiIdx++)
                                {
                                tx_own_use[mtiIdx] = (dev_rx_dgtl_v002_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.tx_own_use_mask & (UInt64)(1UL << mtiIdx)) > 0 ? true : false;
                                }
                            retVal = tx_own_use;
                            break;

                        case enum_rxtx_dgtl_settings_identity.RELAYING_SHIFT:
                            retVal = dev_rx_dgtl_v002_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].cmds_func_sett.relaying_shift;
                            break;

                        // Same channel_type mapping as version 1, with undefined values returned
                        // as FIELD_IS_OUT_OF_RANGE.
                        case enum_rxtx_dgtl_settings_identity.CHN_TYPE:
                            if (Enum.IsDefined(typeof(ch_service_usage_t), dev_rx_dgtl_v002_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].channel_type))
                                {
                                switch (dev_rx_dgtl_v002_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].channel_type)
                                    {
                                    case ch_service_usage_t.CH_DISABLED:
                                        retVal = DGTL_RX_CHN_TYPE_TRANSL_OFF;
                                        break;

                                    case ch_service_usage_t.CH_RX:
                                        retVal = DGTL_RX_CHN_TYPE_RX;
                                        break;

                                    case ch_service_usage_t.CH_TX:
                                        retVal = DGTL_RX_CHN_TYPE_TX;
                                        break;

                                    case ch_service_usage_t.CH_RX_TX:
                                        retVal = DGTL_RX_CHN_TYPE_RXTX;
                                        break;

                                    default:
                                        retVal = FIELD_IS_OUT_OF_RANGE;
                                        break;
                                    }
                                }
                            else
                                {
                                retVal = FIELD_IS_OUT_OF_RANGE;
                                }
                            break;

                        // As in version 1, a defined protocol outside the four listed keeps
                        // FIELD_NOT_SUPPORTED because this switch has no default.
                        case enum_rxtx_dgtl_settings_identity.CHN_PROTO:
                            if (Enum.IsDefined(typeof(t_d_ch_proto), dev_rx_dgtl_v002_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].channel_proto))
                                {
                                switch (dev_rx_dgtl_v002_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].channel_proto)
                                    {
                                    case t_d_ch_proto.DGTL_CH_CEDAR1DOCL_PROTO:
                                        retVal = DGTL_RX_PROTO_STR_CEDAR1DOCL_PROTO;
                                        break;

                                    case t_d_ch_proto.DGTL_CH_CEDAR2DOCL_PROTO:
                                        retVal = DGTL_RX_PROTO_STR_CEDAR2DOCL_PROTO;
                                        break;

                                    case t_d_ch_proto.DGTL_CH_FRAMER_PROTO:
                                        retVal = DGTL_RX_PROTO_STR_FRAMER_PROTO;
                                        break;

                                    case t_d_ch_proto.DGTL_CH_CH1CEDAR1DOCL_CH2FRAMER_PROTO:
                                        retVal = DGTL_RX_PROTO_STR_CH1CEDAR1DOCL_CH2FRAMER_PROTO;
                                        break;
                                    }
                                }
                            else
                                {
                                retVal = FIELD_IS_OUT_OF_RANGE;
                                }
                            break;

                        // Coding type maps to DGTL_RX_CODING_STR_ constants exactly as in version
                        // 1.
                        case enum_rxtx_dgtl_settings_identity.CHN_CODING_TYPE:
                            if (Enum.IsDefined(typeof(t_d_ch_coding_types), dev_rx_dgtl_v002_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].channel_coding_type))
                                {
                                switch (dev_rx_dgtl_v002_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].channel_coding_type)
                                    {
                                    case t_d_ch_coding_types.S_PDH_CODING_TYPE_HDB3:
                                        retVal = DGTL_RX_CODING_STR_HDB3;
                                        break;

                                    case t_d_ch_coding_types.S_PDH_CODING_TYPE_AMI:
                                        retVal = DGTL_RX_CODING_STR_AMI;
                                        break;

                                    case t_d_ch_coding_types.S_PDH_CODING_TYPE_CMI:
                                        retVal = DGTL_RX_CODING_STR_CMI;
                                        break;

                                    case t_d_ch_coding_types.S_PDH_CODING_TYPE_NRZ:
                                        retVal = DGTL_RX_CODING_STR_NRZ;
                                        break;
                                    default:
                                        retVal = FIELD_IS_OUT_OF_RANGE;
                                        break;
                                    }
                                }
                            else
                                {
                                retVal = FIELD_IS_OUT_OF_RANGE;
                                }
                            break;

                        case enum_rxtx_dgtl_settings_identity.LINE_TYPE:
                            if (Enum.IsDefined(typeof(t_d_ch_line_types), dev_rx_dgtl_v002_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].line_type))
                                {
                                switch (dev_rx_dgtl_v002_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].line_type)
                                    {
                                    case t_d_ch_line_types.S_PDH_LINE_TYPE_OPTIC:
                                        retVal = DGTL_RX_PROTO_STR_LINETYPE_OPTIC;
                                        break;

                                    case t_d_ch_line_types.S_PDH_LINE_TYPE_COOPPER:
                                        retVal = DGTL_RX_PROTO_STR_LINETYPE_COOPER;
                                        break;

                                    default:
                                        retVal = FIELD_IS_OUT_OF_RANGE;
                                        break;
                                    }
                                }
                            else
                                {
                                retVal = FIELD_IS_OUT_OF_RANGE;
                                }
                            break;

                        // These empty cases leave FIELD_NOT_SUPPORTED for version 2, matching
                        // version 1.
                        case enum_rxtx_dgtl_settings_identity.MSTR_SLV_CONFC:
                            break;

                        case enum_rxtx_dgtl_settings_identity.RX_ADD:
                            break;

                        case enum_rxtx_dgtl_settings_identity.TX_ADD:
                            retVal = dev_rx_dgtl_v002_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].tx_add;
                            break;

                        case enum_rxtx_dgtl_settings_identity.RX_ADD_OPPOSITE:
                            break;
                        case enum_rxtx_dgtl_settings_identity.TX_ADD_OPPOSITE:
                            retVal = dev_rx_dgtl_v002_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].tx_add_opposite;
                            break;
                        // _index2 selects the 32-bit word. For example, a word of 0x80000001 gives
                        // true at elements 0 and 31.
                        case enum_rxtx_dgtl_settings_identity.ALLWD2EXE_COM:
                            bool[] allwd = new bool[32];
                            for (byte mtiIdx = 0; mtiIdx < allwd.Length; mtiIdx++)
                                {
                                allwd[mtiIdx] = ((dev_rx_dgtl_v002_settings[tmpBlckAddrIdx].rx_tx_dgtl.by_channel[_index1].allwd2exe_com[_index2] & (UInt32)(1 << mtiIdx)) > 0) ? true : false;
                                }
                            retVal = allwd;
                            break;
                        // Returns the reserve array reference that the guard found non-null.
                        case enum_rxtx_dgtl_settings_identity.RESERVE:
                            retVal = dev_rx_dgtl_v002_settings[tmpBlckAddrIdx].reserve;
                            break;
                        case enum_rxtx_dgtl_settings_identity.CMDS_PROCESS_SCENARIO:
                            break;
                        case enum_rxtx_dgtl_settings_identity.GLOBAL_ALRM_SETT:
                            break;
                        case enum_rxtx_dgtl_settings_identity.DEV_STATE:
                            break;
                        }
                    }
                }

            // Only one version branch runs, and within it at most one case writes retVal. The
            // result is therefore either the converted field or one of the two status markers.
            return retVal;
            }//GetRxTxDgtlSettingsValue()

        //==========================================================================
        //        Получение значения из буфера по идентификаторам структуры        
        //==========================================================================
        // Для RX/TX DGTL PA Profile Settings Услуга Цифрового Т-Р
        //
        public object GetRxTxDgtlSettingsValue(byte _addr, enum_profile_exe_pa_identity enumViewDescriptor, int _index1, int _index2)
            {
            // Overload for profile fields, chosen by passing an enum_profile_exe_pa_identity
            // instead of an enum_rxtx_dgtl_settings_identity. It shares the address-to-slot
            // mapping, version lookup and guards of the settings overload, and starts from
            // FIELD_NOT_SUPPORTED the same way.
            object retVal = FIELD_NOT_SUPPORTED;
            // Same subtraction as the settings overload, so both getters read the same slot for a
            // given address; address 53 reads slot 1.
            byte tmpBlckAddrIdx = (byte)(_addr - 52);
            // если v0
            if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 0)
                {
                // Version 0 entries carry profile_exe_pa, so DESC and BIT_MASK are read from it
                // once the guard passes.
                if ((dev_rx_dgtl_v000_settings != null) && (dev_rx_dgtl_v000_settings.Length > tmpBlckAddrIdx) && (dev_rx_dgtl_v000_settings[tmpBlckAddrIdx].reserve != null))
                {
                    switch (enumViewDescriptor)
                        {
                        // The profile description is returned as stored.
                        case enum_profile_exe_pa_identity.DESC:
                            retVal = dev_rx_dgtl_v000_settings[tmpBlckAddrIdx].profile_exe_pa.profile; // profile description
                            break;

                        // pa_bit_mask is returned as stored. It is not unpacked into bools the way
                        // the masks in the settings overload are.
                        case enum_profile_exe_pa_identity.BIT_MASK:
                            retVal = dev_rx_dgtl_v000_settings[tmpBlckAddrIdx].profile_exe_pa.pa_bit_mask; // profile бит-маска
                            break;
                        default:
                            retVal = FIELD_NOT_SUPPORTED;
                            break;

                        }//switch
                }//if    
                }
            // или v1
            else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 1)
                {
                // For version 1 the guard still runs, but every identifier returns
                // FIELD_NOT_SUPPORTED. The result is the same whether or not the guard passes.
                if ((dev_rx_dgtl_v001_settings != null) && (dev_rx_dgtl_v001_settings.Length > tmpBlckAddrIdx) && (dev_rx_dgtl_v001_settings[tmpBlckAddrIdx].reserve != null))
                {
                    switch (enumViewDescriptor)
                        {
                        case enum_profile_exe_pa_identity.DESC:
                            retVal = FIELD_NOT_SUPPORTED;
                            break;

                        case enum_profile_exe_pa_identity.BIT_MASK:
                            retVal = FIELD_NOT_SUPPORTED;
                            break;
                        default:
                            retVal = FIELD_NOT_SUPPORTED;
                            break;

                        }//switch
                }//if
                }
            // или v2
            else if (DictBlockStructureVersion[_addr].GetSpecificSettingsVer() == 2)
                {
                // Version 2 reads profile_exe_pa the same way as version 0.
                if ((dev_rx_dgtl_v002_settings != null) && (dev_rx_dgtl_v002_settings.Length > tmpBlckAddrIdx) && (dev_rx_dgtl_v002_settings[tmpBlckAddrIdx].reserve != null))
                {
                    switch (enumViewDescriptor)
                        {
                        // Same unconverted description field as in version 0.
                        case enum_profile_exe_pa_identity.DESC:
                            retVal = dev_rx_dgtl_v002_settings[tmpBlckAddrIdx].profile_exe_pa.profile; // profile description
                            break;

                        case enum_profile_exe_pa_identity.BIT_MASK:
                            retVal = dev_rx_dgtl_v002_settings[tmpBlckAddrIdx].profile_exe_pa.pa_bit_mask; // profile бит-маска
                            break;

                        // Any identifier other than DESC and BIT_MASK reports FIELD_NOT_SUPPORTED,
                        // the value retVal already held.
                        default:
                            retVal = FIELD_NOT_SUPPORTED;
                            break;
                        }//switch
                }//if
                }
            // Returns the profile field, or FIELD_NOT_SUPPORTED for an unknown version, a failed
            // guard, version 1 or an unhandled identifier. This overload never returns
            // FIELD_IS_OUT_OF_RANGE.
            return retVal;
            }//GetRxTxDgtlSettingsValue()
        }


    }

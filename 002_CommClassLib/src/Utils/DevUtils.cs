/*
 * Converts between device bus addresses, byte type codes, the Device_t network type and subtype
 * enums, index numbers, and the short text labels shown for devices. AddrToDevType sorts addresses
 * into type codes by fixed ranges, and the index methods subtract each range's base address. The
 * byte code methods Byte2Type, Byte2Sub and TypeSub2Byte are a matched set: a code made by
 * TypeSub2Byte decodes back to the same type and subtype. The string methods build labels from a
 * type and subtype, or read them through Device_t helpers and settings, and the name parsers
 * expect a label, an underscore and a decimal address.
 */
using CommClassLib.Device;
using System;
using static CommClassLib.Device.Device_t;

namespace CommClassLib.Utils
{
    /// <summary>
    /// Class to work with device types and addresses of all kinds
    /// </summary>
    public static class DevUtils
    {
        #region Convert

        /// <summary>
        /// Parses the text after the last underscore as a byte. With no underscore, LastIndexOf
        /// gives -1, so the whole string is parsed. Null, empty, non-numeric or out-of-range text
        /// gives 0, because TryParse leaves 0 when it fails. Example: a name ending in "_27" gives
        /// 27.
        /// </summary>
        public static byte StringToAddr(string s)
        {
            byte addr = 0;
            if (!string.IsNullOrEmpty(s))
            {
                s = s.Substring(s.LastIndexOf("_") + 1);
                byte.TryParse(s, out addr);
            }
            return addr;
        }
        /// <summary>
        /// Keeps the text before the last underscore, or the whole string if there is none. Only
        /// the two labels that DevTypeToString gives for codes 1 and 2 are recognised. Any other
        /// label, null or empty input returns 0.
        /// </summary>
        public static byte StringToDevType(string s)
        {
            byte b = 0;
            if (!string.IsNullOrEmpty(s))
            {
                int i = s.LastIndexOf("_");
                if (i == -1)
                    i = s.Length;
                s = s.Substring(0, i);
                switch (s)
                {
                    case "МИР": b = 1; break;
                    case "МУ": b = 2; break;
                    default: b = 0; break;
                }
            }
            return b;
        }
        /// <summary>
        /// Builds the label, underscore and address form that StringToAddr parses, so StringToAddr
        /// on the result returns the same address. The label comes from the Device_t type and
        /// subtype of the address.
        /// </summary>
        public static string AddrToString(byte addr)
        {
            string sType = Addr2StringType(addr);
            string s = sType + "_" + addr.ToString();
            
            return s;
        }
        /// <summary>
        /// Turns a per-type index into an address with LIndexToAddr and prefixes the
        /// DevTypeToString label. Example: index 3 with type 2 gives address 37. Types other than 1
        /// and 2 always end in "_0".
        /// </summary>
        public static string LIndexToString(int index, byte type)
        {
            byte addr = LIndexToAddr(index, type);
            string s = DevTypeToString(type);
            s = s + "_" + addr.ToString();

            return s;
        }
        public static string DevTypeToString(byte type)
        {
            string s;
            switch (type)
            {
                case 1: s = "МИР"; break;
                case 2: s = "МУ"; break;
                case 3: s = "RX/TX"; break;
                case 4: s = "Общий"; break;
                case 5: s = "ЦКК"; break;
                case 6: s = "Все"; break;
                default: s = "НЕТ"; break;
            }
            return s;
        }
        /// <summary>
        /// Sorts an address into the byte codes that Byte2Type and Byte2Sub read: 18–30 → 1, 34–45
        /// → 2, 50–51 → 4, 52–53 → 5, 66–69 → 7, 70–73 → 8, 74 → 9, 75 → 16, 76 → 17 and 81–83 →
        /// 19. Every other address gives 0, including 77 and 78, which pass through the 66–78 block
        /// unmatched. Example: 71 gives 8, which Byte2Sub reads as the output subtype.
        /// </summary>
        public static byte AddrToDevType(byte addr)
        {
            if (addr >= 18 && addr <= 30)
                return 1;
            else if (addr >= 34 && addr <= 45)
                return 2;
            else if (addr >= 50 && 
                     addr <= 53)
            {
                if (addr >= 50 && 
                    addr <= 51)
                    return 4;
                else if (addr >= 52 && addr <= 53)
                    return 5;
                else return 3;
            }
            else
            {
                if (addr >= 66 &&
                    addr <= 78)
                {
                    if (addr >= 66 && 
                        addr <= 69)
                        return 7;
                    else if (addr >= 70 &&
                             addr <= 73)
                        return 8;
                    else if (addr == 74)
                        return 9;
                    else if (addr == 75)
                        return 16;
                    else if (addr == 76)
                        return 17;
                }
                if (addr >= 81 &&
                    addr <= 83)
                    return 19;
                else return 0;
            }
            
        }
        /// <summary>
        /// Returns the same label strings that TypeSub2String gives, leaving out the two COMMON
        /// labels for no subtype and other. A new array is built on each call.
        /// </summary>
        public static string[] GetDevTypes()
        {
            string[] names = new string[]{ "ЦKK", "МИР", "МУ", "СФС", "ЦКС/ЦКУ",
                "ПРМ/ПРД", "ВХ", "ВЫХ", "ЛУМ", "ФПА", "БП"};
            return names;
        }
        /// <summary>
        /// Finds the type from the address ranges and then the index within that type. Types with
        /// no index rule give -1.
        /// </summary>
        public static int AddrToLIndex(byte addr)
        {
            byte type = AddrToDevType(addr);
            int index = AddrToLIndex(addr, type);

            return index;
        }
        /// <summary>
        /// Subtracts the first address of the type's range: 18, 34, 52 or 81. Example: address 36
        /// with type 2 gives 2. The byte cast wraps a negative difference, so address 10 with type
        /// 1 gives 248. Other types give -1.
        /// </summary>
        public static int AddrToLIndex(byte addr, byte devType)
        {
            int index = -1;
            switch (devType)
            {
                case 1:
                    index = (byte)(addr - 18); break;
                case 2:
                    index = (byte)(addr - 34); break;
                case 5:
                    index = (byte)(addr - 52); break;
                case 19:
                    index = (byte)(addr - 81); break;
            }
            return index;
        }
        public static int AddrToGIndex(byte addr)
        {
            byte type = AddrToDevType(addr);
            int index = AddrToGIndex(addr, type);

            return index;
        }
        /// <summary>
        /// Numbers types 1 and 2 in one sequence. Type 1 subtracts 18, and type 2 subtracts 22 (18
        /// plus 4), so address 34 gives 12 and address 45 gives 23. Other types give -1.
        /// </summary>
        public static int AddrToGIndex(byte addr, byte devType)
        {
            int index = -1;
            switch (devType)
            {
                case 1:
                    index = (byte)(addr - 18); break;
                case 2:
                    index = (byte)(addr - 18 - 4); break;
            }
            return index;
        }
        /// <summary>
        /// Reverses the combined index. Below 12 it adds 18, from 12 to 23 it adds 22, and 24 or
        /// more gives 0. Example: index 11 gives 29 and index 12 gives 34.
        /// </summary>
        public static byte GIndexToAddr(int index)
        {
            byte addr = 0;
            if (index < 12)
            {
                addr = (byte)(index + 18);
            }
            else if (index < 24)
            {
                addr = (byte)(index + 18 + 4);
            }
            return addr;
        }
        /// <summary>
        /// Reverses AddrToLIndex for types 1 and 2 only, using base 18 or 34. Any other type gives
        /// 0.
        /// </summary>
        public static byte LIndexToAddr(int index, byte devType)
        {
            byte addr = 0;
            if(devType == 1)
            {
                addr = (byte)(index + 18);
            }
            else if(devType == 2)
            {
                addr = (byte)(index + 34);
            }
            return addr;
        }

        /// <summary>
        /// Expands a byte code to the network type: 1 is ERM, 2 is MM, 3–5 RXTX, 6–18 COMMON and 19
        /// CCM. Anything else is NO_TYPE.
        /// </summary>
        public static t_cbnt_ntwrk_dev_type Byte2Type(byte b)
        {
            if (b == 1) return t_cbnt_ntwrk_dev_type.ERM;
            else if (b == 2) return t_cbnt_ntwrk_dev_type.MM;
            else if (b >= 3 && b <= 5)
                return t_cbnt_ntwrk_dev_type.RXTX;
            else if (b >= 6 && b <= 18)
                return t_cbnt_ntwrk_dev_type.COMMON;
            else if (b == 19) return t_cbnt_ntwrk_dev_type.CCM;
            else return t_cbnt_ntwrk_dev_type.NO_TYPE;
        }
        /// <summary>
        /// Decodes the subtype part of the same code. Codes 3 and 6, which mean a type with no
        /// subtype, codes 10–15 and unknown codes give DEV_SUBTYPE_NONE. Example: 16 gives FPA, and
        /// with Byte2Type(16) = COMMON it packs back to 16.
        /// </summary>
        public static t_cbnt_ntwrk_dev_subtype Byte2Sub(byte b)
        {
            if (b == 4) return t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL;
            else if (b == 5) return t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL;
            else if (b == 7) return t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT;
            else if (b == 8) return t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT;
            else if (b == 9) return t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA;
            else if (b == 16) return t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA;
            else if (b == 17) return t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY;
            else if (b == 18) return t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER;
            else return t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE;
        }
        /// <summary>
        /// Packs the type and subtype into one byte. RXTX uses 3–5 and COMMON uses 6–9 and 16–18,
        /// and the no-subtype case takes the lowest code of each group. A subtype with no case
        /// under RXTX or COMMON leaves 0.
        /// </summary>
        public static byte TypeSub2Byte(t_cbnt_ntwrk_dev_type type, t_cbnt_ntwrk_dev_subtype sub)
        {
            byte b = 0;
            switch (type)
            {
                case t_cbnt_ntwrk_dev_type.NO_TYPE: b = 0; break;
                case t_cbnt_ntwrk_dev_type.ERM: b = 1; break;
                case t_cbnt_ntwrk_dev_type.MM: b = 2; break;
                case t_cbnt_ntwrk_dev_type.RXTX:
                    switch (sub)
                    {
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE:
                            b = 3; break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:
                            b = 4; break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
                            b = 5; break;
                    }
                    break;
                case t_cbnt_ntwrk_dev_type.COMMON:
                    switch (sub)
                    {
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE: b = 6; break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT: b = 7; break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT: b = 8; break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA: b = 9; break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA: b = 16; break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY: b = 17; break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER: b = 18; break;
                    }
                    break;
                case t_cbnt_ntwrk_dev_type.CCM: b = 19; break;
            }
            return b;
        }

        
        #endregion

        #region String
        /// <summary>
        /// Decodes the byte into type and subtype and names the pair. NO_TYPE gives an empty
        /// string.
        /// </summary>
        public static string ByteType2String(byte bytetype)
        {
            t_cbnt_ntwrk_dev_type type = Byte2Type(bytetype);
            t_cbnt_ntwrk_dev_subtype sub = Byte2Sub(bytetype);
            string code = TypeSub2String(type, sub);
            return code;
        }
        /// <summary>
        /// Names the device like ByteType2String, but reads the type and subtype from the address
        /// through Device_t helpers instead of from a byte code.
        /// </summary>
        public static string Addr2StringType(byte addr)
        {
            t_cbnt_ntwrk_dev_type type = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
            t_cbnt_ntwrk_dev_subtype sub = Device_t.GetDeviceSubTypeFromDevAdd(addr);
            string code = TypeSub2String(type, sub);
            return code;
        }
        /// <summary>
        /// Returns an empty string for NO_TYPE and for any subtype without a case under RXTX or
        /// COMMON.
        /// </summary>
        public static string TypeSub2String(t_cbnt_ntwrk_dev_type type, t_cbnt_ntwrk_dev_subtype sub)
        {
            string code = "";
            switch (type)
            {
                case t_cbnt_ntwrk_dev_type.CCM: code = "ЦKK"; break;
                case t_cbnt_ntwrk_dev_type.ERM: code = "МИР"; break;
                case t_cbnt_ntwrk_dev_type.MM: code = "МУ"; break;
                case t_cbnt_ntwrk_dev_type.RXTX:
                    switch (sub)
                    {
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL: code = "СФС"; break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL: code = "ЦКС/ЦКУ"; break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE: code = "ПРМ/ПРД"; break;
                    }
                    break;
                case t_cbnt_ntwrk_dev_type.COMMON:
                    switch (sub)
                    {
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE: code = "Общие"; break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT: code = "ВХ"; break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT: code = "ВЫХ"; break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA: code = "ЛУМ"; break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA: code = "ФПА"; break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY: code = "БП"; break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER: code = "ИНОГО ТИПА"; break;
                    }
                    break;    
            }
            return code;
        }
        /// <summary>
        /// This is an extension method on byte. The text is the Device_t specification description
        /// for the address's type and subtype, then " №" and the block number. ERM and MM devices,
        /// matched by type or by subtype, also get the address in parentheses after a C.
        /// </summary>
        public static string Addr2String(this byte addr)
        {
            var devType = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
            var devSubType = Device_t.GetDeviceSubTypeFromDevAdd(addr);

            string s = Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
            (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr), Device_t.GetDeviceSubTypeFromDevAdd(addr))
              + " №" + Device_t.GetBlockNum(addr);
            
            if (devType == t_cbnt_ntwrk_dev_type.ERM ||
                        devType == t_cbnt_ntwrk_dev_type.MM ||
                        devSubType == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_ERM ||
                        devSubType == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_MM)
            {
                s += " (C" + addr.ToString() + ")";
            }
            return s;
        }
        /// <summary>
        /// Uses its own label table. CCM has two subtype labels, COMMON falls back to a generic
        /// label for unlisted subtypes, and RXTX names only its two channel subtypes. Anything
        /// unmatched gives an empty string.
        /// </summary>
        public static string Addr2TypeString(byte addr)
        {
            byte type = Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
            t_cbnt_ntwrk_dev_subtype sub = Device_t.GetDeviceSubTypeFromDevAdd(addr);
            string ss = string.Empty;
            switch ((t_cbnt_ntwrk_dev_type)type)
            {
                case t_cbnt_ntwrk_dev_type.CCM:
                    switch (sub)
                    {
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE: ss = "ЦКК"; break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER: ss = "ЦКК-Bridge"; break;
                    }
                    break;

                case t_cbnt_ntwrk_dev_type.COMMON:
                    switch (sub)
                    {
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA: ss = "ЛУМ"; break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT: ss = "ВХ"; break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA: ss = "ФПА"; break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT: ss = "ВЫХ"; break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY: ss = "БП"; break;
                        default: ss = "СOMMON"; break;
                    }
                    break;
                case t_cbnt_ntwrk_dev_type.ERM: ss = "МИР"; break;
                case t_cbnt_ntwrk_dev_type.MM: ss = "МУ"; break;
                case t_cbnt_ntwrk_dev_type.RXTX:
                    switch (sub)
                    {
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL: ss = "ЦКС/ЦКУ"; break;
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL: ss = "СФС"; break;
                    }
                    break;
            }
            return ss;
        }
        /// <summary>
        /// Maps states 2 to 6 to the text for access levels 1 to 5, so the shown level is the state
        /// minus 1. Any other state gives an empty string.
        /// </summary>
        public static string AccessLvl2String(int state)
        {
            string s = string.Empty;
            switch(state)
            {
                case 2: s = "Уровень доступа: 1 (только чтение)"; break;
                case 3: s = "Уровень доступа: 2 (чтение и запись КУ)"; break;
                case 4: s = "Уровень доступа: 3 (чтение и запись)"; break;
                case 5: s = "Уровень доступа: 4 (полный доступ)"; break;
                case 6: s = "Уровень доступа: 5 (разработчик)"; break;
            }
            return s;
        }
        /// <summary>
        /// Looks the address up in the actual settings from Device_t.Instance and, if found,
        /// appends that device's alarm-relay name for the channel. The channel is shown 1-based, so
        /// channel 0 with no settings gives "1".
        /// </summary>
        public static string GetRelayName(byte addr, int cnl)
        {
            BlockSettingsAbstract ccm = null;
            var tt = Device_t.Instance.GetActualSettings();
            tt.TryGetValue(addr, out ccm);
            var name = "";
            if (ccm != null)
            {
                var t = new IdentityStruct(enum_ccm_settings_identity.ALARM_RELAY, cnl, -1);
                name = " - " + ccm.GetStringForEnum(t);
            }
            return (cnl + 1).ToString() + name;
        }        
        #endregion
    }
}

using System.Collections.Generic;

namespace CommClassLib.Device
{
    /// <summary>
    /// Группы ключей привязки
    /// </summary>
    public enum LgRoutingKeyGroups
    {
        /// <summary>
        /// 1-32
        /// </summary>
        Com = 0x01,

        /// <summary>
        /// 33-96
        /// </summary>
        Out = 0x21,

        /// <summary>
        /// 97-160
        /// </summary>
        In = 0x61,

        /// <summary>
        /// 161-256
        /// </summary>
        MM = 0xA1
    };

    /// <summary>
    /// Внешние методы для структуры группы ключей
    /// </summary>
    public static class LgRoutingKeyGroupsEx
    {
        /// <summary>
        /// Members in ascending numeric order: Com, Out, In, MM. GetKeysMin, ByteToGroup and
        /// ByteToNum depend on this order matching the key ranges.
        /// </summary>
        public static LgRoutingKeyGroups[] GetValues()
        {
            return (LgRoutingKeyGroups[])System.Enum.GetValues(typeof(LgRoutingKeyGroups));
        }

        public static string[] ToStringsAll()
        {
            var types = (LgRoutingKeyGroups[])System.Enum.GetValues(typeof(LgRoutingKeyGroups));
            var strings = new string[types.Length];
            for (int i = 0; i < strings.Length; i++)
            {
                var type = types[i];
                strings[i] = ToString(type);
            }
            return strings;
        }

        public static string[] ToString(LgRoutingKeyGroups[] types)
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
        /// Получить текстовое обозначение группы
        /// </summary>
        public static string ToString(LgRoutingKeyGroups type)
        {
            string str = "-";
            switch (type)
            {
                case LgRoutingKeyGroups.Com: str = "Общие ключи"; break;
                case LgRoutingKeyGroups.Out: str = "Ключи блокировки принимаемых команд"; break;
                case LgRoutingKeyGroups.In: str = "Ключи блокировки входных воздействий"; break;
                case LgRoutingKeyGroups.MM: str = "Ключи МУ"; break;
                default: break;
            }
            return str;
        }

        /// <summary>
        /// The group values are the groups' first key bytes and share bits, so each group sets the
        /// bit of its place in GetValues instead: Com 0x1, Out 0x2, In 0x4, MM 0x8.
        /// </summary>
        public static uint ToUInt32(LgRoutingKeyGroups[] values)
        {
            uint i = 0;
            foreach (var v in values)
                i |= 1u << System.Array.IndexOf(GetValues(), v);
            return i;
        }

        /// <summary>
        /// Получить количество ключей в группе
        /// Com - 32
        /// Out - 64
        /// In - 64
        /// MM - 96
        /// </summary>
        public static int GetKeysMax(LgRoutingKeyGroups type)
        {
            // An integer that is not a member gives 0. GetKeysMin relies on this when it steps
            // through every integer below the group value.
            int m = 0;
            switch (type)
            {
                case LgRoutingKeyGroups.Com: m = 32; break; // 1-32
                case LgRoutingKeyGroups.Out: m = 64; break; // 33-96
                case LgRoutingKeyGroups.In: m = 64; break;  // 97-160
                case LgRoutingKeyGroups.MM: m = 96; break;  // 161-256
            }
            return m;
        }

        /// <summary>
        /// Получить с какого значения байта входят ключи в группе
        /// Com - 1
        /// Out - 33
        /// In - 97
        /// MM - 161
        /// </summary>
        public static int GetKeysMin(LgRoutingKeyGroups type)
        {
            // Loops over every integer from 1 up to the group value, not only over members.
            // Non-members add 0. Example: MM (0xA1) gives 1 + 32 + 64 + 64 = 161, which matches
            // the group value.
            int r = 1;
            for (LgRoutingKeyGroups i = LgRoutingKeyGroups.Com; i < type; i++)
            {
                r += GetKeysMax(i);
            }
            return r;
        }

        /// <summary>
        /// Получить группу ключа по значению байта
        /// </summary>
        public static LgRoutingKeyGroups ByteToGroup(byte b)
        {
            // The byte is zero-based. 0–31 is Com, 32–95 is Out, 96–159 is In and 160–255 is MM.
            // For example, 33 minus 32 leaves 1, which is below 64, so the result is Out. Byte 255
            // reaches MM with 95 left over, so no byte runs past the last group.
            LgRoutingKeyGroups r = LgRoutingKeyGroups.Com;
            LgRoutingKeyGroups[] groups = LgRoutingKeyGroupsEx.GetValues();
            foreach (var i in groups)
            {
                var m = LgRoutingKeyGroupsEx.GetKeysMax(i);
                // Subtracts whole groups one by one until the remainder fits inside the current
                // group.
                if (b >= m)
                {
                    b -= (byte)m;
                }
                else
                {
                    r = i;
                    break;
                }
            }
            return r;
        }

        /// <summary>
        /// Получить начиная с 2 (для отображения в Xml)
        /// </summary>
        public static byte ByteToNum(byte b)
        {
            // Same walk as ByteToGroup. The position left in the group is returned plus 1.
            // Example: 33 gives 1 inside Out, so the result is 2. Byte 0 gives 1.
            LgRoutingKeyGroups[] groups = LgRoutingKeyGroupsEx.GetValues();
            foreach (var i in groups)
            {
                var m = LgRoutingKeyGroupsEx.GetKeysMax(i);
                if (b >= m)
                {
                    b -= (byte)m;
                }
                else
                {
                    break;
                }
            }
            // num
            return (byte)(b+1);
        }

        /// <summary>
        /// Получить значения байта группы по номеру ключа в группе
        /// </summary>
        /// <param name="num">Номер ключа в группе начиная с 2</param>
        public static byte GroupNumToByte(LgRoutingKeyGroups grp, int num)
        {
            // Inverse of ByteToNum. Example: Out with num 2 gives 33 + 2 - 2 = 33, and
            // ByteToNum(33) gives 2 again. Com with num 1 gives byte 0.
            var b = (byte)(LgRoutingKeyGroupsEx.GetKeysMin(grp) + num - 2);
            return b;
        }

        /// <summary>
        /// Unknown text, including "-", gives Com. It cannot be told apart from "Общие ключи".
        /// </summary>
        public static LgRoutingKeyGroups Parse(string str)
        {
            LgRoutingKeyGroups v = LgRoutingKeyGroups.Com;
            switch (str)
            {
                case "Общие ключи": v = LgRoutingKeyGroups.Com; break;
                case "Ключи блокировки принимаемых команд": v = LgRoutingKeyGroups.Out; break;
                case "Ключи блокировки входных воздействий": v = LgRoutingKeyGroups.In; break;
                case "Ключи МУ": v = LgRoutingKeyGroups.MM; break;
                default: break;
            }
            return v;
        }

        /// <summary>
        /// Inverse of ToUInt32: a group is listed when the bit of its place is set. Mask 0xA
        /// gives Out and MM.
        /// </summary>
        public static LgRoutingKeyGroups[] Parse(uint i)
        {
            var list = new List<LgRoutingKeyGroups>();
            var enumValues = System.Enum.GetValues(typeof(LgRoutingKeyGroups));
            foreach (LgRoutingKeyGroups value in enumValues)
            {
                if ((i & (1u << System.Array.IndexOf(enumValues, value))) != 0)
                {
                    list.Add(value);
                }
            }
            return list.ToArray();
        }
    };
}

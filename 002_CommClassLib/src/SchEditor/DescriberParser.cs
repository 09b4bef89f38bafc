using System;
using System.Collections.Generic;

using CommClassLib.ValbelorComponents;

namespace CommClassLib.SchEditor
{
    public class DescriberParser
    {
        /// <summary>
        /// Делегат срабатывающий в случае если размер дескриптора больше 66 байтов
        /// </summary>
        public delegate void ToMuchElements();
        /// <summary>
        /// Обрабочик-делегат
        /// </summary>
        public ToMuchElements ToMuchElementsDelegate;
      
        /// <summary>
        /// Класс детектирует один канал задает один релейный выход и по нему 0-7 ключей
        /// </summary>
        public class SchGroupClass
        {
            /// <summary>
            /// Список номеров ключей
            /// </summary>
            public List<byte> lst_NumKeys;
            /// <summary>
            /// Тип логической связки
            /// </summary>
            public LogicTypes LogicType;
            /// <summary>
            /// Релейный Выход номер
            /// </summary>
            public Int32 NumRelay;
            /// <summary>
            /// Число ключей
            /// </summary>
            public Int32 NumKeys;

            /// <summary>
            /// конструктор по умолчанию
            /// </summary>
            public SchGroupClass()
            {
                lst_NumKeys = new List<byte>();
            }
            /// <summary>
            /// Конструктор не по умолчанию
            /// </summary>
            /// <param name="num_relay"></param>
            public SchGroupClass(Int32 num_relay)
            {
                lst_NumKeys = new List<byte>();
                NumRelay = num_relay;
            }
            /// <summary>
            /// Валидация интерфейса и запись только корректной записи о ключах
            /// </summary>
            /// <param name="lst_keys"></param>
            public void RewriteKeys(List<byte> lst_keys)
            {
                lst_NumKeys.Clear();
                foreach (byte k_num in lst_keys)
                {
                    // 255 is dropped because 0xFF marks the end of the byte layout.
                    if (k_num < 255)
                    {
                        lst_NumKeys.Add(k_num);
                    }
                }
                // NumKeys is kept equal to the filtered list. CntSchArr counts bytes from it.
                NumKeys = lst_NumKeys.Count;
            }
            /// <summary>
            /// Записать одностороннюю запись ключа в массив.
            /// лицо, про кототрое записывают только, что оно в сети = 0
            /// сами ключи не пишутся.
            /// </summary>
            /// <param name="n_key"></param>
            public void KeyAdd(byte n_key)
            {
                lst_NumKeys.Add(n_key);
            }

            /// <summary>
            /// Довольно сложное преобразование. Описание в файле
            /// </summary>
            /// <returns></returns>
            public byte[] GetPath()
            {
                Int32 num_nbr = 0;
                LogicTypes ltype;
                // если нет ключей то кол-во ключей обнулино и тип обнулен.
                
                if (lst_NumKeys.Count == 0)
                {
                    ltype = LogicTypes.NOKEYS;
                    num_nbr = 0;
                }
                else
                {
                    if (LogicType == LogicTypes.NOKEYS)
                    {
                        ltype = LogicType;
                        num_nbr = 0;
                    }
                    else
                    {
                        ltype = LogicType;
                        num_nbr = lst_NumKeys.Count;
                    }
                }

                byte[] b_gr;
                // One header byte plus one byte per key. With no keys, or with type NOKEYS, only
                // the header is written.
                b_gr = new byte[num_nbr + 1];
                
                // Header byte: the low 6 bits hold the key count and the top 2 bits the logic
                // type. For example, 3 keys with type 2 give 3 | 0x80 = 0x83.
                b_gr[0] = (byte)(num_nbr | ((byte)LogicType << 6));

                
                
                // Keys are written in ascending order. This sorts the group's own list in place.
                lst_NumKeys.Sort();
                for (byte i = 0; i < num_nbr; i++)
                {
                    b_gr[i+1] = lst_NumKeys[i];
                }
                return b_gr;
            }


        }
        /// <summary>
        /// Класс сравнения номеров релейных выходов, чтобы отсортировать в порядке от -1 до 23.
        /// </summary>
        public class Sch_SortByOrder : IComparer<SchGroupClass>
        {
            /// <summary>
            /// сравнение 2-х сравнений
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <returns></returns>
            public int Compare(SchGroupClass x, SchGroupClass y)
            {
                // Relay -1, the key-only group, sorts first, then relays 0 to 23.
                if (x.NumRelay > y.NumRelay)
                {
                    return 1;
                }
                else if (x.NumRelay < y.NumRelay)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }

        private List<SchGroupClass> lst_SchDescriptor;
        private const byte KEY_NBR_MASK =       0x3F;     // маска для выявления леммента с номером ключа

        /// <summary>
        /// Инициализация
        /// </summary>
        public DescriberParser()
        {
            lst_SchDescriptor = new List<SchGroupClass>();
        }
        /// <summary>
        /// Инициализация через путь
        /// </summary>
        /// <param name="sw_str"></param>
        public DescriberParser(byte[] sw_str)
        {
            lst_SchDescriptor = new List<SchGroupClass>();
            PathParse(sw_str);
        }
        /// <summary>
        /// Возвращает список в отсортированном порядке
        /// </summary>
        /// <returns></returns>
        public List<SchGroupClass> GetLstSchGrps()
        {
            lst_SchDescriptor.Sort(new Sch_SortByOrder());
            return lst_SchDescriptor; 
        }
        /// <summary>
        /// Проверка на то - есть ли релейные выходы в схеме
        /// функция позволяет отпралять лишь ключи если
        /// </summary>
        /// <returns></returns>
        public bool IsSchWithRels()
        {
            bool ret_val = false;
            // Only relays 0 to 23 count. The key-only group -1 is ignored.
            for (int i = 0; i < 24; i++)
            {
                SchGroupClass grp = lst_SchDescriptor.Find(X => (X.NumRelay == i));
                if (grp != null)
                {
                    ret_val = true;
                    break;
                }

            }
            return ret_val;
        }
        #region  Методы конвертаторы

        /// <summary>
        /// Генерация пути описания схемы.
        /// </summary>
        /// <returns></returns>
        public byte[] GeneratePath()
        {
            lst_SchDescriptor.Sort(new Sch_SortByOrder());
            // Fixed 66-byte buffer. Bytes after the 0xFF end marker stay zero.
            byte[] b_ar_sw = new byte[66];
            SchGroupClass grp_temp;
            SchGroupClass grp_cur;
            byte[] b_grp_temp;
            Int32 k = 0;

            grp_cur = lst_SchDescriptor.Find(X => (X.NumRelay == -1));
            if (grp_cur == null)
            {
                grp_cur = new SchGroupClass(-1);
                grp_cur.lst_NumKeys = new List<byte>();
            }

            // The slot order is fixed: group -1 first, then relays 0 to 23. A missing group is
            // written as a single zero header byte (zero keys, type 0), so positions stay aligned
            // for PathParse.
            for (Int32 i = -1; i < 24; i++)
            {
                grp_temp = lst_SchDescriptor.Find(X => (X.NumRelay == i));
                if (grp_temp != null)
                {
                    b_grp_temp = grp_temp.GetPath();
                    Array.Copy(b_grp_temp, 0, b_ar_sw, k, b_grp_temp.Length);
                    k += b_grp_temp.Length;
                }
                else
                {
                    b_ar_sw[k] = 0;
                    k++;
                }
            }
            // End marker that PathParse and SchParse stop at.
            b_ar_sw[k] = (byte)0xFF;
            k++;
            return b_ar_sw;
        }


        public List<SchGroupClass> CopyDescriptor(List<SchGroupClass> source)
        {
            List<SchGroupClass> target = new List<SchGroupClass>();
            for (int i = 0; i < source.Count;i++ )
            {
                SchGroupClass group = new SchGroupClass();
                group.LogicType = source[i].LogicType;
                group.NumKeys = source[i].NumKeys;
                group.NumRelay = source[i].NumRelay;
                group.lst_NumKeys = new List<byte>();
                for (int j = 0; j < source[i].lst_NumKeys.Count; j++)
                {
                    group.lst_NumKeys.Add(source[i].lst_NumKeys[j]);
                }
                target.Add(group);
            }
            return target;
        }


        public void RewriteKeys(List<byte> lst_keys, int num_relay, LogicTypes lt)
        {
            // A snapshot is taken before the change, so the whole descriptor can be restored if
            // the new layout exceeds 66 bytes.
            List<SchGroupClass> sch_desc_old = CopyDescriptor(this.lst_SchDescriptor);

            SchGroupClass SchGroup_Cur = lst_SchDescriptor.Find(X => (X.NumRelay == num_relay));
            if (SchGroup_Cur == null) AddRelay(ref SchGroup_Cur, num_relay);

            SchGroup_Cur.LogicType = lt;
            SchGroup_Cur.RewriteKeys(lst_keys);
            // Over 66 bytes the change is rolled back to the snapshot and ToMuchElementsDelegate
            // is raised. Nothing is thrown.
            if (CntSchArr() > 66)
            {
                lst_SchDescriptor.Clear();
                lst_SchDescriptor = sch_desc_old;
                if (ToMuchElementsDelegate != null)
                {
                    ToMuchElementsDelegate();
                }
            }
            else
            {
                sch_desc_old.Clear();
            }
        }

        public void AddRelay(ref SchGroupClass sch, Int32 num_relay)
        {
            sch = new SchGroupClass(num_relay);
            lst_SchDescriptor.Add(sch);
            sch.NumRelay = num_relay;
        }
        public List<byte> GetNumKeysFromNumRelay(Int32 num_relay)
        {
            SchGroupClass sch = lst_SchDescriptor.Find(X => (X.NumRelay == num_relay));
            if (sch == null) return null;
            return sch.lst_NumKeys;
        }
        public LogicTypes GetLogicFromNumRelay(Int32 num_relay)
        {
            SchGroupClass sch = lst_SchDescriptor.Find(X => (X.NumRelay == num_relay));
            if (sch == null) return LogicTypes.NOKEYS;
            return sch.LogicType;
        }
        public void SetLogicFromNumRelay(Int32 num_relay, LogicTypes lt)
        {
            SchGroupClass sch = lst_SchDescriptor.Find(X => (X.NumRelay == num_relay));

            List<SchGroupClass> sch_group_old = CopyDescriptor(this.lst_SchDescriptor);

            if (sch == null) AddRelay(ref sch, num_relay);

            if (CntSchArr() > 66)
            {
                lst_SchDescriptor.Clear();
                lst_SchDescriptor = sch_group_old;
                if (ToMuchElementsDelegate != null)
                {
                    ToMuchElementsDelegate();
                }
            }
            else
            {
                sch_group_old.Clear();
            }
            sch.LogicType = lt;
        }
        /// <summary>
        /// вычисление числа байтов в массиве схем
        /// </summary>
        /// <returns></returns>
        public int CntSchArr()
        {
            int byteCnt = 0;
            int keyBytesCnt = 0;
            // перебор реле.
            SchGroupClass grp = lst_SchDescriptor.Find(X => (X.NumRelay == -1));
            if (grp != null)
            {
                keyBytesCnt = grp.NumKeys;    // кол-во байтов для записи номеров ключей
            }
            else
            {
                keyBytesCnt = 0;
            }

            // The key group's header byte plus one byte per key.
            byteCnt = keyBytesCnt + 1;    // 1+1(0xFF)

            SchGroupClass temp;

            for (int i = 0; i < 24; i++)
            {
                temp = lst_SchDescriptor.Find(X => (X.NumRelay == i));
                if (temp != null)
                {
                    byteCnt += temp.NumKeys;
                }
            }

            // One header byte for every one of the 24 relay slots, since GeneratePath writes them
            // all, used or not. For example, a key group with 2 keys and relay 3 with 1 key give
            // 3 + 1 + 24 + 1 = 29.
            byteCnt += 24;    // 1 byte for midification each register

            byteCnt++;      // ending byte

            return byteCnt;
        }
        /// <summary>
        /// Методы опроеделения логических связок
        /// </summary>
        /// <param name="sym"></param>
        /// <returns></returns>
        public LogicTypes L_Type_Get(byte sym)
        {
            // The top 2 bits of a header byte hold the logic type.
            return (LogicTypes)((sym >> 6) & 0x3);
        }
        public byte Key_Nbr_Get(byte sym)
        {
            return (byte)(sym & KEY_NBR_MASK);
        }

        private bool SchComparsion(SchGroupClass sch_grp1, SchGroupClass sch_grp2)
        {
            bool ret_val = true;
            // The two groups match when they have the same count, the same type, and every key of
            // the first is found in the second. Order does not matter.
            if (sch_grp1.lst_NumKeys.Count == sch_grp2.lst_NumKeys.Count)
            {
                if (sch_grp1.LogicType == sch_grp2.LogicType)
                {
                    for (int i = 0; i < sch_grp1.lst_NumKeys.Count; i++)
                    {
                        if (sch_grp2.lst_NumKeys.FindIndex(k => (k==sch_grp1.lst_NumKeys[i])) == -1)
                        {
                            ret_val = false;
                            break;
                        }
                    }
                }
                else
                {
                    ret_val = false;
                }
            }
            else 
            { 
                ret_val = false; 
            }
            return ret_val;
        }

        /// <summary>
        /// Разбор пути схемы
        /// </summary>
        /// <param name="sw_str"></param>
        /// <returns></returns>
        public bool PathParse(byte[] sw_str)
        {
            // The input must contain a 0xFF end marker within range, or indexing runs past the
            // array.
            Int32 byteIndex = 0;
            bool ret_val = false;
            if (sw_str != null)
            {
                // The first group in the layout is always the key-only group -1.
                SchGroupClass SchKey = new SchGroupClass(-1);
                byteIndex = SchParse(sw_str, byteIndex, SchKey);
                if (SchKey.LogicType == LogicTypes.NOKEYS)
                {
                    SchKey.lst_NumKeys.Clear();
                    SchKey.NumKeys = 0;
                }
                lst_SchDescriptor.Add(SchKey);
                // проверка не задано ли для этого реле ключей
                for (int i = 0; i < 24; i++)
                {
                    // The n-th header after the key group belongs to relay n. Parsing stops at
                    // 0xFF.
                    if (sw_str[byteIndex] != (byte)0xFF)     // 0xFF - is end of arrai
                    {
                        SchGroupClass SchRel = new SchGroupClass(i);
                        byteIndex = SchParse(sw_str, byteIndex, SchRel);
                        // Relays with type NOKEYS are not added, so they read back as absent.
                        if (SchRel.LogicType != LogicTypes.NOKEYS)
                        {
                            // A relay whose keys match the key group's keys is kept with an empty
                            // key list.
                            if ((SchComparsion(SchKey, SchRel)) || (SchRel.LogicType == LogicTypes.NOKEYS))
                            {
                                SchRel.lst_NumKeys.Clear();
                                SchRel.NumKeys = 0;
                            }
                            lst_SchDescriptor.Add(SchRel);
                        }
                    }
                    else
                    {
                        break;      // ключи для нового реле закончились
                    }
                }

                // True only when at least one relay group was added besides group -1.
                if (lst_SchDescriptor.Count > 1)
                {
                    ret_val = true;
                }

            }
            return ret_val;

        }
        /// <summary>
        /// Количество ключей в схеме. 
        /// </summary>
        /// <param name="sw_str"></param>
        /// <param name="index"></param>
        /// <param name="sch_grp"></param>
        /// <returns></returns>
        public int SchParse(byte[] sw_str, int index, SchGroupClass sch_grp)
        {
            // At 0xFF nothing is read and the index is returned unchanged.
            if (sw_str[index] != (byte)0xFF)     // 0xFF - is end of arrai
            {
                sch_grp.LogicType = L_Type_Get(sw_str[index]);
                sch_grp.NumKeys = Key_Nbr_Get(sw_str[index++]);

                if (sch_grp.NumKeys != 0)
                {
                    for (Int32 i = 0; i < sch_grp.NumKeys; i++)
                    {
                        sch_grp.KeyAdd(sw_str[index++]);
                    }
                }
            }
            else
            {
                sch_grp.NumKeys = 0;
            }
            return index;
        }

        #endregion

        
    }
}

using System.Collections.Generic;

namespace CommClassLib.dxf_export
{
    /// <summary>
    /// Key numbers and inversion flags are stored in parallel lists that share the same index.
    /// </summary>
    public class SchGroupClass
    {
        public List<int> KeysNum;  // Храним только номера ключей
        public List<bool> KeysInv; // Храним у какого ключа есть инверсия

        // Тип логики группы ключей: И, ИЛИ, НЕТ
        public ValbelorComponents.LogicTypes LogicType;

        public int NumRelay = 0;  // Номер реле, для определения обмотки
        public int NumERM = 0;  // Номер ЭВМ на которой будет формироваться цепь
        public int NumKeys = 0;  // Задаётся отдельно от числа добавляемых ключей

        public byte ntwrkPrefixMod;  // В устаревших шкафах этот байт задаёт значение байта RelPrefix в NetworkArray

        public bool Inverted; // Реле зависит от цепей ЭВМ-ЭВМ. 
                              // К группе привязан ключ связи вместо КЛ. Есть возможность инвертировать группу

        public SchGroupClass()
        {
            KeysNum = new List<int>();
            KeysInv = new List<bool>();
        }

        public SchGroupClass(int num_relay)
        {
            KeysNum = new List<int>();
            KeysInv = new List<bool>();
            NumRelay = num_relay;
        }

        /// <summary>
        /// Bit 7 of the key byte is the inversion flag and bits 0 to 6 are the key number; for
        /// example, 0x85 gives key 5, inverted.
        /// </summary>
        public void KeyAdd(int key)
        {
            KeysNum.Add(key & 0x7F);
            KeysInv.Add(((key & 0x80) >> 7) == 1);
        }
    }
}

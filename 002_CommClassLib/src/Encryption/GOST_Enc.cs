// ReSharper disable CheckNamespace
namespace CommClassLib.Encryption
// ReSharper restore CheckNamespace
{
    internal class GOST_Enc
    {
        /// <summary>
        /// Eight 16-entry substitution tables, one for each 4-bit slice of a 32-bit word, and each
        /// entry is a 4-bit value. Only the constructor reads them, merging pairs of them into the
        /// byte tables below. A change here therefore affects only objects created afterwards.
        /// </summary>
        private readonly byte[] gost_k1 = { 0x4, 0xA, 0x9, 0x2, 0xD, 0x8, 0x0, 0xE, 0x6, 0xB, 0x1, 0xC, 0x7, 0xF, 0x5, 0x3 };
        private byte[] gost_k2 = { 0xE, 0xB, 0x4, 0xC, 0x6, 0xD, 0xF, 0xA, 0x2, 0x3, 0x8, 0x1, 0x0, 0x7, 0x5, 0x9 };
        private byte[] gost_k3 = { 0x5, 0x8, 0x1, 0xD, 0xA, 0x3, 0x4, 0x2, 0xE, 0xF, 0xC, 0x7, 0x6, 0x0, 0x9, 0xB };
        private byte[] gost_k4 = { 0x7, 0xD, 0xA, 0x1, 0x0, 0x8, 0x9, 0xF, 0xE, 0x4, 0x6, 0xC, 0xB, 0x2, 0x5, 0x3 };
        private byte[] gost_k5 = { 0x6, 0xC, 0x7, 0x1, 0x5, 0xF, 0xD, 0x8, 0x4, 0xA, 0x9, 0xE, 0x0, 0x3, 0xB, 0x2 };
        private byte[] gost_k6 = { 0x4, 0xB, 0xA, 0x0, 0x7, 0x2, 0x1, 0xD, 0x3, 0x6, 0x8, 0x5, 0x9, 0xC, 0xF, 0xE };
        private byte[] gost_k7 = { 0xD, 0xB, 0x4, 0x1, 0x3, 0xF, 0x5, 0x9, 0x0, 0xA, 0xE, 0x7, 0x6, 0x8, 0x2, 0xC };
        private byte[] gost_k8 = { 0x1, 0xF, 0xD, 0x0, 0x5, 0x7, 0xA, 0x4, 0x9, 0x2, 0x3, 0xE, 0x6, 0xB, 0x8, 0xC };


        /// <summary>
        /// Byte-wide tables of 256 entries each, filled by the constructor. The round function f
        /// sends the four bytes of its argument through gost_k87 (top byte), gost_k65, gost_k43 and
        /// gost_k21 (bottom byte), then rotates the 32-bit result left by 11 bits. One lookup here
        /// replaces two nibble lookups.
        /// </summary>
        private byte[] gost_k87;
        private byte[] gost_k65;
        private byte[] gost_k43;
        private byte[] gost_k21;

        /*
 * ==========================================================
 * Constructor
 * ==========================================================
*/

        public GOST_Enc()
        {
            this.gost_k21 = new byte[256];
            this.gost_k43 = new byte[256];
            this.gost_k65 = new byte[256];
            this.gost_k87 = new byte[256];

            // Each index i is split into its high nibble, looked up in the even-numbered table of
            // the pair, and its low nibble, looked up in the odd-numbered one. The two 4-bit
            // results are packed back into one byte. For i = 0x3A, gost_k87[0x3A] is (gost_k8[3]
            // << 4) | gost_k7[10].
            for (int i = 0; i < 256; i++)
            {

                this.gost_k87[i] = (byte)((this.gost_k8[i >> 4] << 4) | this.gost_k7[i & 15]);
                this.gost_k65[i] = (byte)((this.gost_k6[i >> 4] << 4) | this.gost_k5[i & 15]);
                this.gost_k43[i] = (byte)((this.gost_k4[i >> 4] << 4) | this.gost_k3[i & 15]);
                this.gost_k21[i] = (byte)((this.gost_k2[i >> 4] << 4) | this.gost_k1[i & 15]);
            }
        }

        #region функция F

        /*
* ==========================================================
* Функция F
* 
* x - 32 битный блок
* Результат - 32 битный блок
* ==========================================================
*/
        private uint f(uint x)
        {
            /* Complete keys set */

            x = (uint)(this.gost_k87[(x >> 24) & 255] << 24 |
                     this.gost_k65[(x >> 16) & 255] << 16 |
                     this.gost_k43[(x >> 8) & 255] << 8 |
                     this.gost_k21[(x >> 0) & 255]);

            /* x = x <<< 11 */
            return ((x << 11) | (x >> (32 - 11)));
        }
        #endregion

        /*
 * ==========================================================
 * Шифрование
 * _in - 64 битный блок в двух ячейчках массивов типа uint
 * key - ключ длиной 256 бит в массиве из восьми ячеек типа uint
 * Результат - 2 элементный массив типа uint
 * ==========================================================
*/

        public uint[] gost_encrypt(uint[] key, uint[] _in)
        {
            // _in must hold at least two words and key at least eight; shorter arrays throw
            // IndexOutOfRangeException, and extra entries are ignored. Each line below is one
            // round: one half is added to a subkey, wrapping modulo 2^32 in the default unchecked
            // context, passed through f, and XORed into the other half.
            uint[] _out = new uint[2];
            uint n1 = _in[0];
            uint n2 = _in[1];

            /* Instead of swapping halves, swap names each round */
            n2 ^= this.f((n1 + key[0]));
            n1 ^= this.f((n2 + key[1]));
            n2 ^= this.f((n1 + key[2]));
            n1 ^= this.f((n2 + key[3]));
            n2 ^= this.f((n1 + key[4]));
            n1 ^= this.f((n2 + key[5]));
            n2 ^= this.f((n1 + key[6]));
            n1 ^= this.f((n2 + key[7]));
            n2 ^= this.f((n1 + key[0]));
            n1 ^= this.f((n2 + key[1]));
            n2 ^= this.f((n1 + key[2]));
            n1 ^= this.f((n2 + key[3]));
            n2 ^= this.f((n1 + key[4]));
            n1 ^= this.f((n2 + key[5]));
            n2 ^= this.f((n1 + key[6]));
            n1 ^= this.f((n2 + key[7]));
            n2 ^= this.f((n1 + key[0]));
            n1 ^= this.f((n2 + key[1]));
            n2 ^= this.f((n1 + key[2]));
            n1 ^= this.f((n2 + key[3]));
            n2 ^= this.f((n1 + key[4]));
            n1 ^= this.f((n2 + key[5]));
            n2 ^= this.f((n1 + key[6]));
            n1 ^= this.f((n2 + key[7]));
            // After three forward passes over key[0] to key[7], the last eight rounds use the
            // subkeys in reverse, key[7] down to key[0], for 32 rounds in all.
            n2 ^= this.f((n1 + key[7]));
            n1 ^= this.f((n2 + key[6]));
            n2 ^= this.f((n1 + key[5]));
            n1 ^= this.f((n2 + key[4]));
            n2 ^= this.f((n1 + key[3]));
            n1 ^= this.f((n2 + key[2]));
            n2 ^= this.f((n1 + key[1]));
            n1 ^= this.f((n2 + key[0]));
            // The halves are written back crossed, n2 first, which undoes the swap of the final
            // round. gost_decrypt writes its output the same way, so passing this result to it
            // with the same key returns the original block.
            _out[0] = n2;
            _out[1] = n1;
            return _out;
        }

        /*
  * ==========================================================
  * Расшифрование
  * _in - 64 битный блок в двух ячейчках массивов типа uint
  * key - ключ длиной 256 бит в массиве из восьми ячеек типа uint
  * Результат - 2 элементный массив типа uint
  * ==========================================================
 */
        public uint[] gost_decrypt(uint[] key, uint[] _in)
        {
            uint n1, n2;
            uint[] _out = new uint[2];

            // Runs the same 32-round structure as gost_encrypt with the whole subkey sequence
            // reversed: one forward pass key[0] to key[7], then three passes key[7] to key[0].
            n1 = _in[0];
            n2 = _in[1];
            /* Instead of swapping halves, swap names each round */
            n2 ^= this.f((n1 + key[0]));
            n1 ^= this.f((n2 + key[1]));
            n2 ^= this.f((n1 + key[2]));
            n1 ^= this.f((n2 + key[3]));
            n2 ^= this.f((n1 + key[4]));
            n1 ^= this.f((n2 + key[5]));
            n2 ^= this.f((n1 + key[6]));
            n1 ^= this.f((n2 + key[7]));
            n2 ^= this.f((n1 + key[7]));
            n1 ^= this.f((n2 + key[6]));
            n2 ^= this.f((n1 + key[5]));
            n1 ^= this.f((n2 + key[4]));
            n2 ^= this.f((n1 + key[3]));
            n1 ^= this.f((n2 + key[2]));
            n2 ^= this.f((n1 + key[1]));
            n1 ^= this.f((n2 + key[0]));
            n2 ^= this.f((n1 + key[7]));
            n1 ^= this.f((n2 + key[6]));
            n2 ^= this.f((n1 + key[5]));
            n1 ^= this.f((n2 + key[4]));
            n2 ^= this.f((n1 + key[3]));
            n1 ^= this.f((n2 + key[2]));
            n2 ^= this.f((n1 + key[1]));
            n1 ^= this.f((n2 + key[0]));
            n2 ^= this.f((n1 + key[7]));
            n1 ^= this.f((n2 + key[6]));
            n2 ^= this.f((n1 + key[5]));
            n1 ^= this.f((n2 + key[4]));
            n2 ^= this.f((n1 + key[3]));
            n1 ^= this.f((n2 + key[2]));
            n2 ^= this.f((n1 + key[1]));
            n1 ^= this.f((n2 + key[0]));
            _out[0] = n2;
            _out[1] = n1;
            return _out;
        }

    }
}

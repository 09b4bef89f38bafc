/*
 * Keeps a device passport as one text value per PassportFields entry, every entry starting as "-".
 * Parse and ToBytes share one packed layout: ten leading length bytes, one per field in enum
 * order, followed by the field texts back to back in KOI8-R. ParseField overwrites one field from
 * its own bytes, and ToStrings renders each field with a Russian label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CommClassLib.Device.Controller_61850
{
    public class Passport
    {
        private Dictionary<PassportFields, string> DicPass;
        private Dictionary<PassportFields, string> NewDicPass;

        public Passport()
        {
            DicPass = new Dictionary<PassportFields, string>();
            foreach (PassportFields field in Enum.GetValues(typeof(PassportFields)))
            {
                DicPass.Add(field, "-");
            }
        }

        /// <summary>
        /// Reads the layout left to right: packed[i] is the length of field i, and ind tracks where
        /// its text starts, beginning right after the ten length bytes. Example: lengths 3, 2, 0
        /// put field 0 at bytes 10..12 and field 1 at 13..14, and field 2 becomes an empty string.
        /// </summary>
        public void Parse(byte[] packed)
        {
            int ind = 10;
            for (int i = 0; i < 10; i++)
            {
                int len = packed[i];
                byte[] tempArr = new byte[len];
                // A field whose text would run past the end of the array keeps its previous value.
                // Because ind still advances, every later field is skipped too.
                if (packed.Length >= (ind + len))
                {
                    Array.Copy(packed, ind, tempArr, 0, len);
                    DicPass[(PassportFields)i] = Encoding.GetEncoding("koi8r").GetString(tempArr);
                }
                ind += len;
            }
        }

        /// <summary>
        /// The field index is cast to the enum without a range check, and the whole array is
        /// decoded as that field's text.
        /// </summary>
        public void ParseField(byte[] packed, int field)
        {
            DicPass[(PassportFields)field] = Encoding.GetEncoding("koi8r").GetString(packed);
        }

        /// <summary>
        /// Builds the layout that Parse reads. Each length byte is the string's character count,
        /// which equals its byte count because KOI8-R uses one byte per character; a text longer
        /// than 255 characters wraps modulo 256 in the cast.
        /// </summary>
        public byte[] ToBytes()
        {
            List<byte> all = new List<byte>();
            for (int i = 0; i < 10; i++)
            {
                all.Add((byte)(DicPass[(PassportFields)i].Length));
            }
            foreach (PassportFields item in Enum.GetValues(typeof(PassportFields)))
            {
                // PASSPORT_FIELDS_MAX has a dictionary entry but no length byte, so its text is
                // left out to keep the ten lengths and the texts aligned.
                if (item == PassportFields.PASSPORT_FIELDS_MAX) continue;
                all.AddRange(Encoding.GetEncoding("koi8r").GetBytes(DicPass[item]));
            }
            return all.ToArray();
        }
        /// <summary>
        /// Массив с значениями полей паспорта прибора (в виде текста)
        /// </summary>
        /// <returns></returns>
        public string[] ToStrings()
        {
            List<string> texts = new List<string>();
            List<PassportFields> lstFields = new List<PassportFields>();
            lstFields.AddRange((PassportFields[])Enum.GetValues(typeof(PassportFields)));
            // The MAX entry is removed so that only real fields get a line; each line reads label,
            // colon, value.
            lstFields.Remove(PassportFields.PASSPORT_FIELDS_MAX);
            foreach (PassportFields item in lstFields)
            {
                string key = "";
                switch (item)
                {
                    case PassportFields.NUMBER:
                        key = "Серийный номер";
                        break;
                    case PassportFields.DATE_PRODUCTION:
                        key = "Дата производства";
                        break;
                    case PassportFields.DATE_ENTER_OPERATION:
                        key = "Дата ввода в эксплуатацию";
                        break;
                    case PassportFields.PACKAGING:
                        key = "Комплектация";
                        break;
                    case PassportFields.MANUFACTURER:
                        key = "Производитель";
                        break;
                    case PassportFields.DEV_FUNCTIONS:
                        key = "Функциональность устройства";
                        break;
                    case PassportFields.DEPLOYMENT_PLACE:
                        key = "Место установки";
                        break;
                    case PassportFields.INTERFACES:
                        key = "Линейные интерфейсы";
                        break;
                    case PassportFields.FW_VERSION_UPDATE_DATE:
                        key = "Дата обновления ВПО";
                        break;
                    case PassportFields.DATE_SETTINGS_UPDATE:
                        key = "Дата обновления настроек";
                        break;
                }
                string value;
                if (!DicPass.TryGetValue(item, out value)) value = "-";
                texts.Add(key + ": " + value);
            }
            return texts.ToArray();
        }
    }
}

/*
 * Static lookup tables that turn numeric event parameter values into Russian display text, with
 * one table per device kind. The outer key selects an event code, and the inner key maps a
 * parameter value of that code to its label.
 */
using System.Collections.Generic;

namespace CommClassLib.Device
{
    internal static class EventParams
    {
        /// <summary>
        /// FPA covers two codes, and its table for code 23 has the same entries as the one in
        /// Generic.
        /// </summary>
        internal static Dictionary<int, Dictionary<int, string>> FPA =
            new Dictionary<int, Dictionary<int, string>>
            {
                {
                    48,
                    new Dictionary<int, string>
                    {
                        { 1, "ПУСК" },
                        { 2, "СБРОС" },
                        { 3, "ТЕСТ" },
                        { 4, "АК" },
                        { 5, "НАЛАД" },
                        { 6, "ПРД" }
                    }
                },
                {
                    23,
                    new Dictionary<int, string>
                    {
                        { 0, "Дистанционно" },
                        { 1, "Кнопкой \"СБРОС\"" }
                    }
                }
            };


        /// <summary>
        /// CCM lists one code with three values. Indexing a code or value that is not listed throws
        /// KeyNotFoundException, so lookups of values that may be unknown need TryGetValue or
        /// ContainsKey.
        /// </summary>
        internal static Dictionary<int, Dictionary<int, string>> CCM =
          new Dictionary<int, Dictionary<int, string>>
          {
                {
                    51,
                    new Dictionary<int, string>
                    {
                        { 0, "Первоначально блок был сконфигурирован с мезонином, но при очередном запуске он обнаружен не был" },
                        { 1, "Первоначально блок был сконфигурирован без мезонина, но при очередном запуске он был обнаружен" },
                        { 2, "Прочие ошибки конфигурации " }
                    }
                }
         }; 

        /// <summary>
        /// Generic holds only code 23, with the same two labels as FPA.
        /// </summary>
        internal static Dictionary<int, Dictionary<int, string>> Generic =
          new Dictionary<int, Dictionary<int, string>>
          {
                {
                    23,
                    new Dictionary<int, string>
                    {
                        { 0, "Дистанционно" },
                        { 1, "Кнопкой \"СБРОС\"" }
                    }
                }
          };
    }
}

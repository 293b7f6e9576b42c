/*
 * Null-tolerant string checks, a search for the n-th match of a substring, removal of leading
 * delimited words, and lenient integer parsing. Each method stands alone, except
 * GetNotEmptyString, which builds on IsEmptyOrWhiteSpace.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace PriveRo.Utils.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Проверяет строку на пустоту.
        /// </summary>
        /// <param name="str">Строка для проверки.</param>
        /// <returns>True если строка пуста.</returns>
        public static bool IsEmpty(this string str)
        {
            return string.IsNullOrEmpty(str);
        }

        public static bool ContainsIgnoreCase(this string str, string value)
        {
            // The comparison is ordinal and ignores case. An empty value is found at index 0, so
            // it returns true.
            return str.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public static bool IsEmptyOrWhiteSpace(this string str)
        {
            return string.IsNullOrWhiteSpace(str);
        }

        public static string GetNotEmptyString(this string str)
        {
            // Null, empty and whitespace-only strings all become null. Any other string is
            // returned untrimmed.
            if (str.IsEmptyOrWhiteSpace())
            {
                return null;
            }
            return str;
        }

        public static int IndexOfOccurrence(this string str, string value, short occurrence, StringComparison comparisonType = StringComparison.Ordinal)
        {
            if (value == null)
            {
                throw new ArgumentNullException("Искомое значение равно null");
            }

            if (occurrence == 0)
            {
                throw new ArgumentOutOfRangeException("Номер вхождения отсчитывается с единицы");
            }

            string s = str;
            int realIndex = -1;

            // The search moves forward one character past each match, so overlapping matches
            // count. Example: "a,b,c" with "," and occurrence 2 gives realIndex -1+1+1=1, then
            // 1+1+1=3. A negative occurrence skips the loop and returns -1.
            for (int i = 0; i < occurrence; i++)
            {
                int index = s.IndexOf(value, comparisonType);
                if (index < 0) return -1;
                // realIndex adds the offset inside the shortened string plus the one character cut
                // off, so it stays an index into the original string.
                realIndex += index + 1;

                s = s.Substring(index + 1);
            }
            return realIndex;
        }

        /// <summary>
        /// Удаление count слов с начала строки
        /// </summary>
        /// <param name="str">Исходная строка</param>
        /// <param name="count">Количество слов</param>
        /// <param name="delimeter">Разделитель</param>
        /// <returns>Строка без удалённых слов</returns>
        public static string RemoveWordsFromStart(this string str, int count = 1, string delimeter = " ")
        {
            if (delimeter.Length == 0)
            {
                throw new ArgumentNullException("Задан пустой разделитель");
            }

            if (count == 0)
            {
                throw new ArgumentOutOfRangeException("Число удаляемых слов не может быть нулевым");
            }

            string escaped = string.Concat(delimeter.Select(c => $@"\u{(int)c:X4}"));
            // The tripled braces produce {count} in the pattern. Example: "a b c" with count 2
            // matches "a b " and leaves "c". If there are fewer than count delimiter-terminated
            // words, nothing matches and the string comes back unchanged. For a multi-character
            // delimiter, no word may contain any of its characters.
            return Regex.Replace(str, $@"^((?:[^{escaped}]+{escaped}){{{count}}})", "");
        }


        /// <summary>
        /// Конвертация строки в целое число
        /// </summary>
        /// <param name="value">Исходная строка</param>
        /// <returns>Число или null</returns>
        public static int? ParseInt(this string value)
        {
            if (string.IsNullOrEmpty(value)) { return null; }

            int result;
            // TryParse uses the current culture and rejects values out of int range, so
            // "2147483648" yields null. The defaultValue overload below handles it the same way.
            if (int.TryParse(value, out result))
            { return result; }

            return null;
        }

        /// <summary>
        /// Конвертация строки в целое число
        /// </summary>
        /// <param name="value">Исходная строка</param>
        /// <param name="defaultValue">Значение по умолчанию</param>
        /// <returns>Число или значение по умолчанию</returns>
        public static int ParseInt(this string value, int defaultValue)
        {
            if (string.IsNullOrEmpty(value)) { return defaultValue; }

            int result;
            if (int.TryParse(value, out result))
            { return result; }

            return defaultValue;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PriveRo.Cryptography.Crypto
{
    /// <summary>
    /// Finds a value in raw DER bytes by matching the encoded OID byte for byte. It does not walk
    /// the ASN.1 structure.
    /// </summary>
    public static class AsnHelper
    {
        /// <summary>
        /// Получить значение параметра из asn-данных по oid (например, можно получить название издателя сертификата или имя ФНС в виде строки)
        /// </summary>
        /// <param name="data">Данные для asn-парсинга</param>
        /// <param name="oidString">Строковый OID</param>
        /// <returns>Полученное значение</returns>
        public static string GetParamFromAsn(byte[] data, string oidString)
        {
            // The pattern is the tag, then the length, then the encoded arcs. The length goes in
            // last, once the arc bytes are known.
            List<byte> pattern = new List<byte>();
            List<string> parts = new List<string>(oidString.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries));
            List<int> intParts = parts.ConvertAll(s => int.Parse(s));

            // OIDs with fewer than three arcs are rejected, because the first two arcs fold into
            // one byte below. A non-numeric arc makes int.Parse throw before this point.
            if (intParts.Count < 3)
            {
                throw new Exception("Ошибка конвертации. Неверный формат OID.");
            }

            pattern.Add(6); //object identifier
            // The first two arcs pack into one byte as first*40+second, so 1.2 gives 42.
            pattern.Add((byte)(intParts[0] * 40 + intParts[1])); //first two arcs
            intParts.RemoveAt(0);
            intParts.RemoveAt(0);

            foreach (var item in intParts)
            {
                switch (item)
                {
                    // These are the same bytes the general base-128 branch would produce: 131 =
                    // 1*128+3 gives 129, 3.
                    case 131:
                        pattern.Add(129);
                        pattern.Add(3);
                        break;
                    // 643 = 5*128+3 gives 133 (128|5), then 3.
                    case 643:
                        pattern.Add(133);
                        pattern.Add(3);
                        break;
                    default:
                        // An arc below 128 fits one byte with the high bit clear.
                        if (item < 128)
                        {
                            pattern.Add((byte)item);
                        }
                        else if (item < 16384) //base-128, two bytes
                        {
                            // The first byte holds bits 7-13 with the continuation bit set, and
                            // the second byte holds the low 7 bits. For example, 200 gives 129,
                            // 72.
                            pattern.Add((byte)(128 | item >> 7));
                            pattern.Add((byte)(item & 127));
                        }
                        else
                        {
                            // Arcs of 16384 and above would need three or more base-128 bytes,
                            // which this encoder does not produce.
                            throw new Exception("Ошибка конвертации. Формат OID не поддерживается (нужна доработка алгоритма).");
                        }
                        break;
                }
            }
            // The length goes in at index 1, after the tag, and Count-1 leaves the tag out. For
            // 1.2.643 the pattern becomes 6, 3, 42, 133, 3.
            pattern.Insert(1, (byte)(pattern.Count-1)); //insert length as 2 byte

            return GetParamFromAsn(data, pattern.ToArray()); ;
        }

        /// <summary>
        /// Получить значение параметра из asn-данных по известному паттерну в байтовом представлении (например, можно получить название издателя сертификата или имя ФНС в виде строки)
        /// </summary>
        /// <param name="data">Данные для asn-парсинга</param>
        /// <param name="pattern">Байтовый паттерн</param>
        /// <returns>Полученное значение</returns>
        public static string GetParamFromAsn(byte[] data, byte[] pattern)
        {
            // The first match wins, so a later attribute with the same OID is never read.
            int patternPos = GetPatternIndex(data, pattern, 0);

            if (patternPos >= 0)
            {
                // The byte right after the OID pattern is treated as the value's tag.
                patternPos += pattern.Length; //seek to end

                int charString = data[patternPos];
                // Only UTF8String (12) and NumericString (18) values are read; any other tag
                // returns null.
                if (charString == 12 || charString == 18) //is this string
                {
                    // Reads one length byte; the value bytes start right after it.
                    int stringLength = data[patternPos + 1];
                    byte[] paramBytes = new byte[stringLength];
                    Array.Copy(data, patternPos + 2, paramBytes, 0, stringLength);
                    return Encoding.UTF8.GetString(paramBytes);
                }
            }
            // Returns null when the OID is absent or its value has another tag.
            return null;
        }

        private static int GetPatternIndex(byte[] data, byte[] pattern, int startPos)
        {
            // The loop bound keeps i + j inside data. When the pattern is longer than data the
            // loop never runs and -1 is returned.
            for (int i = startPos; i <= data.Length - pattern.Length; i++)
            {
                bool isEqual = true;
                for (int j = 0; j < pattern.Length; j++)
                {
                    if (data[i + j] != pattern[j])
                    {
                        isEqual = false;
                        break;
                    }
                }
                if (isEqual)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}

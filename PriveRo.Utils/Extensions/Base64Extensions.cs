using System;
using System.Text;

namespace PriveRo.Utils.Extensions
{
    public static class Base64Extensions
    {


        /// <summary>
        /// Перевести массив байтов в Base64 строку.
        /// </summary>
        /// <param name="bytes">Массив необходимо перевести.</param>
        /// <returns>Строка в кодировке Base64.</returns>
        public static string ToBase64(this byte[] bytes)
        {
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// Перевести массив байтов в Base64 строку.
        /// </summary>
        /// <param name="byteString">Строка с байтами.</param>
        /// <param name="encoding">Кодировка строки с байтами.</param>
        /// <returns>Строка в кодировке Base64.</returns>
        public static string ToBase64(this string byteString, Encoding encoding)
        {
            return Convert.ToBase64String(encoding.GetBytes(byteString));
        }

        public static byte[] FromBase64(this string base64)
        {
            return Convert.FromBase64String(base64);
        }

        public static string FromBase64(this string base64, Encoding encoding)
        {
            return encoding.GetString(Convert.FromBase64String(base64));
        }

        /// <summary>
        /// Перевести байтовую строку в base64.
        /// </summary>
        /// <param name="byteString">Байтовая строка.</param>
        /// <returns>Строка base64.</returns>
        public static string GetBase64String(this string byteString)
        {
            // Only a 40-character string is treated as hex and converted into 20 bytes; any other
            // length, or a non-hex character, returns the input unchanged.
            if (byteString.Length != 40) return byteString;
            try
            {
                byte[] bytes = new byte[byteString.Length / 2];
                for (int i = 0; i < 40; i += 2)
                {
                    // Each pair of characters is parsed as one base-16 byte, e.g. "0A" gives 10.
                    bytes[i / 2] = Convert.ToByte(byteString.Substring(i, 2), 16);
                }
                return Convert.ToBase64String(bytes);
            }
            catch (Exception)
            {
                return byteString;
            }
        }

        public static string GetByteStringFromBase64String(this string base64)
        {
            try
            {
                byte[] bytes = Convert.FromBase64String(base64);
                string byteString = "";
                foreach (byte b in bytes)
                {
                    // X2 writes two upper-case hex digits per byte, so byte 10 becomes "0A".
                    byteString += b.ToString("X2");
                }
                return byteString;
            }
            catch
            {
                // Null or malformed Base64 yields the text N/A instead of an exception.
                return "N/A";
            }
        }
    }
}

/*
 * Checks an OGRN string: it must be all digits with a length of 13 or 15, and its last digit must
 * equal a control value derived from the preceding digits. Non-string values pass unchecked.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

namespace PriveRo.Data.Attributes
{
    /// <summary>
    /// Проверка валидности номера ОГРН
    /// </summary>
    public class OgrnAttribute : ValidationAttribute
    {
        /// <summary>
        /// Проверить валидность
        /// </summary>
        protected override ValidationResult IsValid(
            object value, ValidationContext validationContext)
        {
            if (!(value is string str))
            {
                return null;
            }

            return !IsValidOgrn(str) ? new ValidationResult("Некорректный ОГРН") : ValidationResult.Success;
        }

        private static bool IsValidOgrn(string value)
        {
            var regex = new Regex("^[0-9]+$");
            if (value.Length < 13 || value.Length == 14 || value.Length > 15 || !regex.IsMatch(value))
            {
                return false;
            }

            var controlNumber = Convert.ToInt32(value.Substring(value.Length - 1, 1));
            var length = value.Length - 1;
            var ogrn = long.Parse(value.Substring(0, length));
            // The divisor is the count of leading digits minus one: 11 for a 13-digit value, 13
            // for a 15-digit one. A remainder above 9 keeps only its last digit, e.g. 12 becomes
            // 2.
            ogrn %= length - 1;
            if (ogrn > 9)
            {
                ogrn %= 10;
            }

            return ogrn == controlNumber;
        }
    }
}

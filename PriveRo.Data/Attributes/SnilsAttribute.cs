/*
 * Validates a SNILS string. An empty value is accepted only when the object being validated is a
 * PersonRegistrationModel; otherwise the field is required. A non-empty value must match the
 * nnn-nnn-nnn nn layout and then pass the checksum in IsValidCheckSum.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;
using PriveRo.Data.Info;
using PriveRo.Utils.Extensions;

namespace PriveRo.Data.Attributes
{
    /// <summary>
    /// Проверка СНИЛС
    /// </summary>
    public class SnilsAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(
            object value, ValidationContext validationContext)
        {
            var str = value as string;

            if (str.IsEmpty())
            {
                if (validationContext.ObjectInstance is PersonRegistrationModel)
                {
                    return ValidationResult.Success;
                }
                else
                {
                    return new ValidationResult("Поле СНИЛС является обязательным для заполнения.");
                }                
            }

            if (!IsValidFormat(str))
            {
                return new ValidationResult("Некорректный СНИЛС. СНИЛС должен быть в формате: nnn-nnn-nnn nn где n-цифра от 0 до 9.");
            }

            if (!IsValidCheckSum(str))
            {
                return new ValidationResult("Некорректный СНИЛС. СНИЛС не прошел проверку контрольной суммы.");
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// Проверить формат СНИЛС
        /// </summary>
        /// <param name="snils">Проверяемый СНИЛС</param>
        /// <returns>Результат проверки</returns>
        private static bool IsValidFormat(string snils)
        {
            return Regex.IsMatch(snils, @"^[0-9]{3}-[0-9]{3}-[0-9]{3} [0-9]{2}$");
        }

        /// <summary>
        /// Проверить контрольную сумму СНИЛС
        /// </summary>
        /// <param name="snils">Проверяемый СНИЛС</param>
        /// <returns>Результат проверки</returns>
        private static bool IsValidCheckSum(string snils)
        {
            // Delimiters are stripped so that only the eleven digits remain; the format check has
            // already fixed their positions.
            var snilsWithoutDelimiters = snils.Replace("-", string.Empty).Replace(" ", string.Empty);
            var regex = new Regex("^[0-9]+$");
            if (snilsWithoutDelimiters.Length != 11 || !regex.IsMatch(snilsWithoutDelimiters))
            {
                return false;
            }

            // Numbers whose first nine digits are below 1001998 are accepted without a checksum.
            if (long.Parse(snilsWithoutDelimiters.Substring(0, 9)) < 1001998)
            {
                return true;
            }

            // Each of the first nine digits is weighted 9 down to 1. The sum mod 101 and then mod
            // 100 must equal the last two digits, so sums of 100 and 101 both give 00. Example
            // 112-233-445 95: 1*9+1*8+2*7+2*6+3*5+3*4+4*3+4*2+5*1 = 95, which matches.
            var checkSum = 0;
            for (var i = 0; i < 9; i++)
            {
                checkSum += (int.Parse(snilsWithoutDelimiters[i].ToString()) * (9 - i));
            }
            checkSum %= 101;
            checkSum %= 100;

            var cs = int.Parse(snilsWithoutDelimiters.Substring(9, 2));
            return cs == checkSum;
        }
    }
}

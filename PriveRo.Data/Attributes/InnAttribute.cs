/*
 * Validates an INN string in two stages. A regex accepts only 10 or 12 digits, then
 * IsValidCheckSum recomputes the control digits through CalculateCheckSum. A 10-digit value has
 * one control digit and a 12-digit value has two, and both must match. A non-string value is not
 * checked and passes.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

namespace PriveRo.Data.Attributes
{
    /// <summary>
    /// Проверка ИНН физ. лица или юр. лица
    /// </summary>
    public class InnAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(
            object value, ValidationContext validationContext)
        {
            if (!(value is string str))
            {
                return null;
            }
            var regex = new Regex(@"^(\d{10}|\d{12})$");
            if (!regex.IsMatch(str))
            {
                return new ValidationResult("ИНН имеет неверный формат");
            }

            if (!IsValidCheckSum(str))
            {
                return new ValidationResult("Некорректный ИНН");
            }

            return ValidationResult.Success;
        }

        private static bool IsValidCheckSum(string value)
        {
            // The 9 weights check the tenth digit of a 10-digit INN; the 10 and 11 weights check
            // the eleventh and twelfth digits of a 12-digit INN.
            int[] multipliers10 = {2, 4, 10, 3, 5, 9, 4, 6, 8};
            int[] multipliers11 = {7, 2, 4, 10, 3, 5, 9, 4, 6, 8};
            int[] multipliers12 = {3, 7, 2, 4, 10, 3, 5, 9, 4, 6, 8};

            var length = value.Length;
            switch (length)
            {
                case 10:
                    return CalculateCheckSum(value.Substring(0, 9)
                                                  .ToCharArray(), multipliers10, 
                                             int.Parse(value[9].ToString()));
                case 12:
                    var first = CalculateCheckSum(value.Substring(0, 10)
                                                       .ToCharArray(), 
                                                  multipliers11, 
                                                  int.Parse(value[10]
                                                               .ToString()));
                    // The second control digit is computed over the first eleven digits, so it
                    // also covers the first control digit.
                    var second = CalculateCheckSum(value.Substring(0, 11)
                                                        .ToCharArray(), 
                                                   multipliers12, 
                                                   int.Parse(value[11]
                                                                .ToString()));
                    return first && second;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Sums each digit times its weight, takes the remainder mod 11, maps a remainder of 10 to
        /// 0 and compares the result with check. Example for 1234567894:
        /// 1*2+2*4+3*10+4*3+5*5+6*9+7*4+8*6+9*8 = 279, and 279 mod 11 = 4, which equals the last
        /// digit.
        /// </summary>
        private static bool CalculateCheckSum(char[] values, int[] multipliers, 
                                              int check)
        {
            var sum = 0;
            for (var i = 0; i < values.Length; i++)
            {
                sum += int.Parse(values[i].ToString()) * multipliers[i];
            }

            sum %= 11;
            if (sum == 10)
            {
                sum %= 10;
            }

            return sum == check;
        }
    }
}

/*
 * Accepts a personal account number only as exactly ten digits beginning with 55, such as
 * 5512345678. Non-string values pass unchecked, and an empty string fails because it cannot match.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

namespace PriveRo.Data.Attributes
{
    /// <summary>
    /// Номер лицевого счёта
    /// </summary>
    public class PersonalAccountAttribute : ValidationAttribute
    {
        /// <inheritdoc />
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (!(value is string str))
            {
                return null;
            }

            // проверка на корректность значения
            var regex = new Regex(@"^55\d{8}$");
            return regex.IsMatch(str) 
                       ? ValidationResult.Success 
                       : new ValidationResult("Номер лицевого счёта имеет неверный формат");
        }
    }
}

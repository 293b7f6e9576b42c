/*
 * Validates a tariff code: a string passes only if it is exactly two digits, such as "07". Any
 * non-string value, null included, returns null, which the validation framework treats as success.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

namespace PriveRo.Data.Attributes.Billing
{
    /// <summary>
    /// Проверка кода тарифа
    /// </summary>
    public class LicenseCodeAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(
            object value, ValidationContext validationContext)
        {
            if (!(value is string str))
            {
                return null;
            }

            var regex = new Regex(@"^\d{2}$");
            return !regex.IsMatch(str) 
                       ? new ValidationResult("Код тарифа имеет неверный формат") 
                       : ValidationResult.Success;
        }
    }
}

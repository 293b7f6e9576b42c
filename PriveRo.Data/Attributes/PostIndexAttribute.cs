/*
 * Accepts a postal code of exactly six digits, such as 123456.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

namespace PriveRo.Data.Attributes
{
    /// <summary>
    /// Проверка почтового индекса
    /// </summary>
    public class PostIndexAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(
            object value, ValidationContext validationContext)
        {
            // Both a non-string value and an empty string skip the check, so an empty field is
            // accepted. A whitespace-only string is still validated and fails.
            if (!(value is string str) || str == "")
            {
                return null;
            }

            var regex = new Regex(@"^[0-9]{6}$");
            return regex.IsMatch(str) 
                       ? ValidationResult.Success 
                       : new ValidationResult("Почтовый индекс не соответствует формату");
        }
    }
}

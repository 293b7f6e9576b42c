/*
 * Accepts a phone string of eleven digits starting with 7 or 8, optionally led by a plus sign,
 * e.g. +79991234567 or 89991234567. Spaces, dashes or brackets make it fail, and non-string values
 * pass unchecked.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

namespace PriveRo.Data.Attributes
{
    /// <summary>
    /// Проверка телефонного номера
    /// </summary>
    public class PhoneAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(
            object value, ValidationContext validationContext)
        {
            if (!(value is string str))
            {
                return null;
            }

            var regex = new Regex(@"^\+?[78]{1}[\d]{10}$");
            return regex.IsMatch(str) 
                       ? ValidationResult.Success 
                       : new ValidationResult("Телефон должен содержать 11 цифр и начинаться на 7 или 8");
        }
    }
}

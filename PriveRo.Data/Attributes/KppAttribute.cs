using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

namespace PriveRo.Data.Attributes
{
    /// <summary>
    /// Проверка КПП юр. лица
    /// </summary>
    public class KppAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(
            object value, ValidationContext validationContext)
        {
            if (!(value is string str))
            {
                // null and non-string values pass unchecked.
                return null;
            }

            // Nine characters: four digits, two digits or Latin letters of either case, then three
            // digits, e.g. "7701AB001".
            var regex = new Regex(
                "^" +
                @"\d{4}" +   // Налоговый орган
                @"[\dA-Za-z]" + // Код причины постановки на учет 
                @"[\dA-Za-z]" +
                @"\d{3}" + // Номер, присвоенный по данной причине налоговым органом 
                "$");
            if (regex.IsMatch(str))
            {
                return ValidationResult.Success;
            }
            return new ValidationResult("КПП имеет неверный формат");
        }
    }
}

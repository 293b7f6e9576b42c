using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

namespace PriveRo.Data.Attributes
{
    /// <summary>
    /// Проверка на корректность переданного логина
    /// </summary>
    public class LoginAttribute : ValidationAttribute
    {
        /// <inheritdoc />
        protected override ValidationResult IsValid(
            object value, ValidationContext validationContext)
        {
            if (!(value is string str))
            {
                // null and non-string values pass, since a null result counts as success.
                return null;
            }

            // проверка на корректность значения, должно содержать
            // только английские буквы, цифры, нижние дефисы и точки
            var regex = new Regex(@"^[a-zA-Z_][a-zA-Z0-9-._]{1,28}[a-zA-Z0-9_]$");
            // Length is 3 to 30. The first character is a letter or underscore and the last is a
            // letter, digit or underscore. A hyphen or dot is allowed only inside.
            return regex.IsMatch(str)
                       ? ValidationResult.Success
                       : new ValidationResult("Логин не соответствует формату");
        }
    }
}

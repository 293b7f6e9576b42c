/*
 * Validates a password string in two steps, length first and then content, returning a distinct
 * message for each. Non-string values pass unchecked.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

namespace PriveRo.Data.Attributes
{
    /// <summary>
    /// Проверка пароля
    /// </summary>
    public class PasswordAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (!(value is string str))
            {
                return null;
            }

            // Bounds are inclusive: 8 and 64 characters are both allowed.
            if (str.Length < 8 || str.Length > 64)
            {
                return new ValidationResult("Минимальная длина пароля - 8 символов, максимальная - 64");
            }

            // Lookaheads demand at least one digit, one lowercase and one uppercase Latin letter.
            // The main class then allows only those plus the listed symbols, so a space or a
            // Cyrillic letter fails; e.g. "Passw0rd" passes and "password1" fails.
            var regex = new Regex("^(?=.*[0-9])(?=.*[a-z])(?=.*[A-Z])[0-9a-zA-Z!@#$%^&*)(\\-_=+]*$");
            if (!regex.IsMatch(str))
            {
                return new ValidationResult("Пароль не соответствует одному или нескольким требованиям: " +
                    "1.Пароль должен содержать хотя бы одну заглавную букву латинского алфавита " +
                    "2.Пароль должен содержать хотя бы одну строчную букву латинского алфавита " +
                    "3.Пароль должен содержать хотя бы одну цифру " +
                    "4.Допустимые символы(!,@,#,$,%,^,&,*,(,),-,_,+,=) ");
            }
            return ValidationResult.Success;
        }
    }
}

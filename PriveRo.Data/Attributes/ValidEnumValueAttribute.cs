/*
 * Rejects an enum value with no named member in its type, such as an out-of-range number sent by a
 * client. The type is read from the value at runtime, so one attribute serves any enum property.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace PriveRo.Data.Attributes
{
    /// <summary>
    /// Проверка корректности переданного значения Enum
    /// </summary>
    public class ValidEnumValueAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var type = value.GetType();
            if (!Enum.IsDefined(type, value))
            {                
                return new ValidationResult($"{value} некорректное значение параметра {type.Name}");                
            }
            return ValidationResult.Success;
        }
    }
}

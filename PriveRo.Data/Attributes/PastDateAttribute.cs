/*
 * Validates that a DateTime lies before today, or also on today when the constructor flag is set.
 * The constructor picks the comparison and the message suffix once, and IsValid only applies them.
 * Null passes unchecked.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace PriveRo.Data.Attributes
{
    /// <summary>
    /// Должно быть прошедшей датой
    /// </summary>
    public class PastDateAttribute : ValidationAttribute
    {
        private readonly Func<DateTime, bool> _dateIsValid;
        private readonly string _addition;


        /// <summary>
        /// Конструктор класса
        /// </summary>
        /// <param name="canBeCurrent">Признак того, что дата может быть текущей</param>
        public PastDateAttribute(bool canBeCurrent = false)
        {
            if (canBeCurrent)
            {
                // The comparison is against midnight of the local current day and the time part of
                // the value is kept. With this flag, today 00:00 passes but today 09:30 does not.
                _dateIsValid = dt => dt <= DateTime.Now.Date;
                _addition = " или равна ей";
            }
            else
            {
                _dateIsValid = dt => dt < DateTime.Now.Date;
                _addition = string.Empty;
            }
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value == null)
            {
                return null;
            }
            var date = (DateTime) value;
            return _dateIsValid(date)
                ? ValidationResult.Success
                : new ValidationResult($"{validationContext.DisplayName} должна быть меньше текущей даты{_addition}");
        }
    }
}

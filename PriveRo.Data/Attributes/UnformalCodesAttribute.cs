/*
 * Accepts a string parameter if it is one of Constants.Docflow.EDI.UnformalDocumentCodes or is
 * empty by the IsEmpty extension. Any other value is rejected with a message quoting it and the
 * field's display name.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using PriveRo.Utils.Extensions;

namespace PriveRo.Data.Attributes
{
    /// <summary>
    /// Проверка пришедших кодов в запросе
    /// </summary>
    public class UnformalCodesAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(
            object value, ValidationContext validationContext)
        {
            var codesData = (string) value;
            if (Constants.Docflow.EDI.UnformalDocumentCodes.Contains(codesData)
                || codesData.IsEmpty())
            {
                return ValidationResult.Success;
            }
            return new ValidationResult($"'{value}' некорректное значение параметра {validationContext.DisplayName}");
        }
    }
}

/*
 * Validates company data entered for registration. Name and INN are required, and Validate makes
 * the presence of a KPP depend on the INN length.
 */
using PriveRo.Data.Attributes;
using PriveRo.Data.Models.Enums;
using PriveRo.Utils.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace PriveRo.Data.Info
{
    public class CompanyInfoModel : IValidatableObject
    {
        [Required]
        [MaxLength(255)]
        public string Name { get; set; }
        [Required]
        [Inn]
        public string Inn { get; set; }
        [Kpp]
        public string Kpp { get; set; }
        public Guid? LogoGuid { get; set; }
        public LicenseGroupOption LicenseGroup { get; set; }

        /// <summary>
        /// A null INN skips all checks. An INN of UL_INN_LENGTH must come with a KPP and one of
        /// IP_INN_LENGTH must come without one, with null and empty KPP treated alike; other
        /// lengths yield nothing.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if (Inn != null)
            {
                if (Inn.Length == Constants.UL_INN_LENGTH && string.IsNullOrEmpty(Kpp))
                {
                    yield return new ValidationResult("Отсутствует КПП для юридического лица.");
                }
                else if (Inn.Length == Constants.IP_INN_LENGTH && !string.IsNullOrEmpty(Kpp))
                {
                    yield return new ValidationResult("КПП для индивидуального предпринимателя должен отсутствовать.");
                }
            }
        }
    }
}

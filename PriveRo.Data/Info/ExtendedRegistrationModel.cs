/*
 * Request body for extended registration that combines personal, company, certificate and
 * power-of-attorney data with two mode flags.
 */
using PriveRo.Utils.Extensions;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace PriveRo.Data.Info
{
    public class ExtendedRegistrationModel : IValidatableObject
    {
        /// <summary>
        /// Дополнительный сертификат оператора ЭДО
        /// </summary>
        public bool UpdateCert { get; set; }

        /// <summary>
        /// Регистрация оператора
        /// </summary>
        public bool Register { get; set; }


        public PersonRegistrationModel PersonalInfo { get; set; }
        public RegistrationCompanyInfoModel CompanyInfo { get; set; }
        public CertificateModel Certificate { get; set; }

        public Api.In.PoaShortInfoModel PoaShortInfo { get; set; }

        /// <summary>
        /// With Register false nothing is checked. A missing CompanyInfo gives a null code through
        /// the null-conditional operator, so IsEmpty receives null then. The error is bound to the
        /// member name companyInfo.Ifns.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if (Register && (CompanyInfo?.Ifns).IsEmpty())
            {
                yield return new ValidationResult(
                    "Код ИФНС является обязательным для заполнения в случае регистрации с отправкой заявки ('register': true)",
                    new List<string> { "companyInfo.Ifns" });
            }
        }
    }
}

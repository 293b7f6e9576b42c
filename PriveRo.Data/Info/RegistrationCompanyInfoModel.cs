/*
 * Adds an optional tax inspection code to the company form model; when present it must be exactly
 * four digits, for example "7701".
 */
using PriveRo.Data.Attributes;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriveRo.Data.Info
{
    public class RegistrationCompanyInfoModel : CompanyInfoModel
    {
        public RegistrationCompanyInfoModel()
        {
        }

        // Код инспекции ФНС
        [RegularExpression(@"^\d{4}$", ErrorMessage = "Код ИФНС должен состоять из 4 цифр")]
        public string Ifns { get; set; }
    }
}

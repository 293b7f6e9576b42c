/*
 * Bundles one registration submission: token, invitation type, personal and company forms,
 * certificate and signature. Only InvitationType carries a check here, ValidEnumValue.
 */
using PriveRo.Data.Attributes;
using PriveRo.Data.Models.Enums;

namespace PriveRo.Data.Info
{
    public class RegistrationModel
    {
        public string Token { get; set; }
        [ValidEnumValue]
        public InvitationTypeOption InvitationType { get; set; }
        public PersonRegistrationModel PersonalInfo { get; set; }
        public CompanyInfoModel CompanyInfo { get; set; }
        public CertificateModel Certificate { get; set; }
        public SignatureModel SignatureModel { get; set; }
    }
}

/*
 * Groups company and personal registration data with a flag saying whether personal information is
 * required.
 */
namespace PriveRo.Data.Info
{
    public class ParticipantPersonModel
    {
        public bool IsPersonalInfoRequired { get; set; }
        public CompanyInfoModel CompanyInfo { get; set; }
        public PersonRegistrationModel PersonalInfo { get; set; }
    }
}

/*
 * Gathers the display data for one participant of a change request: personal, passport,
 * participant and certificate details plus the base64 certificate text.
 */
using PriveRo.Data.Models.Identity;
using PriveRo.Utils.Extensions;

namespace PriveRo.Data.Info
{
    public class ChangeRequestMembersModel
    {
        public PersonalInfoModel PersonalInfo { get; set; }
        public PassportInfoModel PassportInfo { get; set; }
        public ParticipantInfoModel ParticipantInfo { get; set; }
        public CertificateInfo CertificateInfo { get; set; }
        public string Base64Certificate { get; set; }

        /// <summary>
        /// participant and participant.Person must be non-null, while a null User gives a null
        /// email. PassportInfo and CertificateInfo stay null when the passport or certificate is
        /// absent, and base64Cert is stored unchanged.
        /// </summary>
        public ChangeRequestMembersModel(Participant participant, Certificate certificate, string base64Cert)
        {
            PersonalInfo = new PersonalInfoModel(participant.User?.Email, participant.Person);
            if (participant.Person.Passport != null)
            {
                PassportInfo = new PassportInfoModel(participant.Person.Passport);
            }

            ParticipantInfo = new ParticipantInfoModel(participant);
            if (certificate != null)
                CertificateInfo = new CertificateInfo(certificate);

            Base64Certificate = base64Cert;
        }
    }
}

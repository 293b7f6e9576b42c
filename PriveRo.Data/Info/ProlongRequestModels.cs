/*
 * Gathers a request's abonent, tax authority, personal, passport, participant and certificate
 * details into sub-models built from entities. It also holds bill number, price and license
 * fields, which the constructor leaves at their defaults.
 */
using PriveRo.Data;
using PriveRo.Data.Attributes;
using PriveRo.Data.Models;
using PriveRo.Data.Models.Identity;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriveRo.Data.Info
{
    public class ProlongationRequestModel
    {
        public ProlongationRequestModel()
        {

        }

        /// <summary>
        /// participant and participant.Person must not be null. taxAuthority is dereferenced by the
        /// TaxAuthoritiesModel constructor, so it must not be null either. The email is null when
        /// the participant has no User.
        /// </summary>
        public ProlongationRequestModel(Guid? docflowMemberGuid, Abonent abonent, Participant participant, Certificate certificate, string base64Cert, TaxAuthority taxAuthority)
        {
            DocflowMemberGuid = docflowMemberGuid;
            AbonentInfo = new AbonentInfoModel(abonent);
            AbonentInfo.TaxAuthority = new TaxAuthoritiesModel(taxAuthority);
            PersonalInfo = new PersonalInfoModel(participant.User?.Email, participant.Person);

            // PassportInfo and CertificateInfo are created only when their source exists;
            // otherwise they stay null.
            if (participant.Person.Passport != null)
            {
                PassportInfo = new PassportInfoModel(participant.Person.Passport);
            }

            ParticipantInfo = new ParticipantInfoModel(participant);

            if (certificate != null)
                CertificateInfo = new CertificateInfo(certificate);

            Base64Certificate = base64Cert;
        }

        public Guid? DocflowMemberGuid { get; set; }

        public AbonentInfoModel AbonentInfo { get; set; }

        public PersonalInfoModel PersonalInfo { get; set; }

        public PassportInfoModel PassportInfo { get; set; }

        public ParticipantInfoModel ParticipantInfo { get; set; }

        public CertificateInfo CertificateInfo { get; set; }

        public string Base64Certificate { get; set; }
        public string BillNumber { get; set; }
        public double Price { get; set; }
        public Guid LicenseGuid { get; set; }
    }
}

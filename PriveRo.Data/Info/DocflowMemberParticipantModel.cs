/*
 * Assembles what is shown when registering or editing a docflow member: the registration request,
 * abonent, person, passport, participant and certificate, plus admin, power-of-attorney and office
 * values. GetDisabledFields then lists the form fields to lock, reading properties of the
 * sub-models by name through reflection. A field is listed when it already has a value or when its
 * whole group is forced off. AbonentInfo, PersonalInfo and ParticipantInfo must therefore be
 * filled before GetDisabledFields runs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using PriveRo.Data.Models;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Models.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PriveRo.Data.Info
{
    public class DocflowMemberParticipantModel
    {
        public Guid? DocflowMemberGuid { get; set; }
        public RegistrationRequestModel RegistrationRequest { get; set; }
        public AbonentInfoModel AbonentInfo { get; set; }
        public PersonalInfoModel PersonalInfo { get; set; }
        public PassportInfoModel PassportInfo { get; set; }
        public ParticipantInfoModel ParticipantInfo { get; set; }
        public CertificateInfo CertificateInfo { get; set; }
        public string Base64Certificate { get; set; }
        public SignatureModel SignatureModel { get; set; }
        public bool HasAdmin { get; set; }
        public CryptoProviderOptions TokenProviderId { get; set; }
        public Guid? RegistrationOfficeGuid { get; set; }
        public bool HasPoa { get; set; }

        public DocflowMemberParticipantModel()
        {

        }

        /// <summary>
        /// abonent, participant and participant.Person must be non-null. The registration request
        /// is converted with an empty second argument, and passport and certificate info stay null
        /// when absent.
        /// </summary>
        public DocflowMemberParticipantModel(Guid? docflowMemberGuid, RegistrationRequest registrationRequest, Abonent abonent, Participant participant, Certificate certificate, string base64Cert, bool hasAdmin = true, Guid? registrationOfficeGuid = null, bool hasPoa = false)
        {
            DocflowMemberGuid = docflowMemberGuid;
            if (registrationRequest != null)
            {
                RegistrationRequest = new RegistrationRequestModel(registrationRequest, "");
            }
            AbonentInfo = new AbonentInfoModel(abonent);
            PersonalInfo = new PersonalInfoModel(participant.User?.Email, participant.Person);
            if (participant.Person.Passport != null)
            {
                PassportInfo = new PassportInfoModel(participant.Person.Passport);
            }

            ParticipantInfo = new ParticipantInfoModel(participant);
            if (certificate != null)
                CertificateInfo = new CertificateInfo(certificate);

            Base64Certificate = base64Cert;
            HasAdmin = hasAdmin;
            RegistrationOfficeGuid = registrationOfficeGuid;
            HasPoa = hasPoa;
        }

        /// <summary>
        /// Example: with disableAbonent false, Inn set and Kpp null, Inn is listed and Kpp is not.
        /// With disablePerson true, every personal and participant field, Gender and PassportInfo
        /// are listed whatever their values.
        /// </summary>
        public List<string> GetDisabledFields(bool disableAbonent, bool disablePerson)
        {
            var list = new List<string>();

            // An instance built by the constructor above always has non-null LegalAddress and
            // ActualAddress, since AbonentInfoModel substitutes empty addresses, so both of these
            // are always listed in that case.
            foreach (var field in new[] { "Inn", "Kpp", "Ogrn", "ShortName", "FullName", "LegalAddress", "ActualAddress" })
            {
                CheckField(AbonentInfo, field, disableAbonent, list);
            }

            foreach (var field in new[] { "Surname", "Name", "Patronymic", "Snils", "Phone", "Email" })
            {
                CheckField(PersonalInfo, field, disablePerson, list);
            }

            foreach (var field in new[] { "DepartmentName", "PostName" })
            {
                CheckField(ParticipantInfo, field, disablePerson, list);
            }

            // Gender is an enum and never null, so it is locked when it is known rather than by
            // the null check.
            if (PersonalInfo.Gender != GenderOption.Unknown || disablePerson) list.Add("Gender");

            if (disablePerson) list.Add("PassportInfo");

            return list;
        }

        /// <summary>
        /// Only null counts as unfilled, so an empty string or an empty address object still locks
        /// the field; the name must match a property of the instance's runtime type.
        /// </summary>
        private void CheckField<T>(T instance, string name, bool disabled, List<string> fields)
        {
            if (instance.GetType().GetProperty(name).GetValue(instance) != null || disabled) fields.Add(name);
        }
    }
}

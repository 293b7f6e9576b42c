/*
 * Projects data-model entities into anonymous objects whose property names become the JSON shapes
 * returned to clients. Nested entities reuse the other overloads here: records call the Address
 * projection, extended Abonent output calls the TaxAuthority, Person and Bank projections, and an
 * invitations response maps each of its records. Address and Abonent each have a ToJson shape and
 * a ToEditorJson shape with different keys. Navigation properties are read directly, so where a
 * member is not null-guarded a null value throws NullReferenceException.
 */
using PriveRo.Data.Api.In;
using PriveRo.Data.Models;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using System.Linq;

namespace PriveRo.Data.Helpers
{
    public static class JsonHelpers
    {
        /// <summary>
        /// Owner and Owner.Abonent are dereferenced without guards and must be present. The
        /// contractor side is fully null-guarded, so a record without a contractor yields an object
        /// of nulls. Dates go through ToLocalTime here, and a null message becomes an empty string.
        /// </summary>
        public static object ToJson(this AddressBookRecord record)
        {
            return new
            {
                recordGuid = record.RecordGuid,
                creationDate = record.CreationDate.ToLocalTime(),
                rejectDate = record.RejectedDate?.ToLocalTime(),
                stateId = record.StateId,
                invitationId = record.InvitationId,
                email = record.Email,
                message = record.Message ?? "",
                invitationGuid = record.InvitationGuid,
                owner = new
                {
                    globalId = record.Owner.GlobalId,
                    guid = record.Owner.MemberGuid,
                    shortName = record.Owner.Abonent.ShortName,
                    inn = record.Owner.Abonent.Inn,
                    kpp = record.Owner.Abonent.Kpp,
                    actualAddress = record.Owner.Abonent.ActualAddress?.ToString(),
                    legalAddress = record.Owner.Abonent.LegalAddress?.ToString()
                },
                contractor = new
                {
                    guid = record.Contractor?.MemberGuid,
                    globalId = record.Contractor?.GlobalId,
                    shortName = record.Contractor?.Abonent?.ShortName,
                    inn = record.Contractor?.Abonent?.Inn,
                    kpp = record.Contractor?.Abonent?.Kpp,
                    actualAddress = record.Contractor?.Abonent?.ActualAddress?.ToString(),
                    legalAddress = record.Contractor?.Abonent?.LegalAddress?.ToString()
                }
            };
        }

        public static object ToJson(this ResponseInvitationsModel record)
        {
            // With records present, each one is mapped through its own ToJson projection.
            if (record.Records != null)
            {
                return new
                {
                    receiverId = record.ReceiverId,
                    totalCount = record.TotalCount,
                    records = record.Records.Select(x => x.ToJson()),
                };
            }
            else
            {
                // Only this branch emits errorMessage, and records serializes as null because
                // Records is null here.
                return new
                {
                    errorMessage = record.ErrorMessage,
                    receiverId = record.ReceiverId,
                    totalCount = record.TotalCount,
                    records = record.Records

                };
            }

        }

        /// <summary>
        /// Builds a record as seen by one member. Contractor holds the Owner only when
        /// forDocflowMemberId matches the contractor's GlobalId, ignoring case. Every other case,
        /// including no match at all, shows the Contractor. Dates are passed as stored, without
        /// ToLocalTime.
        /// </summary>
        public static object ToJson(this AddressBookRecord record, string forDocflowMemberId)
        {
            var other = record.Contractor;
            if (string.Equals(record.Contractor?.GlobalId, forDocflowMemberId, System.StringComparison.CurrentCultureIgnoreCase))
                other = record.Owner;
            return new
            {
                guid = record.RecordGuid,
                creationDate = record.CreationDate,
                rejectDate = record.RejectedDate,
                stateId = record.StateId,
                invitationId = record.InvitationId,
                message = record.Message ?? "",
                contractor = new
                {
                    guid = other?.MemberGuid,
                    globalId = other?.GlobalId,
                    shortName = other?.Abonent.ShortName,
                    inn = other?.Abonent.Inn,
                    kpp = other?.Abonent.Kpp,
                    director = new
                    {
                        name = other?.Abonent.Director?.Name,
                        surname = other?.Abonent.Director?.Surname,
                        patronymic = other?.Abonent.Director?.Patronymic
                    },
                    actAddr = other?.Abonent.ActualAddress.ToJson(),
                    addr = other?.Abonent.LegalAddress.ToJson()
                }
            };
        }

        /// <summary>
        /// Every member is null-guarded, so a null address yields an object where only countryId is
        /// set. countryId is always "rus".
        /// </summary>
        public static object ToJson(this Address address)
        {
            return new
            {
                countryId = "rus",
                region_code = address?.RegionCode,
                district = address?.District,
                city = address?.City,
                locality = address?.Locality,
                street = address?.Street,
                house = address?.House,
                block = address?.Building,
                appartment = address?.Flat,
                region = address?.Region,
                zip = address?.PostIndex,
                kladr = address?.KLADR
            };
        }

        /// <summary>
        /// Has the same fields as ToJson, but uses the keys flat and postIndex instead of
        /// appartment and zip, and has no kladr.
        /// </summary>
        public static object ToEditorJson(this Address address)
        {
            return new
            {
                countryId = "rus",
                region_code = address?.RegionCode,
                district = address?.District,
                city = address?.City,
                locality = address?.Locality,
                street = address?.Street,
                house = address?.House,
                block = address?.Building,
                flat = address?.Flat,
                region = address?.Region,
                postIndex = address?.PostIndex
            };
        }

        public static object ToJson(this Department department)
        {
            return new { guid = department.DepartmentGuid, name = department.Name };
        }

        public static object ToEditorJson(this Abonent abonent)
        {
            // EntityTypeId maps to a type code: Juridical gives "ul", IndividualEntrepreneur gives
            // "ip", and any other value gives "fl".
            var type = abonent.EntityTypeId == EntityTypeOption.Juridical
                ? "ul"
                : abonent.EntityTypeId == EntityTypeOption.IndividualEntrepreneur
                    ? "ip"
                    : "fl";
            var shortName = abonent.ShortName;
            var inn = abonent.Inn;
            var kpp = abonent.Kpp;
            var okpo = abonent.Okpo;
            var lastName = abonent.Director?.Surname;
            var firstName = abonent.Director?.Name;
            var middleName = abonent.Director?.Patronymic;
            var snils = abonent.Ogrn;
            var legalAddress = abonent.LegalAddress;
            var phone = abonent.Phone;
            var email = abonent.Email;
            var contact = new { phone, email };
            // A one-element array whose single entry exists even when Bank is null, with null bank
            // fields in that case.
            var bank = new[]
            {
                new
                {
                    name = abonent.Bank?.Name,
                    inn = abonent.PaymentAccount,
                    bic = abonent.Bank?.Bic,
                    cor = abonent.Bank?.CorrespondentAccount
                }
            };
            return new
            {
                type,
                shortname = shortName,
                inn,
                kpp,
                okpo,
                lastname = lastName,
                firstname = firstName,
                middlename = middleName,
                snils,
                legaladdress = legalAddress?.ToEditorJson(),
                contact,
                bank = bank
            };
        }

        /// <summary>
        /// format picks the shape, and any value other than Short or Extended throws
        /// InvalidOperationException. operatorGuid is read only by Extended, to pick the member
        /// whose settings are listed.
        /// </summary>
        public static object ToJson(this Abonent abonent, JsonFormatOption format = JsonFormatOption.Short, System.Guid operatorGuid = default)
        {
            switch (format)
            {
                case JsonFormatOption.Short:
                    return new
                    {
                        abonentGuid = abonent.AbonentGuid,
                        shortName = abonent.ShortName,
                        fullName = abonent.FullName,
                        inn = abonent.Inn,
                        kpp = abonent.Kpp,
                        actualAddress = abonent.ActualAddress?.ToString(),
                        legalAddress = abonent.LegalAddress?.ToString()

                    };
                case JsonFormatOption.Extended:
                    return new
                    {
                        abonentGuid = abonent.AbonentGuid,
                        fullName = abonent.FullName,
                        shortName = abonent.ShortName,
                        entity = abonent.EntityTypeId,
                        inn = abonent.Inn,
                        kpp = abonent.Kpp,
                        ogrn = abonent.Ogrn,
                        logotype = abonent.LogoFileGuid,
                        tax_authority = abonent.TaxAuthority?.ToJson(),
                        director = abonent.Director?.ToJson(abonent.DocflowMembers.First(m => m.Type == DocflowMemberTypeOption.AstralReport5).Participants.FirstOrDefault(p => p.PersonGuid == abonent.DirectorGuid)?.ParticipantGuid),
                        chiefAccountant = abonent.ChiefAccountant?.ToJson(abonent.DocflowMembers.First(m => m.Type == DocflowMemberTypeOption.AstralReport5).Participants.SingleOrDefault(p => p.PersonGuid == abonent.ChiefAccountantGuid)?.ParticipantGuid),

                        actaddr = abonent.ActualAddress?.ToJson(),
                        addr = abonent.LegalAddress?.ToJson(),
                        mail = abonent.ActualAddress != null && abonent.LegalAddress != null && abonent.ActualAddress.IsEqual(abonent.LegalAddress),
                        phone = abonent.Phone,
                        email = abonent.Email,
                        activity_info = abonent.ActivityInfo,
                        okpo = abonent.Okpo,
                        oktmo = abonent.Oktmo,
                        okato = abonent.Okato,
                        okved = abonent.Okved,
                        okfs = abonent.Okfs,
                        okpd = abonent.Okpd,
                        okopf = abonent.Okopf,
                        paymentAccount = abonent.PaymentAccount,
                        bank = abonent.Bank?.ToJson(),
                        settings = abonent.DocflowMembers.SingleOrDefault(m => m.OperatorGuid == operatorGuid && m.DirectionGuid != Constants.Docflow.Operator.DirectionGuid && m.GateGuid.HasValue && m.Type == DocflowMemberTypeOption.AstralReport5)?.Settings.Select(s => s.SettingId).ToArray()
                    };
                default:
                    throw new System.InvalidOperationException();
            }
        }

        /// <summary>
        /// Rights is enumerated directly and must not be null; only each entry's RightId is
        /// emitted.
        /// </summary>
        public static object ToJson(this Role role)
        {
            return new
            {
                guid = role.RoleGuid,
                name = role.Name,
                rights = role.Rights.Select(b => b.RightId)
            };
        }

        /// <summary>
        /// regionCode is the raw RegionId, and region is null when Region is null.
        /// </summary>
        public static object ToJson(this Bank bank)
        {
            return new
            {
                guid = bank.BankGuid,
                name = bank.Name,
                bic = bank.Bic,
                cor = bank.CorrespondentAccount,
                address = bank.Address,
                regionCode = bank.RegionId,
                region = bank.Region?.Name
            };
        }

        public static object ToJson(this TaxAuthority taxAuthority)
        {
            return new
            {
                guid = taxAuthority.TaxAuthorityGuid,
                code = taxAuthority.Code,
                shortName = taxAuthority.ShortName,
                fullName = taxAuthority.FullName,
                inn = taxAuthority.Inn,
                kpp = taxAuthority.Kpp
            };
        }

        /// <summary>
        /// guid is the participant id passed in, not the person's own id, and it is null when none
        /// is given.
        /// </summary>
        public static object ToJson(this Person person, System.Guid? participantGuid = null)
        {
            return new
            {
                guid = participantGuid,
                name = person.Name,
                surname = person.Surname,
                patronymic = person.Patronymic,
            };
        }
    }
}

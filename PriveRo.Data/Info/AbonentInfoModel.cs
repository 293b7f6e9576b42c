/*
 * Carries an organisation's registration data from either the stored Abonent entity or an
 * UpdateAbonentModel. Attributes validate its strings, and Validate ties the OGRN length to the
 * INN length. The Abonent constructor turns stored addresses into AddressInfoModel instances and
 * replaces a missing one with an empty one. The update constructor reuses the incoming address
 * objects as they are. Both constructors derive IsActualEqualsLegal by comparing the two addresses
 * field by field, so both addresses must be assigned before that line.
 */
using PriveRo.Data.Attributes;
using PriveRo.Data.Models;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Identity;
using PriveRo.Utils.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace PriveRo.Data.Info
{
    public class AbonentInfoModel : IValidatableObject
    {
        public Guid AbonentGuid { get; set; }
        [StringLength(255, MinimumLength = 1)]
        [Required]
        public string ShortName { get; set; }
        [StringLength(255, MinimumLength = 1)]
        public string FullName { get; set; }
        [Inn]
        [Required]
        public string Inn { get; set; }
        [Kpp]
        public string Kpp { get; set; }
        [Ogrn]
        public string Ogrn { get; set; }
        [StringLength(100)]
        [EmailAddress]
        public string Email { get; set; }
        public TaxAuthoritiesModel TaxAuthority { get; set; }
        public string Phone { get; set; }
        public AddressInfoModel LegalAddress { get; set; }
        public AddressInfoModel ActualAddress { get; set; }
        public bool IsActualEqualsLegal { get; set; }

        public AbonentInfoModel() { }

        /// <summary>
        /// Builds the model from the stored entity, which must not be null; TaxAuthority stays null
        /// when the entity has none.
        /// </summary>
        public AbonentInfoModel(Abonent abonent)
        {
            AbonentGuid = abonent.AbonentGuid;
            ShortName = abonent.ShortName;
            FullName = abonent.FullName;
            Inn = abonent.Inn;
            Kpp = abonent.Kpp;
            Ogrn = abonent.Ogrn;
            Email = abonent.Email;
            Phone = abonent.Phone;
            // A missing address becomes an empty AddressInfoModel with a new random AddressGuid,
            // so after this constructor neither address is null.
            LegalAddress = abonent.LegalAddress == null ? new AddressInfoModel() : new AddressInfoModel(abonent.LegalAddress);
            ActualAddress = abonent.ActualAddress == null ? new AddressInfoModel() : new AddressInfoModel(abonent.ActualAddress);
            // Because of that substitution, when both stored addresses are null the two empty
            // models compare equal and the flag is true.
            IsActualEqualsLegal = LegalAddress != null && ActualAddress != null && ActualAddress.IsEqual(LegalAddress);
            if (abonent.TaxAuthority != null)
                TaxAuthority = new TaxAuthoritiesModel(abonent.TaxAuthority);
        }

        /// <summary>
        /// Addresses are taken by reference and may be null, in which case the flag stays false;
        /// taxAuthority is passed on to TaxAuthoritiesModel without a null check.
        /// </summary>
        public AbonentInfoModel(UpdateAbonentModel abonent, PriveRo.Data.Models.TaxAuthority taxAuthority)
        {
            AbonentGuid = abonent.AbonentGuid;
            ShortName = abonent.ShortName;
            FullName = abonent.FullName;
            Inn = abonent.Inn;
            Kpp = abonent.Kpp;
            Ogrn = abonent.Ogrn;
            Email = abonent.Email;
            Phone = abonent.Phone;
            LegalAddress = abonent.LegalAddress;
            ActualAddress = abonent.ActualAddress;
            IsActualEqualsLegal = LegalAddress != null && ActualAddress != null && ActualAddress.IsEqual(LegalAddress);
            TaxAuthority = new TaxAuthoritiesModel(taxAuthority);
        }

        /// <summary>
        /// Checks only when both INN and OGRN are non-empty. An INN of UL_INN_LENGTH needs a
        /// 13-character OGRN and one of IP_INN_LENGTH needs 15; any other INN length gives no
        /// result, and at most one result is yielded.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if (!Inn.IsEmpty() && !Ogrn.IsEmpty())
            {
                if (Inn.Length == Constants.UL_INN_LENGTH && Ogrn.Length != 13)
                {
                    yield return new ValidationResult("ОГРН юридического лица должен содержать 13 цифр");
                }
                else if (Inn.Length == Constants.IP_INN_LENGTH && Ogrn.Length != 15)
                {
                    yield return new ValidationResult("ОГРН индивидуального предпринимателя должен содержать 15 цифр");
                }
            }
        }
    }
}

/*
 * Holds a certificate issuer's name, identifiers and address as values fixed at construction, with
 * private setters only. Fields yields the eight values as a sequence, and ToString joins them into
 * one string. Both use the same order: common name, organization, Inn, Ogrn, region, locality,
 * street, email.
 */
using System.Collections.Generic;

namespace PriveRo.Cryptography.Abstractions {
    public class CertificateIssuer {

        public string CommonName { get; private set; }

        public string OrganizationName { get; private set; }

        public string Inn { get; private set; }

        public string Ogrn { get; private set; }

        public string StateOrProvinceName { get; private set; }

        public string LocalityName { get; private set; }

        public string StreetAddress { get; private set; }

        public string EmailAddress { get; private set; }

        #region Constructors

        public CertificateIssuer(
            string commonName,
            string organizationName,
            string inn,
            string ogrn,
            string stateOrProvinceName,
            string localityName,
            string streetAddress,
            string emailAddress) {
            this.CommonName = commonName;
            this.OrganizationName = organizationName;
            this.Inn = inn;
            this.Ogrn = ogrn;
            this.StateOrProvinceName = stateOrProvinceName;
            this.LocalityName = localityName;
            this.StreetAddress = streetAddress;
            this.EmailAddress = emailAddress;
        }

		#endregion

		/// <summary>
		/// Iterator method: values are read only as the caller enumerates. A null field comes out
		/// as a null element and is not skipped, so the sequence always has eight items.
		/// </summary>
		public IEnumerable<string> Fields() {
			yield return this.CommonName;
			yield return this.OrganizationName;
			yield return this.Inn;
			yield return this.Ogrn;
			yield return this.StateOrProvinceName;
			yield return this.LocalityName;
			yield return this.StreetAddress;
			yield return this.EmailAddress;
		}

        public override string ToString() {
			// Interpolation renders a null field as empty text. For example, with no email set,
			// the result ends in a trailing ", ".
			return $"{CommonName}, {OrganizationName}, {Inn}, {Ogrn}, {StateOrProvinceName}, {LocalityName}, {StreetAddress}, {EmailAddress}";
		}
    }
}

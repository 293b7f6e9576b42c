/*
 * Carries what is known about a certificate in one mutable object: the subject person and
 * organization, the issuer, the serial number, thumbprint and key identifier, the validity dates
 * and the subject address. It can be created empty and filled through setters, or filled at once
 * through the full constructor. IsCertificateIssuedToIndividual works out from the identifiers
 * present whether the subject is a private person rather than an organization.
 */
using System;

namespace PriveRo.Cryptography.Abstractions {
    public class CertificateMeta {

        public CertificateMeta() { }

        /// <summary>
        /// Parameters are positional and post comes before orgUnit, so callers must pass them in
        /// that order. Swapping the two would silently store each value in the other property.
        /// </summary>
        public CertificateMeta(
            string companyName,
            string inn,
            string ogrn,
            string snils,
            string surname,
            string name,
            string patronymic,
            string post,
            string orgUnit,
            string skid,
            CertificateIssuer issuer,
            string serialNumber,
            string thumbprint,
            DateTime startDate,
            DateTime endDate,
            CertificateSubjectAddress subjectAddress
        ) {
            this.CompanyName = companyName;
            this.Inn = inn;
            this.Ogrn = ogrn;
            this.Snils = snils;
            this.Surname = surname;
            this.Name = name;
            this.Patronymic = patronymic;
            this.OrganisationUnit = orgUnit;
            this.Post = post;
            this.Skid = skid;
            this.Issuer = issuer;
            this.SerialNumber = serialNumber;
            this.Thumbprint = thumbprint;
            this.StartDate = startDate;
            this.EndDate = endDate;
            this.SubjectAddress = subjectAddress;
        }

        public string CompanyName { get; set; }

        public string Snils { get; set; }

        public string Inn { get; set; }

        public string Ogrn { get; set; }

        public string Surname { get; set; }

        public string Name { get; set; }

        public string Patronymic { get; set; }

        public string Post { get; set; }

        public string Skid { get; set; }

        public CertificateIssuer Issuer { get; set; }

        public string SerialNumber { get; set; }

        public string Thumbprint { get; set; }

        public string OrganisationUnit { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public CertificateSubjectAddress SubjectAddress { get; set; }

        /// <summary>
        /// True only when Inn has non-whitespace text and Ogrn is null, empty or whitespace. An Inn
        /// with a blank Ogrn gives true. Any non-blank Ogrn gives false, and a blank Inn gives
        /// false whatever Ogrn holds.
        /// </summary>
        public bool IsCertificateIssuedToIndividual => !string.IsNullOrWhiteSpace(this.Inn) && string.IsNullOrWhiteSpace(this.Ogrn);
    }
}

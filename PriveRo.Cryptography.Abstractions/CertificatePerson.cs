/*
 * Groups a subject's personal details; as a struct it is copied on assignment, and its strings
 * start as null.
 */
namespace PriveRo.Cryptography.Abstractions {
    public struct CertificatePerson {
        public string Snils { get; set; }

        public string FirstName { get; set; }

        public string Lastname { get; set; }

        public string Patronymic { get; set; }

        public string Post { get; set; }

        public string OrganisationUnit { get; set; }
    }
}

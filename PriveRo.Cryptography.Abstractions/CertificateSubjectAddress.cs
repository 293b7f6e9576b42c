/*
 * Holds the subject's city, region and street as settable strings, each null until set.
 */
namespace PriveRo.Cryptography.Abstractions {
    public class CertificateSubjectAddress {
        public string City { get; set; }

        public string Region { get; set; }

        public string Street { get; set; }
    }
}

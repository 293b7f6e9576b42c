/*
 * Reads the subject key identifier from the first matching extension of an X509Certificate2. If
 * the certificate has no such extension, it returns null.
 */
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace PriveRo.Cryptography.Extensions {
    public static class X509CertificateExtensions {

        public static string GetSkid(this X509Certificate2 cert) {
            var extension = cert.Extensions
                .OfType<X509SubjectKeyIdentifierExtension>()
                .FirstOrDefault();
            return extension?.SubjectKeyIdentifier;
        }
    }
}

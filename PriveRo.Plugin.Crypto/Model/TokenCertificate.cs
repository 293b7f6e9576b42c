using System.Security.Cryptography.X509Certificates;

namespace PriveRo.Plugin.Crypto.Model
{
    /// <summary>
    /// Сертификат с токена
    /// </summary>
    public class TokenCertificate
    {
        public X509Certificate2 Certificate { get; set; }

        /// <summary>
        /// GetTokenCertificates always sets this to true.
        /// </summary>
        public bool IsTokenCert { get; set; }
    }
}

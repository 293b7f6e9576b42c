using System;
using PriveRo.Cryptography.Abstractions;

namespace PriveRo.Plugin.Crypto.Model
{
    /// <summary>
    /// Сертификат, доступный для подписания
    /// </summary>
    public class CertificateModel
    {
        public CertificateMeta Meta { get; set; }

        /// <summary>
        /// Сертификат в base64
        /// </summary>
        public string Data { get; set; }

        public DateTime ExpirationDate { get; set; }

        public bool IsTokenCert { get; set; }

        /// <summary>
        /// Same enum GetTokenType returns, where None means no connected token.
        /// </summary>
        public TokenType TokenProviderType { get; set; }
    }
}

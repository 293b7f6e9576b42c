using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PriveRo.Cryptography.Extensions;
using PriveRo.Plugin.Crypto.Model;
using PriveRo.Plugin.Token;

namespace PriveRo.Plugin.Crypto
{
    /// <summary>
    /// Работа с подключенным токеном (Rutoken, JaCarta)
    /// </summary>
    public class BaseTokenCrypt
    {
        /// <summary>
        /// Тип подключенного токена, None - токена нет
        /// </summary>
        public TokenType GetTokenType()
        {
            var device = TokenDevice.Connected();
            // Enum.Parse is case-sensitive: Provider must be a TokenType member name or a numeric
            // string, or it throws.
            return device == null ? TokenType.None : Enum.Parse<TokenType>(device.Provider);
        }

        /// <summary>
        /// Сертификаты с ключами на токене
        /// </summary>
        public List<TokenCertificate> GetTokenCertificates()
        {
            // Throws when no token is connected, rather than returning an empty list.
            var device = TokenDevice.Connected() ?? throw new InvalidOperationException("Токен не подключен");
            return device.Certificates.Select(c => new TokenCertificate { Certificate = c, IsTokenCert = true }).ToList();
        }

        /// <summary>
        /// Открепленная подпись файла сертификатом с токена
        /// </summary>
        public Stream GetDataSignature(string filePath, string skid)
        {
            // SKIDs are compared ignoring case, so hex in either case matches. The first match is
            // used.
            var certificate = GetTokenCertificates().Select(c => c.Certificate)
                .FirstOrDefault(c => string.Equals(c.GetSkid(), skid, StringComparison.OrdinalIgnoreCase))
                ?? throw new InvalidOperationException($"Сертификат {skid} на токене не найден");
            // The whole file is read into memory before signing.
            return CryptoFacade.Sign(File.ReadAllBytes(filePath), certificate);
        }
    }
}

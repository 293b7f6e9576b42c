using System;
using System.IO;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using PriveRo.Cryptography.Services;

namespace PriveRo.Plugin.Crypto
{
    /// <summary>
    /// Подпись файлов сертификатами из хранилища и с токена
    /// </summary>
    public class CryptoFacade
    {
        /// <summary>
        /// Открепленная подпись файла сертификатом из личного хранилища
        /// </summary>
        public Stream SignFile(string filePath, string skid)
        {
            var certificate = X509CertificateService.FindX509CertificateByHexSKID(skid, StoreName.My);
            if (certificate == null)
            {
                throw new InvalidOperationException($"Сертификат {skid} не найден");
            }
            return Sign(File.ReadAllBytes(filePath), certificate);
        }

        /// <summary>
        /// Открепленная подпись файла сертификатом с токена
        /// </summary>
        public Stream SignFileByToken(string filePath, string skid)
        {
            return new BaseTokenCrypt().GetDataSignature(filePath, skid);
        }

        internal static Stream Sign(byte[] data, X509Certificate2 certificate)
        {
            // Detached signature: the content is left out, so verifying needs the original file.
            var signedCms = new SignedCms(new ContentInfo(data), true);
            // The certificate's private key must be usable here, or ComputeSignature throws.
            signedCms.ComputeSignature(new CmsSigner(certificate));
            return new MemoryStream(signedCms.Encode());
        }
    }
}

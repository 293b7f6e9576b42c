using System.Collections.Generic;
using System.Threading.Tasks;
using PriveRo.Cryptography.Abstractions;
using PriveRo.Plugin.Crypto;
using PriveRo.Plugin.Crypto.Model;
using PriveRo.Plugin.Models;
using PriveRo.Plugin.ServerConnector.Domain;
using PriveRo.Utils.Extensions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace PriveRo.Plugin.Controllers
{
    public class CertificatesController : Controller
    {
        /// <summary>
        /// Created here rather than injected, so each controller instance has its own.
        /// </summary>
        private BaseTokenCrypt _tokenCrypt;

        public CertificatesController(IX509Service service, DataSigner dataSigner)
        {
            _tokenCrypt = new BaseTokenCrypt();
            _dataSigner = dataSigner;
            _service = service;
        }

        private readonly IX509Service _service;
        private readonly DataSigner _dataSigner;

        /// <summary>
        /// Возвращает список сертификатов доступных для подписания
        /// </summary>
        public List<CertificateModel> GetCertificates()
        {
            var buff = new List<CertificateModel>();
            // Read once, so every token certificate below gets the same provider type.
            var tokenType = _tokenCrypt.GetTokenType();
            foreach (var cert in _service.GetCertificates())
            {
                // A certificate whose meta info cannot be read is skipped silently, and the rest
                // are still listed.
                try
                {
                    var meta = _service.GetMetaInfo(cert);
                    // Certificates from the service are always marked as not coming from a token.
                    buff.Add(new CertificateModel
                    {
                        Meta = meta,
                        Data = cert.RawData.ToBase64(),
                        ExpirationDate = cert.NotAfter,
                        TokenProviderType = Crypto.Model.TokenType.None
                    });
                }
                catch
                {
                }
            }

            // The token is queried only when a token type was detected.
            if (tokenType!= Crypto.Model.TokenType.None)
            {
                try
                {
                    foreach (var tCert in _tokenCrypt.GetTokenCertificates())
                    {
                        try
                        {
                            var meta = _service.GetMetaInfo(tCert.Certificate);
                            buff.Add(new CertificateModel
                            {
                                Meta = meta,
                                Data = tCert.Certificate.RawData.ToBase64(),
                                ExpirationDate = tCert.Certificate.NotAfter,
                                IsTokenCert = tCert.IsTokenCert,
                                TokenProviderType = tokenType
                            });
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                    // If enumerating the token fails, the result keeps the service certificates
                    // and any token certificates already added.
                    return buff;
                }
            }

            return buff;
        }

        public async Task<dynamic> SignDataForAuth(string skid, bool isTokenCert = false)
        {
            return await _dataSigner.SignDataForAuth(skid, isTokenCert);
        }

        /// <summary>
        /// Подписывает переданную строку
        /// </summary>
        [HttpPost, Route("Certificates/SignBase64String")]
        public string SignData([FromBody]DataToSignModel model)
        {
            return _dataSigner.SignBase64String(model.Skid, model.Data);
        }

        /// <summary>
        /// Подписывает файл по ID и возвращает его path
        /// </summary>
        [HttpGet]
        public async Task<dynamic> SignFile(string skid, System.Guid fileGuid)
        {
            return await _dataSigner.SignFile(skid, fileGuid);
        }
    }
}

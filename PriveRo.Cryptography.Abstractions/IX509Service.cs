using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace PriveRo.Cryptography.Abstractions {
    /// <summary>
    /// Parses and checks certificates given as raw bytes or as X509Certificate2.
    /// </summary>
    public interface IX509Service {

        List<X509Certificate2> GetCertificates();

        /// <summary>
        /// Получить мета-информацию о сертификате
        /// </summary>
        CertificateMeta GetMetaInfo(X509Certificate2 certificate);

        /// <summary>
        /// Верифицировать подпись
        /// </summary>
        /// <param name="data">Данные, хеш которых был использован для подписи</param>
        /// <param name="sign">Подпись</param>
        Task<bool> VerifySignature(byte[] data, byte[] sign);

        /// <summary>
        /// Works on raw certificate bytes. For an already loaded X509Certificate2, GetSkid gives
        /// the identifier without re-parsing.
        /// </summary>
        string GetSubjectKeyId(byte[] bytes);

        /// <summary>
        /// Проверить сертификат на валидность
        /// </summary>
        bool CheckCertificateValidity(byte[] data);

        /// <summary>
        /// Проверка данных издателя сертификата
        /// </summary>
        void ValidateCertificateIssuer(CertificateMeta certificateMeta);
    }
}

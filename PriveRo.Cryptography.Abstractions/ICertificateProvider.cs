using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;

namespace PriveRo.Cryptography.Abstractions {
    /// <summary>
    /// Looks up, inspects and registers certificates, keyed by member, participant, GlobalId or
    /// SKID.
    /// </summary>
    public interface ICertificateProvider {

        Task<List<Certificate>> GetCertificates(Guid memberGuid);

        Task<Certificate> GetCertificateForSigningResponse(Guid memberGuid);

        Task<Certificate> GetCertificateForDssSign(Guid memberGuid);

        Task<Certificate> GetCertificate(Guid memberGuid);

        Task<Certificate> GetCertificate(Guid memberGuid, bool isCloudy);

        /// <summary>
        /// Получить сертификат пользователя по GlobalId
        /// </summary>
        /// <param name="globalId">Глобальный идентификатор сертификата</param>
        Task<Certificate> GetCertificate(string globalId);

        /// <summary>
        /// Same GlobalId lookup, narrowed to the given participant.
        /// </summary>
        Task<Certificate> GetCertificate(string globalId, Guid participantGuid);

        Task<Certificate> GetCertificateBySkid(string skid);

        /// <summary>
        /// Same SKID lookup as GetCertificateBySkid, but the result also carries its abonent.
        /// </summary>
        Task<Certificate> GetCertificateWithAbonentBySkid(string skid);

        /// <summary>
        /// Looks up by participant, whereas the GetCertificate overloads take a member or a
        /// GlobalId.
        /// </summary>
        Task<Certificate> GetCertificateByParticipant(Guid participantGuid);

        /// <summary>
        /// Получить инфомацию о сертификате
        /// </summary>
        /// <param name="fileGuid">Идентификатор файла</param>
        Task<CertificateMeta> GetCertificateInfo(Guid fileGuid);

        /// <summary>
        /// Reads the metadata straight from certificate bytes rather than from a stored file.
        /// </summary>
        Task<CertificateMeta> GetCertificateInfo(byte[] file);

        /// <summary>
        /// Загрузить сертификат
        /// </summary>
        Task<Certificate> LoadCertificate(byte[] certData, Guid? personGuid = null);

        /// <summary>
        /// Проверяет учтен ли сертификат в системе
        /// </summary>
        Task<bool> IsCertRegistered(string skid);

        /// <summary>
        /// Загрузить сертификат офиса
        /// </summary>
        Task LoadOfficeCertificate(byte[] certData, Guid office, OfficeCertificateTypeOption type);
    }
}

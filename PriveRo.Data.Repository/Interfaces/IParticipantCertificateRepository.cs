using PriveRo.Data.Models.Identity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Interfaces
{
    /// <summary>
    /// Репозиторий
    /// </summary>
    public interface IParticipantCertificateRepository
    {
        /// <summary>
        /// Получить сертификаты по списку с идентификаторов
        /// </summary>
        Task<List<ParticipantCertificate>> GetCertificates(List<Guid> participantIds);

        /// <summary>
        /// Получить активный сертификат для Guid-а участника документооборота
        /// </summary>
        Task<ParticipantCertificate> GetByParticipantGuid(Guid participantGuid);

        /// <summary>
        /// Удалить сертификат
        /// </summary>
        void Remove(ParticipantCertificate certificate);

        /// <summary>
        /// Удалить сертификаты
        /// </summary>
        void Remove(ParticipantCertificate[] certificates);
    }
}

using PriveRo.Data.Models.Identity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Enums.InternalDocflow;

namespace PriveRo.Data.Repository.Interfaces
{
    /// <summary>
    /// Репозиторий участников
    /// </summary>
    public interface IParticipantRepository
    {
        /// <summary>
        /// Получить всех участников аккаунта(коммерческих и не коммерческих), связанных с ролями
        /// </summary>
        Task<List<Participant>> GetParticipantsByAbonent(Guid abonentGuid);

        /// <summary>
        /// Получить активного участника документооборота с include навигационных свойств
        /// </summary>
        Task<Participant> GetParticipantByMember(Guid docflowMemberGuid, Guid participantGuid);

        /// <summary>
        /// Удалить участника
        /// </summary>
        void Remove(Participant participant);

        /// <summary>
        /// Удалить участников
        /// </summary>
        void Remove(Participant[] participants);

        /// <summary>
        /// Проверка наличия активной регистрации
        /// </summary>
        Task<bool> IsRegistered(Guid memberGuid, Guid personGuid, string kpp);

        /// <summary>
        /// Проверка наличия активной регистрации
        /// </summary>
        Task<bool> IsCertRegistered(Guid memberGuid, string skid);

        /// <summary>
        /// Получить гуиды активных участников для члена
        /// </summary>
        Task<List<Guid>> GetActiveParticipantGuids(Guid memberGuid);

        /// <summary>
        /// Получить по Guid
        /// </summary>
        Task<Participant> Get(Guid participantGuid);

        /// <summary>
        /// Получить участника-админа с активным сертификатом
        /// </summary>
        Task<Participant> GetAdmin(Guid memberGuid);

        /// <summary>
        /// Получить участников по гуиду головного офиса у юридических лиц и ип.
        /// </summary>
        Task<List<Participant>> GetParticipantsByOfficeGuid(Guid registrationOfficeGuid);

        /// <summary>
        /// Получить участника для неотправленных уведомлений
        /// </summary>
        Task<Participant> GetParticipantForNotification(Guid participantGuid);
    }
}

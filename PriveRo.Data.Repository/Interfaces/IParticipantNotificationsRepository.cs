using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Interfaces
{
    /// <summary>
    /// Репозиторий уведомлений участника документооборота
    /// </summary>
    public interface IParticipantNotificationsRepository
    {
        /// <summary>
        /// Получить информацию об уведомлении участника документооборота
        /// </summary>
        Task<ParticipantNotification> Get(Guid participantNotificationGuid);

        /// <summary>
        /// Получить информацию об уведомлении участника документооборота
        /// </summary>
        Task<ParticipantNotification?> GetParticipantNotification(Guid participantGuid);

        /// <summary>
        /// Получить GUID-ы всех участников документооборота
        /// </summary>
        Task<List<Guid>> GetAllParticipantsGuids();

        /// <summary>
        /// Получить все записи по уведомлениям
        /// </summary>
        Task<List<ParticipantNotification>> GetAllParticipantNotifications();

        /// <summary>
        /// Получить все записи по уведомлениям для которых включены какие-либо уведомления
        /// </summary>
        Task<List<ParticipantNotification>> GetEnabledParticipantNotifications();

        /// <summary>
        /// Добавить уведомления участника
        /// </summary>
        void Add(ParticipantNotification participantNotification);

        /// <summary>
        /// Удалить уведомления участника
        /// </summary>
        void Remove(ParticipantNotification participantNotification);
    }
}

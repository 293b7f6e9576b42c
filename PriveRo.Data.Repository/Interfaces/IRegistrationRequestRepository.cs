using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Interfaces
{
    /// <summary>
    /// Репозиторий для работы с заявками на регистрацию
    /// </summary>
    public interface IRegistrationRequestRepository
    {
        /// <summary>
        /// Проверяет наличие отправленных заявок на создание участника
        /// </summary>
        Task<bool> HasSentCreationRequests(Guid docflowMemberGuid);

        /// <summary>
        /// Проверяет наличие неотправленных заявок
        /// </summary>
        Task<bool> HasNotSentRequests(Guid participantGuid, Guid docflowMemberGuid);

        /// <summary>
        /// Проверяет наличие отправленных заявок
        /// </summary>
        Task<bool> HasSentRequests(Guid participantGuid, Guid docflowMemberGuid);

        /// <summary>
        /// Проверяет наличие отправленных заявок на регистрацию
        /// </summary>
        Task<bool> HasSentRegistrationRequests(Guid docflowMemberGuid);

        /// <summary>
        /// Проверяет наличие отправленных заявок на изменение
        /// </summary>
        Task<bool> HasSentChangeRequests(Guid docflowMemberGuid);

        /// <summary>
        /// Получить неотправленные заявки участника
        /// </summary>
        Task<List<RegistrationRequest>> GetNotSentRequests(Guid participantGuid, Guid docflowMemberGuid);

        /// <summary>
        /// Получить заявку
        /// </summary>
        Task<RegistrationRequest?> GetRequest(Guid requestGuid);

        /// <summary>
        /// Создать заявку
        /// </summary>
        RegistrationRequest CreateRequest(Guid participantGuid,
            Guid docflowMemberGuid, RegistrationRequestTypeOption type);

        /// <summary>
        /// Получить заявку aбонента для заданного участника и docflowMemberGuid-а
        /// </summary>
        Task<RegistrationRequest?> GetRequest(Guid participantGuid, Guid docflowMemberGuid);

        /// <summary>
        /// Удалить запись
        /// </summary>
        void Remove(RegistrationRequest[] registrationRequests);

        /// <summary>
        /// Удалить запись
        /// </summary>
        void Remove(RegistrationRequest registrationRequest);
    }
}

using PriveRo.Data.Info;
using PriveRo.Data.Models.Identity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Interfaces
{
    /// <summary>
    /// Репозиторий для работы с USER-ами
    /// </summary>
    public interface IUserRepository
    {
        /// <summary>
        /// Получить пользователей по списку персоналий
        /// </summary>
        Task<List<User>> GetUserByPersons(List<Guid> personIds);

        /// <summary>
        /// Получить активный аккаунт для Guid-а лица
        /// </summary>
        Task<User?> GetUserByPersonGuid(Guid personGuid, PersonRegistrationModel personalInfo);

        /// <summary>
        /// Добавить
        /// </summary>
        void Add(User account);

        /// <summary>
        /// Проверка логина на свободу
        /// </summary>
        /// <param name="login">Полученный от пользователя логин для проверки на свободу</param>
        Task<bool> IsAvailableLogin(string login);

        /// <summary>
        /// Проверка email на свободу
        /// </summary>
        Task<bool> IsAvailableEmail(string email);

        /// <summary>
        /// Удалить
        /// </summary>
        void Remove(User participant);

        /// <summary>
        /// Удалить
        /// </summary>
        void Remove(User[] participants);

        /// <summary>
        /// Returns the member Guids for the given user Guid. The list type is not marked nullable,
        /// unlike the `?` results elsewhere in these interfaces, so a user with no matches should
        /// yield an empty list rather than null.
        /// </summary>
        Task<List<Guid>> GetMemberGuids(Guid userGuid);

        /// <summary>
        /// Получить Guid участника по Идентификатору пользователя и члена документооборота
        /// </summary>
        Task<Guid?> GetParticipantGuid(Guid userGuid, Guid docflowMemberGuid);

        /// <summary>
        /// Получить пользователя по СНИЛС-у и ОГРН-у 
        /// </summary>
        Task<User> Get(string skid, string ogrn);

        /// <summary>
        /// Получить пользователя по СНИЛСУ и ИНН
        /// </summary>
        Task<User> GetByINN(string skid, string inn);
    }
}

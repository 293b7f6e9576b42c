using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Identity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PriveRo.Data.Models.Enums;

namespace PriveRo.Data.Repository.Interfaces
{
    /// <summary>
    ///     Интерфейс репозитория абонентов
    /// </summary>
    public interface IAbonentRepository
    {
        /// <summary>
        /// Получает информацию об абоненте по Guid участника документооборота
        /// </summary>
        /// <param name="docflowMemberGuid">Guid участника документооборота (DocflowMemberGuid - Guid подразделения)</param>
        /// <returns>Информация об абоненте</returns>
        Task<Abonent> GetAbonentInfoForMemberType(Guid docflowMemberGuid);

        /// <summary>
        /// Получает информацию об абоненте по GlobalId участника документооборота
        /// </summary>
        /// <param name="globalId">GlobalId участника документооборота  (DocflowMemberGlobalId - внешний id подразделения)</param>
        /// <returns>Информация об абоненте</returns>
        Task<Abonent> GetAbonentInfoForMemberType(string globalId);

        /// <summary>
        ///     Возвращает объект абонента по Guid-у
        /// </summary>
        /// <param name="abonentGuid">Guid абонента</param>
        /// <returns>Объект абонента</returns>
        Task<Abonent> Get(Guid abonentGuid);

        /// <summary>
        ///     Возвращает объект носителя по типу и идентификатору
        /// </summary>
        /// <param name="userGuid">Идентификатор носителя</param>
        /// <param name="type">Тип носителя</param>
        /// <returns>Объект носителя</returns>
        Task<Abonent> Get(Guid userGuid, DocflowMemberTypeOption type);

        /// <summary>
        /// Возвращает список абонентов по ИНН
        /// </summary>
        /// <param name="inn">ИНН</param>
        Task<List<Abonent>> SearchList(string inn);

        /// <summary>
        ///     Возвращает объект абонента по ИНН и КПП
        /// </summary>
        /// <param name="inn">ИНН</param>
        /// <param name="kpp">КПП</param>
        /// <returns>Объект абонента</returns>
        Task<Abonent> GetByInnAndKpp(string inn, string kpp = "", bool strict = false, bool useLocal = false);

        /// <summary>
        ///     Возвращает объект абонента по лицевому счёту
        /// </summary>
        /// <param name="personalAccount">Лицевой счёт</param>
        /// <returns>Объект абонента</returns>
        Task<Abonent> GetByPersonalAccount(string personalAccount);

        /// <summary>
        ///     Возвращает объект абонента по ОГРН
        /// </summary>
        /// <param name="ogrn">ogrn</param>
        /// <returns></returns>
        Task<Abonent> GetByOgrn(string ogrn);

        /// <summary>
        ///     Возвращает объект абонента по Guid-у члена документооборта
        /// </summary>
        /// <param name="docflowMemberGuid">Guid члена документооборта</param>
        /// <returns>Объект абонента</returns>
        Task<Abonent> GetAbonentByDocflowMemberGuid(Guid docflowMemberGuid);

        /// <summary>
        ///     Возвращает список объектов абонента по массиву Guid-ов членов документооборта
        /// </summary>
        /// <param name="docflowMemberGuids">Массив Guid-ов членов документооборта</param>
        /// <returns>Массив объектов абонента</returns>
        Task<Abonent[]> GetAbonentByDocflowMemberGuid(Guid[] docflowMemberGuids);

        /// <summary>
        ///     Возвращает Индификатор последенго зарегистрированного участника документооборта
        /// </summary>
        /// <returns>Indetificate</returns>
        Task<string> GetLastAccountEdi();

        /// <summary>
        /// Проверяет зарегистрирован ли абонент конкретного типа на сервере
        /// </summary>
        /// <param name="abonentGuid">Guid абонента</param>
        /// <param name="type">Тип абонента</param>
        /// <returns></returns>
        Task<bool> IsRegistered(Guid abonentGuid, DocflowMemberTypeOption type);

        /// <summary>
        ///     Добавляет объект абонента в коллекцию
        /// </summary>
        /// <param name="abonent">Абонент</param>
        void Add(Abonent abonent);

        /// <summary>
        ///     Удаляет переданный объект абонента
        /// </summary>
        /// <param name="abonent">Абонент</param>
        void Remove(Abonent abonent);

        /// <summary>
        ///     Проверяет существует ли участник в системе
        /// </summary>
        /// <param name="abonentGuid">Guid абонента</param>
        /// <param name="userEmail">Email</param>
        /// <returns>Истина/Ложь</returns>
        Task<bool> IsExistUser(Guid abonentGuid, string userEmail);
        /// <summary>
        ///     Проверяет существует ли участник с переданными ИНН и КПП
        /// </summary>
        /// <param name="Inn">ИНН</param>
        /// <param name="Kpp">КПП</param>
        /// <returns>Истина/Ложь</returns>
        Task<bool> IsMemberExistis(string Inn, string Kpp);

        /// <summary>
        /// Получить абонента по имени и инн
        /// </summary>
        /// <param name="name">имя</param>
        /// <param name="inn">инн</param>
        /// <returns></returns>
        Task<Abonent> GetByNameAndInn(string name, string inn);
    }
}

using PriveRo.Data.Models.Identity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Interfaces
{
    /// <summary>
    /// Репозиторий для работы с профильными данными о СП, полномочий и т.п.
    /// </summary>
    public interface IPoaRepository
    {
        /// <summary>
        ///  Возвращает счет абонента по номеру доверенности и ИНН доверителя
        /// </summary>
        Task<Poa?> GetPoaByNumberAndPrincipalInn(string poaNumber, string principalInn);

        /// <summary>
        ///  Возвращает список счетов, найденных по ИНН представителя
        /// </summary>
        Task<List<Poa>> GetPoaListByRepresentativeInn(string inn);

        /// <summary>
        /// Получить СП абонента по GUID СП абонента
        /// </summary>
        Task<Poa> Get(Guid poaGuid);

        /// <summary>
        /// Получить СП по номеру
        /// </summary>
        Task<Poa?> Get(string poaNumber);

        /// <summary>
        /// Получить СП абонента по Guid-у участника 
        /// </summary>
        Task<Poa> GetByParticipantGuid(Guid participantGuid);

        /// <summary>
        /// Получить СП абонента по Guid-у участника и PoaNumber-у
        /// </summary>
        /// <param name="poaNumber">Номер доверенности</param>
        Task<Poa?> GetByParticipantGuid(Guid participantGuid, string poaNumber);

        /// <summary>
        /// Проверка существования в БД доверенности
        /// </summary>
        Task<bool> CheckPoaExistence(string PoaNumber);

        /// <summary>
        /// Добавить Poa
        /// </summary>
        Task AddAsync(Poa poa);

        /// <summary>
        /// Добавить Poa
        /// </summary>
        void Add(Poa poa);

        /// <summary>
        /// Удалить Poa
        /// </summary>
        void Remove(Poa poa);
    }
}

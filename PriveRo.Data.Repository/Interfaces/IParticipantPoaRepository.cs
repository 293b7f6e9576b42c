using PriveRo.Data.Models.Identity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Interfaces
{
    /// <summary>
    /// Репозиторий LinkTable - Participant и Poa
    /// </summary>
    public interface IParticipantPoaRepository
    {
        /// <summary>
        /// Получить все связи по заданному участника
        /// </summary>
        Task<List<ParticipantPoa>> Get(Guid participantGuid);

        /// <summary>
        /// Создать или обновить запись в таблице ParticipantPoa
        /// </summary>
        /// <param name="poaGuid">Идентифиактор СП (уникальный ключ)</param>
        /// <param name="participantGuid">Идентификатор Participant-а (Cирота)</param>
        /// <param name="isMain">Основная доверенность (нет по умолчанию)</param>
        Task AddAsync(Guid poaGuid, Guid participantGuid, bool isMain = false);

        /// <summary>
        /// Создать или обновить запись в таблице ParticipantPoa
        /// </summary>
        /// <param name="poaGuid">Идентифиактор СП (уникальный ключ)</param>
        /// <param name="participantGuid">Идентификатор Participant-а (Cирота)</param>
        /// <param name="isMain">Основная доверенность (нет по умолчанию)</param>
        void Add(Guid poaGuid, Guid participantGuid, bool isMain = false);

        /// <summary>
        /// Удалить связь
        /// </summary>
        void Remove(ParticipantPoa participantPoa);
    }
}

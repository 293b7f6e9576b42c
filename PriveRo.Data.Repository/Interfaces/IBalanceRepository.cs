using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PriveRo.Data.Models.Billing;
using PriveRo.Data.Models.Identity;

namespace PriveRo.Data.Repository.Interfaces
{
    /// <summary>
    ///     Интерфейс репозитория Баланса
    /// </summary>
    public interface IBalanceRepository : IBaseRepository
    {
        /// <summary>
        ///     Возвращает Баланс ЭДО абонента
        /// </summary>
        /// <returns>Баланс ЭДО</returns>
        Task<EdiBalance> GetEdiBalance(Guid abonentGuid);

        /// <summary>
        ///     Возвращает Баланс ЭДО по документообороту
        /// </summary>
        /// <returns>Баланс ЭДО</returns>
        Task<EdiBalance> GetEdiBalanceByDocflow(Guid docflowGuid);

        /// <summary>
        ///     Возвращает кол-во доступных EDI
        /// </summary>
        /// <returns>Количество доступных EDI</returns>
        Task<int> GetEdiAvailableCount(Guid abonentGuid);

        /// <summary>
        /// Обновляет EDI_BALANCE добавляя кол-во доступных транзакций на данную дату
        /// </summary>
        /// <param name="abonentGuid">Guid абонента</param>
        /// <param name="newLicenseLimit">новое поступление доступных транзакций</param>
        Task AddAvailableCount(Guid abonentGuid, int newLicenseLimit, bool resetExistingCount = false);

        /// <summary>
        /// Создает запись в EDI_BALANCE
        /// </summary>
        /// <param name="abonentGuid">Guid абонента</param>
        void CreateEdiBalance(Guid abonentGuid);

        /// <summary>
        /// Возвращает список "Старых" абонентов без Баланса Эдо
        /// </summary>
        /// <returns>Список абонентов</returns>
        Task<List<Abonent>> GetAbonentsWithoutEdiBalance();

    }
}

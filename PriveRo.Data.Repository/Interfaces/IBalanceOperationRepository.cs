using PriveRo.Data.Models.Billing;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Interfaces
{
    /// <summary>
    ///     Интерфейс репозитория информации о подтвержении на списания
    /// </summary>
    public interface IBalanceOperationRepository
    {
        /// <summary>
        ///     Возвращает информацию о подтверждении списания
        /// </summary>
        /// <param name="docflowGuid"></param>
        /// <returns>BalanceConfirmation</returns>
        Task<BalanceConfirmation> GetBalanceConfirmation(Guid docflowGuid);

        /// <summary>
        /// Создает информацию о подтверждении списания, без записи в БД
        /// </summary>
        /// <param name="docflowGuid"></param>
        /// <returns></returns>
        BalanceConfirmation CreateBalanceConfirmation(Guid docflowGuid);

        /// <summary>
        /// Возвращает список исходящих сообщений не имеющих транзакции списания со временем создания не позднее текущего времени минус timeout.
        /// </summary>
        /// <param name="timeout">промежуток от текущего времени</param>
        /// <returns>List docflowGuid</returns>
        Task<List<Guid>> GetOutboundDocflowWithoutConfirmationTransaction(TimeSpan timeout);
    }
}

/*
 * Stores and queries balance confirmation records, each keyed by a docflow ID. Lookups and
 * creation go through the shared EF Core context. Creation only stages the entity, so the caller
 * must save the context. The outbound query returns the IDs of unconfirmed docflows that are older
 * than a timeout and have no package whose transaction matches one of the listed template and code
 * pairs.
 */
using PriveRo.Data.Models.Billing;
using PriveRo.Data.Repository.Interfaces;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Enums;

namespace PriveRo.Data.Repository.Models
{
    /// <summary>
    /// Репозиторий баланса
    /// </summary>
    public class BalanceOperationRepository : IBalanceOperationRepository
    {
        /// <summary>
        /// Контекст
        /// </summary>
        private readonly PriveRoContext _docContext;

        public BalanceOperationRepository(PriveRoContext docContext)
        {
            // The repository keeps this context for its whole lifetime and never disposes it.
            _docContext = docContext;
        }

        /// <summary>
        /// Сведения о подтверждении баланса по документообороту
        /// </summary>
        /// <param name="docflowGuid">Docflow ID</param>
        /// <returns></returns>
        public async Task<BalanceConfirmation> GetBalanceConfirmation(Guid docflowGuid)
        {
            // The docflow ID is used as the primary key, so FindAsync checks entities the context
            // already tracks before it queries the database. It returns null when no record
            // exists.
            return await _docContext.BalanceConfirmations.FindAsync(docflowGuid);
        }

        /// <summary>
        /// Создать запись о подтверждении документооборота
        /// </summary>
        /// <param name="docflowGuid"></param>
        /// <returns></returns>
        public BalanceConfirmation CreateBalanceConfirmation(Guid docflowGuid)
        {
            var request = new BalanceConfirmation {DocflowGuid = docflowGuid};
            // Add only marks the entity as Added. The record is written when the caller saves the
            // context, and the returned instance is the one being tracked.
            _docContext.BalanceConfirmations.Add(request);
            return request;
        }

        /// <summary>
        /// Получить список ID документооборотов без подтверждения, с отправкой из библиотеки
        /// </summary>
        /// <param name="timeout">Таймаут длительности</param>
        /// <returns></returns>
        public async Task<List<Guid>> GetOutboundDocflowWithoutConfirmationTransaction(TimeSpan timeout)
        {
            // Age is the current local time minus the sent date. For example, with a 10-minute
            // timeout, a docflow sent 15 minutes ago qualifies. Any single package whose template
            // matches and whose code equals the paired value excludes the whole docflow.
            return await _docContext.BalanceConfirmations.Where(bc => DateTime.Now - bc.Docflow.SentDate > timeout)
                .Where(bc => bc.Docflow.IsOutbound)
                .Where(bc => bc.BalanceConfirmationState == BalanceConfirmationStateOption.Unсonfirmed)
                .Where(bc => !bc.Docflow.Packages.Any(p =>
                    p.Transaction.TemplateId == DocflowTypeOption.Counteragents && p.Transaction.Code == "05" ||
                    p.Transaction.TemplateId == DocflowTypeOption.Contract && p.Transaction.Code == "02" ||
                    p.Transaction.TemplateId == DocflowTypeOption.OrderRequest && p.Transaction.Code == "05" ||
                    p.Transaction.TemplateId == DocflowTypeOption.Act && p.Transaction.Code == "05" ||
                    p.Transaction.TemplateId == DocflowTypeOption.Invoices && p.Transaction.Code == "02" ||
                    p.Transaction.TemplateId == DocflowTypeOption.Torg12 && p.Transaction.Code == "05" ||
                    p.Transaction.TemplateId == DocflowTypeOption.UPD && p.Transaction.Code == "05"))
                .Select(d => d.DocflowGuid).ToListAsync();
        }
    }
}

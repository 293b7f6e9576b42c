using PriveRo.Data.Models.Billing;
using PriveRo.Data.Repository.Interfaces;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;
using PriveRo.Data.Models.Identity;
using System;
using PriveRo.Data.Models.Docflow;

namespace PriveRo.Data.Repository.Models
{
    /// <summary>
    /// Репозиторий баланса
    /// </summary>
    public class BalanceRepository : BaseRepository, IBalanceRepository
    {
        private readonly ILicenseRepository _licenseRepository;

        public BalanceRepository(PriveRoContext context, ILicenseRepository licenseRepository) : base(context)
        {
            _licenseRepository = licenseRepository;
        }

        /// <summary>
        /// Получить баланс абонента
        /// </summary>
        /// <param name="abonentGuid"></param>
        /// <returns></returns>
        public async Task<EdiBalance> GetEdiBalance(Guid abonentGuid) =>
            await _db.EdiBalances.SingleOrDefaultAsync(b => b.AbonentGuid == abonentGuid);

        /// <summary>
        /// Получить баланс абонента, к которому принадлежит документооборот
        /// </summary>
        /// <param name="docflowGuid"></param>
        /// <returns></returns>
        public async Task<EdiBalance> GetEdiBalanceByDocflow(Guid docflowGuid) =>
            await _db.Docflows.Where(d => d.DocflowGuid == docflowGuid).Select(d => d.Owner.Abonent.EdiBalance).SingleOrDefaultAsync();

        /// <summary>
        /// Получить количество доступных ЭД для отправки абонента
        /// </summary>
        /// <param name="abonentGuid">ID Абонента</param>
        /// <returns></returns>
        public Task<int> GetEdiAvailableCount(Guid abonentGuid)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Добавить пользователю доступное количество ЭД.
        /// </summary>
        /// <param name="abonentGuid">ID Пользователя</param>
        /// <param name="newLicenseLimit">Количество ЭД</param>
        /// <param name="resetExistingCount">Обнулить существующий баланс</param>
        /// <returns></returns>
        public async Task AddAvailableCount(Guid abonentGuid, int newLicenseLimit, bool resetExistingCount = false)
        {
            // SingleAsync throws if the abonent has no balance row, or more than one.
            var balance = await _db.EdiBalances.SingleAsync(b => b.AbonentGuid == abonentGuid); //ходим в БД

            // With reset the count becomes the new limit; otherwise the limit is added. For
            // example, 100 available plus 50 gives 150, and 50 with reset. The change is only
            // tracked until the context saves.
            if (resetExistingCount)
                balance.AvailableCount = newLicenseLimit;
            else
                balance.AvailableCount += newLicenseLimit;
        }

        /// <summary>
        /// Создать пустой баланс к ID Абонента
        /// </summary>
        /// <param name="abonentGuid">ID Абонента</param>
        /// <returns></returns>
        /// <remarks>Баланс создается с параметром AvailableCount демо-лицензии</remarks>
        public void CreateEdiBalance(Guid abonentGuid)
        {
            // New balances start at the demo license limit, cast to int. The license is fetched
            // synchronously. The balance is only tracked until the context saves changes.
            var license = _licenseRepository.Get(Constants.DEMO_LICENSE_GUID).Result;
            var balance = new EdiBalance
            {
                BalanceGuid = Guid.NewGuid(),
                AbonentGuid = abonentGuid,
                AvailableCount = (int)license.Limit
            };
            _db.EdiBalances.Add(balance);
        }

        public async Task<List<Abonent>> GetAbonentsWithoutEdiBalance()
        {
            // Returns the abonents that have no EdiBalance row at all.
            return await _db.Abonents.Where(ab => ab.EdiBalance == null).ToListAsync();
        }
    }
}

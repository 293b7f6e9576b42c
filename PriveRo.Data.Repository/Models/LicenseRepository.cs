using PriveRo.Data.Enums;
using PriveRo.Data.Info;
using PriveRo.Data.Models.Billing;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Repository.Interfaces;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Models
{
    /// <summary>
    /// Репозиторий лицензий
    /// </summary>
    public class LicenseRepository : BaseRepository, ILicenseRepository
    {
        public LicenseRepository(PriveRoContext context) : base(context)
        {
        }

        /// <summary>
        /// Купленные лицензии абонента
        /// </summary>
        private IQueryable<LicenseHistoryRecord> GetPurchased(Guid abonentGuid) =>
            _db.LicenseHistory.Include(r => r.License)
                .Where(r => r.AbonentGuid == abonentGuid && Constants.BILLING_PURCHASED_STATES.Contains(r.State));

        /// <summary>
        /// Купленные лицензии абонента, действующие на текущую дату (истекшая лицензия не актуальна)
        /// </summary>
        private IQueryable<LicenseHistoryRecord> GetActual(Guid abonentGuid)
        {
            // Captured once so the start and end bounds compare against the same instant. It is
            // local server time, so it only lines up with stored dates kept in the same clock.
            var now = DateTime.Now;
            // A null EndDate means the license never expires. Ordering by newest StartDate means
            // that, when purchased licenses overlap, GetActualLicense returns the one that started
            // most recently.
            return GetPurchased(abonentGuid)
                .Where(r => r.StartDate <= now && (r.EndDate == null || r.EndDate >= now))
                .OrderByDescending(r => r.StartDate);
        }

        /// <summary>
        /// Получить список купленных лицензий, отсортированный по дате подключения.
        /// </summary>
        /// <param name="abonentGuid">Идентификатор абонента.</param>
        public async Task<List<LicenseHistoryRecord>> GetPurchasedLicenseHistoryRecords(Guid abonentGuid) =>
            await GetPurchased(abonentGuid).OrderBy(r => r.StartDate).ToListAsync();

        /// <summary>
        /// Получить лицензию по идентификатору
        /// </summary>
        /// <param name="licenseGuid">Идентификатор лицензии</param>
        public async Task<License> Get(Guid licenseGuid) =>
            await _db.Licenses.Include(l => l.LicenseGroups).SingleOrDefaultAsync(l => l.LicenseGuid == licenseGuid);

        /// <summary>
        /// Получить лицензию по коду
        /// </summary>
        public async Task<License> GetByCode(string code) =>
            await _db.Licenses.Include(l => l.LicenseGroups).FirstOrDefaultAsync(l => l.Code == code);

        /// <summary>
        /// Получить лицензии типа, доступные группе абонента
        /// </summary>
        public async Task<List<License>> GetAll(LicenseTypeOption licenseType, LicenseGroupOption abonentGroup) =>
            await _db.Licenses.Where(l => l.Type == licenseType && l.LicenseGroups.Any(g => g.Group == abonentGroup))
                .ToListAsync();

        /// <summary>
        /// Получить запись о последней купленной лицензии.
        /// </summary>
        /// <param name="abonentGuid">Идентификатор абонента.</param>
        public async Task<LicenseHistoryRecord> GetLastPurchasedLicenseHistoryRecord(Guid abonentGuid) =>
            await GetPurchased(abonentGuid).OrderByDescending(r => r.PurchaseDate).FirstOrDefaultAsync();

        /// <summary>
        /// Получить последнюю купленную лицензию типа Unlimit, которая до/по указанную дату.
        /// </summary>
        /// <param name="abonentGuid">Идентификатор абонента.</param>
        /// <param name="dateTime">Дата</param>
        public async Task<LicenseHistoryRecord> GetLastUnlimitPurchasedLicenseHistoryRecord(Guid abonentGuid, DateTime dateTime) =>
            await GetPurchased(abonentGuid)
                .Where(r => r.License.LimitType == LicenseLimitTypeOption.Unlimited && r.StartDate <= dateTime)
                .OrderByDescending(r => r.StartDate)
                .FirstOrDefaultAsync();

        /// <summary>
        /// Метод для выяснения актуальной лицензии у учетной записи
        /// </summary>
        /// <param name="abonentGuid">Идентификатор учетной записи</param>
        public async Task<LicenseHistoryRecord> GetActualLicense(Guid abonentGuid) =>
            await GetActual(abonentGuid).FirstOrDefaultAsync();

        /// <summary>
        /// Получить актуальные лицензии учетной записи по типу ограничения
        /// </summary>
        /// <param name="abonentGuid">Идентификатор учетной записи</param>
        /// <param name="limitType">Тип ограничения</param>
        public async Task<List<LicenseHistoryRecord>> GetActualLicensesByType(Guid abonentGuid, LicenseLimitTypeOption limitType) =>
            await GetActual(abonentGuid).Where(r => r.License.LimitType == limitType).ToListAsync();

        /// <summary>
        /// Метод для выяснения актуальной лицензии документооборота
        /// </summary>
        /// <param name="docflowGuid">Идентификатор документооборота</param>
        public async Task<LicenseHistoryRecord> GetActualLicenseByDocflow(Guid docflowGuid)
        {
            // Only the owner's abonent id is fetched, not the docflow itself. SingleOrDefault
            // throws if more than one docflow row carries this id.
            var abonentGuid = await _db.Docflows.Where(d => d.DocflowGuid == docflowGuid)
                .Select(d => d.Owner.AbonentGuid)
                .SingleOrDefaultAsync();

            // Reuses GetActualLicense, so the same purchased-state filter, date window and
            // newest-start ordering apply to the docflow owner.
            return await GetActualLicense(abonentGuid);
        }

        /// <summary>
        /// История лицензирования абонента по типу лицензии
        /// </summary>
        public async Task<List<LicenseHistoryInfo>> GetHistory(Guid abonentGuid, LicenseTypeOption licenseType)
        {
            // Unlike GetPurchased, this does not filter by state. Pending and other unpaid records
            // therefore appear in the history too, newest purchase first.
            var records = await _db.LicenseHistory.Include(r => r.License)
                .Where(r => r.AbonentGuid == abonentGuid && r.License.Type == licenseType)
                .OrderByDescending(r => r.PurchaseDate)
                .ToListAsync();

            // Mapping runs on the loaded records, so each LicenseHistoryInfo is built with its
            // License already included.
            return records.Select(r => new LicenseHistoryInfo(r)).ToList();
        }

        /// <summary>
        /// Получить список лицензий, ожидающих оплату.
        /// </summary>
        /// <param name="abonentGuid">Идентификатор абонента.</param>
        /// <param name="licenseCode">Код лицензии.</param>
        public async Task<List<LicenseHistoryRecord>> GetPendingLicenses(Guid abonentGuid, string licenseCode) =>
            await _db.LicenseHistory.Include(r => r.License)
                .Where(r => r.AbonentGuid == abonentGuid && r.State == PurchaseStatusOption.Pending && r.License.Code == licenseCode)
                .ToListAsync();

        /// <summary>
        /// Получить список лицензий, ожидающих оплату.
        /// </summary>
        /// <param name="abonentGuid">Идентификатор абонента.</param>
        public async Task<List<LicenseHistoryRecord>> GetPendingLicenses(Guid abonentGuid) =>
            await _db.LicenseHistory.Include(r => r.License)
                .Where(r => r.AbonentGuid == abonentGuid && r.State == PurchaseStatusOption.Pending)
                .ToListAsync();

        /// <summary>
        /// Входит ли лицензия в группу
        /// </summary>
        public async Task<bool> HasGroup(Guid licenseGuid, LicenseGroupOption group) =>
            await _db.LicenseGroups.AnyAsync(g => g.LicenseGuid == licenseGuid && g.Group == group);

        /// <summary>
        /// Абоненты без единой записи в истории лицензирования
        /// </summary>
        public async Task<List<Abonent>> GetAbonentsWithoutLicense() =>
            await _db.Abonents.Where(ab => !ab.LicenseHistory.Any()).ToListAsync();

        /// <summary>
        /// Подключить абоненту демо-лицензию
        /// </summary>
        public void CreateDemoLicense(Guid abonentGuid)
        {
            // Purchase and start share one timestamp, so the demo counts as actual from the moment
            // it is created.
            var now = DateTime.Now;
            // No EndDate is set, so GetActual treats the demo as never expiring. The record is
            // only added to the context and is stored when the caller saves. Whether GetPurchased
            // sees it depends on ActivationComplete being in BILLING_PURCHASED_STATES.
            _db.LicenseHistory.Add(new LicenseHistoryRecord
            {
                LicenseHistoryGuid = Guid.NewGuid(),
                LicenseGuid = Constants.DEMO_LICENSE_GUID,
                AbonentGuid = abonentGuid,
                PurchaseDate = now,
                StartDate = now,
                State = PurchaseStatusOption.ActivationComplete
            });
        }

        /// <summary>
        /// Добавляет запись в историю лицензирования для выставления счета за покупку.
        /// </summary>
        /// <param name="record">Запись в истории лицензирования.</param>
        public void AddPurchasedLicense(LicenseHistoryRecord record)
        {
            // The record is only tracked here. It is written when the caller saves the context,
            // and the caller fills every field, including BillNumber and dates.
            _db.LicenseHistory.Add(record);
        }

        /// <summary>
        /// Запись истории лицензирования по номеру счета
        /// </summary>
        public async Task<LicenseHistoryRecord> GetLicenseHistoryRecord(string billNumber) =>
            await _db.LicenseHistory.Include(r => r.License).SingleOrDefaultAsync(r => r.BillNumber == billNumber);

        /// <summary>
        /// Запись истории лицензирования по идентификатору
        /// </summary>
        public async Task<LicenseHistoryRecord> GetLicenseHistoryRecord(Guid licenseHistoryRecordGuid) =>
            await _db.LicenseHistory.Include(r => r.License).SingleOrDefaultAsync(r => r.LicenseHistoryGuid == licenseHistoryRecordGuid);

        /// <summary>
        /// Номер последнего выставленного счета
        /// </summary>
        public async Task<string> GetLastBillNumber() =>
            await _db.LicenseHistory.Where(r => r.BillNumber != null)
                .OrderByDescending(r => r.PurchaseDate)
                .Select(r => r.BillNumber)
                .FirstOrDefaultAsync();

        /// <summary>
        /// Идентификаторы записей истории лицензирования, ожидающих активации
        /// </summary>
        public async Task<List<Guid>> GetUnactivated() =>
            await _db.LicenseHistory.Where(r => Constants.BILLING_UNACTIVATED_STATES.Contains(r.State))
                .Select(r => r.LicenseHistoryGuid)
                .ToListAsync();

        /// <summary>
        /// Оплаченные лицензии абонента
        /// </summary>
        public async Task<List<LicenseHistoryRecord>> GetPaid(Guid abonentGuid) =>
            await _db.LicenseHistory.Include(r => r.License)
                .Where(r => r.AbonentGuid == abonentGuid && r.State == PurchaseStatusOption.PaymentReceived)
                .ToListAsync();
    }
}

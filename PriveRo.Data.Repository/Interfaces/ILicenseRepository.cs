using PriveRo.Data.Enums;
using PriveRo.Data.Info;
using PriveRo.Data.Models.Billing;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Interfaces
{
    public interface ILicenseRepository
    {
        /// <summary>
        /// Получить список купленных лицензий, отсортированный по дате подключения.
        /// </summary>
        /// <param name="abonentGuid">Идентификатор абонента.</param>
        Task<List<LicenseHistoryRecord>> GetPurchasedLicenseHistoryRecords(Guid abonentGuid);

        /// <summary>
        /// Получить лицензию по идентификатору
        /// </summary>
        /// <param name="licenseGuid">Идентификатор лицензии</param>
        /// <returns>Лицензия</returns>
        Task<License> Get(Guid licenseGuid);

        /// <summary>
        /// Looks a license up by its code string, not by guid.
        /// </summary>
        Task<License> GetByCode(string code);

        /// <summary>
        /// Filters by both license type and group.
        /// </summary>
        Task<List<License>> GetAll(LicenseTypeOption licenseType, LicenseGroupOption abonentGroup);

        /// <summary>
        /// Получить запись о последней купленной лицензии.
        /// </summary>
        /// <param name="abonentGuid">Идентификатор абонента.</param>
        Task<LicenseHistoryRecord> GetLastPurchasedLicenseHistoryRecord(Guid abonentGuid);

        /// <summary>
        /// Получить последнюю купленную лицензию типа Unlimit, которая до/по указанную дату.
        /// </summary>
        /// <param name="abonentGuid">Идентификатор абонента.</param>
        /// <param name="dateTime">Дата</param>
        Task<LicenseHistoryRecord> GetLastUnlimitPurchasedLicenseHistoryRecord(Guid abonentGuid, DateTime dateTime);

        /// <summary>
        /// Метод для выяснения актуальной лицензии у учетной записи
        /// </summary>
        /// <param name="abonentGuid">Идентификатор учетной записи</param>
        /// <returns>Лицензия</returns>
        Task<LicenseHistoryRecord> GetActualLicense(Guid abonentGuid);

        /// <summary>
        /// Получить актуальные лицензии учетной записи по типу ограничения
        /// </summary>
        /// <param name="abonentGuid">Идентификатор учетной записи</param>
        /// <param name="limitType">Тип ограничения</param>
        Task<List<LicenseHistoryRecord>> GetActualLicensesByType(Guid abonentGuid, LicenseLimitTypeOption limitType);

        /// <summary>
        /// Метод для выяснения актуальной лицензии документооборота
        /// </summary>
        /// <param name="docflowGuid">Uдентификатор заотчета</param>
        /// <returns>Лицензия</returns>
        Task<LicenseHistoryRecord> GetActualLicenseByDocflow(Guid docflowGuid);

        Task<List<LicenseHistoryInfo>> GetHistory(Guid abonentGuid, LicenseTypeOption licenseType);

        /// <summary>
        /// Получить список лицензий, ожидающих оплату.
        /// </summary>
        /// <param name="abonentGuid">Идентификатор абонента.</param>
        /// <param name="licenseCode">Код лицензии.</param>
        /// <returns>Коллекция лицензий.</returns>
        Task<List<LicenseHistoryRecord>> GetPendingLicenses(Guid abonentGuid, string licenseCode);

        /// <summary>
        /// Получить список лицензий, ожидающих оплату.
        /// </summary>
        /// <param name="abonentGuid">Идентификатор абонента.</param>
        /// <returns>Коллекция лицензий.</returns>
        Task<List<LicenseHistoryRecord>> GetPendingLicenses(Guid abonentGuid);

        /// <summary>
        /// Checks group membership for one license without returning the license.
        /// </summary>
        Task<bool> HasGroup(Guid licenseGuid, LicenseGroupOption group);

        Task<List<Abonent>> GetAbonentsWithoutLicense();

        /// <summary>
        /// This call is synchronous and returns nothing, like AddPurchasedLicense.
        /// </summary>
        void CreateDemoLicense(Guid abonentGuid);

        /// <summary>
        /// Добавляет запись в историю лицензирования для выставления счета за покупку.
        /// </summary>
        /// <param name="record">Запись в истории лицензирования.</param>
        void AddPurchasedLicense(LicenseHistoryRecord record);

        /// <summary>
        /// A history record can be found by bill number or, in the next overload, by its own guid.
        /// </summary>
        Task<LicenseHistoryRecord> GetLicenseHistoryRecord(string billNumber);

        Task<LicenseHistoryRecord> GetLicenseHistoryRecord(Guid licenseHistoryRecordGuid);

        /// <summary>
        /// The bill number is returned as a string.
        /// </summary>
        Task<string> GetLastBillNumber();

        Task<List<Guid>> GetUnactivated();

        Task<List<LicenseHistoryRecord>> GetPaid(Guid abonentGuid);
    }
}

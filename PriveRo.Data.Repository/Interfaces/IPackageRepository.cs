using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Enums;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Interfaces
{
    /// <summary>
    /// Репозиторий Package
    /// </summary>
    public interface IPackageRepository : IBaseRepository
    {
        /// <summary>
        /// Получить первый пакет внутри документооборота
        /// </summary>
        Task<Package?> GetFirstPackage(Guid docflowGuid);


        /// <summary>
        /// Получить первый пакет внутри документооборота в статусе черновик
        /// </summary>
        Task<Package?> GetFirstDraftPackage(Guid docflowGuid);

        /// <summary>
        /// Получить идентификатор первого пакета внутри документооборота
        /// </summary>
        Task<Guid> GetFirstPackageGuid(Guid docflowGuid);

        /// <summary>
        /// Получить все пакеты по группе пакетов
        /// </summary>
        Task<List<Package>> GetDoflowGroupPackages(Guid docflowGroup);

        /// <summary>
        /// Получить первый файл пакета
        /// </summary>
        Task<PackageFile?> GetFirstPackageFile(Guid packageGuid);

        /// <summary>
        /// Получить вид налогового документа первого файла пакета
        /// </summary>
        Task<string> GetKnd(PackageFile packageFile);

        /// <summary>
        /// Получить по Guid
        /// </summary>
        Task<Package?> Get(Guid packageGuid);


        /// <summary>
        /// Получить пакет по Id транзикции ФЗС
        /// </summary>
        Task<Package?> GetByDssTransaction(Guid? transactionId);

        /// <summary>
        /// Получить пакет-файл по Guid-у
        /// </summary>
        Task<Package> GetByPackageFileGuid(Guid packageFileGuid);


        /// <summary>
        /// Получить неформализованный код документа по Guid
        /// </summary>
        Task<string> GetUnformalDocumentCode(Guid docflowGuid);

        /// <summary>
        /// Проверка существования в БД пакета
        /// </summary>
        Task<bool> CheckExistPackage(Guid docflowGuid, string packageName);


        /// <summary>
        /// Получить пакет по глобальному ID, с включением в выборку структуры ответа
        /// </summary>
        Task<Package?> GetPackageForConstruction(Guid packageGuid);

        /// <summary>
        /// Удалить пакет из БД
        /// </summary>
        void RemovePackage(Package package);
    }
}

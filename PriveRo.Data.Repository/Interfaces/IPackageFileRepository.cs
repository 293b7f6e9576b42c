using PriveRo.Data.Models.Docflow;
using System;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Interfaces
{
    /// <summary>
    /// Репозиторий PackageFile-ов
    /// </summary>
    public interface IPackageFileRepository : IBaseRepository
    {
        /// <summary>
        /// Получить первый пакет файлов
        /// </summary>
        Task<PackageFile?> GetFirstPackageFile(Guid docflowGuid);

        /// <summary>
        /// Получить информацию о JSON-конвертере документа
        /// </summary>
        Task<string> GetJsonConverterName(Guid packageFileGuid);
    }
}

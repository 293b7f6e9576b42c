using PriveRo.Data.Models.Docflow;
using System;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Interfaces
{
    /// <summary>
    /// Репозиторий PackageGroup 
    /// </summary>
    public interface IPackageGroupRepository : IBaseRepository
    {
        /// <summary>
        /// Получить по Guid
        /// </summary>
        Task<PackageGroup> Get(Guid packageGroupGuid);
    }
}

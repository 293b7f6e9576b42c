using PriveRo.Data.Models;
using System;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Interfaces
{
    /// <summary>
    /// Репозиторий для работы с налоговыми органами
    /// </summary>
    public interface ITaxAuthorityRepository
    {
        /// <summary>
        /// Получить налоговый орган
        /// </summary>
        Task<TaxAuthority?> Get(Guid? taxAuthorityGuid);
    }
}

/*
 * Declares reading and writing of a stored date for each DbUpdateStatus value, plus fetching the
 * whole status record. Every operation comes in an asynchronous and a synchronous form, and the
 * interface extends IBaseRepository for saving.
 */
using PriveRo.Data.Models;
using PriveRo.Data.Models.Enums;
using System;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Interfaces
{
    public interface IDbUpdateStatusRepository : IBaseRepository
    {
        Task<DatabaseUpdateStatus> GetStatusInfoAsync(DbUpdateStatus status);

        Task<DateTime> GetStatusDateAsync(DbUpdateStatus status);

        Task SetStatusDateAsync(DbUpdateStatus status, DateTime dateTime);

        DatabaseUpdateStatus GetStatusInfo(DbUpdateStatus status);

        DateTime GetStatusDate(DbUpdateStatus status);

        void SetStatusDate(DbUpdateStatus status, DateTime dateTime);
    }
}

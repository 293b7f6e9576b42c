/*
 * Reads and sets dates stored in DatabaseUpdateStatus rows, each keyed by the name of a
 * DbUpdateStatus value, with matching synchronous and asynchronous versions. The key is the enum's
 * ToString result, so renaming an enum member changes which row is found. A missing row reads as
 * DateTime.MinValue, and setting a date on one has no effect. A changed date is written only when
 * Save or SaveAsync is called.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using PriveRo.Data.Models;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Repository.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace PriveRo.Data.Repository.Models
{
    public class DbUpdateStatusRepository : BaseRepository, IDbUpdateStatusRepository
    {
        public DbUpdateStatusRepository(PriveRoContext context) : base(context)
        {
        }

        public async Task<DatabaseUpdateStatus> GetStatusInfoAsync(DbUpdateStatus status)
        {
            // The key string is computed once outside the query and compared as a plain value.
            var keyId = status.ToString();
            return await _db.DatabaseUpdateStatus.FirstOrDefaultAsync(x => x.KeyId == keyId);
        }

        public async Task<DateTime> GetStatusDateAsync(DbUpdateStatus status)
        {
            var statusInfo = await GetStatusInfoAsync(status);
            return statusInfo?.DateValue ?? DateTime.MinValue;
        }

        public async Task SetStatusDateAsync(DbUpdateStatus status, DateTime dateTime)
        {
            var statusInfo = await GetStatusInfoAsync(status);
            // No row is created for a missing key, so the call then changes nothing.
            if (statusInfo != null)
            {
                statusInfo.DateValue = dateTime;
            }
        }

        public DatabaseUpdateStatus GetStatusInfo(DbUpdateStatus status)
        {
            var keyId = status.ToString();
            return _db.DatabaseUpdateStatus.FirstOrDefault(x => x.KeyId == keyId);
        }

        public DateTime GetStatusDate(DbUpdateStatus status)
        {
            var statusInfo = GetStatusInfo(status);
            return statusInfo?.DateValue ?? DateTime.MinValue;
        }

        public void SetStatusDate(DbUpdateStatus status, DateTime dateTime)
        {
            var statusInfo = GetStatusInfo(status);
            if (statusInfo != null)
            {
                statusInfo.DateValue = dateTime;
            }
        }
    }
}

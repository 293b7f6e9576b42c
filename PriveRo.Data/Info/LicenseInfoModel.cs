/*
 * Short view of a license record: its limit type and validity dates.
 */
using System;
using PriveRo.Data.Models.Billing;

namespace PriveRo.Data.Info
{
    public class LicenseInfoModel
    {
        public LicenseLimitTypeOption LimitTypeId { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Reads record.License without a null check, unlike LicenseHistoryInfo, so the record must
        /// have its License set.
        /// </summary>
        public LicenseInfoModel(LicenseHistoryRecord record)
        {
            LimitTypeId = record.License.LimitType;
            StartDate = record.StartDate;
            EndDate = record.EndDate;
        }
    }
}

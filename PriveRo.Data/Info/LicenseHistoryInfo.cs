/*
 * Flattens a license history record and its linked license into one object for listing purchases,
 * with billing data, status and validity dates.
 */
using PriveRo.Data.Models.Billing;
using System;

namespace PriveRo.Data.Info
{
    public class LicenseHistoryInfo
    {
        public Guid LicenseHistoryGuid { get; set; }
        public LicenseLimitTypeOption LimitTypeId { get; set; }
        public string Name { get; set; }
        public uint Limit { get; set; }
        public double Price { get; set; }
        public uint Period { get; set; }
        public DateTime PurchaseDate { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public PurchaseStatusOption Status { get; set; }
        public string BillNumber { get; set; }
        public Guid? BillFileGuid { get; set; }
        public bool FromVendor { get; set; }
        public string WarrantName { get; set; }
        public LicenseHistoryInfo()
        {
        }

        /// <summary>
        /// The record's own fields are always copied, with BillFileGuid taken from FileGuid and
        /// Status from State. Name, limit, price, period and limit type come from record.License
        /// only when it is present. Otherwise they keep their defaults: a null name, zeros and the
        /// default enum value.
        /// </summary>
        public LicenseHistoryInfo(LicenseHistoryRecord record)
        {
            LicenseHistoryGuid = record.LicenseHistoryGuid;
            StartDate = record.StartDate;
            EndDate = record.EndDate;
            PurchaseDate = record.PurchaseDate;
            BillNumber = record.BillNumber;
            BillFileGuid = record.FileGuid;
            Status = record.State;
            FromVendor = record.FromVendor;
            WarrantName = record.WarrantName;
            if (record.License != null)
            {
                Name = record.License.Name;
                Limit = record.License.Limit;
                Price = record.License.Price;
                Period = record.License.Period;
                LimitTypeId = record.License.LimitType;
            }
        }
    }
}

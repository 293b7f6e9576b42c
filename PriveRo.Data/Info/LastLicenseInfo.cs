/*
 * Pairs the latest license history entry with a pending count.
 */
using PriveRo.Data.Models.Billing;

namespace PriveRo.Data.Info
{
    public class LastLicenseInfo
    {
        public LicenseHistoryInfo LicenseInfo { get; set; }
        public int PendingCount { get; set; }
    }
}

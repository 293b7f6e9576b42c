/*
 * Status values numbered 1 to 6, from Created through Rejected.
 */
using PriveRo.Data.Helpers;
using PriveRo.Utils.Extensions;

namespace PriveRo.Data.Models.Enums
{
    public enum PoaStatus
    {
        Created = 1,
        Active,
        Expired,
        Revoked,
        Processing,
        Rejected
    }
}

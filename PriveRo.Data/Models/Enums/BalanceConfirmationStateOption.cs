/*
 * Balance confirmation states valued 0 to 3; Undefined is the default.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum BalanceConfirmationStateOption
    {
        Undefined,
        Blocked,
        Confirmed,
        Unсonfirmed,
    }
}

/*
 * Docflow list views numbered 1 to 5 in the listed order.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum DocflowViewListOption
    {
        Inbound = 1,
        Outbound,
        Archived,
        Draft,
        OnConfirmation
    }
}

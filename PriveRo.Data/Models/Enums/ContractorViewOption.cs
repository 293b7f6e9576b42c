/*
 * Contractor list views numbered 1 to 4 in the listed order.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum ContractorViewOption
    {
        Contractors = 1,
        Incoming,
        Unanswered,
        Refused
    }
}

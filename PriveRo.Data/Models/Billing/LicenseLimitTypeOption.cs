/*
 * License limit kinds; Undefined is the default 0.
 */
namespace PriveRo.Data.Models.Billing
{
    public enum LicenseLimitTypeOption
    {
        Undefined,
        Unlimited,
        Limited
    }
}

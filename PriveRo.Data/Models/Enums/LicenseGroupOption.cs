/*
 * License groups with explicit values 0 to 2; All is 0.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum LicenseGroupOption
    {
        All = 0,
        Partner = 1,
        Partner2 = 2
    }
}

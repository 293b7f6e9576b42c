/*
 * Two license types; Undefined is the default 0 and Edi is 1.
 */
namespace PriveRo.Data.Enums
{
    public enum LicenseTypeOption
    {
        Undefined,
        Edi
    }
}

/*
 * Registrator codes: Registered is 0, Rejected is 1 and CertError is explicitly 264.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum RegistratorCodeOption
    {
        Registered = 0,
        Rejected = 1,
        CertError = 264
    }
}

/*
 * Registration outcomes numbered 1 to 4 in the listed order.
 */
namespace PriveRo.Data.Info
{
    public enum RegistrationResult
    {
        AuthorizationRequired = 1,
        ExistingUser,
        ExistingCompany,
        NewCompany
    }
}

/*
 * Email check outcomes: ExistingUser is 1 and NewUser is 2.
 */
namespace PriveRo.Data.Info
{
    public enum EmailCheckResult
    {
        ExistingUser = 1,
        NewUser
    }
}

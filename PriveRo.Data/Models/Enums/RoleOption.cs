/*
 * Roles Administrator = 1 and Member = 2, so the default 0 is unnamed.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum RoleOption
    {
        Administrator = 1,
        Member
    }
}

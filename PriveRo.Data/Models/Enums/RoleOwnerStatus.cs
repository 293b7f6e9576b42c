/*
 * Role owner states: None is 0, Active 1 and Blocked 2.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum RoleOwnerStatus
    {
        None = 0,
        Active,
        Blocked
    }
}

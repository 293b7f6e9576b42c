/*
 * Create is 1, Change 2 and Prolongation 3; AddMember is pinned to 9.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum RegistrationRequestTypeOption
    {
        Create = 1,
        Change,
        Prolongation,
        AddMember = 9
    }
}

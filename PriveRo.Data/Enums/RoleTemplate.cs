/*
 * Three role templates; Custom holds the default value 0.
 */
namespace PriveRo.Data.Enums
{
    public enum RoleTemplate
    {
        Custom,
        Administrator,
        Empty
    }
}

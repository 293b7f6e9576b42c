/*
 * Values are sparse: SecureStorage is 6, AstralReport5 is 19 and SystemOperator follows as 20.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum DocflowMemberTypeOption
    {
        Unknown = 0,
        SecureStorage = 6,
        AstralReport5 = 19,
        SystemOperator,
    }
}

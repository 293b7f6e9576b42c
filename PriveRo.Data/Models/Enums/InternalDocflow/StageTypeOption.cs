/*
 * Stage kinds Agreement, Signing and Approval, valued 1 to 3.
 */
namespace PriveRo.Data.Models.Enums.InternalDocflow
{
    public enum StageTypeOption
    {
        Agreement = 1,
        Signing,
        Approval
    }
}

/*
 * Internal docflow states valued 0 to 8 by position; Undefined is the default 0.
 */
namespace PriveRo.Data.Models.Enums.InternalDocflow
{
    public enum StateOption
    {
        Undefined,
        New,
        Pending,
        Agreement,
        Signing,
        Prepared,
        Approval,
        NotValid,
        DssApproval
    }
}

/*
 * Seven authority areas valued 0 to 6 by position, so reordering members changes their numbers.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum AuthorityAreaOption
    {
        ResponsibleForSign,
        MakeDeal,
        MakeDealAndResponsibleForExecution,
        ResponsibleForExecutionOfEvent,
        MakeDealAndResponsibleForSign,
        MakeDealAndResponsibleForSignAndExecution,
        ResponsibleForExecutionOfEventAndSign
    }
}

/*
 * Docflow sort fields numbered 1 to 9 in the listed order.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum DocflowOrderField
    {
        Name = 1,
        Initiator,
        Recipient,
        InternalStage,
        State,
        Owner,
        CreationDate,
        DocflowTemplate,
        SentDate
    }
}

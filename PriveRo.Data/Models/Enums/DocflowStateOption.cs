/*
 * Docflow states numbered by position from Created = 1 to CompleteWithoutSign = 19, so each value
 * depends on its place. Inserting a state in the middle shifts every later number.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum DocflowStateOption
    {
        Created = 1,
        WaitForOperatorConfirmation,
        ExpectedNotificationOfReceipt,
        RequiresNoticeSign,
        ExpectedResponseSignature,
        RequiresResponseSignature,
        RequiresElaboration,
        ExpectedElaboration,
        RequiresAnnulment,
        Completed,
        Canceled,
        RequiresConfirmation,
        Annuled,
        ExpectsAnnulment,
        RequiresCreateNotice,
        ExpectedSignature,
        RequiresSignature,
        Signed,
        CompleteWithoutSign
    }
}

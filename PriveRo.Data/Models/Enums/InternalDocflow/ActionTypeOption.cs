/*
 * Internal docflow actions numbered by position from Sign = 1 to SendWithoutSign = 22. Inserting
 * an action in the middle shifts every later value.
 */
namespace PriveRo.Data.Models.Enums.InternalDocflow
{
    public enum ActionTypeOption
    {
        Sign = 1,
        Confirm,
        Approve,
        SetResponsibles,
        StartChain,
        RefuseSign,
        RefuseConfirm,
        Reject,
        ResetChain,
        Send,
        Remove,
        Edit,
        SetWatchers,
        EditStages,
        EditCurrentStage,
        RequestOfAnnulment,
        ResponseOfAnnulment,
        DoNotWatch,
        Print,
        DocUpload,
        IOPCreation,
        SendWithoutSign
    }
}

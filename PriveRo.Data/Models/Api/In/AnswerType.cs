/*
 * Answer kinds with explicit values; CorrectionNotification is 0 and no member takes 2.
 */
namespace PriveRo.Data.Models.Api.In
{
    public enum AnswerType
    {
        ResponseSign = 1,
        CorrectionNotification = 0,
        Auto = 3,
        IOPCreation = 4,
        DraftSign = 5
    }
}

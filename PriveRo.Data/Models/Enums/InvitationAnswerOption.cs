/*
 * Accepted is 1 and Rejected is 0, so the default value means Rejected.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum InvitationAnswerOption
    {
        Accepted = 1,
        Rejected = 0
    }
}

/*
 * Invitation states New, Accepted and Rejected, valued 1 to 3.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum InvitationStateOption
    {
        New = 1,
        Accepted,
        Rejected
    }
}

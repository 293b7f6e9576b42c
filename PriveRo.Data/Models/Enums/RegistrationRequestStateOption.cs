/*
 * Registration request states numbered 1 to 9 by position, from New to ResponseCheckError.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum RegistrationRequestStateOption
    {
        New = 1,
        RequestedToAdmin,
        AcceptedByAdmin,
        RejectedByAdmin,
        Sent,
        Rejected,
        Registered,
        CheckError,
        ResponseCheckError
    }
}

/*
 * Package states numbered 1 to 10 by position, from Created to Error.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum PackageStateOption
    {
        Created = 1,
        Sign,
        Signed,
        SignRequired,
        SignVerificationRequired,
        Verified,
        ToSend,
        Sending,
        Sent,
        Error
    }
}

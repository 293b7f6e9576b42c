/*
 * Package group states numbered 1 to 5, ending in Error.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum PackageGroupStateOption
    {
        Created = 1,
        ToSend,
        Sending,
        Sent,
        Error
    }
}

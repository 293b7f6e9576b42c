/*
 * Record states Sent, Accepted and Rejected, valued 1 to 3.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum RecordStateOption
    {
        Sent = 1,
        Accepted,
        Rejected
    }
}

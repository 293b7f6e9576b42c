/*
 * Change-tracking states; NotChanged is the default 0.
 */
namespace PriveRo.Data.Track
{
    public enum TrackingState
    {
        NotChanged,
        Modified,
        Added,
        Deleted
    }
}

/*
 * UPD kinds with explicit values 0 to 3, where Unknown is the default.
 */
namespace PriveRo.Data.Enums
{
    public enum UpdType
    {
        Unknown = 0,
        Common = 1,
        Tracked = 2,
        Marked = 3
    }
}

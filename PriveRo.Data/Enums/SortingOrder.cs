/*
 * Sort directions start at 1, so the default 0 names no member.
 */
namespace PriveRo.Data.Enums
{
    public enum SortingOrder
    {
        Ascending = 1,
        Descending = 2
    }
}

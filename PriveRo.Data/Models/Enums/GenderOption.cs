/*
 * Unknown is 0, Male 1, Female 2, and NotApplicable is explicitly 9.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum GenderOption
    {
        Unknown,
        Male,
        Female,
        NotApplicable = 9
    }
}

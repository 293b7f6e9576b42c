/*
 * Stage results; NotSet is 0 and the rest follow as 1 to 5.
 */
namespace PriveRo.Data.Models.Enums.InternalDocflow
{
    public enum StageResultOption
    {
        NotSet = 0,
        Positive,
        Negative,
        Skipped,
        PresetNegative,
        ReversibleNegative
    }
}

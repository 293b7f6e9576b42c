/*
 * Two JSON format levels; Short is the default value 0.
 */
using PriveRo.Utils.Extensions;

namespace PriveRo.Data.Helpers
{
    public enum JsonFormatOption
    {
        Short,
        Extended
    }
}

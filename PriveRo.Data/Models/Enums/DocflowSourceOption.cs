/*
 * A single docflow source, PriveRoWebClient, valued 1.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum DocflowSourceOption
    {
        PriveRoWebClient = 1
    }
}

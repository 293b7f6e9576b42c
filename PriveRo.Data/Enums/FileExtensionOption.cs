/*
 * Six file options; NonBrowsable holds the default value 0.
 */
namespace PriveRo.Data.Enums
{
    public enum FileExtensionOption
    {
        NonBrowsable,
        Pdf,
        Jpeg,
        Png,
        Bmp,
        Html,
    }
}

/*
 * Contractor sources for the editor, valued 1 to 3.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum EditorContractorSourceOption
    {
        AddressBook = 1,
        Custom,
        External
    }
}

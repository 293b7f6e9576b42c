/*
 * Docflow roles Initiator, Watcher and Responsible, valued 1 to 3.
 */
namespace PriveRo.Data.Models.Enums.InternalDocflow
{
    public enum EdiRoleTypeOption
    {
        Initiator = 1,
        Watcher,
        Responsible
    }
}

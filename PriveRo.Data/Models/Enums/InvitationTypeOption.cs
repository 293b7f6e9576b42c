/*
 * Invitation kinds valued 1 to 3, starting at EdiAbonent.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum InvitationTypeOption
    {
        EdiAbonent = 1,
        EmailAbonent,
        EmailInternal
    }
}

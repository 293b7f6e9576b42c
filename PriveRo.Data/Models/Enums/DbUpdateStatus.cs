/*
 * Eight update-date markers valued 0 to 7 by position, with invalid variants beside the Reflex,
 * address book and incoming invitation markers.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum DbUpdateStatus
    {
        LastReflexUpdateDate,
        LastInvalidReflexUpdateDate,
        LastReflexForceUpdateDate,
        MaxLastUpdateDate,
        LastAddressBookUpdateDate,
        LastInvalidAddressBookUpdateDate,
        LastIncomingInvitationUpdateDate,
        LastInvalidIncomingInvitationUpdateDate
    }
}

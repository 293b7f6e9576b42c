/*
 * Backed by byte; Reflex through ExpiredCertificate are valued 0 to 3.
 */
namespace PriveRo.Data.Models
{
    public enum InvalidDocflowMemberType:byte
    {
        Reflex,
        AddressBook,
        IncomingInvitations,
        ExpiredCertificate
    }
}

/*
 * Rights with explicit values; 3 is skipped, so Accept is 4 and Sign is 5.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum RightOption
    {
        UserManagement = 1,
        StartChain = 2,
        Accept = 4,
        Sign = 5,
        ReceiveIncomingDocuments = 6,
        SendOutcomingDocuments = 7,
        SeeAllDocuments = 8
    }
}

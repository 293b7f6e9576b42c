/*
 * Signer statuses valued 1 to 6 by position, with the seller-side members first.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum SignerStatus
    {
        SellerEmployee = 1,
        SellerInformationComposerEmployee,
        OtherAuthorizedEmployee,
        AuthorizedIndividual,
        ReceiveOrgEmployee,
        ReceiveFileCreatorEmployee
    }
}

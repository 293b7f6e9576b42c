/*
 * Office certificate kinds: GeneralAPI is 1 and BillingAPI is 2.
 */
namespace PriveRo.Data.Models.Enums
{
    public enum OfficeCertificateTypeOption
    {
        GeneralAPI = 1,
        BillingAPI
    }
}

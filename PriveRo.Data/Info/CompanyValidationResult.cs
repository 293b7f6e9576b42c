/*
 * Company check outcomes numbered from 1, so 0 names no result.
 */
namespace PriveRo.Data.Info
{
    public enum CompanyValidationResult
    {
        Exists = 1,
        NewOrganization,
        NewTestOrganization
    }
}

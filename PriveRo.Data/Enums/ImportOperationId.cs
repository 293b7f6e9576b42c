/*
 * Two import operation ids, set explicitly to 0 and 1.
 */
namespace PriveRo.Data.Enums
{
    public enum ImportOperationId
    {
        ImprotWithSign = 0,
        ImprotWithoutSign = 1
    }
}

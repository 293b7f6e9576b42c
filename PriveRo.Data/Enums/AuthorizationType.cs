/*
 * Two authorization kinds; Product is the default 0 and Office is 1.
 */
namespace PriveRo.Data.Enums
{
    public enum AuthorizationType
    {
        Product,
        Office
    }
}

/*
 * Declares one check: whether any certificate authority record has the given INN.
 */
namespace PriveRo.Data.Repository.Interfaces
{
    public interface ICertificateAuthorityRepository
    {
        bool ContainsAnyWithInn(string inn);
    }
}

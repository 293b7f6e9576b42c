/*
 * Declares storage for registration requests keyed by email, which can be removed by passing
 * either the request object or just the email.
 */
using PriveRo.Data.Models.Identity;

namespace PriveRo.Data.Repository.Interfaces
{
    public interface IBaseRegistrationRequestRepository
    {
        BaseRegistrationRequest Get(string email);
        void Add(BaseRegistrationRequest request);
        void Remove(BaseRegistrationRequest request);
        void Remove(string email);
    }
}

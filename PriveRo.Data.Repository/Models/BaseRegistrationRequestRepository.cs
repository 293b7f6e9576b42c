/*
 * Looks up, adds and removes registration requests by email. Emails match case-insensitively
 * because both sides are upper-cased. Add and Remove only stage changes; they are written when the
 * base Save or SaveAsync runs.
 */
using System.Linq;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Repository.Interfaces;

namespace PriveRo.Data.Repository.Models
{
    public class BaseRegistrationRequestRepository : BaseRepository, IBaseRegistrationRequestRepository
    {
        public BaseRegistrationRequestRepository(PriveRoContext context) : base(context) { }
        public BaseRegistrationRequest Get(string email)
        {
            return _db.BaseRegistrationRequest.FirstOrDefault(r => r.Email.ToUpper() == email.ToUpper());
        }

        public void Add(BaseRegistrationRequest request)
        {
            _db.BaseRegistrationRequest.Add(request);
        }

        public void Remove(BaseRegistrationRequest request)
        {
            _db.BaseRegistrationRequest.Remove(request);
        }

        public void Remove(string email)
        {
            // Single throws when no request matches the email, or when more than one does. Get
            // returns null instead.
            _db.BaseRegistrationRequest.Remove(_db.BaseRegistrationRequest.Single(r => r.Email.ToUpper() == email.ToUpper()));
        }
    }
}

/*
 * Reports whether any certificate authority row has an Inn equal to the given value, using one
 * existence query on the shared context.
 */
using System.Linq;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Repository.Interfaces;

namespace PriveRo.Data.Repository.Models
{
    public class CertificateAuthorityRepository : BaseRepository, ICertificateAuthorityRepository
    {
        public CertificateAuthorityRepository(PriveRoContext context) : base(context)
        {
        }

        public bool ContainsAnyWithInn(string inn) => _db.CertificateAuthorities.Any(x => x.Inn == inn);
    }
}

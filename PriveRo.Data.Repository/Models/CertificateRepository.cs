/*
 * Reads Certificate rows by CertificateGuid and marks them for removal through the shared context.
 * Removals take effect only when the base Save or SaveAsync is called.
 */
#pragma warning disable 1591

namespace PriveRo.Data.Repository.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.EntityFrameworkCore;
    using PriveRo.Data.Models.Identity;
    using PriveRo.Data.Repository.Interfaces;

    public class CertificateRepository : BaseRepository, ICertificateRepository
    {
        private readonly UserContext _userContext;

        public CertificateRepository(PriveRoContext context)
            : base(context)
        {

        }

        public Task<List<Certificate>> GetCertificates(List<Guid> guids)
        {
            // Guids with no matching row add nothing, so the result can be shorter than the input
            // list. With no ordering applied, the rows need not follow the list order.
            return _db.Certificates.Where(c => guids.Any(id => id == c.CertificateGuid)).ToListAsync();
        }

        public async Task<Certificate> GetCertificate(Guid certificateGuid)
        {
            // Returns null when no certificate has the guid, and throws if more than one does.
            return await _db.Certificates.SingleOrDefaultAsync(x => x.CertificateGuid == certificateGuid);
        }

        public void Remove(Certificate certificate)
        {
            _db.Certificates.Remove(certificate);
        }

        public void Remove(Certificate[] certificates)
        {
            // An empty array skips RemoveRange, so nothing is marked.
            if (certificates.Any())
            {
                _db.Certificates.RemoveRange(certificates);
            }
        }
    }
}

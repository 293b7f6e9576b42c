/*
 * Reads participant–certificate links through the EF Core context held in _db and marks them for
 * deletion. Removals only change the context's tracked state until it is saved.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PriveRo.Data.Repository.Interfaces;
using PriveRo.Data.Models.Identity;

namespace PriveRo.Data.Repository.Models
{
    public class ParticipantCertificateRepository : BaseRepository, IParticipantCertificateRepository
    {
        private readonly UserContext _userContext;

        public ParticipantCertificateRepository(PriveRoContext context) : base(context)
        {

        }

        /// <summary>
        /// Returns each link whose ParticipantGuid appears in participantIds, or an empty list when
        /// none match. The task is returned without awaiting.
        /// </summary>
        public Task<List<ParticipantCertificate>> GetCertificates(List<Guid> participantIds)
        {
            return _db.ParticipantCertificates.Where(c => participantIds.Any(id => id == c.ParticipantGuid)).ToListAsync();
        }

        /// <summary>
        /// Filters to the participant's IsMain link and loads its user and certificate. Returns
        /// null when there is none; with no ordering, several main links yield any one of them.
        /// </summary>
        public async Task<ParticipantCertificate> GetByParticipantGuid(Guid participantGuid)
        {
            var participantCertificate = await _db.ParticipantCertificates
                .Include(pc => pc.Participant.User)
                .Include(pc => pc.Certificate)
                .Where(pc => pc.Participant.ParticipantGuid == participantGuid && pc.IsMain == true)
                .FirstOrDefaultAsync();

            return participantCertificate;
        }

        public void Remove(ParticipantCertificate certificate)
        {
            _db.ParticipantCertificates.Remove(certificate);
        }

        public void Remove(ParticipantCertificate[] certificates)
        {
            // An empty array skips RemoveRange; a null array throws here.
            if (certificates.Any())
            {
                _db.ParticipantCertificates.RemoveRange(certificates);
            }
        }
    }
}

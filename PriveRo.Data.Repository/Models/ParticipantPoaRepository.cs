/*
 * Links participants to POA records through the EF Core context in _db: it reads a participant's
 * links with related data and stages new or removed links. Nothing is written until the context is
 * saved.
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
    public class ParticipantPoaRepository : BaseRepository, IParticipantPoaRepository
    {
        public ParticipantPoaRepository(PriveRoContext context) : base(context)
        {

        }

        public async Task<List<ParticipantPoa>> Get(Guid participantGuid)
        {
            // Returns every link for the participant, main or not, with the user and POA loaded.
            // Returns an empty list when there are none.
            return await _db.ParticipantPoa
                .Include(pc => pc.Participant.User)
                .Include(pc => pc.Poa)
                .Where(x => x.Participant.ParticipantGuid == participantGuid)
                .ToListAsync();
        }

        /// <summary>
        /// Builds the link from the two guids; isMain defaults to false. The entity is only tracked
        /// as added.
        /// </summary>
        public async Task AddAsync(Guid poaGuid, Guid participantGuid, bool isMain = false)
        {
            await _db.ParticipantPoa.AddAsync(new ParticipantPoa { PoaGuid = poaGuid, ParticipantGuid = participantGuid, IsMain = isMain });
        }

        /// <summary>
        /// Synchronous counterpart of AddAsync with the same defaults.
        /// </summary>
        public void Add(Guid poaGuid, Guid participantGuid, bool isMain = false)
        {
            _db.ParticipantPoa.Add(new ParticipantPoa { PoaGuid = poaGuid, ParticipantGuid = participantGuid, IsMain = isMain });
        }

        public void Remove(ParticipantPoa participantPoa)
        {
            _db.ParticipantPoa.Remove(participantPoa);
        }
    }
}

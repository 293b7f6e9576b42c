/*
 * Looks up, lists, adds and removes per-participant notification settings through the EF Core
 * context in _db. Lookups differ in strictness: Get requires exactly one match, while
 * GetParticipantNotification accepts none. Add and Remove only stage changes in the context until
 * it is saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Repository.Interfaces;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace PriveRo.Data.Repository.Models
{
    public class ParticipantNotificationsRepository : BaseRepository, IParticipantNotificationsRepository

    {
        public ParticipantNotificationsRepository(PriveRoContext context) : base(context)
        {

        }

        public async Task<ParticipantNotification> Get(Guid participantNotificationGuid)
        {
            // SingleAsync throws when no row, or more than one, has this guid, so callers must
            // pass an existing notification guid.
            var participantNotification =
                await _db.ParticipantNotifications.SingleAsync(x => x.ParticipantNotificationGuid == participantNotificationGuid);
            return participantNotification;
        }
        
        public async Task<ParticipantNotification> GetParticipantNotification(Guid participantGuid)
        {
            // Returns null when the participant has no row, and throws if the participant has more
            // than one.
            var participantNotification =
                await _db.ParticipantNotifications.SingleOrDefaultAsync(x => x.ParticipantGuid == participantGuid );
            return participantNotification;
        }

        public async Task<List<Guid>> GetAllParticipantsGuids()
        {
            // Yields one guid per notification row, so duplicates stay if a participant has
            // several rows.
            var participantsGuid = await _db.ParticipantNotifications.Select(x => x.ParticipantGuid).ToListAsync();
            return participantsGuid;
        }
        
        public async Task<List<ParticipantNotification>> GetAllParticipantNotifications()
        {
            var participantNotifications = await _db.ParticipantNotifications.ToListAsync();
            return participantNotifications;
        }
        public async Task<List<ParticipantNotification>> GetEnabledParticipantNotifications()
        {
            // A row counts as enabled when either the document flag or the certificate flag is
            // true, for example ActiveDoc false and ActiveCert true.
            var enabledNotifications = await _db.ParticipantNotifications.Where(x => x.ActiveDoc == true || x.ActiveCert == true).ToListAsync();
            return enabledNotifications;
        }

        public void Add(ParticipantNotification participantNotification)
        {
            _db.ParticipantNotifications.Add(participantNotification);
        }
        public void Remove(ParticipantNotification participantNotification )
        {
            _db.ParticipantNotifications.Remove(participantNotification);
        }
    }
}

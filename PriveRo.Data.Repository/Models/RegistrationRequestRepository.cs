/*
 * Reads and creates RegistrationRequest rows, answering whether a docflow member or a participant
 * and member pair has requests in given states and types. The array _notSendSteps splits requests
 * into not yet sent and sent, and GetNotSentRequests and HasSentRequests apply it as complementary
 * filters over Create and AddMember requests. CreateRequest and the Remove overloads only change
 * what the context tracks; nothing here saves.
 */
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Repository.Interfaces;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Models
{
	public class RegistrationRequestRepository: BaseRepository, IRegistrationRequestRepository
	{
		/// <summary>
		/// These are the states counted as not yet sent. Any other state counts as sent in
		/// HasSentRequests.
		/// </summary>
		private readonly RegistrationRequestStateOption[] _notSendSteps = 
			{RegistrationRequestStateOption.New, RegistrationRequestStateOption.CheckError, RegistrationRequestStateOption.ResponseCheckError};

		public RegistrationRequestRepository(PriveRoContext context) : base(context)
		{
		}

		public async Task<bool> HasSentCreationRequests(Guid docflowMemberGuid)
		{
			// True only for a Sent request of any type whose own DocflowMemberGuid and whose
			// participant's MemberGuid both equal the argument, and whose Certificate has no
			// Participant attached.
			var has = await _db.RegistrationRequests
				               .Include(r => r.Participant)
				               .ThenInclude(p => p.Certificates)
				               .Where(r =>
					               r.Participant.MemberGuid == docflowMemberGuid &&
					               r.DocflowMemberGuid == docflowMemberGuid &&
					               r.StateId == RegistrationRequestStateOption.Sent &&
					               r.Certificate.Participant == null)
				               .AnyAsync();
			return has;
		}

		public async Task<bool> HasSentRegistrationRequests(Guid docflowMemberGuid)
		{
			// Requires state exactly Sent, so other states outside _notSendSteps are not counted
			// here, unlike in HasSentRequests.
			var has = await _db.RegistrationRequests
				.Where(r =>
		               r.DocflowMemberGuid == docflowMemberGuid &&
		               r.StateId == RegistrationRequestStateOption.Sent &&
		               (r.Type == RegistrationRequestTypeOption.Create ||
		                r.Type == RegistrationRequestTypeOption.AddMember))
				.AnyAsync();
			return has;
		}

		public async Task<bool> HasSentChangeRequests(Guid docflowMemberGuid)
		{
			var has = await _db.RegistrationRequests.Where(r =>
					r.DocflowMemberGuid == docflowMemberGuid &&
					r.StateId == RegistrationRequestStateOption.Sent &&
					r.Type == RegistrationRequestTypeOption.Change)
				.AnyAsync();
			return has;
		}

		public async Task<bool> HasNotSentRequests(Guid participantGuid, Guid docflowMemberGuid)
		{
			// Reuses GetNotSentRequests so both apply the same filter. The matching rows are
			// loaded and counted in memory.
			var c = await GetNotSentRequests(participantGuid, docflowMemberGuid);

			return c.Any();
		}

		public async Task<bool> HasSentRequests(Guid participantGuid, Guid docflowMemberGuid)
		{
			var has = await _db.RegistrationRequests.Where(r => !_notSendSteps.Contains(r.StateId) &&
			                                           r.ParticipantGuid == participantGuid &&
			                                           r.DocflowMemberGuid == docflowMemberGuid &&
			                                           (r.Type == RegistrationRequestTypeOption.Create ||
			                                            r.Type == RegistrationRequestTypeOption.AddMember))
				.AnyAsync();
			return has;
		}

		public async Task<List<RegistrationRequest>> GetNotSentRequests(Guid participantGuid, Guid docflowMemberGuid)
		{
			var registrationRequests = await _db.RegistrationRequests.Where(r =>
					_notSendSteps.Contains(r.StateId) &&
					r.ParticipantGuid == participantGuid &&
					r.DocflowMemberGuid == docflowMemberGuid &&
					(r.Type == RegistrationRequestTypeOption.Create ||
					 r.Type == RegistrationRequestTypeOption.AddMember))
				.ToListAsync();
			return registrationRequests;
		}

		public async Task<RegistrationRequest> GetRequest(Guid requestGuid)
		{
			// SingleAsync throws when no request has this guid, so callers must pass an existing
			// one.
			var request = await _db.RegistrationRequests
				.Include(r => r.Participant)
				.ThenInclude(p => p.DocflowMember)
				.Where(r => r.RegistrationRequestGuid == requestGuid)
				.SingleAsync();

			return request;
		}

		public async Task<RegistrationRequest> GetRequest(Guid participantGuid, Guid docflowMemberGuid)
		{
			// Returns null when the pair has no Create or AddMember request and throws if it has
			// more than one, so at most one such request per pair is expected.
			var request = await _db.RegistrationRequests
								   .Include(r => r.Participant)
								   .Where(r => r.ParticipantGuid == participantGuid &&
							               r.DocflowMemberGuid == docflowMemberGuid &&
							               (r.Type == RegistrationRequestTypeOption.Create ||
							                r.Type == RegistrationRequestTypeOption.AddMember))
								   .SingleOrDefaultAsync();
			return request;
		}

		public RegistrationRequest CreateRequest(Guid participantGuid, Guid docflowMemberGuid,
			RegistrationRequestTypeOption type)
		{
			// A new request starts in state New, which is in _notSendSteps. For Create or
			// AddMember types, HasNotSentRequests therefore reports true for its pair and
			// HasSentRequests ignores it until its state changes.
			var registrationRequest = new RegistrationRequest(
					Guid.NewGuid(), 
					RegistrationRequestStateOption.New, 
					participantGuid,
					null, 
					null, 
					docflowMemberGuid, 
					type);

			_db.RegistrationRequests.Add(registrationRequest);

			return registrationRequest;
		}

		public void Remove(RegistrationRequest[] registrationRequests)
		{
			// An empty array skips RemoveRange.
			if (registrationRequests.Any())
				_db.RegistrationRequests.RemoveRange(registrationRequests);
		}

		public void Remove(RegistrationRequest registrationRequest)
		{
			_db.RegistrationRequests.Remove(registrationRequest);
		}
	}
}

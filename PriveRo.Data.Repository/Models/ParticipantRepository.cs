/*
 * Reads and deletes Participant rows through the EF Core context exposed as _db by BaseRepository.
 * Each lookup filters by a member, abonent, office or participant guid and eagerly loads only the
 * related entities its callers read. The Remove methods only mark entities as Deleted, and nothing
 * here calls SaveChanges, so deletions reach the database only when the context is saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Repository.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace PriveRo.Data.Repository.Models;

public class ParticipantRepository(PriveRoContext context) : BaseRepository(context), IParticipantRepository
{
    private readonly UserContext _userContext;

    /// <summary>
    /// Returns every participant whose docflow member belongs to the abonent, or an empty list.
    /// Person is included twice because each ThenInclude chain needs its own Include to load both
    /// User and Gender.
    /// </summary>
    public Task<List<Participant>> GetParticipantsByAbonent(Guid abonentGuid)
    {
        return _db.Participants
            .Include(p => p.DocflowMember)
            .Include(p => p.Certificates)
            .Include(p => p.Person)
            .ThenInclude(p => p.User)
            .Include(p => p.Person)
            .ThenInclude(p => p.Gender)
            .Where(p => p.DocflowMember.AbonentGuid == abonentGuid)
            .ToListAsync();
    }

    /// <summary>
    /// Both guids must match the same row, so a participant of another member yields null. Only
    /// DocflowMember is loaded.
    /// </summary>
    public Task<Participant?> GetParticipantByMember(Guid docflowMemberGuid, Guid participantGuid)
    {
        return _db.Participants
            .Include(p => p.DocflowMember)
            .Where(p => p.MemberGuid == docflowMemberGuid &&
                        p.ParticipantGuid == participantGuid)
            .FirstOrDefaultAsync();
    }

    /// <summary>
    /// Kpp is reached through DocflowMember.Abonent, so the query joins those tables. DateOff is
    /// not checked, so a participant whose DateOff is set still counts as registered.
    /// </summary>
    public Task<bool> IsRegistered(Guid memberGuid, Guid personGuid, string kpp)
    {
        return _db.Participants
            .AnyAsync(p => p.MemberGuid == memberGuid &&
                           p.PersonGuid == personGuid &&
                           p.DocflowMember.Abonent.Kpp == kpp);
    }

    /// <summary>
    /// True when any participant of the member, whether DateOff is set or not, is linked to a
    /// certificate with this Skid.
    /// </summary>
    public Task<bool> IsCertRegistered(Guid memberGuid, string skid)
    {
        return _db.Participants
            .AnyAsync(p => p.MemberGuid == memberGuid &&
                           p.Certificates.Any(c => c.Certificate.Skid == skid));
    }

    /// <summary>
    /// A participant counts as active while DateOff is null. Only the guids are projected, so no
    /// entities are loaded.
    /// </summary>
    public async Task<List<Guid>> GetActiveParticipantGuids(Guid memberGuid)
    {
        var actives = await _db.Participants
            .AsNoTracking()
            .Where(p => p.MemberGuid == memberGuid && p.DateOff == null)
            .Select(p => p.ParticipantGuid)
            .ToListAsync();

        return actives;
    }

    public void Remove(Participant participant)
    {
        _db.Participants.Remove(participant);
    }

    /// <summary>
    /// An empty array is skipped. Otherwise every entity is marked Deleted until the context is
    /// saved.
    /// </summary>
    public void Remove(Participant[] participants)
    {
        if (participants.Any())
        {
            _db.Participants.RemoveRange(participants);
        }
    }

    /// <summary>
    /// SingleAsync throws InvalidOperationException when no participant or more than one matches,
    /// unlike the nullable lookups here. DocflowMember is included twice so both the legal and
    /// actual addresses of the abonent load.
    /// </summary>
    public async Task<Participant> Get(Guid participantGuid)
    {
        return await _db.Participants
            .Include(p => p.User)
            .ThenInclude(user => user.Person)
            .ThenInclude(person => person.Passport)
            .ThenInclude(p => p.Citizenship)
            .Include(p => p.DocflowMember)
            .ThenInclude(m => m.Abonent)
            .ThenInclude(a => a.LegalAddress)
            .Include(p => p.DocflowMember)
            .ThenInclude(m => m.Abonent)
            .ThenInclude(a => a.ActualAddress)
            .Include(p => p.Role)
            .ThenInclude(r => r.Rights)
            .ThenInclude(a => a.Right)
            .Include(p => p.Post)
            .Include(p => p.Departments)
            .Include(p => p.Department)
            .SingleAsync(p => p.ParticipantGuid == participantGuid);
    }

    /// <summary>
    /// Picks an active participant whose role grants UserManagement. With no OrderBy, which one is
    /// returned among several is not fixed. Returns null when none qualifies. Department is not
    /// loaded here, unlike Get.
    /// </summary>
    public async Task<Participant?> GetAdmin(Guid memberGuid)
    {
        var admin = await _db.Participants
            .Include(p => p.User)
            .ThenInclude(user => user.Person)
            .ThenInclude(person => person.Passport)
            .ThenInclude(p => p.Citizenship)
            .Include(p => p.DocflowMember)
            .ThenInclude(m => m.Abonent)
            .ThenInclude(a => a.LegalAddress)
            .Include(p => p.DocflowMember)
            .ThenInclude(m => m.Abonent)
            .ThenInclude(a => a.ActualAddress)
            .Include(p => p.Role)
            .ThenInclude(r => r.Rights)
            .ThenInclude(a => a.Right)
            .Include(p => p.Post)
            .Include(p => p.Departments)
            .Where(p => p.MemberGuid == memberGuid)
            .Where(p => p.Role.Rights.Any(r => r.RightId == RightOption.UserManagement))
            .Where(p => !p.DateOff.HasValue)
            .FirstOrDefaultAsync();

        return admin;
    }

    /// <summary>
    /// No DateOff filter, so participants whose DateOff is set are returned too.
    /// </summary>
    public async Task<List<Participant>> GetParticipantsByOfficeGuid(Guid registrationOfficeGuid)
    {
        var participants = await _db.Participants
            .Include(p => p.DocflowMember)
            .Where(p => p.DocflowMember.RegistrationOfficeGuid == registrationOfficeGuid)
            .ToListAsync();

        return participants;
    }

    /// <summary>
    /// Loads only the first level of navigations, such as User and Role without their children, and
    /// returns null when the guid is unknown.
    /// </summary>
    public async Task<Participant?> GetParticipantForNotification(Guid participantGuid)
    {
        return await _db.Participants
            .Include(p => p.User)
            .Include(p => p.Person)
            .Include(p => p.Departments)
            .Include(p => p.Department)
            .Include(p => p.Role)
            .Include(p => p.DocflowMember)
            .Where(p => p.ParticipantGuid == participantGuid)
            .FirstOrDefaultAsync();
    }
}

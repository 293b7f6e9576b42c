/*
 * User-account lookups and change tracking over the context inherited from BaseRepository. Users
 * are found by person, login, email, or a certificate Skid combined with an organisation's OGRN or
 * INN. Add and Remove only stage changes in the context. None of these methods calls SaveChanges,
 * so staged changes take effect only when the caller saves the context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PriveRo.Data.Repository.Interfaces;
using PriveRo.Data.Models.Identity;
using Microsoft.EntityFrameworkCore;
using PriveRo.Utils.Extensions;
using PriveRo.Data.Info;

namespace PriveRo.Data.Repository.Models {
  public class UserRepository : BaseRepository, IUserRepository {
    private readonly UserContext _userContext;

    public UserRepository(PriveRoContext context) : base(context) {
    }
    public async Task<List<User>> GetUserByPersons(List<Guid> personIds) {
      // The personIds.Any inside the predicate is translated by EF Core into a membership test. An
      // empty list gives an empty result.
      var users = await _db.Users.Where(u => personIds.Any(id => id == u.PersonGuid)).ToListAsync();
      return users;
    }
    /// <summary>
    /// personalInfo must not be null. The login is compared exactly as stored, without the trimming
    /// and lowercasing that IsAvailableLogin applies.
    /// </summary>
    public async Task<User> GetUserByPersonGuid(Guid personGuid, PersonRegistrationModel personalInfo)
    {
      var user = await _db.Users.Where(u => u.PersonGuid == personGuid && u.UserName == personalInfo.Login).FirstOrDefaultAsync();
      return user;
    }
    public void Add(User account) => _db.Users.Add(account);

    /// <summary>
    /// Both sides are lowercased and the input is trimmed. For example, " Admin " becomes "admin"
    /// and conflicts with a stored "ADMIN", so the method returns false. It throws
    /// ArgumentNullException when login.IsEmpty() is true.
    /// </summary>
    public async Task<bool> IsAvailableLogin(string login) {
      if (login.IsEmpty()) {
        throw new ArgumentNullException(nameof(login));
      }

      login = login.Trim().ToLower();
      var result = !await _db.Users.AnyAsync(a => a.UserName.ToLower() == login);
      return result;
    }
    /// <summary>
    /// Applies the same trim and lowercase rule as IsAvailableLogin, to Email.
    /// </summary>
    public async Task<bool> IsAvailableEmail(string email) {
      if (email.IsEmpty()) {
        throw new ArgumentNullException(nameof(email));
      }

      email = email.Trim().ToLower();
      var result = !await _db.Users.AnyAsync(a => a.Email.ToLower() == email);
      return result;
    }
    public async Task<List<Guid>> GetMemberGuids(Guid userGuid) {
      // Each docflow member appears once even if the user has several participants in it, because
      // the query starts from DocflowMembers.
      var members = await _db.DocflowMembers.Where(m => m.Participants.Any(p => p.UserGuid == userGuid)).Select(m => m.MemberGuid).ToListAsync();
      return members;
    }
    public async Task<Guid?> GetParticipantGuid(Guid userGuid, Guid docflowMemberGuid) {
      // The cast to Guid? makes a missing participant come back as null instead of Guid.Empty.
      var participant = await (from p in _db.Participants
                               where p.UserGuid == userGuid
                                  && p.MemberGuid == docflowMemberGuid
                               select (Guid?)p.ParticipantGuid).FirstOrDefaultAsync();
      return participant;
    }
    public void Remove(User user) => _db.Users.Remove(user);
    /// <summary>
    /// RemoveRange is skipped for an empty array. A null array throws in Any.
    /// </summary>
    public void Remove(User[] users) {
      if (users.Any()) {
        _db.Users.RemoveRange(users);
      }
    }
    public async Task<User> Get(string skid, string ogrn) {
      // Participants and abonents are left-joined. For a non-null ogrn, the condition on d.Ogrn
      // still drops rows where no abonent was joined. The person must hold a certificate with this
      // Skid. The first matching user is returned, or null.
      var account = await (from p in _db.Persons
                           join u in _db.Users on p.PersonGuid equals u.PersonGuid
                           join a in _db.Participants
                             on u.UserGuid equals a.UserGuid
                             into uda
                           from a in uda.DefaultIfEmpty()
                           join d in _db.Abonents
                             on a.DocflowMember.AbonentGuid equals d.AbonentGuid
                             into ad
                           from d in ad.DefaultIfEmpty()
                           where p.Certificates.Any(c => c.Skid == skid) && d.Ogrn == ogrn
                           select u).FirstOrDefaultAsync();
      return account;
    }
    public async Task<User> GetByINN(string skid, string inn) {
      // This is the same query as Get, but it matches the abonent's Inn instead of its Ogrn.
      var account = await (from p in _db.Persons
                           join u in _db.Users on p.PersonGuid equals u.PersonGuid
                           join a in _db.Participants
                             on u.UserGuid equals a.UserGuid
                             into uda
                           from a in uda.DefaultIfEmpty()
                           join d in _db.Abonents
                             on a.DocflowMember.AbonentGuid equals d.AbonentGuid
                             into ad
                           from d in ad.DefaultIfEmpty()
                           where p.Certificates.Any(c => c.Skid == skid) && d.Inn == inn
                           select u).FirstOrDefaultAsync();
      return account;
    }
  }
}

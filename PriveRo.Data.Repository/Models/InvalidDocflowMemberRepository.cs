/*
 * Keeps track of docflow members flagged as invalid, one row per member and invalid type, through
 * the `InvalidDocflowMembers` set on the context inherited as `_db`. Lookups filter by member and
 * type, or by type alone. `Add` and `Remove` only stage changes on the context, since nothing here
 * saves them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PriveRo.Data.Models;
using PriveRo.Data.Repository.Interfaces;

namespace PriveRo.Data.Repository.Models
{
    public class InvalidDocflowMemberRepository : BaseRepository, IInvalidDocflowMemberRepository
    {
        public InvalidDocflowMemberRepository(PriveRoContext context) : base(context)
        {
        }

        /// <summary>
        /// `SingleOrDefault` returns null when no row matches and throws when several rows share
        /// the member and type. Use `GetAll` if duplicates are possible.
        /// </summary>
        public InvalidDocflowMember Get(Guid memberGuid, InvalidDocflowMemberType invalidDocflowMemberType)
        {
            return _db.InvalidDocflowMembers
                .SingleOrDefault(
                    idm => idm.MemberGuid == memberGuid && idm.InvalidType == invalidDocflowMemberType);
        }
        
        public InvalidDocflowMember[] GetAll(Guid memberGuid, InvalidDocflowMemberType invalidDocflowMemberType)
        {
            return _db.InvalidDocflowMembers.Where(idm => idm.MemberGuid == memberGuid && idm.InvalidType == invalidDocflowMemberType).ToArray();
        }

        public void Add(InvalidDocflowMember invalidDocflowMember)
        {
            // Any `Id` the caller set is overwritten with a fresh Guid. `LastUpdateDate` is left
            // as the caller supplied it, unlike in the other overload.
            invalidDocflowMember.Id = Guid.NewGuid();
            _db.InvalidDocflowMembers.Add(invalidDocflowMember);
        }

        public void Add(Guid docflowMemberGuid, InvalidDocflowMemberType invalidDocflowMemberType, string
            errorMessage)
        {
            // `LastUpdateDate` is stamped with the local time and its offset at the moment of
            // staging.
            var invalidDocflowMamber = new InvalidDocflowMember
            {
                Id = Guid.NewGuid(),
                MemberGuid = docflowMemberGuid,
                InvalidType = invalidDocflowMemberType,
                ErrorMessage = errorMessage,
                LastUpdateDate = DateTimeOffset.Now
            };
            _db.InvalidDocflowMembers.Add(invalidDocflowMamber);
        }

        public void Remove(InvalidDocflowMember invalidDocflowMember)
        {
            _db.InvalidDocflowMembers.Remove(invalidDocflowMember);
        }

        public void RemoveRange(InvalidDocflowMember[] invalidDocflowMembers)
        {
            _db.InvalidDocflowMembers.RemoveRange(invalidDocflowMembers);
        }

        /// <summary>
        /// No `Distinct` is applied, so a member with two rows of this type appears twice.
        /// </summary>
        public List<Guid> GetGuidList(InvalidDocflowMemberType invalidDocflowMemberType)
        {
            return _db.InvalidDocflowMembers
                .Where(x => x.InvalidType == invalidDocflowMemberType)
                .Select(idm => idm.MemberGuid)
                .ToList();
        }

        public List<InvalidDocflowMember> GetList(InvalidDocflowMemberType invalidDocflowMemberType)
        {
            return _db.InvalidDocflowMembers
                .Where(x => x.InvalidType == invalidDocflowMemberType)
                .ToList();
        }
    }
}

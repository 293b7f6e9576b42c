/*
 * Pages through participant certificates and participants, limited to docflow members that the
 * current user's person may act for. The current person and user come from the injected user
 * context. GetAuthorizedDocflowMembers builds the member list, and both listing methods filter
 * with it. GetUserCertificates filters, counts, sorts and pages in the database.
 * GetAbonentParticipants loads candidates into memory first, then applies authorization, search
 * and paging to the in-memory list.
 */
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Repository.Models;
using PriveRo.PlainObject.Models;
using PriveRo.Data.Api;
using PriveRo.Utils.Expression;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Reflection;
using System.Threading.Tasks;
using static PriveRo.Data.Repository.WhereDynamicExtension;
using Microsoft.EntityFrameworkCore;

namespace PriveRo.Data.Repository.Models
{
    public class MemberRepository : BaseMemberRepository
    {
        /// <summary>
        /// Supplies the PersonGuid and UserGuid used by every query here to scope results to the
        /// calling person.
        /// </summary>
        private readonly UserContext _userContext;

        /// <summary>
        /// Predicate that keeps only participants belonging to the current person.
        /// </summary>
        protected override System.Linq.Expressions.Expression<Func<Participant, bool>> ParticipantFilter =>
            p => p.PersonGuid == _userContext.PersonGuid;

        public MemberRepository(PriveRoContext context, UserContext userContext) : base(context)
        {
            _userContext = userContext;
        }

        /// <summary>
        /// True when any participant of the current person is linked to a docflow member whose
        /// GlobalId equals globalId; an unknown id gives false.
        /// </summary>
        public async override Task<bool> IsAuthorizedDocflowMember(string globalId) =>
            await _db.Participants.AnyAsync(a => a.PersonGuid == _userContext.PersonGuid && a.DocflowMember.GlobalId == globalId);

        /// <summary>
        /// Returns MemberGuids reachable through the current person's participants. A member joined
        /// through several such participants appears once per participant, because nothing removes
        /// duplicates.
        /// </summary>
        public async override Task<List<Guid>> GetAuthorizedDocflowMembers(Guid operatorGuid) =>
            await (from d in _db.DocflowMembers
                   join p in _db.Participants on d.MemberGuid equals p.MemberGuid
                   where p.PersonGuid == _userContext.PersonGuid
                        && ((p.UserGuid ?? Guid.Empty) == _userContext.UserGuid
                            || d.DirectionGuid != Constants.Docflow.Operator.DirectionGuid
                            || d.OperatorGuid == operatorGuid
                            || d.GateGuid != null
                            || d.Type == DocflowMemberTypeOption.SystemOperator)
                   select d.MemberGuid).ToListAsync();

        /// <summary>
        /// Returns the total match count before paging, together with one page of certificate
        /// profiles.
        /// </summary>
        public async override Task<ListResultModel<ProfileInfo>> GetUserCertificates(FiltersModel filter, Guid operatorGuid)
        {
            List<Guid> operators = await GetAuthorizedDocflowMembers(operatorGuid);

            // These are inner joins, so a certificate is dropped unless its person has a user row
            // and its participant has a post.
            var query = from profile in _db.ParticipantCertificates
                        join p in _db.Persons on profile.Participant.PersonGuid equals p.PersonGuid
                        join user in _db.Users on profile.Participant.PersonGuid equals user.PersonGuid
                        join post in _db.Posts on profile.Participant.PostGuid equals post.PostGuid
                        where profile.Participant.DeletedDate == null
                        select new ProfileInfo
                        {
                            ParticipantGuid = profile.ParticipantGuid,
                            Name = p.Name + " " + (p.Patronymic ?? "") + " " + p.Surname,
                            Post = post.Name,
                            IsActivated = profile.Participant.DateStart != null,
                            CertStart = profile.Certificate.StartDate,
                            CertEnd = profile.Certificate.EndDate,
                            DateStart = profile.Participant.DateStart,
                            DateOff = profile.Participant.DateOff,
                            ShortName = profile.Participant.DocflowMember.Abonent.ShortName,
                            Inn = profile.Participant.DocflowMember.Abonent.Inn,
                            DocflowMemberGuid = profile.Participant.MemberGuid
                        };
            // When a system operator is among the authorized members, this restriction is skipped
            // and certificates of every member are listed.
            if (!await _db.DocflowMembers.AnyAsync(d => operators.Contains(d.MemberGuid) && d.Type == DocflowMemberTypeOption.SystemOperator))
                query = query.Where(a => operators.Contains(a.DocflowMemberGuid));

            query = NotDeleted(query, filter.DateFrom, filter.DateTo);


            if (!string.IsNullOrWhiteSpace(filter.Search))
            {
                var search = filter.Search.ToUpper();
                var searchQuery = query.Where(f =>
                        (f.Name.ToUpper().Contains(search))
                );
                query = searchQuery;
            }
            // Counted after search but before paging, so the total covers all pages.
            var count = await query.CountAsync();

            // Sorting is applied only when the column names a public ProfileInfo property,
            // ignoring case. Any order other than exactly "desc" sorts ascending.
            if (filter.SortingColumn != null
                && typeof(ProfileInfo).GetProperty(filter.SortingColumn ?? string.Empty, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase) != null)
            {
                query = query.OrderBy("@0 @1".Format(filter.SortingColumn, filter.SortingOrder == "desc" ? "desc" : "asc"));
            }

            // Page is 1-based: page 3 with Count 20 skips 40 rows and takes 20.
            var contentQuery = query.Skip((filter.Page - 1) * filter.Count)
                        .Take(filter.Count);

            var content = await contentQuery.ToListAsync();
            return new ListResultModel<ProfileInfo>(count, content);
        }

        public async override Task<ListResultModel<ParticipantInfo>> GetAbonentParticipants(FiltersModel filter, Guid abonentGuid, Guid operatorGuid)
        {
            // The query is materialized here. It keeps unlinked participants (UserGuid null) of
            // the given abonent whose member GlobalId is shared with a gate-bound member that has
            // a certificate held by a person with a user.
            var query = await (from p in _db.Participants
                               join m in _db.DocflowMembers on p.MemberGuid equals m.MemberGuid
                               where (from profile in _db.ParticipantCertificates
                                      join u in _db.Users on profile.Participant.PersonGuid equals u.PersonGuid
                                      where profile.Participant.DocflowMember.GateGuid != null
                                      select profile.Participant.DocflowMember.GlobalId).Contains(m.GlobalId)
                               && m.AbonentGuid == abonentGuid && p.UserGuid == null
                               select new ProfileInfo
                               {
                                   ParticipantGuid = p.ParticipantGuid,
                                   Name = p.Person.Name + " " + (p.Person.Patronymic ?? "") + " " + p.Person.Surname,
                                   Post = p.Post.Name,
                                   IsActivated = p.DateStart != null,
                                   DateStart = p.DateStart,
                                   DateOff = p.DateOff,
                                   DocflowMemberGuid = m.MemberGuid,
                                   ShortName = m.Abonent.ShortName,
                                   Inn = m.Abonent.Inn,
                               }).ToListAsync();

            var listParticipants = new List<ParticipantInfo>();

            // Skips the authorization query when there are no candidates.
            if (query.Any())
            {
                var authorizedDocflowMembers = await GetAuthorizedDocflowMembers(operatorGuid);

                foreach (var item in query)
                {
                    if (authorizedDocflowMembers.Contains(item.DocflowMemberGuid))
                    {
                        listParticipants.Add(item);
                    }
                }
            }

            // The search runs in memory without regard to case, and null names never match.
            if (!string.IsNullOrWhiteSpace(filter.Search))
            {
                var word = filter.Search.ToLower();
                listParticipants = listParticipants.Where(f =>
                        ((f.Name != null && f.Name.ToLower().Contains(word)))
                ).ToList();
            }

            // The total is taken after authorization and search, and before paging.
            var count = listParticipants.Count;

            var contentQuery = listParticipants.Skip((filter.Page - 1) * filter.Count)
                        .Take(filter.Count);

            var content = contentQuery.ToList();
            return new ListResultModel<ParticipantInfo>(count, content);
        }
    }
}

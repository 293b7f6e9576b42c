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
        private readonly UserContext _userContext;

        protected override System.Linq.Expressions.Expression<Func<Participant, bool>> ParticipantFilter =>
            p => p.PersonGuid == _userContext.PersonGuid;

        public MemberRepository(PriveRoContext context, UserContext userContext) : base(context)
        {
            _userContext = userContext;
        }

        public async override Task<bool> IsAuthorizedDocflowMember(string globalId) =>
            await _db.Participants.AnyAsync(a => a.PersonGuid == _userContext.PersonGuid && a.DocflowMember.GlobalId == globalId);

        public async override Task<List<Guid>> GetAuthorizedDocflowMembers(Guid operatorGuid) =>
            await (from d in _db.DocflowMembers
                   join p in _db.Participants on d.MemberGuid equals p.MemberGuid
                   where p.PersonGuid == _userContext.PersonGuid
                        && ((p.UserGuid ?? Guid.Empty) == _userContext.UserGuid
                            || d.DirectionGuid != Constants.Docflow.Operator.DirectionGuid
                            || d.OperatorGuid == operatorGuid
                            || d.GateGuid != null
                            || d.Type == (int)DocflowMemberTypes.SystemOperator)
                   select d.MemberGuid).ToListAsync();

        public async override Task<ListResultModel<ProfileInfo>> GetUserCertificates(FiltersModel filter, Guid operatorGuid)
        {
            List<string> operators = (await GetAuthorizedDocflowMembers(operatorGuid)).Select(g => g.ToString()).ToList();

            var query = from profile in _db.Profiles
                        where profile.ProfileType.Code == "USERCERTIFICATEPROFILE"
                        join p in _db.Persons on profile.PersonGuid equals p.PersonGuid
                        join user in _db.Users on profile.PersonGuid equals user.PersonGuid
                        join post in _db.Posts on user.PostId equals post.PostGuid
                        where user.UserState == UserState.ValidUser
                        select new ProfileInfo
                        {
                            LastName = p.Lastname,
                            FirstName = p.Firstname,
                            MiddleName = p.Middlename,
                            UserName = user.UserName,
                            UserGuid = user.UserGuid,
                            PersonGuid = p.PersonGuid,
                            OfficeName = post.PostFullName,
                            Phone = user.PhoneNumbers,
                            Gate = user.Gate == null ? "" : user.Gate.GlobalId,
                            UserLogin = user.UserLogin,
                            LegalEntity = user.LegalEntity.ShortName,
                            Operator = user.DocflowMember.GlobalId
                        };
            if (!operators.Contains(PriveRo.Data.Models.Constants.Docflow.SystemGuid.ToString()))
                query = query.Where(a => operators.Contains(a.Operator));

            query = NotDeleted(query, filter.datefrom, filter.dateto);


            var count = await query.CountAsync();
            if (!string.IsNullOrWhiteSpace(filter.search))
            {
                var search = filter.search.ToUpper();
                var searchQuery = query.Where(f =>
                        (f.LastName.ToUpper().Contains(search)) ||
                        (f.FirstName.ToUpper().Contains(search))
                );
                query = searchQuery;
            }

            if (filter.sort != null
                && typeof(ProfileInfo).GetProperty(filter.sort.field ?? string.Empty, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase) != null)
            {
                query = query.OrderBy("@0 @1".Format(filter.sort.field, filter.sort.desc ? "desc" : "asc"));
            }

            var contentQuery = query.Skip((filter.page - 1) * filter.pagesize)
                        .Take(filter.pagesize);

            var content = await contentQuery.ToListAsync();
            return new ListResultModel<ProfileInfo>(content, count);
        }

        public async override Task<ListResultModel<ParticipantInfo>> GetAbonentParticipants(FiltersModel filter, Guid abonentGuid, Guid operatorGuid)
        {
            var query = await (from p in _db.Participants
                               join m in _db.DocflowMembers on p.MemberGuid equals m.MemberGuid
                               where (from profile in _db.Profiles
                                      where profile.ProfileType.Code == "USERCERTIFICATEPROFILE"
                                      join u in _db.Users on profile.PersonGuid equals u.PersonGuid
                                      where u.Gate != null
                                      select u.Gate.GlobalId).Contains(m.GlobalId)
                               && m.AbonentGuid == abonentGuid && p.UserGuid == null
                               select new ParticipantInfo
                               {
                                   ParticipantGuid = p.ParticipantGuid,
                                   LastName = p.Person.Lastname,
                                   FirstName = p.Person.Firstname,
                                   MiddleName = p.Person.Middlename,
                                   OfficeGuid = p.OfficeGuid ?? Guid.Empty,
                                   OfficeName = p.Office.OfficeName,
                                   PostGuid = p.PostGuid ?? Guid.Empty,
                                   PostName = p.Post.PostName,
                                   MemberGuid = m.MemberGuid,
                                   DocflowName = m.DocflowName,
                                   DirectionGuid = m.DirectionGuid,
                                   DirectionName = m.Direction.DirectionName,
                                   Type = m.Type,
                               }).ToListAsync();

            var listParticipants = new List<ParticipantInfo>();

            if (query.Any())
            {
                var authorizedDocflowMembers = await GetAuthorizedDocflowMembers(operatorGuid);

                foreach (var item in query)
                {
                    if (authorizedDocflowMembers.Contains(item.MemberGuid))
                    {
                        listParticipants.Add(item);
                    }
                }
            }

            var count = listParticipants.Count;

            if (!string.IsNullOrWhiteSpace(filter.search))
            {
                var word = filter.search.ToLower();
                listParticipants = listParticipants.Where(f =>
                        ((f.LastName != null && f.LastName.ToLower().Contains(word)) ||
                        (f.FirstName != null && f.FirstName.ToLower().Contains(word)) ||
                        (f.MiddleName != null && f.MiddleName.ToLower().Contains(word)))
                ).ToList();
            }

            var contentQuery = listParticipants.Skip((filter.page - 1) * filter.pagesize)
                        .Take(filter.pagesize);

            var content = contentQuery.ToList();
            return new ListResultModel<ParticipantInfo>(content, count);
        }
    }
}

/*
 * Scopes member and participant lookups to the caller held in a SessionContext, so each query only
 * returns rows tied to that session. Docflow-based lookups first join participants to docflows on
 * the owner's member guid. They then add one of two filters, chosen by the session's
 * AuthorizationType. Office sessions match on the member's registration office, and all other
 * sessions match on participant guid or main certificate. Rights are resolved by joining
 * permissions to the role of the session's own participant and grouping them per docflow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using PriveRo.Data.Enums;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using Microsoft.EntityFrameworkCore;

namespace PriveRo.Data.Repository.Models
{
    public class ApiMemberRepository : BaseMemberRepository
    {
        /// <summary>
        /// Session values are read each time a filter runs, so results follow whatever the session
        /// holds at query time.
        /// </summary>
        private readonly SessionContext _sessionContext;
        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, a participant matches on its guid only when
        /// the session has one, and it also matches when any of its main certificates equals the
        /// session certificate.
        /// </summary>
        protected override Expression<Func<Participant, bool>> ParticipantFilter => p =>
            _sessionContext.ParticipantGuid != null && p.ParticipantGuid == _sessionContext.ParticipantGuid ||
            p.Certificates.Any(c => c.IsMain && c.CertificateGuid == _sessionContext.CertificateGuid);
        
        /// <summary>
        /// A null session office matches nothing, so office sessions without an office get no
        /// participant.
        /// </summary>
        protected Expression<Func<Participant, bool>> ParticipantFilterByOffice => p =>
                _sessionContext.OfficeGuid != null && p.DocflowMember.RegistrationOfficeGuid == _sessionContext.OfficeGuid;
        
        public ApiMemberRepository(PriveRoContext context, SessionContext sessionContext) : base(context)
        {
            _sessionContext = sessionContext;
        }

        /// <summary>
        /// The comparison ignores case under the current culture, so "ab" and "AB" count as the
        /// same member.
        /// </summary>
        public override async Task<bool> IsAuthorizedDocflowMember(string globalId)
        {
            return String.Equals(_sessionContext.GlobalId, globalId, StringComparison.CurrentCultureIgnoreCase);
        }

        public override async Task<bool> IsAuthorizedOffice(Guid officeGuid)
        {
            return officeGuid == _sessionContext.OfficeGuid;
        }

        /// <summary>
        /// operatorGuid is not used, and the result is every member guid sharing the session's
        /// GlobalId.
        /// </summary>
        public override async Task<List<Guid>> GetAuthorizedDocflowMembers(Guid operatorGuid)
        {
            return await _db.DocflowMembers.Where(d => d.GlobalId == _sessionContext.GlobalId).Select(d => d.MemberGuid).ToListAsync();
        }

        public override async Task<Participant> GetParticipant(Guid docflowGuid)
        {
            var df = _db.Participants.Join(_db.Docflows, p => p.MemberGuid, d => d.OwnerGuid, (p, d) => new { p, d })
                .Where(h => h.d.DocflowGuid == docflowGuid).Select(h => h.p);
            // The office filter replaces the participant filter here, so only one of them applies.
            if (_sessionContext.AuthorizationType == AuthorizationType.Office)
                df = df.Where(ParticipantFilterByOffice);
            else df = df.Where(ParticipantFilter);
            // FirstAsync throws when no participant passes the filters.
            return await df.FirstAsync();
        }

        /// <summary>
        /// Same as GetParticipant, but participants still awaiting a power of attorney are excluded
        /// before the filters run.
        /// </summary>
        public override async Task<Participant> GetParticipantWithoutAwaitingPoa(Guid docflowGuid)
        {
            var df = _db.Participants.Join(_db.Docflows, p => p.MemberGuid, d => d.OwnerGuid, (p, d) => new { p, d })
                .Where(h => h.d.DocflowGuid == docflowGuid && h.p.IsAwaitingPoa == false).Select(h => h.p);
            if (_sessionContext.AuthorizationType == AuthorizationType.Office)
                df = df.Where(ParticipantFilterByOffice);
            else df = df.Where(ParticipantFilter);
            return await df.FirstAsync();
        }

        public override Task<Participant> GetParticipantByDocflowMember(Guid memberGuid)
        {
            var df = _db.DocflowMembers.Join(_db.Participants, dm => dm.MemberGuid, p => p.MemberGuid,
                (dm, p) => new { dm, p }).Where(h => h.dm.MemberGuid == memberGuid).Select(h => h.p);
            if (_sessionContext.AuthorizationType == AuthorizationType.Office)
                df = df.Where(ParticipantFilterByOffice);
            else df = df.Where(ParticipantFilter);
            // FirstOrDefaultAsync returns null rather than throwing when nothing matches.
            return df.FirstOrDefaultAsync();
        }

        public override async Task<List<DocflowDetail<RightOption>>> GetRightsWithDocflowId(Guid[] docflows)
        {
            // ParticipantFilter applies here whatever the authorization type, and only rows for
            // the session's DoclfowMemberGuid within the requested docflows are kept.
            var rights = await 
                _db.Permissions.Join(_db.Docflows.Join(_db.Participants.Where(ParticipantFilter), d => d.OwnerGuid, p => p.MemberGuid,
                            (d, p) => new { d.DocflowGuid, p.MemberGuid, p.RoleGuid }), r => r.RoleGuid, a => a.RoleGuid,
                        (r, a) => new { r, a }).Where(h => h.a.MemberGuid == _sessionContext.DoclfowMemberGuid && docflows.Contains(h.a.DocflowGuid))
                    .Select(h => new { h.a.DocflowGuid, h.r.RightId }).ToListAsync();
            // For example, rows (D1,R1), (D1,R2) and (D2,R1) become two details: D1 with R1 and
            // R2, and D2 with R1, each with a null third argument.
            return rights.GroupBy(i => i.DocflowGuid, i => i.RightId,
                        (k, e) => new DocflowDetail<RightOption>(k, e, null)).ToList();
        }
    }
}

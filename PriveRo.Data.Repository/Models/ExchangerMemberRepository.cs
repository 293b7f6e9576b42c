/*
 * Member repository for the exchanger, overriding BaseMemberRepository so that no member is held
 * back. Its participant filter accepts every participant, any member counts as authorized, and the
 * authorized list is every docflow member of the given operator. The recipient check always fails.
 * Participant lookup joins docflow members to participants through that same filter.
 */
using PriveRo.Data.Models.Identity;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Models
{
    public class ExchangerMemberRepository : BaseMemberRepository
    {
        /// <summary>
        /// НЕ УДАЛЯТЬ! используется для работы топорных методов в вышестоящем классе repository.
        /// </summary>
        protected override Expression<Func<Participant, bool>> ParticipantFilter => p => true;

        public ExchangerMemberRepository(PriveRoContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Declared async with no await inside, and it returns true for any globalId.
        /// </summary>
        public override async Task<bool> IsAuthorizedDocflowMember(string globalId)
        {
            return true; //для обменника не нужна авторизация
        }

        /// <summary>
        /// Для обменника доступны все участники документооборота оператора
        /// </summary>
        public override async Task<List<Guid>> GetAuthorizedDocflowMembers(Guid operatorGuid)
        {
            // Lists the member identifiers of the operator's docflow members, with one entry per
            // matching DocflowMembers row.
            return await _db.DocflowMembers
                            .Where(d => d.OperatorGuid == operatorGuid)
                            .Select(d => d.MemberGuid)
                            .ToListAsync();
        }

        /// <summary>
        /// Returns false for any recipient.
        /// </summary>
        public override bool CheckDocflowRecipient(DocflowMember recipient)
        {
            return false;
        }

        public override async Task<Participant> GetParticipantByDocflowMember(Guid memberGuid)
        {
            // Joins docflow members to filtered participants on MemberGuid and keeps the ones with
            // this memberGuid. It returns the first participant with no ordering applied, or null
            // if there is none.
            return await _db.DocflowMembers
                            .Join(_db.Participants.Where(ParticipantFilter),
                                dm => dm.MemberGuid,
                                p => p.MemberGuid,
                                (dm, p) => new { dm, p })
                            .Where(h => h.dm.MemberGuid == memberGuid)
                            .Select(h => h.p)
                            .FirstOrDefaultAsync();
        }
    }
}

/*
 * Queries the address book of docflow members: contractor lists built as raw SQL, checks for
 * active contractors, company info, and invitations. GetContragents sets paging, custom filters
 * and sorting on the shared ContragentViewSqlBuilder. It then takes a page query and a count query
 * from the builder, runs both against ContragentInfos, and pairs each returned contractor with its
 * member's GlobalId. The other methods are LINQ queries over AddressBookRecords, DocflowMembers
 * and Invitations. RemoveInvitation only stages a deletion for a later Save.
 */
using System.Runtime.CompilerServices;
using PriveRo.Data.Repository.Builders;

namespace PriveRo.Data.Repository.Models
{
    using System;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using System.Collections.Generic;
    using Microsoft.EntityFrameworkCore;
    using System.Linq.Dynamic.Core;
    using PriveRo.Data.Models;
    using PriveRo.Data.Models.Identity;
    using PriveRo.Data.Models.Enums;
    using PriveRo.Data.Api;
    using PriveRo.Data.Repository.Interfaces;
    using PriveRo.Data.Models.Docflow;
    using PriveRo.PlainObject.Models;

    public class ContactRepository : BaseRepository, IContactRepository
    {
        /// <summary>
        /// GetContragents applies paging, filters and sorting to this builder before asking it for
        /// SQL, so the SQL reflects settings applied before that request.
        /// </summary>
        private readonly ContragentViewSqlBuilder _sqlBuilder;
        private readonly UserContext _userContext;

        public ContactRepository(
            PriveRoContext context, 
            UserContext userContext,
            ContragentViewSqlBuilder sqlBuilder)
            : base(context)
        {
            _userContext = userContext;
            _sqlBuilder = sqlBuilder;
        }

        public async Task<ListResultModel<ContragentView>> GetContragents(Guid memberGuid, ContragentFiltersModel filterModel)
        {
            _sqlBuilder.ApplyPaging(filterModel.Page, filterModel.Count);
            _sqlBuilder.ApplyCustomFilter(filterModel);
            _sqlBuilder.ApplySortFilter(filterModel);

            string sql = _sqlBuilder.GetSql(memberGuid);
            // When ContragentOptions is null or empty, only the member guid goes to the count
            // query. Otherwise only the first option is passed, so any further options do not
            // reach the count.
            string sqlCount = filterModel.ContragentOptions == null || filterModel.ContragentOptions.Count == 0
                ? _sqlBuilder.GetCountSql(memberGuid)
                : _sqlBuilder.GetCountSql(memberGuid, filterModel.ContragentOptions.First());

            var globalIds = new List<string>();

            // FromSqlRaw runs the builder's SQL text unchanged, so the columns it returns must map
            // onto the ContragentInfos entity.
            var contragents = await _db.ContragentInfos.FromSqlRaw(sql).ToListAsync();

            // Runs one DocflowMembers query per contractor. globalIds keeps the order of
            // contragents and holds null where no member has that ContractorGuid, so the two lists
            // line up index by index.
            foreach (var contragent in contragents)
            {
                var member = await _db.DocflowMembers.FirstOrDefaultAsync(x => x.MemberGuid == contragent.ContractorGuid);
                globalIds.Add(member?.GlobalId);
            }

            // Counts the rows of the count query separately from the page and passes that number
            // as the total.
            var total = await _db.ContragentInfos.FromSqlRaw(sqlCount).CountAsync();

            return new ListResultModel<ContragentView>(total, contragents, globalIds);
        }

        public async Task<int> GetContragentCount(IList<Guid> memberGuids)
        {
            string sql = _sqlBuilder.GetCountSql(memberGuids);

            var count = await _db.ContragentInfos.FromSqlRaw(sql).CountAsync();

            return count;
        }

        /// <summary>
        /// True when an accepted record with no RejectedDate links the two members, whichever of
        /// them is the owner.
        /// </summary>
        public async Task<bool> AreActiveContractors(Guid member1, Guid member2)
        {
            return await _db.AddressBookRecords
                .AnyAsync(book =>
                    book.StateId == RecordStateOption.Accepted &&
                    !book.RejectedDate.HasValue &&
                    ((member1 == book.OwnerGuid && member2 == book.ContractorGuid)
                     || (member2 == book.OwnerGuid && member1 == book.ContractorGuid)));
        }

        /// <summary>
        /// Builds CompanyMainInfo from the contractor's Abonent inside the query. Returns null when
        /// no record has the guid.
        /// </summary>
        public async Task<CompanyMainInfo> GetContractorCompanyInfo(Guid recordGuid)
        {
            return await _db.AddressBookRecords
                .Where(record => record.RecordGuid == recordGuid)
                .Select(record => new CompanyMainInfo(record.Contractor.Abonent.Inn, record.Contractor.Abonent.Kpp,
                    record.Contractor.Abonent.ShortName, record.Contractor.GlobalId))
                .SingleOrDefaultAsync();
        }

        public async Task<string> GetOwnerGlobalId(Guid recordGuid)
        {
            // Joins records to members on OwnerGuid. FirstAsync throws if the record guid is
            // unknown or its owner has no member row.
            var ownerGlobalId = await _db.AddressBookRecords
                .Join(_db.DocflowMembers, record => record.OwnerGuid, owner => owner.MemberGuid,
                    (record, owner) => new { record, owner })
                .Where(h => h.record.RecordGuid == recordGuid)
                .Select(h => h.owner.GlobalId)
                .FirstAsync();

            return ownerGlobalId;
        }

        public void RemoveInvitation(Invitation inviation)
        {
            _db.Invitations.Remove(inviation);
        }

        public async Task<Invitation> GetInvitation(Guid invitationGuid)
        {
            return await _db.Invitations.SingleOrDefaultAsync(i => i.InvitationGuid == invitationGuid);
        }

        public async Task<AddressBookRecord> GetAddressBookRecord(Guid recordGuid)
        {
            return await _db.AddressBookRecords.SingleOrDefaultAsync(i => i.RecordGuid == recordGuid);
        }

        /// <summary>
        /// Returns guids of records from the given invitations where the owner and the contractor
        /// both belong to operatorGuid.
        /// </summary>
        public async Task<List<Guid>> GetAddressBookGuidsInsideOperator(List<int> invitationIds, Guid operatorGuid)
        {
            return await _db.AddressBookRecords
                .Where(a => invitationIds.Contains(a.InvitationId) &&
                            a.Owner.OperatorGuid == operatorGuid &&
                            a.Contractor.OperatorGuid == operatorGuid)
                .Select(a => a.RecordGuid).ToListAsync();
        }

        /// <summary>
        /// Within the same invitations, returns the records that GetAddressBookGuidsInsideOperator
        /// leaves out: at least one side has a different operator.
        /// </summary>
        public async Task<List<AddressBookRecord>> GetAddressBookRecordsCrossOperator(List<int> invitationIds, Guid operatorGuid)
        {
            return await _db.AddressBookRecords
                .Where(a => invitationIds.Contains(a.InvitationId) &&
                            (a.Owner.OperatorGuid != operatorGuid ||
                             a.Contractor.OperatorGuid != operatorGuid)).ToListAsync();
        }

        /// <summary>
        /// Returns null when no record has the invitation id, and throws if more than one does.
        /// </summary>
        public async Task<AddressBookRecord> Get(int inviteId)
        {
            return await _db.AddressBookRecords.SingleOrDefaultAsync(a => a.InvitationId == inviteId);
        }

        public async Task<IEnumerable<Invitation>> GetEmailInvitations(Guid inviterGuid)
        {
            // Only invitations from this initiator whose RecipientGuid is null are returned.
            return await _db.Invitations
                .Where(i => i.InitiatorGuid == inviterGuid && i.RecipientGuid == null).ToListAsync();
        }
    }
}

/*
 * Declares queries over a member's contragents, address book records and invitations. It extends
 * IBaseRepository, so implementations also expose that interface's save and context methods next
 * to these lookups and the synchronous RemoveInvitation.
 */
using PriveRo.Data.Api;
using PriveRo.Data.Models;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Identity;
using PriveRo.PlainObject.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Interfaces
{
    public interface IContactRepository: IBaseRepository
    {
        Task<int> GetContragentCount(IList<Guid> memberGuids);

        Task<ListResultModel<ContragentView>> GetContragents(Guid member, ContragentFiltersModel filterModel);

        Task<bool> AreActiveContractors(Guid member1, Guid member2);

        Task<CompanyMainInfo> GetContractorCompanyInfo(Guid recordGuid);

        Task<string> GetOwnerGlobalId(Guid recordGuid);

        void RemoveInvitation(Invitation inviation);

        Task<Invitation> GetInvitation(Guid invitationGuid);

        Task<AddressBookRecord> GetAddressBookRecord(Guid recordGuid);

        /// <summary>
        /// Takes the same inputs as GetAddressBookRecordsCrossOperator: invitation ids plus an
        /// operator GUID. This method returns only GUIDs, while the cross-operator one returns full
        /// records.
        /// </summary>
        Task<List<Guid>> GetAddressBookGuidsInsideOperator(List<int> invitationIds, Guid operatorGuid);

        Task<List<AddressBookRecord>> GetAddressBookRecordsCrossOperator(List<int> invitationIds, Guid operatorGuid);

        Task<AddressBookRecord> Get(int inviteId);

        Task<IEnumerable<Invitation>> GetEmailInvitations(Guid inviterGuid);
    }
}

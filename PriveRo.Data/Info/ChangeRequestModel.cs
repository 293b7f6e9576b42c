/*
 * Combines a docflow member guid, the requested abonent changes and the member models into one
 * change request.
 */
using System;
using System.Collections.Generic;
using PriveRo.Data.Models;
using PriveRo.Data.Models.Identity;

namespace PriveRo.Data.Info
{
    public class ChangeRequestModel
    {
        public Guid DocflowMemberGuid { get; set; }
        public AbonentInfoModel AbonentInfo { get; set; }
        public List<ChangeRequestMembersModel> Members { get; set; }

        /// <summary>
        /// AbonentInfo comes from the update constructor, so its addresses are the objects inside
        /// abonent; the members list is kept by reference.
        /// </summary>
        public ChangeRequestModel(Guid docflowMemberGuid,
            UpdateAbonentModel abonent, PriveRo.Data.Models.TaxAuthority taxAuthority, List<ChangeRequestMembersModel> members)
        {
            DocflowMemberGuid = docflowMemberGuid;
            AbonentInfo = new AbonentInfoModel(abonent, taxAuthority);
            Members = members;
        }
    }
}

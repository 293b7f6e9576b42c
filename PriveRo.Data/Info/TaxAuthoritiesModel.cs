/*
 * Copies a tax authority's id, code and short name, or only the id when built from a Guid, in
 * which case code and name stay null.
 */
using PriveRo.Data.Models;
using System;

namespace PriveRo.Data.Info
{
    public class TaxAuthoritiesModel
    {
        public TaxAuthoritiesModel()
        {
        }
        /// <summary>
        /// taxAuthority must not be null; fields other than these three are not copied.
        /// </summary>
        public TaxAuthoritiesModel(TaxAuthority taxAuthority)
        {
            TaxAuthorityGuid = taxAuthority.TaxAuthorityGuid;
            Code = taxAuthority.Code;
            ShortName = taxAuthority.ShortName;
        }
        public TaxAuthoritiesModel(Guid taxAuthorityGuid)
        {
            TaxAuthorityGuid = taxAuthorityGuid;
        }
        public Guid TaxAuthorityGuid { get; set; }
        public string Code { get; set; }
        public string ShortName { get; set; }
    }
}

/*
 * Looks up a tax authority by an optional guid through the context held by the base class.
 */
using PriveRo.Data.Models;
using PriveRo.Data.Repository.Interfaces;
using Microsoft.EntityFrameworkCore;
using System;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Models
{
    public class TaxAuthorityRepository : BaseRepository, ITaxAuthorityRepository
    {
        public TaxAuthorityRepository(PriveRoContext context)
            : base(context)
        {
        }

        /// <summary>
        /// A null guid returns null without querying. A guid with no matching row also returns
        /// null, while duplicate matches make SingleOrDefaultAsync throw.
        /// </summary>
        public async Task<TaxAuthority> Get(Guid? taxAuthorityGuid)
        {
            if (!taxAuthorityGuid.HasValue)
            {
                return null;
            }

            return
                await _db.TaxAuthorities
                    .SingleOrDefaultAsync(ta => ta.TaxAuthorityGuid == taxAuthorityGuid);
        }
    }
}

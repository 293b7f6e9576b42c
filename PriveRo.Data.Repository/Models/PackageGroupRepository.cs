/*
 * Loads one package group by its identifier, together with its sender, receiver and group. An
 * identifier with no match raises an exception instead of returning null.
 */
using PriveRo.Data.Models;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Repository.Interfaces;
using Microsoft.EntityFrameworkCore;
using System;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Models
{
    public class PackageGroupRepository : BaseRepository, IPackageGroupRepository
    {        
        public PackageGroupRepository(PriveRoContext context) : base(context)
        {
        }

        public async Task<PackageGroup> Get(Guid packageGroupGuid)
        {
            // SingleOrDefaultAsync also throws when more than one row matches the identifier.
            var packageGroup = await _db.PackageGroups.Include(p => p.PackageSender)
                                                            .Include(p => p.PackageReceiver)
                                                            .Include(p => p.Group)
                                                            .SingleOrDefaultAsync(p => p.PackageGroupGuid == packageGroupGuid);
            if(packageGroup == null)
            {
                // The message is in Russian and includes the identifier that was searched for.
                throw new InvalidOperationException(string.Format("Не удалось обнаружить в базе данных пакет с идентификатором {0}", packageGroupGuid));
            }

            return packageGroup;
        }
    }
}

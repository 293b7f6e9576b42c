/*
 * Reads package files by docflow. One method returns the file from the package whose transaction
 * code sorts first, with its draft loaded. The other returns the JSON converter file name from the
 * newest version of the document behind a package file. Both return null when nothing matches.
 */
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Repository.Interfaces;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Models
{
    public class PackageFileRepository  : BaseRepository, IPackageFileRepository
    {        
        public PackageFileRepository(PriveRoContext context) : base(context)
        {
        }

        public async Task<PackageFile> GetFirstPackageFile(Guid docflowGuid)
        {
            // Orders ascending by transaction code, so the lowest code wins; null if the docflow
            // has no package files.
            var packageFile = await _db.PackageFiles.Include(pf => pf.Draft)
                                                        .Where(p => p.Package.DocflowGuid == docflowGuid)
                                                        .OrderBy(p => p.Package.Transaction.Code)
                                                        .FirstOrDefaultAsync();

            return packageFile;
        }

        public async Task<string> GetJsonConverterName(Guid packageFileGuid)
        {
            // Versions are ordered by StartDate descending, so the latest version's converter name
            // is returned.
            return await _db.PackageFiles.Where(pf => pf.PackageFileGuid == packageFileGuid)
                                         .SelectMany(pf => pf.TransactionDocument.Document.Versions)
                                         .OrderByDescending(v => v.StartDate)
                                         .Select(v => v.JsonConverterFileName)
                                         .FirstOrDefaultAsync();
        }
    }
}

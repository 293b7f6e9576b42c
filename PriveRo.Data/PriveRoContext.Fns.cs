/*
 * Loads a single package found through one of its package files, together with the docflow and
 * file graph that the FNS-related code works on. The query joins Packages to PackageFiles on
 * PackageGuid, keeps the rows for the requested file id, projects back to the package and eagerly
 * loads related data in the same round trip.
 */
using PriveRo.Data.Models;
using PriveRo.Data.Models.Api;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Billing;
using PriveRo.Data.Models.InternalDocflow;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Threading.Tasks;
using File = PriveRo.Data.Models.BaseTypes.File;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.Extensions.Options;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Docflow.Templates;

namespace PriveRo.Data
{
    public partial class PriveRoContext : DbContext, IUnitOfWork
    {
        #region FNS

        public async Task<Package> LoadPackageAsync(Guid packageFileId)
        {
            // The Include chains are applied to the projected Package entity. After d.Packages,
            // ThenInclude loads each sibling package's Transaction. Both the Initiator and
            // Recipient branches load the abonent's Director and the operator.
            var package = await Packages
                .Join(PackageFiles,
                    p => p.PackageGuid,
                    pf => pf.PackageGuid,
                    (p, pf) => new { p, pf })
                .Where(h => h.pf.PackageFileGuid == packageFileId)
                .Select(h => h.p)
                .Include(p => p.Docflow).ThenInclude(d => d.Template)
                .Include(p => p.Docflow).ThenInclude(d => d.Packages)
                .ThenInclude(p => p.Transaction)
                .Include(p => p.Docflow).ThenInclude(d => d.Initiator).ThenInclude(i => i.Abonent).ThenInclude(p => p.Director)
                .Include(p => p.Docflow).ThenInclude(d => d.Initiator).ThenInclude(i => i.Operator)
                .Include(p => p.Docflow).ThenInclude(d => d.Recipient).ThenInclude(i => i.Abonent).ThenInclude(p => p.Director)
                .Include(p => p.Docflow).ThenInclude(d => d.Recipient).ThenInclude(i => i.Operator)
                .Include(p => p.Docflow).ThenInclude(d => d.State)
                .Include(a => a.Docflow).ThenInclude(a => a.InternalDocflow)
                .Include(a => a.Docflow).ThenInclude(a => a.Group).ThenInclude(a => a.Docflows)
                .Include(p => p.PackageFiles).ThenInclude(pf => pf.TransactionDocument).ThenInclude(td => td.Transaction)
                .Include(p => p.PackageFiles).ThenInclude(pf => pf.TransactionDocument).ThenInclude(td => td.Document)
                .Include(p => p.PackageFiles).ThenInclude(pf => pf.SignedFiles)
                .Include(a => a.PackageFiles).ThenInclude(a => a.File)
                .FirstOrDefaultAsync();

            // Null when no package file has the given id; if several rows match,
            // FirstOrDefaultAsync returns only the first.
            return package;
        }

        #endregion FNS
    }
}

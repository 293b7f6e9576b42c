/*
 * Loads, for one docflow, its package whose transaction code is "01", along with a wide graph of
 * related entities so callers can read them without lazy loading or further queries.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Docflow.Templates;
using PriveRo.Data.Models.InternalDocflow;
using PriveRo.Data.Models.Identity;

namespace PriveRo.Data
{
    /// <summary>
    /// Контекст 
    /// </summary>
    public partial class PriveRoContext : DbContext, IUnitOfWork
    {
        /// <summary>
        /// FirstAsync throws InvalidOperationException rather than returning null when no package
        /// of that docflow has transaction code "01", so callers must handle that case.
        /// </summary>
        public async Task<Package> GetFirstPackage(Guid docflowGuid)
        {
            // Each repeated Include on Docflow or PackageFiles starts a separate path down the
            // same navigation, and Entity Framework Core merges them into one loaded graph.
            var package = await Packages
                .Include(p => p.Docflow).ThenInclude(d => d.Template)
                .Include(p => p.Docflow).ThenInclude(d => d.Packages).ThenInclude(p => p.Transaction)
                .Include(p => p.Docflow).ThenInclude(d => d.Initiator).ThenInclude(i => i.Abonent).ThenInclude(p => p.Director)
                .Include(p => p.Docflow).ThenInclude(d => d.Initiator).ThenInclude(i => i.Operator)
                .Include(p => p.Docflow).ThenInclude(d => d.Recipient).ThenInclude(i => i.Abonent).ThenInclude(p => p.Director)
                .Include(p => p.Docflow).ThenInclude(d => d.Recipient).ThenInclude(i => i.Operator)
                .Include(p => p.Docflow).ThenInclude(d => d.State)
                .Include(a => a.Docflow).ThenInclude(a => a.InternalDocflow)
                .Include(a => a.Docflow).ThenInclude(a => a.Group).ThenInclude(a => a.Docflows)
                .Include(p => p.PackageFiles).ThenInclude(pf => pf.TransactionDocument).ThenInclude(td => td.Transaction).ThenInclude(t => t.DocflowTemplate).ThenInclude(dt => dt.Direction)
                .Include(p => p.PackageFiles).ThenInclude(pf => pf.TransactionDocument).ThenInclude(td => td.Document).ThenInclude(d => d.Versions)
                .Include(p => p.PackageFiles).ThenInclude(pf => pf.SignedFiles)
                .Include(a => a.PackageFiles).ThenInclude(a => a.File)
                .FirstAsync(p => p.DocflowGuid == docflowGuid && p.Transaction.Code == "01");

            // The package comes back with the docflow's template, state, group, both parties'
            // abonents, directors and operators, and every file's signatures and document
            // versions.
            return package;
        }
    }
}

/*
 * Builds Entity Framework queries that load packages with their docflow, its participants,
 * template and sibling packages, plus package files and signatures. The first returns an
 * unexecuted query that also reaches transaction document versions and signer certificates. The
 * second runs at once for a set of docflow ids and keeps one package per docflow.
 */
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Identity;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PriveRo.Data
{
    public partial class PriveRoContext : DbContext, IUnitOfWork
    {
        /// <summary>
        /// Nothing runs here, so callers can still add filters, ordering or paging before the query
        /// reaches the database.
        /// </summary>
        public IQueryable<Package> GetPackageForPrintQuery()
        {
            return Packages
                .Include(p => p.Docflow).ThenInclude(d => d.Initiator).ThenInclude(i => i.Abonent).ThenInclude(m => m.Director)
                .Include(p => p.Docflow).ThenInclude(d => d.Initiator).ThenInclude(m => m.Operator)
                .Include(p => p.Docflow).ThenInclude(d => d.Recipient).ThenInclude(i => i.Abonent)
                .Include(p => p.Docflow).ThenInclude(d => d.Template)
                .Include(p => p.Docflow).ThenInclude(d => d.Packages)
                .ThenInclude(p => p.Transaction).ThenInclude(p => p.TransactionDocuments).ThenInclude(td => td.Document).ThenInclude(d => d.Versions)
                .Include(p => p.PackageFiles).ThenInclude(pf => pf.File)
                .Include(p => p.PackageFiles).ThenInclude(pf => pf.SignedFiles).ThenInclude(s => s.Certificate).ThenInclude(s => s.Person);
        }

        /// <summary>
        /// An empty id list matches nothing and yields an empty list.
        /// </summary>
        public async Task<List<Package>> GetFirstTransactionPackagesByDocflowId(List<Guid> docflowIds)
        {
            // The InitialPackage check runs in memory after ToListAsync and compares object
            // references. A package is kept only when its docflow's InitialPackage holds that same
            // loaded instance. For example, a docflow with three packages gives at most one
            // result.
            return (await Packages
                .Include(p => p.Docflow).ThenInclude(d => d.Initiator).ThenInclude(m => m.Operator)
                .Include(p => p.Docflow).ThenInclude(d => d.Initiator).ThenInclude(i => i.Abonent).ThenInclude(m => m.Director)
                .Include(p => p.Docflow).ThenInclude(d => d.Recipient).ThenInclude(m => m.Abonent)
                .Include(p => p.Docflow).ThenInclude(d => d.Template)
                .Include(p => p.Docflow).ThenInclude(d => d.Packages)
                .ThenInclude(p => p.Transaction)

                .Include(p => p.PackageFiles).ThenInclude(pf => pf.SignedFiles)
                .Include(p => p.PackageFiles).ThenInclude(pf => pf.File)
                .Include(p => p.PackageFiles).ThenInclude(pf => pf.SignedFiles).ThenInclude(sf => sf.File)
                .Where(p => docflowIds.Contains(p.DocflowGuid))
                .ToListAsync()).Where(p => p == p.Docflow.InitialPackage).ToList();
        }
    }
}

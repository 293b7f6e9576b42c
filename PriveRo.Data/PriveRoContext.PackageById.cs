/*
 * Loads one package by its GUID in a single EF Core query, eagerly bringing along its docflow
 * (template, state, initiator and recipient with their subscriber's director and operator,
 * internal docflow, group with the group's docflows, and sibling packages with their transactions)
 * and its package files (transaction documents with transaction and document, signed files, and
 * the stored file).
 */
using System;
using System.Threading.Tasks;
using PriveRo.Data.Models;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Docflow.Templates;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Models.InternalDocflow;
using Microsoft.EntityFrameworkCore;
using File = PriveRo.Data.Models.BaseTypes.File;

namespace PriveRo.Data
{
    public partial class PriveRoContext : DbContext, IUnitOfWork
    {
        public async Task<Package> GetPackage(Guid id)
        {
            // Each Include restarts from Package because a ThenInclude chain only descends one
            // branch; repeating Include(p => p.Docflow) adds another branch, and EF Core merges
            // the shared navigations.
            Package package = await Packages
                .Include(p => p.Docflow)
                .ThenInclude(d => d.Template)
                .Include(p => p.Docflow)
                .ThenInclude(d => d.Packages)
                .ThenInclude(p => p.Transaction)
                .Include(p => p.Docflow)
                .ThenInclude(d => d.Initiator)
                .ThenInclude(i => i.Abonent)
                .ThenInclude(p => p.Director)
                .Include(p => p.Docflow)
                .ThenInclude(d => d.Initiator)
                .ThenInclude(i => i.Operator)
                .Include(p => p.Docflow)
                .ThenInclude(d => d.Recipient)
                .ThenInclude(i => i.Abonent)
                .ThenInclude(p => p.Director)
                .Include(p => p.Docflow)
                .ThenInclude(d => d.Recipient)
                .ThenInclude(i => i.Operator)
                .Include(p => p.Docflow)
                .ThenInclude(d => d.State)
                .Include(a => a.Docflow)
                .ThenInclude(a => a.InternalDocflow)
                .Include(a => a.Docflow)
                .ThenInclude(a => a.Group)
                .ThenInclude(a => a.Docflows)
                .Include(p => p.PackageFiles)
                .ThenInclude(pf => pf.TransactionDocument)
                .ThenInclude(td => td.Transaction)
                .Include(p => p.PackageFiles)
                .ThenInclude(pf => pf.TransactionDocument)
                .ThenInclude(td => td.Document)
                .Include(p => p.PackageFiles)
                .ThenInclude(pf => pf.SignedFiles)
                .Include(a => a.PackageFiles)
                .ThenInclude(a => a.File)
                .FirstOrDefaultAsync(p => p.PackageGuid == id);
            // FirstOrDefaultAsync yields null when no package has a matching PackageGuid, so
            // callers must handle a null result.
            return package;
        }
    }
}

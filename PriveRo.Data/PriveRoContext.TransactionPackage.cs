/*
 * Loads one package of a docflow transaction through the EF Core context, with each package file's
 * file record and its signed files loaded in the same query.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Docflow.Templates;
using PriveRo.Utils.IO;
using PriveRo.Utils.Extensions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace PriveRo.Data {
    public partial class PriveRoContext : DbContext, IUnitOfWork {
        /// <summary>
        /// The join on Transactions means a package whose transaction row is absent is not found,
        /// and SingleAsync throws when no package, or more than one package, matches both guids.
        /// </summary>
        public async Task<Package> PackageGet(Guid docflowGuid, Guid transactionGuid) {
            // Fetch the package of the transaction together with its files and their signatures
            var package = await (from p in Packages
                                 join t in Transactions on p.TransactionGuid equals t.TransactionGuid
                                 where p.DocflowGuid == docflowGuid && t.TransactionGuid == transactionGuid
                                 select p)
                .Include(p => p.PackageFiles).ThenInclude(p => p.File)
                .Include(p => p.PackageFiles).ThenInclude(pf => pf.SignedFiles)
                .SingleAsync();

            return package;
        }
    }
}

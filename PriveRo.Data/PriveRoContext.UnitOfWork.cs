/*
 * Implements the unit-of-work half of the EF Core context. Query methods load packages, persons,
 * abonents and transactions, eagerly including the related data their callers need. Add methods
 * only stage entities in the change tracker, and thin wrappers expose database transactions.
 * Nothing is written until SaveChanges or SaveChangesAsync runs, and both overrides first stamp
 * dates on tracked ITrackableDbEntity entries. Callers needing atomic multi-step work open a
 * transaction, save, then call CommitTransaction.
 */
using PriveRo.Data.Models.Api.In;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Docflow.Templates;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Track;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace PriveRo.Data
{
    public partial class PriveRoContext : DbContext, IUnitOfWork
    {
        public async Task<Package> GetPackageForConstruction(Guid packageGuid)
        {
            // FirstAsync throws when no package has this guid, unlike the GetPerson lookups, which
            // return null. Docflow appears in several Include chains because each chain loads one
            // navigation path, and EF merges them into one graph.
            var package = await Packages
                .Include(p => p.PackageFiles)
                .Include(p => p.Docflow)
                    .ThenInclude(d => d.Recipient)
                    .ThenInclude(m => m.Abonent)
                .Include(p => p.Docflow)
                    .ThenInclude(d => d.Initiator)
                    .ThenInclude(m => m.Abonent)
                    .ThenInclude(a => a.Director)
                .Include(p => p.Docflow)
                    .ThenInclude(d => d.Initiator)
                    .ThenInclude(m => m.Operator)
                .Include(p => p.Docflow)
                .ThenInclude(d => d.Template)
                .Include(p => p.Transaction)
                .FirstAsync(p => p.PackageGuid == packageGuid);
            return package;
        }


        /// <summary>
        /// Returns null when no person has this SNILS; without an ordering, which of several
        /// matches is returned is not defined.
        /// </summary>
        public async Task<Person> GetPerson(string snils)
        {
            var person =
                await Persons.FirstOrDefaultAsync(p => p.Snils == snils);
            return person;
        }
        
        public async Task<Person> GetPerson(int registratorId)
        {
            var person = await Persons.FirstOrDefaultAsync(p => p.RegistratorId == registratorId);
            return person;
        }
        
        public void AddPerson(Person person)
        {
            Persons.Add(person);
        }
        
        /// <summary>
        /// Only abonents typed as partners are returned, materialized as a list.
        /// </summary>
        public async Task<List<Abonent>> GetPartners()
        {
            var participants =
                await Abonents
                    .Where(p => p.TypeId == AbonentTypeOption.Partner)
                    .ToListAsync();
            return participants;
        }

        /// <summary>
        /// Only marks the abonent as Added; it is inserted by the next save.
        /// </summary>
        public void AddParticipant(Abonent participant)
        {
            Abonents.Add(participant);
        }

        public async Task<Abonent> GetParticipant(string inn, string kpp)
        {
            Abonent participant = null;
            // An INN whose length equals UL_INN_LENGTH must also match the KPP, while any other
            // length matches on INN alone and ignores kpp. A null inn throws here at Length.
            if (inn.Length == Constants.UL_INN_LENGTH)
            {
                participant =
                    await Abonents.FirstOrDefaultAsync(p => p.Inn == inn && p.Kpp == kpp);
            }
            else
            {
                participant =
                    await Abonents.FirstOrDefaultAsync(p => p.Inn == inn);
            }
            return participant;
        }

        public void AddSignedFile(SignedFile signedFile)
        {
            SignedFiles.Add(signedFile);
        }

        public async Task<Transaction> GetCancelTransaction(DocflowTypeOption docflowTypeId, CancelType cancelType, bool isSenderSide)
        {
            // Stays null for docflow types not listed below, so the query then looks for a null
            // Code and FirstAsync throws if none exists.
            string transactionCode = null;

            switch (docflowTypeId)
            {
                case DocflowTypeOption.Act:
                case DocflowTypeOption.Torg12:
                    // For example, an Act or Torg12 with CancelType.Create maps to "06" and any
                    // other cancel type to "07", while Unformalized uses "07" and "08".
                    transactionCode = cancelType == CancelType.Create ? "06" : "07";
                    break;
                case DocflowTypeOption.Unformalized:
                    transactionCode = cancelType == CancelType.Create ? "07" : "08";
                    break;
            }

            // Only outbound transactions for the requested side match, and each document's
            // versions are loaded with it.
            var transaction = await Transactions
                .Include(t => t.TransactionDocuments)
                .ThenInclude(td => td.Document)
                .ThenInclude(d => d.Versions)
                .FirstAsync(t => t.TemplateId == docflowTypeId && t.Code == transactionCode && t.IsOutbound == true && t.IsSenderSide == isSenderSide);

            return transaction;
        }
        
        public async Task<Package> GetPackageByDocflowGuidAndTransactionCode(Guid docflowGuid, string transactionCode)
        {
            // The join exists only to filter packages by their transaction's code. SingleAsync
            // throws if zero or several packages in the docflow match.
            var package = await Packages.Join(Transactions, p => p.TransactionGuid, t => t.TransactionGuid, (p, t) => new { p, t })
                .Where(h => h.p.DocflowGuid == docflowGuid && h.t.Code == transactionCode)
                .Select(h => h.p)
                .Include(p => p.PackageFiles)
                .ThenInclude(p => p.File)
                .Include(p => p.PackageFiles)
                .ThenInclude(pf => pf.SignedFiles)
                .SingleAsync();

            return package;
        }

        public async Task<Package> GetPackageByDocflowGuidAndTransactionGuid(Guid docflowGuid, Guid transactionGuid)
        {
            // Same shape as the code lookup, but the inner join also drops packages whose
            // transaction row does not exist.
            var package = await Packages.Join(Transactions, p => p.TransactionGuid, t => t.TransactionGuid, (p, t) => new { p, t })
                .Where(h => h.p.DocflowGuid == docflowGuid && h.t.TransactionGuid == transactionGuid)
                .Select(h => h.p)
                .Include(p => p.PackageFiles)
                .ThenInclude(p => p.File)
                .Include(p => p.PackageFiles)
                .ThenInclude(pf => pf.SignedFiles)
                .SingleAsync();

            return package;
        }

        /// <summary>
        /// Returns the EF transaction as IDisposable, so disposing it without CommitTransaction
        /// rolls the work back.
        /// </summary>
        public IDisposable BeginTransaction(IsolationLevel isolationLevel = IsolationLevel.ReadCommitted) => Database.BeginTransaction(isolationLevel);

        public async Task<IDisposable> BeginTransactionAsync(IsolationLevel isolationLevel = IsolationLevel.ReadCommitted) => await Database.BeginTransactionAsync(isolationLevel);

        public void CommitTransaction() => Database.CommitTransaction();

        public override string ToString() => $"{nameof(PriveRoContext)}-{_contextGuid}";

        /// <summary>
        /// Runs the filter in the database, then unions the results with Local entities that pass
        /// the compiled filter. This makes Added but unsaved entities visible. Union's default
        /// equality removes tracked instances returned by both sides. The result is in memory, so
        /// further LINQ on it runs client-side.
        /// </summary>
        public IQueryable<T> GetDbAndLocalSet<T>(Expression<Func<T, bool>> filter) where T: class =>
            this.Set<T>().Where(filter).AsEnumerable().Union(this.Set<T>().Local.Where(filter.Compile())).AsQueryable();

        public override int SaveChanges(bool acceptAllChangesOnSuccess)
        {
            // Dates must be set before the base save so they are part of the same write.
            ComputeTimestamps();
            return base.SaveChanges(acceptAllChangesOnSuccess);
        }

        public override Task<int> SaveChangesAsync(bool acceptAllChangesOnSuccess, CancellationToken cancellationToken = default(CancellationToken))
        {
            ComputeTimestamps();
            return base.SaveChangesAsync(acceptAllChangesOnSuccess, cancellationToken);
        }

        private void ComputeTimestamps()
        {
            // One instant is shared by every entry, so entities saved together get identical
            // dates.
            var date = DateTime.UtcNow;

            foreach (var entry in ChangeTracker.Entries().Where(x => x.Entity is ITrackableDbEntity))
            {
                var item = (ITrackableDbEntity)entry.Entity;

                // Modified entries only refresh ModificationDate, Added entries get both dates,
                // and Unchanged or Deleted entries are left alone.
                switch (entry.State)
                {
                    case EntityState.Modified:
                        item.ModificationDate = date;
                        break;
                    case EntityState.Added:
                        {
                            item.CreationDate = date;
                            item.ModificationDate = date;
                        }
                        break;
                }
            }
        }
    }
}

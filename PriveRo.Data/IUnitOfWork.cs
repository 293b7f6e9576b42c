/*
 * A unit-of-work contract that saves pending changes synchronously or asynchronously, each
 * returning an int. It also opens transactions as disposables, with ReadCommitted as the default
 * isolation, and CommitTransaction commits them.
 */
using System;
using System.Threading;
using System.Data;
using System.Threading.Tasks;

namespace PriveRo.Data
{
    public interface IUnitOfWork
    {
        Task<int> SaveChangesAsync(CancellationToken token = default(CancellationToken));

        int SaveChanges();

        IDisposable BeginTransaction(IsolationLevel isolationLevel = IsolationLevel.ReadCommitted);

        Task<IDisposable> BeginTransactionAsync(IsolationLevel isolationLevel = IsolationLevel.ReadCommitted);

        void CommitTransaction();
    }
}

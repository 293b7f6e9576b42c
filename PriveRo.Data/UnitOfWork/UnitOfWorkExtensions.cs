/*
 * Runs a delegate inside a RepeatableRead transaction and runs it again in a fresh transaction
 * whenever PostgreSQL reports SQLSTATE 40001, a serialization failure.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using Npgsql;

namespace PriveRo.Data.UnitOfWork
{
    public static class UnitOfWorkExtensions
    {
        public static async Task ExecuteInTransaction(this IUnitOfWork unitOfWork, Func<Task> act)

        {
            var transactionComplete = false;

            // There is no retry limit: the loop ends only after a commit or after an exception
            // that the filter does not catch.
            while (!transactionComplete)
            {
                using (await unitOfWork.BeginTransactionAsync(IsolationLevel.RepeatableRead))
                {
                    try
                    {
                        // The whole delegate runs again on each retry, so its work must be safe to
                        // repeat.
                        await act();
                        await unitOfWork.SaveChangesAsync();
                        unitOfWork.CommitTransaction();

                        transactionComplete = true;
                    }
                    catch (Exception ex) when (ex.GetBaseException() is PostgresException
                                               && ((PostgresException) ex.GetBaseException()).SqlState == "40001")
                    {
                        // Повторить попытку
                    }
                }
            }
        }
    }
}

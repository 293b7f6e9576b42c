/*
 * Blocks the calling thread until the task ends and returns its result. Failures arrive wrapped in
 * AggregateException.
 */
using System.Threading.Tasks;

namespace PriveRo.Utils.Extensions
{
    public static class TaskExtensions
    {
        public static TResult Await<TResult>(this Task<TResult> task)
        {
            task.Wait();
            return task.Result;
        }
    }
}

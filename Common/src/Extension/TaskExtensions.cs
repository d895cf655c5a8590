/*
 * Races a task against Task.Delay and throws TimeoutException if the delay finishes first. On
 * timeout the original task isn't cancelled and keeps running.
 */
using System;
using System.Threading.Tasks;

namespace Common.Extension
{
    public static class TaskExtensions
    {
        public static async Task AwaitWithTimeout(this Task task, TimeSpan timeout)
        {
            if (await Task.WhenAny(task, Task.Delay(timeout)).ConfigureAwait(false) != task)
            {
                throw new TimeoutException();
            }

            // Awaiting the completed task again rethrows its exception or cancellation, which
            // WhenAny alone would swallow.
            await task.ConfigureAwait(false);
        }

        public static async Task<T> AwaitWithTimeout<T>(this Task<T> task, TimeSpan timeout)
        {
            await ((Task)task).AwaitWithTimeout(timeout).ConfigureAwait(false);
            // The task has already completed at this point, so Result returns without blocking.
            return task.Result;
        }

        /// <summary>
        /// Lets the task run on without anyone awaiting it.
        /// </summary>
        public static void Forget(this Task task)
        {
        }
    }
}

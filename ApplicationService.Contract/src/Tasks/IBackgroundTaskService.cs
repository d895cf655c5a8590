/*
 * Contract that runs a task built from a factory that receives a CancellationToken.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ApplicationService.Contract.Tasks
{
    public interface IBackgroundTaskService
    {
        /// <summary>
        /// Returns void, so the caller cannot await or observe the task.
        /// </summary>
        void RunTask(Func<CancellationToken, Task> taskFactory);
    }
}

/*
 * Holds two Rx schedulers given at construction, one for the main thread and one for the task
 * pool, and exposes them unchanged.
 */
using System.Reactive.Concurrency;
using Common.Reactive.Contract.Provider;

namespace Presentation.Implementation.Common.Reactive.Provider
{
    public class SchedulerProvider : ISchedulerProvider
    {
        public SchedulerProvider(
            IScheduler mainThreadScheduler,
            IScheduler taskPoolScheduler
        )
        {
            MainThreadScheduler = mainThreadScheduler;
            TaskPoolScheduler = taskPoolScheduler;
        }

        public IScheduler MainThreadScheduler { get; }
        public IScheduler TaskPoolScheduler { get; }
    }
}

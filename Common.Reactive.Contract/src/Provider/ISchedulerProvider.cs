using System.Reactive.Concurrency;

namespace Common.Reactive.Contract.Provider
{
    /// <summary>
    /// Gives the schedulers work is observed on, so tests can put their own in place.
    /// </summary>
    public interface ISchedulerProvider
    {
        IScheduler MainThreadScheduler { get; }

        IScheduler TaskPoolScheduler { get; }
    }
}

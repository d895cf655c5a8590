/*
 * Runs an action on the main thread, running it inline when possible. If the provider's main
 * thread scheduler is Scheduler.Immediate or Scheduler.CurrentThread, or Xamarin.Essentials
 * reports that the caller is already on the main thread, the action runs synchronously before the
 * method returns. Otherwise the action is queued on the main thread scheduler and the method
 * returns before it runs.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Xamarin.Essentials;

namespace Presentation.Extension
{
    public static class ISchedulerProviderExtensions
    {
        public static void ExecuteOnMainThreadImmediatly(this ISchedulerProvider schedulerProvider,
                                                         Action action)
        {
            // With these two schedulers, scheduling would not move the work to another thread, so
            // running inline gives the same thread without a queue.
            if (schedulerProvider.MainThreadScheduler == Scheduler.Immediate
                || schedulerProvider.MainThreadScheduler == Scheduler.CurrentThread
                || MainThread.IsMainThread)
            {
                action();
                return;
            }

            // The disposable returned by Schedule is dropped, so the queued action cannot be
            // cancelled once scheduled.
            schedulerProvider.MainThreadScheduler.Schedule<object>(null,
                                                                   (
                                                                       scheduler,
                                                                       _
                                                                   ) =>
                                                                   {
                                                                       action();

                                                                       // The action has no cleanup of its own, hence the
                                                                       // empty disposable.
                                                                       return Disposable.Empty;
                                                                   });
        }
    }
}

/*
 * Runs queued actions as one batch once scheduling goes quiet: each new action restarts a throttle
 * window, and only when no action arrives for the whole span is the batch run on the inner
 * scheduler.
 */
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Common.Contract.Logger;

namespace Common.Reactive.Concurrency
{
    public class ThrottledSchedulerDecorator : BaseBatchActionSchedulerDecorator
    {
        private readonly TimeSpan _throttleTimeSpan;
        private readonly ISubject<Unit> _throttleSubject;
        private readonly IDisposable _throttleObservableHandle;

        public ThrottledSchedulerDecorator(
            ILogger logger,
            IScheduler innerScheduler, 
            TimeSpan throttleTimeSpan,
            IScheduler throttlingTimerScheduler = null) 
            : base(logger, innerScheduler)
        {
            _throttleTimeSpan = throttleTimeSpan;
            _throttleSubject = new Subject<Unit>();

            IObservable<Unit> throttlingObservable;
            if (throttlingTimerScheduler == null)
            {
                // Without a timer scheduler, Throttle times the window on the Rx default
                // scheduler; passing one, such as a test scheduler, drives the window by that
                // clock instead.
                throttlingObservable = _throttleSubject
                    .Throttle(_throttleTimeSpan);
            }
            else
            {
                throttlingObservable = _throttleSubject
                    .Throttle(_throttleTimeSpan, throttlingTimerScheduler);
            }

            _throttleObservableHandle = throttlingObservable
                .Subscribe(_ => ScheduleBatchExecution($"Throt-{Guid.NewGuid()}"));
        }

        protected override void DoInnerScheduling()
        {
            // Example with a 100 ms span: actions at 0, 50 and 80 ms give one batch of three at
            // about 180 ms.
            _throttleSubject.OnNext(Unit.Default);
        }
    }
}

/*
 * Wraps an event stream that a subclass supplies into one shared observable of the common argument
 * type, built on first access to EventObservable. On that access the Lazy calls ObserveEvents,
 * upcasts each item, moves notifications onto the scheduler if one was given, and shares one
 * upstream subscription among all subscribers. Subclasses get the logger and a CompositeDisposable
 * for their own resources, which Dispose releases.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Daemon.Automation.EventEmitter.Contract;
using Business.Daemon.Automation.EventEmitter.EventArgument;
using Common.Contract.Logger;
using Common.Extension;

namespace Business.Daemon.Automation.EventEmitter
{
    internal abstract class AbstractAutomationEventEmitter<TAutomationEventArgument> : IAutomationEventEmitter
        where TAutomationEventArgument : AutomationEventArgument
    {
        private readonly Lazy<IObservable<AutomationEventArgument>> _lazyEventObservable;
        private readonly IScheduler _scheduler;

        protected abstract IObservable<TAutomationEventArgument> ObserveEvents();

        public AbstractAutomationEventEmitter(ILogger logger, IScheduler scheduler = null)
        {
            logger.AssertNotNull(nameof(logger));

            Logger = logger;

            _scheduler = scheduler;

            // ObserveEvents is not called here, so a derived constructor can assign the fields it
            // reads before the stream is built.
            _lazyEventObservable = new Lazy<IObservable<AutomationEventArgument>>(() =>
            {
                var observable = ObserveEvents().Cast<AutomationEventArgument>();

                if (_scheduler != null)
                {
                    observable = observable.ObserveOn(_scheduler);
                }

                // RefCount subscribes upstream when the first observer arrives and unsubscribes
                // after the last one leaves.
                return observable.Publish().RefCount();
            });

            Disposables = new CompositeDisposable();
        }

        public IObservable<AutomationEventArgument> EventObservable => _lazyEventObservable.Value;

        protected ILogger Logger { get; }

        protected CompositeDisposable Disposables { get; }

        public void Dispose()
        {
            if (!Disposables.IsDisposed)
            {
                Disposables.Dispose();
            }
        }
    }
}

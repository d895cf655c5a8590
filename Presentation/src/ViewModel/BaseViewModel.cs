/*
 * Holds the services every view model is built with: a logger, a scheduler provider, an event
 * tracker and an error tracker. The constructor checks each of them for null and stores it for
 * subclasses, which also get the inherited Disposables that end with the view model. It also
 * forwards two helpers for lazily built read-only collections to BaseViewModelExtensions, passing
 * this view model in.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;

namespace Presentation.ViewModel
{
    public abstract class BaseViewModel : DisposableReactiveObject, IBaseViewModel
    {
        private readonly ILogger _logger;
        private readonly IErrorTracker _errorTracker;
        private readonly IEventTracker _eventTracker;
        private readonly ISchedulerProvider _schedulerProvider;

        public BaseViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker,
            IErrorTracker errorTracker)
        {
            // Every dependency is checked before any is stored, so a missing one fails
            // construction.
            logger.AssertNotNull(nameof(logger));
            schedulerProvider.AssertNotNull(nameof(schedulerProvider));
            eventTracker.AssertNotNull(nameof(eventTracker));
            errorTracker.AssertNotNull(nameof(errorTracker));

            _logger = logger;
            _schedulerProvider = schedulerProvider;
            _eventTracker = eventTracker;
            _errorTracker = errorTracker;
        }

        protected internal ILogger Logger => _logger;

        protected internal IEventTracker EventTracker => _eventTracker;

        protected internal IErrorTracker ErrorTracker => _errorTracker;

        /// <summary>
        /// Widens the inherited Disposables so that extension helpers in this assembly can tie
        /// subscriptions to the view model's lifetime.
        /// </summary>
        protected internal CompositeDisposable Disposables => base.Disposables;

        /// <summary>
        /// See <see cref="BaseViewModelExtensions"/>.
        /// </summary>
        protected Lazy<ReadOnlyObservableCollection<TValue>> CreateLazyReadOnlyObservableCollection<TValue>(Func<ReadOnlyObservableCollection<TValue>> factory) =>
            BaseViewModelExtensions.CreateLazyReadOnlyObservableCollection(this, factory);

        /// <summary>
        /// In this overload the factory also receives an IObserver&lt;bool&gt;, and the result
        /// pairs the lazy collection with an IObservable&lt;bool&gt; named Loading.
        /// </summary>
        protected (Lazy<ReadOnlyObservableCollection<TValue>> Lazy, IObservable<bool> Loading) CreateLazyReadOnlyObservableCollection<TValue>(
            Func<IObserver<bool>, ReadOnlyObservableCollection<TValue>> factory) =>
            BaseViewModelExtensions.CreateLazyReadOnlyObservableCollection(this, factory);

        protected ISchedulerProvider SchedulerProvider => _schedulerProvider;
    }
}

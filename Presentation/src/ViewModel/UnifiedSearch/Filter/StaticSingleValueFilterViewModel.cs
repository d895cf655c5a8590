/*
 * Shows a filter value that comes from an observable instead of from user input. On activation the
 * provider is bound onto Value through the main-thread scheduler, and the binding ends with the
 * activation disposables. Because the value is dictated by the provider, resetting does nothing,
 * and this class itself never signals ValueChangedObserver.
 */
using System;
using System.Reactive.Disposables;
using Business.Contract.Service.Search;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Icon;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.UnifiedSearch.Filter
{
    public class StaticSingleValueFilterViewModel<TValue> : FilterViewModel
    {
        private readonly IObservable<TValue> _valueProvider;

        /// <summary>
        /// The private setter leaves the binding below as the only writer; [Reactive] raises the
        /// change notifications views bind to.
        /// </summary>
        [Reactive]
        public TValue Value { get; private set; }

        public StaticSingleValueFilterViewModel(ILogger logger,
                                                ISchedulerProvider schedulerProvider,
                                                IEventTracker eventTracker,
                                                Presentation.Contract.ErrorTracking.IErrorTracker errorTracker,
                                                String name,
                                                IFontBasedIcon icon,
                                                IObservable<TValue> valueProvider) : base(logger, schedulerProvider, eventTracker, errorTracker, name, icon)
        {
            valueProvider.AssertNotNull(nameof(valueProvider));
            _valueProvider = valueProvider;
        }

        /// <summary>
        /// Left empty: the provider owns the value, so there is nothing to clear and no change
        /// signal is sent.
        /// </summary>
        public override void ResetFilter()
        {
        }

        protected override void WhenActivated(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Values arriving while the view model is not activated are not bound; each activation
            // subscribes again, so what appears first then depends on how the provider replays
            // values.
            _valueProvider.BindTo(this, t => t.Value, SchedulerProvider.MainThreadScheduler).DisposeWith(disposables);
        }
    }
}

/*
 * Holds a multi-valued integer filter as an observable list of ints and reports each change of
 * that list to the base class through ValueChangedObserver. Edits to Values produce a signal only
 * after WhenActivated has subscribed. ResetFilter empties the list and then sends its own signal,
 * so a reset is reported even without that subscription.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Service.Search;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using DynamicData.Binding;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Icon;
using ReactiveUI;

namespace Presentation.ViewModel.UnifiedSearch.Filter
{
    public class IntegerMultiValueFilterViewModel : FilterViewModel
    {
        public ObservableCollection<int> Values { get; } = new ObservableCollection<int>();

        public IntegerMultiValueFilterViewModel(ILogger logger,
                                                ISchedulerProvider schedulerProvider,
                                                IEventTracker eventTracker,
                                                Presentation.Contract.ErrorTracking.IErrorTracker errorTracker,
                                                String name,
                                                IFontBasedIcon icon) : base(logger, schedulerProvider, eventTracker, errorTracker, name, icon)
        {
        }

        public override void ResetFilter()
        {
            Values.Clear();
            // While activated, Clear already signals through the subscription below, so a reset
            // reaches subscribers twice; outside activation this is the only signal.
            ValueChangedObserver.OnNext(Unit.Default);
        }

        protected override void WhenActivated(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Each add, remove, replace, move or clear becomes a bare Unit, so the base learns
            // only that the set changed, not how; the subscription ends when the activation
            // disposables are disposed.
            Values.ObserveCollectionChanges()
                  .Select(_ => Unit.Default)
                  .Subscribe(ValueChangedObserver)
                  .DisposeWith(disposables);
        }
    }
}

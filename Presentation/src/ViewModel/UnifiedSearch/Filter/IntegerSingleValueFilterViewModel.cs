/*
 * Holds a filter for one optional integer and turns each later change of Value into a bare signal
 * on the base class's ValueChangedObserver. The subscription exists only between activation and
 * disposal of its disposables. ResetFilter clears the value and always sends a signal of its own.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Service.Search;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Icon;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.UnifiedSearch.Filter
{
    public class IntegerSingleValueFilterViewModel : FilterViewModel
    {
        /// <summary>
        /// [Reactive] makes this raise property-change notifications, which WhenAnyValue below
        /// depends on; null means no value is chosen.
        /// </summary>
        [Reactive]
        public Int32? Value { get; set; }

        public IntegerSingleValueFilterViewModel(ILogger logger,
                                                 ISchedulerProvider schedulerProvider,
                                                 IEventTracker eventTracker,
                                                 Presentation.Contract.ErrorTracking.IErrorTracker errorTracker,
                                                 String name,
                                                 IFontBasedIcon icon) : base(logger, schedulerProvider, eventTracker, errorTracker, name, icon)
        {
        }

        public override void ResetFilter()
        {
            Value = null;
            // When activated and Value was not already null, the assignment above also signals
            // through WhenAnyValue, so subscribers then see two signals.
            ValueChangedObserver.OnNext(Unit.Default);
        }

        protected override void WhenActivated(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // WhenAnyValue emits the current value right away on subscribe; Skip(1) drops it so
            // activation alone is not reported as a change.
            this.WhenAnyValue(x => x.Value)
                .Skip(1)
                .Select(_ => Unit.Default)
                .Subscribe(ValueChangedObserver)
                .DisposeWith(disposables);
        }
    }
}

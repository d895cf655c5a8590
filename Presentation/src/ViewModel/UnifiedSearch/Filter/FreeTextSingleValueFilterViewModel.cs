/*
 * A filter whose value is a single typed string. While the view model is active, each change to
 * Value pushes a Unit into the inherited value-changed stream. ResetFilter sets Value to null and
 * always signals.
 */
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Icon;

namespace Presentation.ViewModel.UnifiedSearch.Filter
{
    public class FreeTextSingleValueFilterViewModel : FilterViewModel
    {
        public FreeTextSingleValueFilterViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, string name, IFontBasedIcon icon) : base(logger, schedulerProvider, eventTracker, errorTracker, name, icon)
        {
        }


        [Reactive]
        public string Value { get; set; }


        public override void ResetFilter()
        {
            // If Value was already null, nothing changes and only the explicit push below signals.
            // Otherwise an active view model sends listeners two signals.
            Value = null;
            ValueChangedObserver.OnNext(Unit.Default);
        }

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // The current value is skipped again on every activation. Assigning an equal string
            // raises no change, because the property only notifies when the value differs.
            this.WhenAnyValue(x => x.Value)
                .Skip(1)                                          // ignore the first change since it is initialisation
                .Select(_ => Unit.Default)
                .Subscribe(ValueChangedObserver)
                .DisposeWith(disposables);
        }
    }
}

/*
 * Editor for a decimal condition value held as a nullable double. Each assignment to Value after
 * construction, whether from binding or from a subclass, is sent to the base class's
 * ValueChangedObserver.
 */
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor
{
    public class DecimalValueEditorViewModel : ValueEditorViewModel
    {
        public DecimalValueEditorViewModel(
                ILogger logger,
                ISchedulerProvider schedulerProvider,
                IEventTracker eventTracker,
                IErrorTracker errorTracker)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            // Skip(1) drops the initial null emitted at subscription so it isn't reported as a
            // change.
            this.WhenAnyValue(x => x.Value).Skip(1)
                .Select(_ => Unit.Default)
                .Subscribe(ValueChangedObserver)
                .DisposeWith(Disposables);
        }

        [Reactive]
        public double? Value { get; set; }
    }
}

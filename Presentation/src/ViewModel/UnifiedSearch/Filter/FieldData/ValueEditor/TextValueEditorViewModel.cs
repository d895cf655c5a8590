/*
 * Holds a free-text filter value and reports each edit after the first to the base class's
 * ValueChangedObserver.
 */
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor
{
    public class TextValueEditorViewModel : ValueEditorViewModel
    {
        public TextValueEditorViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker) 
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            // Skip(1) drops the value WhenAnyValue emits at subscription, so only later
            // assignments to Value count as changes.
            this.WhenAnyValue(x => x.Value)
                .Skip(1)
                .Select(_ => Unit.Default)
                .Subscribe(ValueChangedObserver)
                .DisposeWith(Disposables);
        }

        [Reactive] public string Value { get; set; }
    }
}

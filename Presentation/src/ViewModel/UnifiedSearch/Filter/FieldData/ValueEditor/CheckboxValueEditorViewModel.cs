/*
 * Editor for a true/false condition value: IsChecked holds the value, ChangeValueCommand flips it,
 * and every later change is reported to the base class's ValueChangedObserver.
 */
using System;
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
    public class CheckboxValueEditorViewModel : ValueEditorViewModel
    {
        private readonly ReactiveCommand<Unit, Unit> _changeValueCommand;
        
        public CheckboxValueEditorViewModel(
            ILogger logger, 
            ISchedulerProvider schedulerProvider, 
            IEventTracker eventTracker, 
            IErrorTracker errorTracker)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            // Skip(1) drops the value WhenAnyValue emits on subscription, so the initial false is
            // not reported as a change.
            this.WhenAnyValue(x => x.IsChecked).Skip(1).Select(_ => Unit.Default)
                .Subscribe(ValueChangedObserver)
                .DisposeWith(Disposables);
            
            _changeValueCommand = ReactiveCommand.Create(() =>
            {
                Logger.Debug("Change value command exec");
                IsChecked = !IsChecked;
            });
        }

        [Reactive]
        public bool IsChecked { get; internal set; }
        public ReactiveCommand<Unit, Unit> ChangeValueCommand => _changeValueCommand;
    }
}

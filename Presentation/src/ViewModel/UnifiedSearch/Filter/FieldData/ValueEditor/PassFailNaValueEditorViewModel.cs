/*
 * Editor for a pass/fail/n.a. value that the user steps through with a command instead of picking
 * from a list. Each run of ChangeValueCommand replaces Value with Value.GetNextValue(), and the
 * Value subscription reports every change after the initial one to ValueChangedObserver.
 */
using System;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension.Entity.Common;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Reactive;
using System.Reactive.Linq;
using Presentation.ViewModel.Common;
using System.Reactive.Disposables;

namespace Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor
{
    public class PassFailNaValueEditorViewModel : ValueEditorViewModel
    {
        private readonly ReactiveCommand<Unit, Unit> _changeValueCommand;

        [Reactive] public PassFailNa Value { get; internal set; }

        public ReactiveCommand<Unit, Unit> ChangeValueCommand { get { return _changeValueCommand; } }

        public PassFailNaValueEditorViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker
        )
            :
            base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            // Skip(1) ignores the value emitted on subscription, so only later changes to Value,
            // such as those made by the command, are reported.
            this
            .WhenAnyValue(x => x.Value)
            .Skip(1)
            .Select(_ => Unit.Default)
            .Subscribe(ValueChangedObserver)
            .DisposeWith(Disposables);

            _changeValueCommand = ReactiveCommand.Create(() =>
            {
                Logger.Debug("Change value command exec");

                Value = Value.GetNextValue();
            });
        }
    }
}

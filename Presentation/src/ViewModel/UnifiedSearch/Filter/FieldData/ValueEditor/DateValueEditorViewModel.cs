/*
 * Keeps a nullable date in an inner reactive container, shows it as formatted text in Date, and
 * tells the base class when it changes. The constructor sets up two WhenAnyValue streams on the
 * container's Value: one passes every change after the first to ValueChangedObserver, and the
 * other formats the value and binds it to Date on the main-thread scheduler. ChangeDateCommand
 * opens the picker with the current value preset and writes the result back into the container,
 * which fires both streams again. Both subscriptions are added to the base Disposables.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ApplicationService.Contract.DataInput;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Formatter.DateTime;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor
{
    /// <summary>
    /// Holds a nullable date, shows it formatted and lets the user pick or clear it.
    /// </summary>
    public class DateValueEditorViewModel : ValueEditorViewModel
    {
        private readonly PropertyIsolationContainer _propertyIsolationContainer;
        private readonly ReactiveCommand<Unit, Unit> _changeDateCommand;
        private readonly IDateTimeInputService _dateTimeInputService;
        private readonly IDateFormatter _dateFormatter;

        public DateValueEditorViewModel(
                ILogger logger,
                ISchedulerProvider schedulerProvider,
                IEventTracker eventTracker,
                IErrorTracker errorTracker,
                IDateTimeInputService dateTimeInputService,
                IDateFormatter dateFormatter)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            dateTimeInputService.AssertNotNull(nameof(dateTimeInputService));
            dateFormatter.AssertNotNull(nameof(dateFormatter));
            _dateTimeInputService = dateTimeInputService;
            _dateFormatter = dateFormatter;
            // The container must exist before the subscriptions below, because both streams read
            // its Value.
            _propertyIsolationContainer = new PropertyIsolationContainer();
            // Skip(1) drops the initial null emitted on subscribe, so only real edits are
            // reported.
            this.WhenAnyValue(x => x._propertyIsolationContainer.Value).Skip(1)
                .Select(_ => Unit.Default)
                .Subscribe(ValueChangedObserver)
                .DisposeWith(Disposables);

            // A null value formats as null, so the display shows an empty text.
            this.WhenAnyValue(x => x._propertyIsolationContainer.Value)
                .Select(d =>
                {
                    if (!d.HasValue) return null;
                    // The formatter gets the full DateTime, so it decides whether any time part is
                    // shown.
                    return _dateFormatter.Format(d.Value);
                })
                .BindTo(this, t => t.Date, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(Disposables);

            // Reset clears the value; any other action keeps the current one.
            _changeDateCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                Logger.Debug("Change date command exec");
                // When no date is set, the preset is null, so the picker opens with no preset
                // value.
                var result = await _dateTimeInputService.PickDateTimeAsync(new DateTimeInputConfiguration.Builder
                {
                    InputMode = DateTimeInputMode.Date,
                    PresetValue = _propertyIsolationContainer.Value
                }.Build());

                // Only Clear and Set change the container, so any other action sends no change
                // notification and leaves Date as it is.
                if (result.Action == DataInputResultAction.Clear)
                {
                    _propertyIsolationContainer.Value = null;
                }
                else if (result.Action == DataInputResultAction.Set)
                {
                    // The picked value is stored as returned, with no trimming of its time part.
                    _propertyIsolationContainer.Value = result.Value;
                }
            });
        }

        /// <summary>
        /// Date is written only by the binding from the container, and the private setter keeps
        /// callers from setting text that disagrees with Value.
        /// </summary>
        [Reactive]
        public string Date { get; private set; }
        /// <summary>
        /// Setting Value through this container has the same effect as the command, because both
        /// streams observe it.
        /// </summary>
        internal PropertyIsolationContainer PropertyContainer => _propertyIsolationContainer;
        public ReactiveCommand<Unit, Unit> ChangeDateCommand => _changeDateCommand;

        internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive]
            public DateTime? Value { get; set; }
        }
    }
}

/*
 * Editor for a date-and-time condition value. The value lives as a nullable DateTime in the nested
 * PropertyIsolationContainer, which is exposed internally as PropertyContainer. One subscription
 * reports changes to that value to the base class's ValueChangedObserver. Another formats the
 * value into the DateTime display string on the main thread. ChangeDateTimeCommand opens the
 * date-time input service, preset with the current value, and writes the result back, which drives
 * both subscriptions.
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
using DynamicData.Binding;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Formatter.DateTime;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor
{
    public class DateTimeValueEditorViewModel : ValueEditorViewModel
    {
        private readonly PropertyIsolationContainer _propertyIsolationContainer;
        private readonly ReactiveCommand<Unit, Unit> _changeDateTimeCommand;
        private readonly IDateTimeInputService _dateTimeInputService;
        private readonly IDateTimeFormatter _dateTimeFormatter;

        public DateTimeValueEditorViewModel(
                ILogger logger,
                ISchedulerProvider schedulerProvider,
                IEventTracker eventTracker,
                IErrorTracker errorTracker,
                IDateTimeInputService dateTimeInputService,
                IDateTimeFormatter dateTimeFormatter)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            dateTimeInputService.AssertNotNull(nameof(dateTimeInputService));
            dateTimeFormatter.AssertNotNull(nameof(dateTimeFormatter));
            _dateTimeInputService = dateTimeInputService;
            _dateTimeFormatter = dateTimeFormatter;
            _propertyIsolationContainer = new PropertyIsolationContainer();
            // Skip(1) ignores the value emitted at subscription, so only later assignments count
            // as changes.
            this.WhenAnyValue(x => x._propertyIsolationContainer.Value).Skip(1)
                .Select(_ => Unit.Default)
                .Subscribe(ValueChangedObserver)
                .DisposeWith(Disposables);

            this.WhenAnyValue(x => x._propertyIsolationContainer.Value)
                .Select(d =>
                {
                    // An empty value is shown as a null string rather than as a formatted date.
                    if (!d.HasValue) return null;
                    return _dateTimeFormatter.Format(d.Value);
                })
                .BindTo(this, t => t.DateTime, SchedulerProvider.MainThreadScheduler)
                .DisposeWith(Disposables);

            _changeDateTimeCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                Logger.Debug("Change datetime command exec");
                var result = await _dateTimeInputService.PickDateTimeAsync(new DateTimeInputConfiguration.Builder
                {
                    InputMode = DateTimeInputMode.DateTime,
                    PresetValue = _propertyIsolationContainer.Value
                }.Build());

                // Clear empties the value; any action other than Clear or Set leaves it as it was.
                if (result.Action == DataInputResultAction.Clear)
                {
                    _propertyIsolationContainer.Value = null;
                }
                else if (result.Action == DataInputResultAction.Set)
                {
                    // Seconds and smaller parts are dropped: a pick of 14:37:52 on some date is
                    // stored as that date at 14:37:00.
                    var (datePart, timePart) = (result.Value.Date, result.Value.TimeOfDay);
                    _propertyIsolationContainer.Value = 
                        datePart.Add(new TimeSpan(timePart.Hours, timePart.Minutes, 0));
                }
            });
        }

        [Reactive]
        public string DateTime { get; private set; }
        internal PropertyIsolationContainer PropertyContainer => _propertyIsolationContainer;
        public ReactiveCommand<Unit, Unit> ChangeDateTimeCommand => _changeDateTimeCommand;

        /// <summary>
        /// Reactive holder for the raw value; setting Value raises change notifications, which the
        /// two WhenAnyValue chains above follow through _propertyIsolationContainer.Value.
        /// </summary>
        internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive]
            public DateTime? Value { get; set; }
        }
    }
}

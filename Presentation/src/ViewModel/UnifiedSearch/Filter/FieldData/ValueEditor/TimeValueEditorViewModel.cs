/*
 * Lets the user pick a time of day and shows it as formatted text. The chosen TimeSpan lives in a
 * nested reactive container. One subscription reports each change after the first to the base
 * class's ValueChangedObserver. Another formats the value with the injected ITimeFormatter into
 * Time on the main thread scheduler, giving null when no time is set. ChangeTimeCommand opens a
 * time picker preset with the current value, then stores the picked hours and minutes, or clears
 * the value on cancel.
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
    public class TimeValueEditorViewModel : ValueEditorViewModel
    {
        private readonly PropertyIsolationContainer _propertyIsolationContainer;
        private readonly ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> _changeTimeCommand;
        private readonly IDateTimeInputService _dateTimeInputService;
        private readonly ITimeFormatter _timeFormatter;
        
        public TimeValueEditorViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, 
            IErrorTracker errorTracker, IDateTimeInputService dateTimeInputService, ITimeFormatter timeFormatter) 
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            dateTimeInputService.AssertNotNull(nameof(dateTimeInputService));
            timeFormatter.AssertNotNull(nameof(timeFormatter));

            _dateTimeInputService = dateTimeInputService;
            _timeFormatter = timeFormatter;

            _propertyIsolationContainer = new PropertyIsolationContainer();

            // Skip(1) ignores the value emitted at subscription, so only real edits count as
            // changes.
            this.WhenAnyValue(x => x._propertyIsolationContainer.Value)
                .Skip(1)
                .Select(_ => Unit.Default)
                .Subscribe(ValueChangedObserver)
                .DisposeWith(Disposables);
            
            // The initial null passes through here, so Time starts as null until a value is
            // stored.
            this.WhenAnyValue(x => x._propertyIsolationContainer.Value)
                .Select(d => d.HasValue ? _timeFormatter.Format(d.Value) : null)
                .BindTo(this, t => t.Time, SchedulerProvider.MainThreadScheduler).DisposeWith(Disposables);
            
            _changeTimeCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                Logger.Debug("Change time command exec");

                // The preset joins today's date with the stored time, so a stored 14:30 becomes
                // today at 14:30; with nothing stored, the picker gets no preset.
                var result = await _dateTimeInputService.PickDateTimeAsync(new DateTimeInputConfiguration.Builder
                {
                    InputMode = DateTimeInputMode.Time,
                    PresetValue = _propertyIsolationContainer.Value == null ? null : (DateTime?)DateTime.Now.Date.Add(_propertyIsolationContainer.Value.Value)
                }.Build());

                // Cancel clears the value instead of keeping the old one, and any action other
                // than Cancel or Set changes nothing.
                if (result.Action == DataInputResultAction.Cancel)
                    _propertyIsolationContainer.Value = null;
                else if (result.Action == DataInputResultAction.Set)
                {
                    // Only hours and minutes are kept: a picked 09:15:42 is stored as 09:15:00,
                    // and the date part of the result is ignored.
                    var time = result.Value.TimeOfDay;
                    _propertyIsolationContainer.Value = new TimeSpan(time.Hours, time.Minutes, 0);
                }
            });
        }
        
        [Reactive] public string Time { get; private set; }
        
        internal PropertyIsolationContainer PropertyContainer => _propertyIsolationContainer;

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ChangeTimeCommand => _changeTimeCommand;
        
        internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            /// <summary>
            /// Null means no time is selected, and Time then shows null.
            /// </summary>
            [Reactive] public TimeSpan? Value { get; set; }
        }
    }
}

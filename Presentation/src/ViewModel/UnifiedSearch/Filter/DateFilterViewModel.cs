/*
 * Date-range filter that keeps an optional from and to date in a nested reactive container. Each
 * change command opens the date picker preset to the stored day. Set stores the picked day and
 * Cancel clears it. While activated, each stored date is formatted into the FromDate or ToDate
 * display string on the main thread, with an empty string when no date is set. Any later change to
 * either date is forwarded to ValueChangedObserver, and ResetFilter clears both dates and signals.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ApplicationService.Contract.DataInput;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Formatter.DateTime;
using Presentation.Contract.Icon;
using Presentation.Resources.i18n;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.UnifiedSearch.Filter
{
	public class DateFilterViewModel : FilterViewModel
	{
		private readonly ReactiveCommand<Unit, Unit> _changeFromDateCommand;
		private readonly ReactiveCommand<Unit, Unit> _changeToDateCommand;
        private readonly IDateTimeInputService _dateTimeInputService;
        private readonly IDateFormatter _dateFormatter;
        /// <summary>
        /// Holds the real nullable dates. FromDate and ToDate on this class are only their
        /// formatted text.
        /// </summary>
        private readonly PropertyIsolationContainer _propertyIsolationContainer;
        
        /// <summary>
        /// Display text for the from date, filled from the container by the binding set up in
        /// WhenActivated.
        /// </summary>
        [Reactive]
		public string FromDate { get; private set; }

        [Reactive]
		public string ToDate { get; private set; }

		public DateFilterViewModel(
			ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            string name,
            IFontBasedIcon icon,
            IDateTimeInputService dateTimeInputService,
            IDateFormatter dateFormatter) : base(logger, schedulerProvider, eventTracker, errorTracker, name, icon)
        {
            dateTimeInputService.AssertNotNull(nameof(dateTimeInputService));
            dateFormatter.AssertNotNull(nameof(dateFormatter));

            _dateTimeInputService = dateTimeInputService;
            _dateFormatter = dateFormatter;
            _propertyIsolationContainer = new PropertyIsolationContainer();
            _changeFromDateCommand = ReactiveCommand.CreateFromTask(
				async () =>
				{
					Logger.Debug("ChangeFromDateCommand exec...");
					var result = await _dateTimeInputService.PickDateTimeAsync(new DateTimeInputConfiguration.Builder
					{
                        InputMode = DateTimeInputMode.Date,
                        Title = Strings.UnifiedSearchDateFilterFromTitle,
                        PresetValue = _propertyIsolationContainer.FromDate?.Date
					}.Build());
                    // Cancel clears the stored date rather than keeping it, so the user can remove
                    // a date bound through the picker. Any action other than Cancel or Set leaves
                    // the value unchanged.
                    if(result.Action == DataInputResultAction.Cancel) 
                    {
                        _propertyIsolationContainer.FromDate = null;
                    }
                    if(result.Action == DataInputResultAction.Set) 
                    {
                        // Only the day part is kept: a value picked at 14:30 is stored at 00:00 of
                        // the same day.
                        _propertyIsolationContainer.FromDate = result.Value.Date;
                    }
				});
            _changeToDateCommand = ReactiveCommand.CreateFromTask(
                async () =>
				{
					Logger.Debug("ChangeToDateCommand exec...");
					var result= await _dateTimeInputService.PickDateTimeAsync(new DateTimeInputConfiguration.Builder
					{
                        InputMode = DateTimeInputMode.Date,
                        Title = Strings.UnifiedSearchDateFilterToTitle,
                        PresetValue = _propertyIsolationContainer.ToDate?.Date
					}.Build());
                    if(result.Action == DataInputResultAction.Cancel) 
                    {
                        _propertyIsolationContainer.ToDate = null;
                    }
                    if(result.Action == DataInputResultAction.Set) 
                    {
                        _propertyIsolationContainer.ToDate = result.Value.Date;
                    }
				});  
        }

        protected override void WhenActivated(System.Reactive.Disposables.CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // A null date becomes an empty string; otherwise _dateFormatter produces the text.
            // ObserveOn puts the update of the bound property on the main thread.
            this.WhenAnyValue(x => x._propertyIsolationContainer.FromDate).Select(d => d.HasValue ? _dateFormatter.Format(d.Value) : string.Empty).ObserveOn(SchedulerProvider.MainThreadScheduler).BindTo(this, t => t.FromDate).DisposeWith(disposables);
            this.WhenAnyValue(x => x._propertyIsolationContainer.ToDate).Select(d => d.HasValue ? _dateFormatter.Format(d.Value) : string.Empty).ObserveOn(SchedulerProvider.MainThreadScheduler).BindTo(this, t => t.ToDate).DisposeWith(disposables);

            // WhenAnyValue emits the current value on subscription, so Skip(1) on each side keeps
            // activation itself from reporting a change. After that, a change to either date
            // yields one Unit.
            this.WhenAnyValue(x => x._propertyIsolationContainer.FromDate).Skip(1).Merge(this.WhenAnyValue(x => x._propertyIsolationContainer.ToDate).Skip(1)).Select(_ => Unit.Default).Subscribe(ValueChangedObserver).DisposeWith(disposables);
        }

		public ReactiveCommand<Unit, Unit> ChangeFromDateCommand => _changeFromDateCommand;

		public ReactiveCommand<Unit, Unit> ChangeToDateCommand => _changeToDateCommand;

		internal PropertyIsolationContainer PropertyContainer => _propertyIsolationContainer;

        /// <summary>
        /// Setting a property that is already null raises no change, so the explicit OnNext makes
        /// sure a reset always produces one signal.
        /// </summary>
        public override void ResetFilter()
        {
            _propertyIsolationContainer.FromDate = null;
            _propertyIsolationContainer.ToDate = null;
            ValueChangedObserver.OnNext(Unit.Default);
        }

        /// <summary>
        /// Being a ReactiveObject lets WhenAnyValue observe the nested FromDate and ToDate paths
        /// through _propertyIsolationContainer.
        /// </summary>
        internal class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive]
            public DateTime? FromDate {get; set;}

            [Reactive]
            public DateTime? ToDate {get; set;}
        }
    }
}

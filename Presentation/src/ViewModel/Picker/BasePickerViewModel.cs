/*
 * Drives a picker screen that holds one selected value and turns user actions into DataInputResult
 * values: close sends Cancel, clear sends Clear, and set sends Set with a value. Every result goes
 * through one subject, which feeds ActionObservable for the owner and also pops this picker from
 * the navigation stack. SelectValue records SelectedValue and then emits on ValueSelected. If the
 * options allow it, that emission confirms the value at once; otherwise SetCommand confirms
 * whatever SelectedValue holds. The options also supply the title, a throttled sink for filter
 * text, and an outside dismiss stream.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Common.Extension;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Provider;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Reactive;

#nullable enable
namespace Presentation.ViewModel.Picker
{
    public abstract class BasePickerViewModel<TValue> : BaseViewModel
    {
        private readonly IConstantProvider _constantProvider;
        private readonly INavigationService _navigationService;
        private readonly IPickerOptions _pickerOptions;
        private readonly Subject<Unit> _pickerWillDismissSubject;
        private readonly Subject<TValue> _valueSelectedSubject;
        /// <summary>
        /// Carries each action result; read by ActionObservable and by the subscription that pops
        /// the picker.
        /// </summary>
        private readonly ISubject<DataInputResult<TValue>> _actionSubject;

        /// <summary>
        /// A null pickerOptions falls back to the default single-value options. Every action
        /// (cancel, clear or set) is emitted on ActionObservable and closes the picker.
        /// </summary>
        protected BasePickerViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker,
            IErrorTracker errorTracker, IConstantProvider constantProvider, INavigationService navigationService,
            IPickerOptions? pickerOptions) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            _constantProvider = constantProvider.AssertNotNull(nameof(constantProvider));
            _navigationService = navigationService.AssertNotNull(nameof(navigationService));
            _pickerOptions = pickerOptions ?? PickerOptions.Default();

            // Not disposed with the picker: the owner's dismiss stream may still tell it once the picker has
            // popped itself (and been disposed) after an action.
            _pickerWillDismissSubject = new Subject<Unit>();
            _valueSelectedSubject = new Subject<TValue>().DisposeWith(Disposables);
            _actionSubject = new Subject<DataInputResult<TValue>>();

            // Title and SupportsFiltering are taken once from the options; SupportsFiltering is
            // true only when a filtering observer was given.
            Title = _pickerOptions.Title;
            SupportsFiltering = _pickerOptions.FilteringObserver != null;

            _closeCommand = ReactiveCommand.Create(HandleExitAction);
            // The enabled state is a single constant value, so whether Clear can run is fixed for
            // the picker's lifetime.
            _clearCommand = ReactiveCommand.Create(HandleClearAction, Observable.Return(_pickerOptions.AllowClearAction));
            // Takes the value to confirm. Both automatic confirmation and SetCommand end here, so
            // both log and emit the same way.
            _setCommandInternal = ReactiveCommand.Create<TValue>(HandleSetAction);
            // Takes no parameter and confirms the current SelectedValue.
            _setCommand = ReactiveCommand.Create(HandleSetCommand);
            _selectValueCommand = ReactiveCommand.Create<TValue>(SelectValue);

            // A pick confirms the value at once when the options ask for it.
            if (_pickerOptions.SetWhenValueSelected)
            {
                ValueSelected.InvokeCommand(_setCommandInternal).DisposeWith(Disposables);
            }

            // Typed filter text reaches the owner of the options once typing pauses.
            if (_pickerOptions.FilteringObserver != null)
            {
                // Skip(1) drops the value WhenAnyValue reports on subscription, so only changes
                // are forwarded. Throttle then passes only the last text after a pause. A null set
                // on dismiss counts as a change too.
                this.WhenAnyValue(x => x.FilterText)
                    .Skip(1)
                    .Throttle(_constantProvider.TextInputFilteringThrottleTimeSpan)
                    .Subscribe(_pickerOptions.FilteringObserver.OnNext)
                    .DisposeWith(Disposables);
            }

            // Any action result, whatever its kind, leads to popping this picker.
            _actionSubject.Select(_ => Unit.Default).Subscribe(HandleValueSelected).DisposeWith(Disposables);

            // The owner's dismiss stream announces the picker's closing, and may empty the filter.
            _pickerOptions.DismissObservable?
                .Subscribe(_ =>
                {
                    // The announcement goes out before the filter text is reset.
                    _pickerWillDismissSubject.OnNext(Unit.Default);

                    if (_pickerOptions.ClearFilteringWhenDismiss)
                    {
                        FilterText = null;
                    }
                })
                .DisposeWith(Disposables);
        }

        /// <summary>
        /// SelectedValue is set before ValueSelected fires, so anything reacting to the emission,
        /// including automatic confirmation, already sees the new value.
        /// </summary>
        public void SelectValue(TValue value)
        {
            SelectedValue = value;
            _valueSelectedSubject.OnNext(value);
        }

        [Reactive] public bool IsShown { get; set; }
        [Reactive] public string? Title { get; private set; }
        [Reactive] public string? FilterText { get; set; }
        public bool SupportsFiltering { get; private set; }
        /// <summary>
        /// Holds default(TValue) until the first selection; running SetCommand before any pick
        /// sends Set with that default.
        /// </summary>
        public TValue SelectedValue { get; private set; }
        public ReactiveCommand<Unit, Unit> CloseCommand => _closeCommand;
        public ReactiveCommand<Unit, Unit> ClearCommand => _clearCommand;
        public ReactiveCommand<Unit, Unit> SetCommand => _setCommand;
        public ReactiveCommand<TValue, Unit> SelectValueCommand => _selectValueCommand;

        public IObservable<TValue> ValueSelected => _valueSelectedSubject.AsObservable();
        public IObservable<Unit> PickerWillDismiss => _pickerWillDismissSubject.AsObservable();

        /// <summary>
        /// Null results are filtered out here but not in the pop subscription made in the
        /// constructor.
        /// </summary>
        internal IObservable<DataInputResult<TValue>> ActionObservable => _actionSubject.Where(x => x != null).AsObservable();

        private readonly ReactiveCommand<Unit, Unit> _closeCommand;
        private readonly ReactiveCommand<Unit, Unit> _clearCommand;
        private readonly ReactiveCommand<Unit, Unit> _setCommand;
        private readonly ReactiveCommand<TValue, Unit> _setCommandInternal;
        private readonly ReactiveCommand<TValue, Unit> _selectValueCommand;
        
        /// <summary>
        /// Records a "Back" user event, then sends Cancel, which also closes the picker.
        /// </summary>
        private void HandleExitAction()
        {
            EventTracker.UserEvent("Back");
            _actionSubject.OnNext(DataInputResult<TValue>.Cancel);
        }

        private void HandleClearAction()
        {
            EventTracker.UserEvent("Clear");
            _actionSubject.OnNext(DataInputResult<TValue>.Clear);
        }

        /// <summary>
        /// The event name uses the value's ToString; for an option with Text "Red" it reads "Pick {
        /// Red }".
        /// </summary>
        private void HandleSetAction(TValue value)
        {
            EventTracker.UserEvent($"Pick {value}");
            _actionSubject.OnNext(DataInputResult<TValue>.Set(value));
        }

        /// <summary>
        /// Wraps the current SelectedValue in a one-element stream and feeds it to the internal set
        /// command.
        /// </summary>
        private void HandleSetCommand() => Observable
            .Return(SelectedValue)
            .InvokeCommand(this, t => t._setCommandInternal);

        /// <summary>
        /// The navigation service is asked to pop this view model; the false argument is passed as
        /// given.
        /// </summary>
        private void HandleValueSelected(Unit _)
        {
            Logger.Debug("Should close!");
            _navigationService.PopNavigationStackAsync(this, false);
        }

        private TValue HandleFilteringObserver(TValue _) => SelectedValue;

        /// <summary>
        /// Default single-value settings: picking a value confirms it, clearing is off, and the
        /// filter is emptied on dismiss.
        /// </summary>
        private readonly struct PickerOptions : IPickerOptions
        {
            public string? Title { get; }
            public IObserver<string>? FilteringObserver { get; }
            public IObservable<Unit>? DismissObservable { get; }
            public bool AllowClearAction { get; }
            public bool SetWhenValueSelected { get; }
            public bool ClearFilteringWhenDismiss { get; }

            private PickerOptions(string? title, IObserver<string>? filteringObserver, IObservable<Unit>? dismissObservable,
                bool allowClearAction, bool setWhenValueSelected, bool clearFilteringWhenDismiss)
            {
                Title = title;
                FilteringObserver = filteringObserver;
                DismissObservable = dismissObservable;
                AllowClearAction = allowClearAction;
                SetWhenValueSelected = setWhenValueSelected;
                ClearFilteringWhenDismiss = clearFilteringWhenDismiss;
            }

            public static PickerOptions Default() => From();
            
            public static PickerOptions From(string? title = null, IObserver<string>? filteringObserver = null,
                IObservable<Unit>? dismissObservable = null, bool allowClearAction = false, bool setWhenValueSelected = true,
                bool clearFilteringWhenDismiss = true)
                => new PickerOptions(title, filteringObserver, dismissObservable, allowClearAction, setWhenValueSelected,
                    clearFilteringWhenDismiss);
        }
    }
}

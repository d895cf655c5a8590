/*
 * A picker view model base that lets the user choose a drawing and then a location on it, either
 * from modal list pickers or by picking inside a plan viewer, and reports a result of type TValue
 * to whoever subscribes. The mutable selection state lives in a nested PropertyIsolationContainer:
 * the selected drawing, the selected location option and a collection of TSelection values.
 * Drawings flow from the delegate into one source list. Whenever the selected drawing changes,
 * that drawing's locations are loaded into a second source list, which feeds both the location
 * picker and the plan viewer. Subclasses supply when a value may be set, how it is set, the
 * conversions between TSelection and ILocationSelectionViewModel, and the plan viewer itself,
 * while the commands push Cancel and Clear results into a subject that starts out holding null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Location;
using Business.Contract.Service.Drawing;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.Context;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Service.PlanViewer;
using Presentation.Implementation.Context;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.Extension;
using Presentation.Extension.Entity.Location;
using Presentation.Resources.i18n;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using DynamicData;
using DynamicData.Binding;
using EntitySynchronizer.Contract.Entity;
using Action = Presentation.Contract.Service.PlanViewer.Action;

namespace Presentation.ViewModel.Picker.Location
{
    /// <summary>
    /// TValue is the type of the result delivered through ActionObservable. TSelection is the
    /// element type of IsolationContainer.SelectedValues, which subclasses convert to and from
    /// ILocationSelectionViewModel for display and removal.
    /// </summary>
    public abstract class BaseLocationOnDrawingPickerViewModel<TPickerOptions, TValue, TSelection> :
        ActivableBaseViewModel,
        ILocationOnDrawingPickerViewModel
        where TPickerOptions : ILocationPickerOptions
    {
        #region Attributes

        private readonly INavigationService _navigationService;
        private readonly ILocationOnDrawingPickerViewModelDelegate _locationOnDrawingPickerViewModelDelegate;
        private readonly IPlanViewerNavigationService _planViewerNavigationService;
        private readonly Func<ReadOnlyObservableCollection<IGrouping<string, DrawingOptionViewModel>>, GroupedPickerViewModel.GroupedPickerOptions?, GroupedPickerViewModel<DrawingOptionViewModel>> _drawingPickerViewModelFactory;
        private readonly Func<ReadOnlyObservableCollection<LocationOptionViewModel>, PickerViewModel.PickerOptions?, PickerViewModel<LocationOptionViewModel>> _locationPickerViewModelFactory;
        private readonly TPickerOptions _pickerOptions;
        /// <summary>
        /// Each drawing aggregate is paired with a leaf flag. The first entry flagged as a leaf
        /// becomes the default selected drawing every time this list changes.
        /// </summary>
        private readonly SourceList<(IDrawingAggregate aggregate, bool isLeafDrawing)> _drawingSourceList;
        /// <summary>
        /// Holds the locations of the currently selected drawing only. It is cleared and rebound
        /// each time the selected drawing's Id changes, and it feeds both the location picker and
        /// the plan viewer's location provider.
        /// </summary>
        private readonly SourceList<LocationOptionViewModel> _locationSourceList;
        /// <summary>
        /// Built from InitSelectedValues, so the abstract ConvertToLocationSelection pipeline is
        /// only created when SelectedValues is first read, not during construction.
        /// </summary>
        private readonly Lazy<ReadOnlyObservableCollection<ILocationSelectionViewModel>> _lazySelectedValues;
        private readonly ReactiveCommand<Unit, Unit> _cancelCommand;
        private readonly ReactiveCommand<Unit, Unit> _clearCommand;
        private readonly ReactiveCommand<Unit, Unit> _setCommand;
        private readonly ReactiveCommand<Unit, Unit> _changeDrawingCommand;
        private readonly ReactiveCommand<Unit, Unit> _changeLocationCommand;
        private readonly ReactiveCommand<SelectionMode, Unit> _setSelectionModeCommand;
        /// <summary>
        /// Seeded with null so it always has a current value. ActionObservable filters that seed
        /// out, and being a BehaviorSubject, a late subscriber still receives the last real result.
        /// </summary>
        private readonly ISubject<DataInputResult<TValue>> _actionSubject;
        /// <summary>
        /// A ReactiveObject with [Reactive] properties, so WhenAnyValue paths such as
        /// x._propertyIsolationContainer.SelectedDrawing react to its changes. This is the single
        /// place where the selection state is shared between commands and subscriptions.
        /// </summary>
        private readonly PropertyIsolationContainer _propertyIsolationContainer;
        private readonly ReactiveCommand<ILocationSelectionViewModel, Unit> _removeSelectedLocationCommand;

        #endregion

        #region Properties

        [Reactive]
        public string Title { get; private set; }

        [Reactive]
        public PlanViewerControlViewModel PlanViewerControlViewModel { get; private set; }

        [Reactive]
        public bool IsShown { get; set; }

        [Reactive]
        public string SelectedDrawingName { get; private set; }

        [Reactive]
        public string SelectedLocationName { get; private set; }

        /// <summary>
        /// Initialised to true in the constructor. Subclasses may turn it off through the protected
        /// setter.
        /// </summary>
        [Reactive]
        public bool ShowDrawingAndLocationPickers { get; protected set; }

        /// <summary>
        /// Reading this property the first time runs InitSelectedValues through the lazy wrapper.
        /// </summary>
        public ReadOnlyObservableCollection<ILocationSelectionViewModel> SelectedValues => _lazySelectedValues.Value;

        /// <summary>
        /// Starts from Options.SelectionMode. Afterwards it changes only through
        /// SetSelectionModeCommand or a subclass.
        /// </summary>
        [Reactive]
        public SelectionMode SelectionMode { get; protected set; }

        [Reactive]
        public string SelectedValuesTitle { get; protected set; }

        protected INavigationService NavigationService => _navigationService;

        protected TPickerOptions Options => _pickerOptions;

        protected PropertyIsolationContainer IsolationContainer => _propertyIsolationContainer;

        /// <summary>
        /// Exposes the result subject as an observer only, so subclasses can push DataInputResult
        /// values without being able to subscribe through this member.
        /// </summary>
        protected IObserver<DataInputResult<TValue>> ActionObserver => _actionSubject;

        public ReactiveCommand<Unit, Unit> CancelCommand => _cancelCommand;

        public ReactiveCommand<Unit, Unit> ClearCommand => _clearCommand;

        public ReactiveCommand<Unit, Unit> SetCommand => _setCommand;

        public ReactiveCommand<Unit, Unit> ChangeDrawingCommand => _changeDrawingCommand;

        public ReactiveCommand<Unit, Unit> ChangeLocationCommand => _changeLocationCommand;

        public ReactiveCommand<SelectionMode, Unit> SetSelectionModeCommand => _setSelectionModeCommand;

        public ReactiveCommand<ILocationSelectionViewModel, Unit> RemoveSelectedLocationCommand => _removeSelectedLocationCommand;

        /// <summary>
        /// Drops the initial null seed of the BehaviorSubject, so consumers only receive Cancel,
        /// Clear or the values that subclasses push.
        /// </summary>
        internal IObservable<DataInputResult<TValue>> ActionObservable => _actionSubject.Where(x => x != null).AsObservable();

        #endregion

        #region Constructors

        public BaseLocationOnDrawingPickerViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            ILocationOnDrawingPickerViewModelDelegate locationOnDrawingPickerViewModelDelegate,
            IPlanViewerNavigationService planViewerNavigationService,
            Func<ReadOnlyObservableCollection<IGrouping<string, DrawingOptionViewModel>>, GroupedPickerViewModel.GroupedPickerOptions?, GroupedPickerViewModel<DrawingOptionViewModel>> drawingPickerViewModelFactory,
            Func<ReadOnlyObservableCollection<LocationOptionViewModel>, PickerViewModel.PickerOptions?, PickerViewModel<LocationOptionViewModel>> locationPickerViewModelFactory,
            TPickerOptions pickerOptions)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            // Null checks cover the injected services and factories. pickerOptions is stored as
            // given.
            navigationService.AssertNotNull(nameof(navigationService));
            locationOnDrawingPickerViewModelDelegate.AssertNotNull(nameof(locationOnDrawingPickerViewModelDelegate));
            planViewerNavigationService.AssertNotNull(nameof(planViewerNavigationService));
            drawingPickerViewModelFactory.AssertNotNull(nameof(drawingPickerViewModelFactory));
            locationPickerViewModelFactory.AssertNotNull(nameof(locationPickerViewModelFactory));
            _navigationService = navigationService;
            _locationOnDrawingPickerViewModelDelegate = locationOnDrawingPickerViewModelDelegate;
            _planViewerNavigationService = planViewerNavigationService;
            _drawingPickerViewModelFactory = drawingPickerViewModelFactory;
            _locationPickerViewModelFactory = locationPickerViewModelFactory;
            _pickerOptions = pickerOptions;

            // The null seed means nothing has happened yet. See ActionObservable for how it is
            // filtered out.
            _actionSubject = new BehaviorSubject<DataInputResult<TValue>>(null);
            _propertyIsolationContainer = new PropertyIsolationContainer();

            _drawingSourceList = new SourceList<(IDrawingAggregate aggregate, bool isLeafDrawing)>();
            _locationSourceList = new SourceList<LocationOptionViewModel>();

            // Only registers the factory here. The Transform into ILocationSelectionViewModel is
            // built on first read of SelectedValues.
            _lazySelectedValues = this.CreateLazyReadOnlyObservableCollection(InitSelectedValues);

            Title = _pickerOptions.Title;
            ShowDrawingAndLocationPickers = true;
            SelectionMode = Options.SelectionMode;

            // Pops the page first and only then emits Cancel, so listeners see the result after
            // the picker has left the navigation stack.
            _cancelCommand = ReactiveCommand
                                .CreateFromTask(
                                    async () =>
                                    {
                                        EventTracker.UserEvent("Back");
                                        await _navigationService.PopNavigationStackAsync();
                                        _actionSubject.OnNext(DataInputResult<TValue>.Cancel);
                                    })
                                .HandleException(this);

            // Pops the page only when the options ask to close on selection, but always emits
            // Clear. Its canExecute is a one-value observable, so AllowClearAction is read once at
            // construction and never re-evaluated.
            _clearCommand = ReactiveCommand
                                .CreateFromTask(
                                    async () =>
                                    {
                                        EventTracker.UserEvent("Clear");
                                        if (_pickerOptions.CloseWhenValueSelected)
                                        {
                                            await _navigationService.PopNavigationStackAsync();
                                        }
                                        _actionSubject.OnNext(DataInputResult<TValue>.Clear);
                                    },
                                    canExecute: Observable.Return(_pickerOptions.AllowClearAction))
                                .HandleException(this);

            // The abstract CanSetValue is handed over as a factory to
            // DeferObservableSubscriptionToFirstActivation with false as the initial value, so the
            // command starts disabled and the subclass observable is not touched in this
            // constructor.
            var canSetValue = this.DeferObservableSubscriptionToFirstActivation(() => CanSetValue, false, SchedulerProvider.MainThreadScheduler);
            _setCommand = ReactiveCommand
                                .CreateFromTask(
                                    async () =>
                                    {
                                        EventTracker.UserEvent("Set value");
                                        // Pops with deferredViewModelDispose set to false and then
                                        // awaits SetValueAsync. This means the subclass computes
                                        // and publishes its value after the page is already off
                                        // the stack.
                                        await NavigationService.PopNavigationStackAsync(deferredViewModelDispose: false);
                                        await SetValueAsync();
                                    },
                                    canExecute: canSetValue)
                                .HandleException(this);

            // Each run builds a temporary grouped and filtered copy of the drawings for a modal
            // grouped picker. Every subscription it creates goes into a local CompositeDisposable
            // that the using statement disposes when the command finishes.
            _changeDrawingCommand = ReactiveCommand
                                        .CreateFromTask(
                                            async () =>
                                            {
                                                using var disposables = new CompositeDisposable();

                                                // filteredDrawingOptionSourceList holds the grouped
                                                // rows shown by the picker. filterTextSubject starts
                                                // with an empty string, so the first build is
                                                // unfiltered.
                                                var filteredDrawingOptionSourceList = new SourceList<IGrouping<string, DrawingOptionViewModel>>();
                                                var filterTextSubject =  new BehaviorSubject<string>(string.Empty);
                                                // Binds the grouped rows on the main thread into the
                                                // read-only collection that the picker receives. A
                                                // resetThreshold of 1 makes DynamicData issue resets
                                                // rather than item-level changes for edits.
                                                _ = filteredDrawingOptionSourceList
                                                        .Connect()
                                                        .ObserveOn(SchedulerProvider.MainThreadScheduler)
                                                        .Bind(out var drawingOptionViewModelsReadOnlyObservableCollection, resetThreshold: 1)
                                                        .Subscribe()
                                                        .DisposeWith(disposables);

                                                // The factory receives the bound collection plus
                                                // options carrying the localized title and the
                                                // filter subject, so text typed in the picker flows
                                                // back through filterTextSubject.
                                                var drawingPickerViewModel = _drawingPickerViewModelFactory(
                                                   drawingOptionViewModelsReadOnlyObservableCollection,
                                                   GroupedPickerViewModel.GroupedPickerOptions.From(
                                                       Strings.LocationOnDrawingPickerSelectDrawingPickerTitle,
                                                       filterTextSubject));

                                                // The groups are rebuilt whenever the filter text
                                                // changes or the drawing list changes. In the second
                                                // case the picker's current FilterText is reused.
                                                // The rebuild matches drawing titles
                                                // case-insensitively, groups by drawing set Id,
                                                // orders groups by set Sort and drawings by their
                                                // own Sort. For example, the filter "lev" keeps
                                                // "Level 1" and "LEVEL 2" while dropping "Roof", and
                                                // an empty or null filter keeps everything.
                                                _ = Observable.Merge(
                                                        filterTextSubject,
                                                        _drawingSourceList
                                                            .Connect()
                                                            .Select(_ => drawingPickerViewModel?.FilterText))
                                                    .Subscribe(
                                                        filterText =>
                                                        {
                                                            filteredDrawingOptionSourceList
                                                                .Edit(
                                                                    l =>
                                                                    {
                                                                        // The list is cleared and refilled inside one Edit,
                                                                        // so the bound collection receives a single batch
                                                                        // per rebuild.
                                                                        l.Clear();
                                                                        l.AddRange(
                                                                            _drawingSourceList.Items.Select(x => x.aggregate.Drawing)
                                                                                .Where(d => string.IsNullOrEmpty(filterText) || d.Title.Contains(filterText, StringComparison.OrdinalIgnoreCase))
                                                                                .GroupBy(d => d.DrawingSet, LambdaEqualityComparer.Create((IDrawingSet d) => d.Id))
                                                                                .OrderBy(g => g.Key.Sort)
                                                                                .Select(g => new Grouping<string, DrawingOptionViewModel>
                                                                                {
                                                                                    Key = g.Key.Title,
                                                                                    Values =
                                                                                        g
                                                                                        .OrderBy(d => d.Sort)
                                                                                        .Select(d => new DrawingOptionViewModel(d))
                                                                                        .ToList()
                                                                                })
                                                                        );
                                                                    });
                                                        })
                                                    .DisposeWith(disposables);

                                                // The task is created before the modal is presented
                                                // so that a result emitted during presentation is
                                                // not missed. FirstAsync completes on the first
                                                // result only.
                                                var pickingTask = drawingPickerViewModel.ActionObservable.FirstAsync().ToTask();
                                                await _navigationService.PresentModalAsync(drawingPickerViewModel);
                                                var pickerResult = await pickingTask;

                                                // Cancel, Clear or any other non-Set action leaves
                                                // the current drawing selection unchanged.
                                                if (pickerResult.Action != DataInputResultAction.Set)
                                                {
                                                    return;
                                                }

                                                // Assigning the drawing triggers the
                                                // OnFirstActivation subscription, which moves the
                                                // plan viewer and reloads the locations for the new
                                                // drawing.
                                                _propertyIsolationContainer.SelectedDrawing = pickerResult.Value.Drawing;
                                            })
                                        .HandleException(this);

            // Enabled only while a drawing is selected. Like canSetValue, it starts as false and
            // is subscribed only on first activation.
            var canChangeLocation = this.DeferObservableSubscriptionToFirstActivation(() => this.WhenAnyValue(x => x._propertyIsolationContainer.SelectedDrawing).Select(d => d != null), false, SchedulerProvider.MainThreadScheduler);
            _changeLocationCommand = ReactiveCommand
                                        .CreateFromTask(
                                            async () =>
                                            {
                                                // Every subscription for this picker session is
                                                // disposed when the command completes, including the
                                                // filter and sort pipeline on _locationSourceList.
                                                using var disposables = new CompositeDisposable();

                                                var filterTextSubject =  new BehaviorSubject<string>(string.Empty);
                                                // The predicate is rebuilt for every filter text and
                                                // applied with CalculateDiff, so only rows whose
                                                // inclusion changed are added or removed. Rows are
                                                // then sorted ascending by location title. The
                                                // resetThreshold values tell DynamicData when to
                                                // emit a reset instead of individual changes.
                                                _ = _locationSourceList
                                                        .Connect()
                                                        .Filter(
                                                            filterTextSubject
                                                                .Select(filterText =>
                                                                    new Func<LocationOptionViewModel, bool>(l => string.IsNullOrEmpty(filterText) || l.Location.Title.Contains(filterText, StringComparison.OrdinalIgnoreCase))),
                                                            ListFilterPolicy.CalculateDiff)
                                                        .Sort(
                                                            SortExpressionComparer<LocationOptionViewModel>.Ascending(o => o.Location.Title),
                                                            resetThreshold: 50)
                                                        .ObserveOn(SchedulerProvider.MainThreadScheduler)
                                                        .Bind(out var locationOptionViewModelsReadOnlyObservableCollection, resetThreshold: 1)
                                                        .Subscribe()
                                                        .DisposeWith(disposables);

                                                // The location picker shares filterTextSubject with
                                                // the pipeline above, so what the user types
                                                // re-filters the bound collection.
                                                var locationPickerViewModel = _locationPickerViewModelFactory(locationOptionViewModelsReadOnlyObservableCollection, PickerViewModel.PickerOptions.From(Strings.LocationOnDrawingPickerSelectLocationPickerTitle, filterTextSubject));

                                                // Subscribes before presenting for the same reason
                                                // as the drawing picker, and takes only the first
                                                // result.
                                                var pickingTask = locationPickerViewModel.ActionObservable.FirstAsync().ToTask();
                                                await _navigationService.PresentModalAsync(locationPickerViewModel);
                                                var pickerResult = await pickingTask;

                                                // Only a Set result changes the selected location.
                                                // Any other action returns without touching the
                                                // selection.
                                                if (pickerResult.Action != DataInputResultAction.Set)
                                                {
                                                    return;
                                                }

                                                var locationOption = pickerResult.Value;
                                                // Setting the option triggers the subscription that
                                                // centers the plan viewer on this location.
                                                _propertyIsolationContainer.SelectedLocationOption = locationOption;
                                                EventTracker.UserEvent($@"Select Location {locationOption.Location.ToLogString()}");
                                            },
                                            canExecute: canChangeLocation)
                                        .HandleException(this);

            // Disabled whenever the options forbid changing the mode. Otherwise it is enabled only
            // while SelectedValues is empty: after one selection is added the count is 1, so c < 1
            // is false until that selection is removed.
            var canChangeSelectionMode = this.DeferObservableSubscriptionToFirstActivation(() =>
                    !Options.AllowChangingSelectionMode ? Observable.Return(false) : _propertyIsolationContainer.SelectedValues.ObserveCount().Select(c => c < 1),
                false,
                SchedulerProvider.MainThreadScheduler);

            _setSelectionModeCommand = ReactiveCommand.Create<SelectionMode>(
                    selectionMode =>
                    {
                        EventTracker.UserEvent($"Selection mode set to: {selectionMode}");
                        // The single location option is cleared before the mode switches, so a
                        // location chosen under the old mode does not carry over.
                        _propertyIsolationContainer.SelectedLocationOption = null;
                        SelectionMode = selectionMode;
                    },
                    canExecute: canChangeSelectionMode)
                .HandleException(this);

            _removeSelectedLocationCommand = ReactiveCommand
                                                .Create<ILocationSelectionViewModel>(
                                                    value =>
                                                    {
                                                        // The abstract conversion maps the displayed item
                                                        // back to a TSelection. A null result means there is
                                                        // nothing to remove, so the command returns without
                                                        // tracking an event.
                                                        var selection = ConvertToSelection(value);
                                                        if (selection == null)
                                                        {
                                                            return;
                                                        }

                                                        EventTracker.UserEvent($@"Removing selection: [Drawing: {value.DrawingTitle}, Location: {value.LocationTitle}]");
                                                        // ObservableCollection.Remove uses the default
                                                        // equality of TSelection and removes only the first
                                                        // match. Removing an item updates SelectedValues,
                                                        // SelectedValuesTitle and canChangeSelectionMode.
                                                        IsolationContainer.SelectedValues.Remove(selection);
                                                    })
                                                .HandleException(this);
        }

        #endregion

        #region Abstract Methods

        /// <summary>
        /// Gates SetCommand. It is only subscribed after first activation, through the deferred
        /// wrapper in the constructor.
        /// </summary>
        protected abstract IObservable<bool> CanSetValue { get; }

        /// <summary>
        /// Runs after the picker page has been popped by SetCommand. Results are expected to go out
        /// through ActionObserver.
        /// </summary>
        protected abstract Task SetValueAsync();

        protected abstract ILocationSelectionViewModel ConvertToLocationSelection(TSelection selection);

        protected abstract TSelection ConvertToSelection(ILocationSelectionViewModel locationSelection);

        /// <summary>
        /// locationProvider returns the locations to show for a drawing. locationSelectionObserver
        /// receives locations picked inside the viewer and turns them into SelectedLocationOption.
        /// </summary>
        protected abstract PlanViewerControlViewModel CreatePlanViewerControlViewModel(IPlanViewerNavigationService planViewerNavigationService,
            Func<IDrawing, IObservableList<ILocationContext>> locationProvider,
            IObserver<ILocation> locationSelectionObserver);

        #endregion

        #region Methods

        /// <summary>
        /// Sets up the long-lived subscriptions, all disposed with Disposables. Order matters: the
        /// drawing-list subscription sets SelectedDrawing, and the SelectedDrawing subscription
        /// below then navigates and loads locations.
        /// </summary>
        protected override void OnFirstActivation()
        {
            // StartWithEmpty makes the title computed even before the collection reports any
            // change, so an empty selection still yields the singular text with a count of 0.
            base.OnFirstActivation();

            // Selection
            IsolationContainer.SelectedValues
                .ToObservableChangeSet()
                .StartWithEmpty()
                .ToCollection()
                .Select(GetSelectedValuesTitle)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.SelectedValuesTitle)
                .DisposeWith(Disposables);

            // Drawings
            _locationOnDrawingPickerViewModelDelegate
                .ObserveDrawings()
                .Subscribe(aggs =>
                {
                    // Each emission from the delegate replaces the whole list in one Edit, which
                    // the subscription below sees as one change.
                    _drawingSourceList.Edit(l =>
                    {
                        l.Clear();
                        l.Add(aggs);
                    });
                }, ex => Logger.Error(ex))
                .DisposeWith(Disposables);

            // On every change to the drawing list, the current selection is dropped if its Id is
            // no longer present. The selection is then reset to the first leaf drawing. DistinctBy
            // runs before ToDictionary so that duplicate Ids do not make ToDictionary throw.
            _drawingSourceList.Connect().ToCollection().Subscribe(drawings =>
                {
                    var distinctDrawings = drawings
                                             .DistinctBy(d => d.aggregate.Drawing.Id)
                                             .ToDictionary(d => d.aggregate.Drawing.Id, d => d);
                    if (_propertyIsolationContainer.SelectedDrawing != null && !distinctDrawings.ContainsKey(_propertyIsolationContainer.SelectedDrawing.Id))
                    {
                        _propertyIsolationContainer.SelectedLocationOption = null;
                        _propertyIsolationContainer.SelectedDrawing = null;
                    }

                    // Null when no entry is flagged as a leaf. In that case SelectedDrawing
                    // becomes null below.
                    var defaultSelectedDrawing = drawings
                                                    .Where(d => d.isLeafDrawing)
                                                    .Select(d => d.aggregate.Drawing)
                                                    .FirstOrDefault();

                    // The location is kept only when the selected drawing already equals the
                    // default. For example, if D2 is selected and the leaves are [D1, D2], the
                    // default is D1, the location is cleared and the selection moves to D1.
                    if (_propertyIsolationContainer.SelectedDrawing != null)
                    {
                        if (defaultSelectedDrawing?.Id != _propertyIsolationContainer.SelectedDrawing.Id)
                        {
                            _propertyIsolationContainer.SelectedLocationOption = null;
                        }
                    }

                    // Assigned unconditionally, so any update to the drawing list resets the
                    // selection to the default leaf drawing.
                    _propertyIsolationContainer.SelectedDrawing = defaultSelectedDrawing;
                })
                .DisposeWith(Disposables);

            // Holds the subscription for the current drawing's locations. Assigning a new one
            // disposes the previous one, so only one drawing's locations feed _locationSourceList
            // at a time.
            var locationSerialDisposable = new SerialDisposable().DisposeWith(Disposables);
            _planViewerNavigationService
                .NavigationObservable
                .Subscribe(navigationInfo =>
                {
                    // Keeps SelectedDrawing in step with navigation inside the plan viewer. A null
                    // drawing, or one with the same Id as the selection, is ignored, so the
                    // selection is not reassigned.
                    var drawing = navigationInfo.Drawing;
                    if (drawing == null || drawing.Id == _propertyIsolationContainer.SelectedDrawing?.Id)
                    {
                        return;
                    }

                    _propertyIsolationContainer.SelectedDrawing = drawing;
                }).DisposeWith(Disposables);

            // DistinctUntilChanged on Id means that assigning a different instance of the same
            // drawing does not navigate or reload locations again.
            this.WhenAnyValue(x => x._propertyIsolationContainer.SelectedDrawing)
                .DistinctUntilChanged(d => d?.Id)
                .Subscribe(drawing =>
                    {
                        if (drawing == null)
                        {
                            return;
                        }

                        // The location option survives only if it belongs to this drawing. A null
                        // option also compares unequal, which leaves it null.
                        if (drawing.Id != _propertyIsolationContainer.SelectedLocationOption?.Drawing.Id)
                        {
                            _propertyIsolationContainer.SelectedLocationOption = null;
                        }

                        _planViewerNavigationService.NavigateTo(drawing);

                        // Clears the list before binding the new drawing's locations, so pickers
                        // and the plan viewer never show rows from the previous drawing while the
                        // new ones load.
                        _locationSourceList.Clear();
                        locationSerialDisposable.Disposable = _locationOnDrawingPickerViewModelDelegate.ObserveLocations(drawing).BindToSourceList(_locationSourceList).Subscribe();
                    })
                .DisposeWith(Disposables);

            // Logic
            this.WhenAnyValue(x => x._propertyIsolationContainer.SelectedLocationOption)
                .DistinctUntilChanged(l => l?.Location.Id)
                .Subscribe(locationOption =>
                {
                    // Centers on the location only when both a drawing and an option are set. The
                    // DistinctUntilChanged on location Id skips re-centering when the same
                    // location is assigned again.
                    var drawing = _propertyIsolationContainer.SelectedDrawing;
                    if (drawing == null || locationOption == null)
                    {
                        return;
                    }

                    _planViewerNavigationService.NavigateTo(drawing, locationOption.Location, Action.Center);
                })
                .DisposeWith(Disposables);

            // Created once on first activation. For any drawing it is given, the provider wraps
            // the current contents of _locationSourceList into LocationContext items paired with
            // that drawing, without re-transforming on refresh.
            PlanViewerControlViewModel = CreatePlanViewerControlViewModel(_planViewerNavigationService,
                drawing =>
                {
                    var obs = _locationSourceList
                                .Connect()
                                .Transform(o => (ILocationContext) new LocationContext
                                {
                                    Drawing = drawing,
                                    Location = o.Location,
                                }, false);

                    return new SourceList<ILocationContext>(obs);
                },
                Observer.Create<ILocation>(location =>
                {
                    // A location picked in the viewer is paired with whatever drawing is currently
                    // selected and becomes the selected option, which triggers centering.
                    _propertyIsolationContainer.SelectedLocationOption = new LocationOptionViewModel(_propertyIsolationContainer.SelectedDrawing, location);
                }));
        }

        /// <summary>
        /// These name bindings are rebuilt on each activation and disposed with that activation's
        /// disposables.
        /// </summary>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            this.WhenAnyValue(x => x._propertyIsolationContainer.SelectedDrawing)
                .Select(d => d?.Title)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, x => x.SelectedDrawingName)
                .DisposeWith(disposables);
            this.WhenAnyValue(x => x._propertyIsolationContainer.SelectedLocationOption)
                .Select(o => o?.Location.Title)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, x => x.SelectedLocationName)
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Any count above 1 uses the plural format, while 0 and 1 use the singular one. For
        /// example, 3 selections give the plural text formatted with 3, and an empty selection
        /// gives the singular text formatted with 0.
        /// </summary>
        protected virtual string GetSelectedValuesTitle(IReadOnlyCollection<TSelection> selectedValues)
        {
            var valueCount = selectedValues.Count;
            return string.Format((valueCount > 1
                                    ? Strings.LocationOnDrawingPickerSelectedLocationPluralCountTitle
                                    : Strings.LocationOnDrawingPickerSelectedLocationSingularCountTitle), valueCount);
        }

        /// <summary>
        /// Converts each TSelection through the subclass and keeps the bound collection in step
        /// with SelectedValues. The subscription lives until Disposables is disposed.
        /// </summary>
        private ReadOnlyObservableCollection<ILocationSelectionViewModel> InitSelectedValues()
        {
            _ = _propertyIsolationContainer
                    .SelectedValues
                    .ToObservableChangeSet()
                    .Transform(ConvertToLocationSelection)
                    .Bind(out var selectedValues)
                    .Subscribe()
                    .DisposeWith(Disposables);

            return selectedValues;
        }

        #endregion

        #region Nested Type

        /// <summary>
        /// The shared selection state. SelectedDrawing and SelectedLocationOption raise change
        /// notifications through [Reactive].
        /// </summary>
        public class PropertyIsolationContainer :
            ReactiveObject,
            IPropertyIsolationContainer
        {
            #region Properties

            /// <summary>
            /// A get-only instance that is never replaced, so pipelines attached to it in the
            /// constructor and on first activation stay connected.
            /// </summary>
            public ObservableCollection<TSelection> SelectedValues { get; } = new ObservableCollection<TSelection>();

            [Reactive]
            public IDrawing SelectedDrawing { get; set; }

            [Reactive]
            public LocationOptionViewModel SelectedLocationOption { get; set; }

            #endregion
        }

        #endregion
    }
}

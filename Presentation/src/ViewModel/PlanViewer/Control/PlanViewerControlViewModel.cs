/*
 * Turns what an IPlanViewerControlDelegate publishes into bound view models, routes user commands
 * and navigation requests back to that delegate, and tracks the placement, move and
 * location-selection sessions the view drives. The constructor stores dependencies, builds the
 * controller and then the delegate from it, and creates the subjects, marker lists and commands.
 * OnFirstActivation subscribes once, for the object's lifetime, to the delegate's streams, to
 * replayed navigation requests and to each session's State. WhenActivated derives Mode from which
 * session properties are set. Session properties and the tooltip change through
 * SetSessionOnMainThread, and highlight and selection markers live in two SourceLists bound on the
 * main thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;
using Common.Drawing;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Common.Extension;
using Common.Contract.Logger;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Provider;
using Presentation.Contract.Service.PlanViewer;
using Presentation.Extension;
using Presentation.Extension.Context;
using Presentation.Implementation.Context;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.Common.LocalNavigation;
using Presentation.ViewModel.PlanViewer.Control.Session;
using Presentation.ViewModel.PlanViewer.Control.Tooltip;
using Presentation.ViewModel.PlanViewer.ItemViewModel;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Action = Presentation.Contract.Service.PlanViewer.Action;

namespace Presentation.ViewModel.PlanViewer.Control
{
    /// <summary>
    /// View model for the plan viewer control. It turns the delegate's drawing, location, issue,
    /// process and drill-down contexts into bound view models. It also drives the editing and
    /// selection sessions and reacts to navigation requests.
    /// </summary>
    public class PlanViewerControlViewModel : ActivableBaseViewModel
    {
        #region enums

        /// <summary>
        /// Bound from the injected placement stream in OnFirstActivation; this view model only
        /// stores the value in Placement and never branches on it.
        /// </summary>
        public enum PlacementMode
        {
            Drag,
            DragAndTap
        }

        /// <summary>
        /// Mode is never assigned directly: WhenActivated derives it from which session properties
        /// are non-null, and SelectLocationsCommand reads it to decide whether to ignore location
        /// taps.
        /// </summary>
        public enum PlanViewerMode
        {
            Browsing,
            Editing,
            Selection
        }
        #endregion

        /// <summary>
        /// Used here only for PlanViewerTemporaryHighlightSessionTimeout, the quiet period of every
        /// temporary highlight throttle.
        /// </summary>
        private readonly IConstantProvider _constantProvider;
        /// <summary>
        /// Its NavigationObservable is subscribed once in the constructor and fed into the
        /// replaying subject; the service is also exposed internally as
        /// PlanViewerNavigationService.
        /// </summary>
        private readonly IPlanViewerNavigationService _planViewerNavigationService;
        private readonly IObservable<PlacementMode>
            _placementModeObservable;

        /// <summary>
        /// Invoked exactly once in the constructor with this instance, and its result is then
        /// handed to the delegate factory.
        /// </summary>
        private readonly Func<PlanViewerControlViewModel, IPlanViewerController>
            _planViewerControllerFactory;

        /// <summary>
        /// Builds the delegate from the local navigation component and the controller; every
        /// command, list and navigation step in this class goes through that delegate.
        /// </summary>
        private readonly Func<ILocalNavigationComponentWithNavigationService, IPlanViewerController,
                IPlanViewerControlDelegate>
            _planViewerControlDelegateFactory;

        /// <summary>
        /// Called once for each non-null drawing context raised by the delegate's Drawing property;
        /// the result becomes the Drawing property.
        /// </summary>
        private readonly Func<IDrawingContext, PlanViewerDrawingViewModel>
            _drawingViewModelFactory;

        /// <summary>
        /// Applied to every context of each list the delegate emits, so a new list rebuilds all
        /// location view models instead of updating existing ones.
        /// </summary>
        private readonly Func<ILocationContext, PlanViewerLocationViewModel>
            _locationViewModelFactory;

        /// <summary>
        /// Receives _planViewerItemViewModelOptions as its second argument, which is null when the
        /// constructor's optional parameter is left out.
        /// </summary>
        private readonly
            Func<IIssueWithStatusContext, PlanViewerItemViewModelOptions?, PlanViewerIssueViewModel>
            _issueViewModelFactory;

        /// <summary>
        /// Used like the location factory: each emitted list of drill-down contexts is rebuilt into
        /// new view models.
        /// </summary>
        private readonly Func<IDrillDownContext, PlanViewerDrillDownViewModel>
            _drillDownViewModelFactory;

        /// <summary>
        /// Gets the same options value as the issue factory, so issue and process view models are
        /// built with identical options.
        /// </summary>
        private readonly
            Func<IProcessWithStatusContext, PlanViewerItemViewModelOptions?, PlanViewerProcessViewModel>
            _processViewModelFactory;

        /// <summary>
        /// Receives every exception pushed into RenderingExceptionObserver, together with this view
        /// model.
        /// </summary>
        private readonly IPlanViewerErrorHandler _planViewerErrorHandler;

        /// <summary>
        /// Optional; passed as is to the issue and process factories and not read anywhere else.
        /// </summary>
        private readonly PlanViewerItemViewModelOptions? _planViewerItemViewModelOptions;
        /// <summary>
        /// Both are created once in the constructor and never replaced, so the internal accessors
        /// below always return the same instances.
        /// </summary>
        private readonly IPlanViewerController _planViewerController;
        private readonly IPlanViewerControlDelegate _planViewerControlDelegate;
        /// <summary>
        /// Owned by this view model: added to Disposables in the constructor and handed to the view
        /// as LocalNavigationComponent.
        /// </summary>
        private readonly ILocalNavigationComponentWithNavigationService _localNavigationComponentWithNavigationService;

        /// <summary>
        /// Each place and cancel pair below shares one can-execute stream built from its session's
        /// State, so the two buttons enable and disable together.
        /// </summary>
        private readonly ReactiveCommand<Unit, Unit> _placeNewItemCommand;
        private readonly ReactiveCommand<Unit, Unit> _cancelNewItemCommand;
        private readonly ReactiveCommand<Unit, Unit> _placeNewLocationCommand;
        private readonly ReactiveCommand<Unit, Unit> _cancelNewLocationCommand;
        private readonly ReactiveCommand<PlanViewerLocationViewModel, Unit> _moreActionOnLocationCommand;
        private readonly ReactiveCommand<Unit, Unit> _placeMovedLocationCommand;
        private readonly ReactiveCommand<Unit, Unit> _cancelMovingLocationCommand;
        private readonly ReactiveCommand<IEnumerable<IPlanViewerItemViewModel>, Unit> _moreActionOnItemsCommand;
        private readonly ReactiveCommand<Unit, Unit> _placeMovedItemCommand;
        private readonly ReactiveCommand<Unit, Unit> _cancelMovingItemCommand;
        private readonly ReactiveCommand<IEnumerable<IPlanViewerItemViewModel>, Unit> _selectItemsCommand;
        private readonly ReactiveCommand<IEnumerable<PlanViewerLocationViewModel>, Unit> _selectLocationsCommand;
        private readonly ReactiveCommand<Unit, Unit> _reloadPlanViewerCommand;

        /// <summary>
        /// Holds the BehaviorSubject seeded with null; typed as IObservable so nothing outside the
        /// constructor can push into it.
        /// </summary>
        private readonly IObservable<NavigationInfo?>
            _planViewerNavigationObservableReplayObservable;

        /// <summary>
        /// Pushed by ReloadPlanViewerCommand and exposed as ReloadPlanViewer; this class never
        /// subscribes to it itself.
        /// </summary>
        private readonly ISubject<Unit> _reloadPlanViewerSubject;
        /// <summary>
        /// The view reports render failures through RenderingExceptionObserver, and the constructor
        /// forwards each one to _planViewerErrorHandler.
        /// </summary>
        private readonly ISubject<Exception> _renderingExceptionSubject;

        /// <summary>
        /// Editable source of highlight markers: each navigation clears it, and temporary markers
        /// remove themselves from a throttle callback that may run off the main thread.
        /// </summary>
        private readonly SourceList<BaseItemHighlightedStateSession>
            _highlightedStateSessionSourceList;

        /// <summary>
        /// Bound copy the view reads; its changes arrive only on the main thread.
        /// </summary>
        private readonly ReadOnlyObservableCollection<BaseItemHighlightedStateSession>
            _readOnlyHighlightedStateSessions;

        /// <summary>
        /// Editable source of selection markers added by the TransitionToSelectedState overloads;
        /// entries leave only through each marker's own removal callback, and nothing here clears
        /// the list in bulk.
        /// </summary>
        private readonly SourceList<BaseItemSelectedStateSession>
            _selectedStateSessionSourceList;

        private readonly ReadOnlyObservableCollection<BaseItemSelectedStateSession>
            _readOnlySelectedStateSessions;

        /// <summary>
        /// Passes the drill-down's context to the delegate, or null when the command parameter is
        /// null.
        /// </summary>
        private readonly ReactiveCommand<PlanViewerDrillDownViewModel, Unit> _selectDrillDownCommand;

        /// <summary>
        /// The setter is internal; other types in this assembly set it, and this class never writes
        /// it.
        /// </summary>
        [Reactive] public InformativeMessage WarningMessage { get; internal set; }
        /// <summary>
        /// Changed only by SetSessionOnMainThread and CancellAllSessionsAsync, and each disposes
        /// the previous tooltip before replacing it.
        /// </summary>
        [Reactive] public BaseTootipViewModel SessionTooltipViewModel { get; private set; }
        /// <summary>
        /// Set only by the binding in OnFirstActivation; navigation compares its Context.Drawing.Id
        /// with the Id of the target drawing.
        /// </summary>
        [Reactive] public PlanViewerDrawingViewModel Drawing { get; private set; }
        /// <summary>
        /// Public setter so the view can write it back; navigation resets it to null and sets it
        /// again only when the Center flag is present.
        /// </summary>
        [Reactive] public PointD? Center { get; set; }

        [Reactive] public PlanViewerMode Mode { get; private set; }
        [Reactive] public PlacementMode Placement { get; private set; }

        [Reactive] public bool IsLoading { get; set; }

        /// <summary>
        /// This collection and the three below stay null until OnFirstActivation assigns them once;
        /// after that, updates flow through the collection and the property does not change.
        /// </summary>
        [Reactive]
        public ReadOnlyObservableCollection<PlanViewerDrillDownViewModel> DrillDowns { get; private set; }

        [Reactive] public ReadOnlyObservableCollection<PlanViewerLocationViewModel> Locations { get; private set; }
        [Reactive] public ReadOnlyObservableCollection<PlanViewerIssueViewModel> Issues { get; private set; }

        [Reactive]
        public ReadOnlyObservableCollection<PlanViewerProcessViewModel> Processes { get; private set; }

        #region Plan viewer interaction

        /// <summary>
        /// Same object as the injected component, exposed through the narrower
        /// ILocalNavigationComponent interface.
        /// </summary>
        public ILocalNavigationComponent LocalNavigationComponent =>
            _localNavigationComponentWithNavigationService;

        /// <summary>
        /// AsObservable hides the subject, so subscribers cannot trigger a reload themselves; only
        /// ReloadPlanViewerCommand pushes into it.
        /// </summary>
        public IObservable<Unit> ReloadPlanViewer =>
            _reloadPlanViewerSubject
                .AsObservable();

        public ReactiveCommand<Unit, Unit> ReloadPlanViewerCommand =>
            _reloadPlanViewerCommand;

        public ReactiveCommand<PlanViewerDrillDownViewModel, Unit> SelectDrillDownCommand =>
            _selectDrillDownCommand;

        public ReactiveCommand<IEnumerable<IPlanViewerItemViewModel>, Unit> SelectItemsCommand =>
            _selectItemsCommand;

        public ReactiveCommand<IEnumerable<IPlanViewerItemViewModel>, Unit> MoreActionOnItemsCommand =>
            _moreActionOnItemsCommand;

        public ReactiveCommand<IEnumerable<PlanViewerLocationViewModel>, Unit> SelectLocationsCommand =>
            _selectLocationsCommand;

        /// <summary>
        /// A non-null value here with no edit session set puts Mode into Selection; once its State
        /// reads Cancelled, the watcher in OnFirstActivation clears it.
        /// </summary>
        [Reactive] public LocationSelectionSession SelectLocationSession { get; private set; }

        public ReactiveCommand<PlanViewerLocationViewModel, Unit> MoreActionOnLocationCommand =>
            _moreActionOnLocationCommand;

        /// <summary>
        /// Assigned through SetSessionOnMainThread; a Confirmed State sends it to the delegate's
        /// OnItemPlaced, and Confirmed or Cancelled clears it.
        /// </summary>
        [Reactive] public BaseItemPlaceAndAddSession PlaceAndAddItemSession { get; private set; }

        public ReactiveCommand<Unit, Unit> PlaceNewItemCommand =>
            _placeNewItemCommand;

        public ReactiveCommand<Unit, Unit> CancelNewItemCommand =>
            _cancelNewItemCommand;

        /// <summary>
        /// Confirmed sends it to OnItemMoved, and Cancelled, whether set by CancelMovingItemCommand
        /// or by other code, clears it.
        /// </summary>
        [Reactive] public BaseItemMoveSession MoveItemSession { get; private set; }

        public ReactiveCommand<Unit, Unit> PlaceMovedItemCommand =>
            _placeMovedItemCommand;

        public ReactiveCommand<Unit, Unit> CancelMovingItemCommand =>
            _cancelMovingItemCommand;

        /// <summary>
        /// Confirmed sends it to OnLocationPlaced; navigation cancels it while it is InProgress or
        /// PendingConfirmation.
        /// </summary>
        [Reactive] public LocationPlacementSession AddLocationSession { get; private set; }

        public ReactiveCommand<Unit, Unit> PlaceNewLocationCommand =>
            _placeNewLocationCommand;

        public ReactiveCommand<Unit, Unit> CancelNewLocationCommand =>
            _cancelNewLocationCommand;

        /// <summary>
        /// Confirmed sends it to OnLocationMoved; like AddLocationSession, navigation cancels it
        /// while it is unfinished.
        /// </summary>
        [Reactive] public LocationMoveSession MoveLocationSession { get; private set; }

        public ReactiveCommand<Unit, Unit> PlaceMovedLocationCommand =>
            _placeMovedLocationCommand;

        public ReactiveCommand<Unit, Unit> CancelMovingLocationCommand =>
            _cancelMovingLocationCommand;

        /// <summary>
        /// Read-only view bound on the main thread, filled from the highlight source list.
        /// </summary>
        public ReadOnlyObservableCollection<BaseItemHighlightedStateSession> HighlightedStateSessions =>
            _readOnlyHighlightedStateSessions;

        public ReadOnlyObservableCollection<BaseItemSelectedStateSession> SelectedStateSessions =>
            _readOnlySelectedStateSessions;

        [Reactive] public bool ControlIsVisible { get; set; }
        /// <summary>
        /// Reset to null on every navigation before the new target is applied; this class never
        /// sets it to anything else.
        /// </summary>
        [Reactive] public IPlanViewerCameraInfo CameraInfo { get; set; }

        /// <summary>
        /// AsObserver hides the subject's observable side; each error pushed here reaches
        /// _planViewerErrorHandler through the constructor's subscription.
        /// </summary>
        public IObserver<Exception>
            RenderingExceptionObserver => _renderingExceptionSubject
                .AsObserver();

        #endregion

        /// <summary>
        /// These internal accessors expose the constructor-built delegate, navigation service and
        /// controller to other types in this assembly.
        /// </summary>
        internal IPlanViewerControlDelegate PlanViewerControlDelegate =>
            _planViewerControlDelegate;

        internal IPlanViewerNavigationService PlanViewerNavigationService =>
            _planViewerNavigationService;

        internal IPlanViewerController PlanViewerController =>
            _planViewerController;

        /// <summary>
        /// Stores each dependency, builds the controller and then the delegate, and creates the
        /// subjects, the two marker lists and all commands. The delegate's streams are not
        /// subscribed here; OnFirstActivation does that.
        /// </summary>
        public PlanViewerControlViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IConstantProvider constantProvider,
            IPlanViewerNavigationService planViewerNavigationService,
            ILocalNavigationComponentWithNavigationService localNavigationComponentWithNavigationService,
            IObservable<PlacementMode> placementModeObservable,
            Func<PlanViewerControlViewModel, IPlanViewerController> planViewerControllerFactory,
            Func<ILocalNavigationComponentWithNavigationService, IPlanViewerController,
                IPlanViewerControlDelegate> planViewerControlDelegateFactory,
            Func<IDrawingContext, PlanViewerDrawingViewModel> drawingViewModelFactory,
            Func<ILocationContext, PlanViewerLocationViewModel> locationViewModelFactory,
            Func<IIssueWithStatusContext, PlanViewerItemViewModelOptions?, PlanViewerIssueViewModel>
                issueViewModelFactory,
            Func<IDrillDownContext, PlanViewerDrillDownViewModel> drillDownViewModelFactory,
            Func<IProcessWithStatusContext, PlanViewerItemViewModelOptions?, PlanViewerProcessViewModel>
                processViewModelFactory,
            IPlanViewerErrorHandler planViewerErrorHandler,
            PlanViewerItemViewModelOptions? planViewerItemViewModelOptions = null) : base(logger,
            schedulerProvider, eventTracker, errorTracker)
        {
            // Every required dependency goes through AssertNotNull; only
            // planViewerItemViewModelOptions is stored without it.
            _constantProvider = constantProvider
                .AssertNotNull(nameof(constantProvider));

            _planViewerNavigationService = planViewerNavigationService
                .AssertNotNull(nameof(planViewerNavigationService));

            // DisposeWith adds the component to Disposables, so disposing this view model disposes
            // the component too.
            _localNavigationComponentWithNavigationService = localNavigationComponentWithNavigationService
                .AssertNotNull(nameof(localNavigationComponentWithNavigationService))
                .DisposeWith(Disposables);

            _placementModeObservable = placementModeObservable
                .AssertNotNull(nameof(placementModeObservable));

            _planViewerControllerFactory = planViewerControllerFactory
                .AssertNotNull(nameof(planViewerControllerFactory));

            _planViewerControlDelegateFactory = planViewerControlDelegateFactory
                .AssertNotNull(nameof(planViewerControlDelegateFactory));

            _drawingViewModelFactory = drawingViewModelFactory
                .AssertNotNull(nameof(drawingViewModelFactory));
            _locationViewModelFactory = locationViewModelFactory
                .AssertNotNull(nameof(locationViewModelFactory));
            _issueViewModelFactory = issueViewModelFactory
                .AssertNotNull(nameof(issueViewModelFactory));
            _drillDownViewModelFactory = drillDownViewModelFactory
                .AssertNotNull(nameof(drillDownViewModelFactory));
            _processViewModelFactory = processViewModelFactory
                .AssertNotNull(nameof(processViewModelFactory));

            _planViewerErrorHandler = planViewerErrorHandler
                .AssertNotNull(nameof(planViewerErrorHandler));

            _planViewerItemViewModelOptions = planViewerItemViewModelOptions;

            // The controller is built from this instance before the subjects and commands below
            // exist. The factory must not use members that have not been initialised yet.
            _planViewerController = _planViewerControllerFactory(this);
            // This line must follow the controller factory call because the delegate factory takes
            // the controller; the delegate is also disposed with this view model.
            _planViewerControlDelegate = _planViewerControlDelegateFactory(_localNavigationComponentWithNavigationService, _planViewerController)
                .DisposeWith(Disposables);

            _reloadPlanViewerSubject = new Subject<Unit>();
            _renderingExceptionSubject = new Subject<Exception>();

            // A BehaviorSubject seeded with null keeps the most recent navigation.
            // OnFirstActivation can then subscribe later and still receive a navigation that was
            // sent before activation. The null seed is filtered out there.
            var planViewerNavigationObservableBehaviorSubject
                = new BehaviorSubject<NavigationInfo?>(null);
            _planViewerNavigationObservableReplayObservable =
                planViewerNavigationObservableBehaviorSubject;
            // Wrapping each value in a nullable lets the null seed stand for "no navigation yet".
            _planViewerNavigationService
                .NavigationObservable
                .Select(e => new NavigationInfo?(e))
                .Subscribe(planViewerNavigationObservableBehaviorSubject)
                .DisposeWith(Disposables);

            _highlightedStateSessionSourceList =
                new SourceList<BaseItemHighlightedStateSession>();
            // The highlight list may be edited from throttle callbacks off the main thread.
            // Binding on MainThreadScheduler keeps the bound read-only collection changing on the
            // UI thread only. Changes are applied in batches up to the 25 threshold.
            _highlightedStateSessionSourceList
                .Connect()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out _readOnlyHighlightedStateSessions, 25)
                .Subscribe()
                .DisposeWith(Disposables);

            // Bound the same way as the highlight list, so the selected-marker collection the view
            // reads also changes only on the main thread.
            _selectedStateSessionSourceList =
                new SourceList<BaseItemSelectedStateSession>();
            _selectedStateSessionSourceList
                .Connect()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out _readOnlySelectedStateSessions, 25)
                .Subscribe()
                .DisposeWith(Disposables);

            // A null command parameter sends a null context to OnDrillDownSelected instead of
            // being dropped.
            _selectDrillDownCommand = ReactiveCommand.Create(new Action<PlanViewerDrillDownViewModel>(
                    selectedDrillDown => { _planViewerControlDelegate.OnDrillDownSelected(selectedDrillDown?.Context); }))
                .HandleException(this);

            _selectItemsCommand = ReactiveCommand
                .Create(new Action<IEnumerable<IPlanViewerItemViewModel>>(selectedItems =>
                {
                    // View models that are neither process nor issue, or whose Context is null,
                    // are dropped. The delegate therefore only receives non-null item contexts and
                    // may receive an empty list.
                    var selectedItemContexts = selectedItems
                        .Select(vm => vm switch
                        {
                            PlanViewerProcessViewModel processVm => (IPlanViewerItemContext)processVm.Context,
                            PlanViewerIssueViewModel issueVm => issueVm.Context,
                            _ => null
                        })
                        .Where(ctx => ctx != null)
                        .ToList();

                    _planViewerControlDelegate.OnItemsSelected(selectedItemContexts);
                }))
                .HandleException(this);

            _selectLocationsCommand = ReactiveCommand
                .Create(new Action<IEnumerable<PlanViewerLocationViewModel>>(selectedLocations =>
                {
                    // While editing, location taps are ignored unless a location selection session
                    // is active, so a tap during placement or move does not select anything.
                    if (Mode == PlanViewerMode.Editing && SelectLocationSession == null) return;

                    // Location view models need no type switch; only those whose Context is null
                    // are dropped before OnLocationsSelected.
                    var selectedLocationContexts = selectedLocations
                        .Select(vm => vm.Context)
                        .Where(ctx => ctx != null).ToList();

                    _planViewerControlDelegate.OnLocationsSelected(selectedLocationContexts);
                }))
                .HandleException(this);

            // Place and cancel are enabled only while the session is InProgress. WhenAnyValue on
            // the nested State yields the default state while the session is null, so the commands
            // stay disabled then.
            var isPlaceAndAddItemSessionInProgressObservable = this
                .WhenAnyValue(x => x.PlaceAndAddItemSession.State)
                .Select(s => s == ItemEditingState.InProgress)
                .ObserveOn(SchedulerProvider.MainThreadScheduler);
            // PendingConfirmation matches neither branch of the PlaceAndAddItemSession watcher in
            // OnFirstActivation, so the session stays set after this command runs.
            _placeNewItemCommand = ReactiveCommand.Create(() =>
                    {
                        EventTracker.UserEvent("Place new item");
                        // Moving to PendingConfirmation hands the placement over to be confirmed
                        // elsewhere. Only the Confirmed state, handled in OnFirstActivation,
                        // reaches the delegate.
                        PlaceAndAddItemSession.State = ItemEditingState.PendingConfirmation;
                    }, isPlaceAndAddItemSessionInProgressObservable)
                .HandleException(this);
            // The clear is queued through SetSessionOnMainThread rather than done inline, so
            // PlaceAndAddItemSession still holds the session when this lambda returns.
            _cancelNewItemCommand = ReactiveCommand.Create(() =>
                    {
                        EventTracker.UserEvent("Cancel creating new item");
                        PlaceAndAddItemSession.State = ItemEditingState.Cancelled;
                        // The session is cleared on the main thread, after the Cancelled state set
                        // above has already been raised to observers.
                        SetSessionOnMainThread<BaseItemPlaceAndAddSession>(
                            x => x.PlaceAndAddItemSession, null);
                    }, isPlaceAndAddItemSessionInProgressObservable)
                .HandleException(this);

            // Same filtering as SelectItemsCommand: view models that are neither process nor
            // issue, and null contexts, are dropped before OnItemsMoreAction.
            _moreActionOnItemsCommand = ReactiveCommand
                .Create(new Action<IEnumerable<IPlanViewerItemViewModel>>(itemVms =>
                {
                    var itemContexts = itemVms
                        .Select(vm => vm switch
                        {
                            PlanViewerProcessViewModel processVm => (IPlanViewerItemContext)processVm.Context,
                            PlanViewerIssueViewModel issueVm => issueVm.Context,
                            _ => null
                        })
                        .Where(ctx => ctx != null)
                        .ToList();

                    _planViewerControlDelegate.OnItemsMoreAction(itemContexts);
                }))
                .HandleException(this);

            // Guards PlaceMovedItemCommand and CancelMovingItemCommand together, reading
            // MoveItemSession.State.
            var isMoveItemSessionInProgressObservable = this
                .WhenAnyValue(x => x.MoveItemSession.State)
                .Select(s => s == ItemEditingState.InProgress)
                .ObserveOn(SchedulerProvider.MainThreadScheduler);
            // PendingConfirmation leaves MoveItemSession set; only a later Confirmed state makes
            // its watcher call OnItemMoved.
            _placeMovedItemCommand = ReactiveCommand.Create(() =>
                    {
                        EventTracker.UserEvent("Place moved item");
                        MoveItemSession.State = ItemEditingState.PendingConfirmation;
                    }, isMoveItemSessionInProgressObservable)
                .HandleException(this);
            _cancelMovingItemCommand = ReactiveCommand.Create(() =>
                    {
                        EventTracker.UserEvent("Cancel moving item");
                        MoveItemSession.State = ItemEditingState.Cancelled;
                        SetSessionOnMainThread<BaseItemMoveSession>(
                            x => x.MoveItemSession, null);
                    }, isMoveItemSessionInProgressObservable)
                .HandleException(this);

            // Guards the two new-location commands, reading AddLocationSession.State.
            var isAddLocationSessionInProgressObservable = this
                .WhenAnyValue(x => x.AddLocationSession.State)
                .Select(s => s == ItemEditingState.InProgress)
                .ObserveOn(SchedulerProvider.MainThreadScheduler);
            // After PendingConfirmation, the AddLocationSession watcher reports to
            // OnLocationPlaced only when the State later becomes Confirmed.
            _placeNewLocationCommand = ReactiveCommand.Create(() =>
                    {
                        EventTracker.UserEvent("Place new location");
                        AddLocationSession.State = ItemEditingState.PendingConfirmation;
                    }, isAddLocationSessionInProgressObservable)
                .HandleException(this);
            // Sets Cancelled and then queues the clear of AddLocationSession, in the same order as
            // the item cancel commands.
            _cancelNewLocationCommand = ReactiveCommand.Create(() =>
                    {
                        EventTracker.UserEvent("Cancel creating new location");
                        AddLocationSession.State = ItemEditingState.Cancelled;
                        SetSessionOnMainThread<LocationPlacementSession>(
                            x => x.AddLocationSession, null);
                    }, isAddLocationSessionInProgressObservable)
                .HandleException(this);

            // The delegate always gets a one-element array; a null view model gives an array
            // holding a null context.
            _moreActionOnLocationCommand = ReactiveCommand
                .Create(new Action<PlanViewerLocationViewModel>(locationVm => { _planViewerControlDelegate.OnLocationsMoreActions(new []{ locationVm?.Context }); }))
                .HandleException(this);

            // Guards the two moved-location commands, reading MoveLocationSession.State.
            var isMoveLocationSessionInProgressObservable = this
                .WhenAnyValue(x => x.MoveLocationSession.State)
                .Select(s => s == ItemEditingState.InProgress)
                .ObserveOn(SchedulerProvider.MainThreadScheduler);
            // Follows the same PendingConfirmation handover as the other place commands;
            // OnLocationMoved runs only after Confirmed.
            _placeMovedLocationCommand = ReactiveCommand.Create(() =>
                    {
                        EventTracker.UserEvent("Place moved location");
                        MoveLocationSession.State = ItemEditingState.PendingConfirmation;
                    }, isMoveLocationSessionInProgressObservable)
                .HandleException(this);
            _cancelMovingLocationCommand = ReactiveCommand.Create(() =>
                    {
                        EventTracker.UserEvent("Cancel moving location");
                        MoveLocationSession.State = ItemEditingState.Cancelled;
                        SetSessionOnMainThread<LocationMoveSession>(
                            x => x.MoveLocationSession, null);
                    }, isMoveLocationSessionInProgressObservable)
                .HandleException(this);

            // Only pushes into _reloadPlanViewerSubject; whatever subscribes to ReloadPlanViewer
            // carries out the reload.
            _reloadPlanViewerCommand = ReactiveCommand.Create(() =>
                {
                    EventTracker.UserEvent("Reloading PlanViewer");
                    _reloadPlanViewerSubject.OnNext(default);

                }).HandleException(this);

            // The subscription is added to Disposables, so rendering errors reach the handler
            // until this view model is disposed.
            _renderingExceptionSubject
                .AsObservable()
                .Subscribe(ex => { _planViewerErrorHandler.HandleRenderingException(this, ex); })
                .DisposeWith(Disposables);
        }

        /// <summary>
        /// Runs once, and every subscription here goes into Disposables, so it lasts for the whole
        /// view model rather than one activation. The collection properties are assigned before the
        /// navigation subscription because its Select handling reads Issues, Processes and
        /// Locations.
        /// </summary>
        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();

            // BindTo keeps Placement equal to the latest value of the injected stream.
            _placementModeObservable
                .BindTo(this, t => t.Placement)
                .DisposeWith(Disposables);

            // The SerialDisposable disposes the previous drawing view model whenever a new drawing
            // context produces a new one. Only one drawing view model is alive at a time.
            var drawingSerialDisposable = new SerialDisposable().DisposeWith(Disposables);
            // Null drawing contexts are filtered out, so when the delegate clears its drawing,
            // Drawing keeps the last view model.
            this.WhenAnyValue(x => x._planViewerControlDelegate.Drawing)
                .Where(drawingContext => drawingContext != null)
                .Select(drawingContext =>
                {
                    // The factory runs on whichever thread raised the change; only the assignment
                    // to Drawing is moved to the main thread.
                    var viewModel = _drawingViewModelFactory(drawingContext);
                    // Set before ObserveOn, so the previous drawing view model is disposed on the
                    // producing thread.
                    drawingSerialDisposable.Disposable = viewModel;
                    return viewModel;
                })
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Drawing)
                .DisposeWith(Disposables);

            // Each emission replaces the whole list of view models. DisposeMany disposes the view
            // models that are removed, so the ones from earlier emissions do not leak.
            _planViewerControlDelegate.Locations
                .Select(locationContexts => locationContexts
                    .Select(_locationViewModelFactory)
                    .ToList())
                .DisposeMany()
                .BindToSourceList(out SourceList<PlanViewerLocationViewModel> locations, true)
                .Subscribe()
                .DisposeWith(Disposables);

            // The list is bound on the main thread for the UI. Errors are logged so that the
            // subscription does not throw an unhandled error.
            locations
                .Connect()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out var readOnlyLocationVms, 25)
                .Subscribe(_ => { }, ex => Logger.Error(ex.ToString()))
                .DisposeWith(Disposables);
            
            // Assigned as soon as the bound collection exists; its contents fill in later as the
            // delegate emits location lists.
            Locations = readOnlyLocationVms;

            // Issue and process view models also receive the shared options, while the location
            // and drill-down factories take only the context.
            _planViewerControlDelegate.Issues
                .Select(issueContexts =>
                    issueContexts
                        .Select(ctx => _issueViewModelFactory(ctx, _planViewerItemViewModelOptions))
                        .ToList())
                .DisposeMany()
                .BindToSourceList(out SourceList<PlanViewerIssueViewModel> issues, true)
                .Subscribe()
                .DisposeWith(Disposables);

            // The error handler logs the exception; in Rx, OnError ends the sequence, so after an
            // error the bound collection keeps its last contents.
            issues
                .Connect()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out var readOnlyIssueVms, 25)
                .Subscribe(_ => { }, ex => Logger.Error(ex.ToString()))
                .DisposeWith(Disposables);
            
            // From here on, the issue Select path in navigation can watch this collection for the
            // target issue.
            Issues = readOnlyIssueVms;

            // Drill-down lists are rebuilt in full on each emission, like the other item lists.
            _planViewerControlDelegate.DrillDowns
                .Select(drilldownContexts =>
                    drilldownContexts
                        .Select(_drillDownViewModelFactory)
                        .ToList())
                .DisposeMany()
                .BindToSourceList(out SourceList<PlanViewerDrillDownViewModel> drilldowns, true)
                .Subscribe()
                .DisposeWith(Disposables);

            // Bound and logged the same way as the location and issue lists.
            drilldowns
                .Connect()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out var readOnlyDrillDownVms, 25)
                .Subscribe(_ => { }, ex => Logger.Error(ex.ToString()))
                .DisposeWith(Disposables);
            
            // DrillDowns is assigned only here, once.
            DrillDowns = readOnlyDrillDownVms;

            // Process view models get the same options as issues, so both item kinds are built
            // alike.
            _planViewerControlDelegate.Processes
                .Select(processContexts =>
                    processContexts
                        .Select(ctx => _processViewModelFactory(ctx, _planViewerItemViewModelOptions))
                        .ToList())
                .DisposeMany()
                .BindToSourceList(out SourceList<PlanViewerProcessViewModel> processes, true)
                .Subscribe()
                .DisposeWith(Disposables);

            // Bound on the main thread with the same reset threshold of 25 as the other lists.
            processes
                .Connect()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out var readOnlyProcessVms, 25)
                .Subscribe(_ => { }, ex => Logger.Error(ex.ToString()))
                .DisposeWith(Disposables);
            
            // After this line all four collections exist, which the navigation subscription below
            // relies on.
            Processes = readOnlyProcessVms;


            // Targets without a Drawing are dropped here, so the handler can read drawing.Id
            // without a null check.
            _planViewerNavigationObservableReplayObservable
                .Where(d => d != null && d.Value.Drawing != null)
                .Select(d => d.Value)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(navigationInfo =>
                {
                    // Center and CameraInfo are reset so that a target without the Center action
                    // does not keep the previous camera.
                    Center = null;
                    CameraInfo = null;
                    
                    // Cancels any placement or move session still in progress or awaiting
                    // confirmation, so a navigation never leaves an edit half done.
                    // MoveItemSession is not in this list, so an item move survives navigation.
                    // The inner null check repeats the Where filter and has no further effect.
                    foreach (var s in new BaseItemPlacementSession[] { PlaceAndAddItemSession, AddLocationSession, MoveLocationSession}
                        .Where(s => s != null))
                    {
                        if (s != null)
                        {
                            // Only InProgress and PendingConfirmation are cancelled; a session
                            // already Confirmed or Cancelled is left for its state watcher.
                            if (s.State == ItemEditingState.InProgress
                                || s.State == ItemEditingState.PendingConfirmation)
                            {
                                // Setting Cancelled lets the matching state watcher below clear
                                // the session through SetSessionOnMainThread.
                                s.State = ItemEditingState.Cancelled;
                            }
                        }
                    }

                    // An in-progress location selection is cancelled on navigation. The state
                    // watcher on SelectLocationSession then clears the session once it reads
                    // Cancelled.
                    foreach (var s in new BaseItemSelectionSession[] { SelectLocationSession }
                        .Where(s => s != null))
                    {
                        if (s != null)
                        {
                            // Only InProgress is cancelled here; the selection session has no
                            // PendingConfirmation step.
                            if (s.State == ItemSelectionState.InProgress)
                            {
                                s.State = ItemSelectionState.Cancelled;
                            }
                        }
                    }

                    // The location is read for all three branches: issue and process use it to
                    // build contexts and highlights, and the location branch uses it as the
                    // target.
                    var drawing = navigationInfo.Drawing;
                    var location = navigationInfo.Location;
                    var issue = navigationInfo.Issue;
                    var process = navigationInfo.Process;
                    // Action is a set of flags and each HasFlag check below is independent; for
                    // example, Center together with Select both centers on the target and selects
                    // it.
                    var action = navigationInfo.Action;

                    // Every previous highlight is dropped before the new navigation target adds
                    // its own, so highlights never pile up across navigations.
                    _highlightedStateSessionSourceList
                        .Clear();

                    // The delegate is asked to switch drawings only when the target drawing
                    // differs from the one shown. The returned task is not awaited, so the steps
                    // below run before the new drawing has loaded.
                    if (drawing?.Id != Drawing?.Context.Drawing.Id)
                    {
                        // Example: with no drawing shown, Drawing is null, so the right side of
                        // the comparison is null, and any target drawing with an Id differs, so a
                        // switch is requested.
                        _planViewerControlDelegate.ChangeDrawingAsync(drawing);
                    }

                    // Only one kind of target is handled per navigation. Issue is checked before
                    // process, and process before location. A process target highlights its
                    // location rather than the process itself.
                    if (issue != null)
                    {
                        // The context is built from the navigation values rather than from an
                        // issue view model, so centering works before the issue list has loaded.
                        if (action.HasFlag(Action.Center))
                        {
                            var issueContext = new IssueContext
                            {
                                Drawing = drawing,
                                Location = location,
                                Issue = issue
                            };

                            Center = issueContext.GetItemPlottableCoordinates();
                        }

                        // A permanent highlight gets a null callback; only the Clear at the next
                        // navigation removes it.
                        if (action.HasFlag(Action.HighlightPermanently))
                        {
                            _highlightedStateSessionSourceList
                                .Edit(l =>
                                {
                                    l.Add(new IssueHighlightedStateSession(null,
                                        issue));
                                });
                        }

                        // Both highlight flags can be set together, which adds two markers for the
                        // same issue, one permanent and one temporary.
                        if (action.HasFlag(Action.HighlightTemporarily))
                        {
                            _highlightedStateSessionSourceList
                                .Edit(l =>
                                {
                                    // Declared before it is assigned because the throttle callback
                                    // captures this variable. It is only read after the session
                                    // below has been assigned.
                                    IssueHighlightedStateSession highlightedStateSession
                                        = null;
                                    
                                    // Throttle waits until the remove callback has gone quiet for
                                    // PlanViewerTemporaryHighlightSessionTimeout before removing
                                    // the session. Each call to the callback restarts that wait.
                                    // The subscription disposes itself after the single removal.
                                    var removeHighlightedStateSessionSubject = new Subject<Unit>();
                                    IDisposable toDispose = null;
                                    toDispose = removeHighlightedStateSessionSubject
                                        .Throttle(_constantProvider.PlanViewerTemporaryHighlightSessionTimeout)
                                        .Subscribe(_ =>
                                        {
                                            // Throttle given no scheduler runs on the Rx default
                                            // scheduler, so this Remove can run off the main
                                            // thread; the list's binding moves the change to the
                                            // UI thread.
                                            _highlightedStateSessionSourceList.Remove
                                                (highlightedStateSession);
                                            toDispose.Dispose();
                                        });

                                    // The callback handed to the session only signals the subject.
                                    // Removal happens later, on the throttle's scheduler, after
                                    // the timeout has passed.
                                    highlightedStateSession =
                                        new IssueHighlightedStateSession(
                                            () => removeHighlightedStateSessionSubject.OnNext(default),
                                            issue);

                                    // Added in the same Edit as the subject setup, so the marker
                                    // arrives as one change.
                                    l.Add(highlightedStateSession);
                                });
                        }

                        if (action.HasFlag(Action.Select))
                        {
                            // Waits until the target issue view model shows up in Issues, which
                            // may be later if the drawing is still loading. It then selects the
                            // issue once and disposes everything. If Drawing moves to a different
                            // drawing first, the wait is abandoned.
                            var disposables = new CompositeDisposable();

                            // StartWith checks the current contents right away, and the
                            // collection-change stream catches a view model that arrives later.
                            Issues
                                .ObserveCollectionChanges()
                                .Select(_ => Unit.Default)
                                .StartWith(Unit.Default)
                                .Select(_ => Issues
                                    .FirstOrDefault(vm =>
                                        ((IIssueContext)vm.Context)?.Issue?.Id ==
                                        issue.Id))
                                .Where(vm => vm != null)
                                .Take(1)
                                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                                .Subscribe(vm =>
                                {
                                    var ctx = vm.Context;
                                    if (ctx == null) return;

                                    // The selection marker is added to the source list before the
                                    // delegate is told of the selection.
                                    TransitionToSelectedState(ctx.Issue);

                                    _planViewerControlDelegate.OnItemsSelected(new[] { ctx });
               
                                    // Disposing the composite also ends the Drawing watcher below,
                                    // so nothing stays subscribed after a selection goes through.
                                    disposables.Dispose();
                                })
                                .DisposeWith(disposables);

                            // Skip(1) ignores the value WhenAnyValue emits on subscription.
                            // Example: if the target drawing has Id A, a change of Drawing to Id B
                            // or to null drops the wait, while a change to a view model with Id A
                            // keeps it.
                            this.WhenAnyValue(x => x.Drawing)
                                .Skip(1)
                                .Where(d => d?.Id != drawing.Id)
                                .Subscribe(_ => disposables.Dispose())
                                .DisposeWith(disposables);
                        }
                    }

                    else if (process != null)
                    {
                        // Follows the issue branch, but centers through a ProcessContext built
                        // from the navigation values.
                        if (action.HasFlag(Action.Center))
                        {
                            var processContext = new ProcessContext
                            {
                                Drawing = drawing,
                                Location = location,
                                Process = process
                            };

                            Center = processContext.GetItemPlottableCoordinates();
                        }

                        if (action.HasFlag(Action.HighlightPermanently))
                        {
                            // The process branch has no process highlight marker; the permanent
                            // highlight goes on the navigation's location, with no removal
                            // callback.
                            TransitionToHighlightedState(location, false);
                        }

                        if (action.HasFlag(Action.HighlightTemporarily))
                        {
                            TransitionToHighlightedState(location, true);
                        }

                        // Waits on Processes the same way the issue branch waits on Issues,
                        // matching by process Id.
                        if (action.HasFlag(Action.Select))
                        {
                            var disposables = new CompositeDisposable();

                            Processes
                                .ObserveCollectionChanges()
                                .Select(_ => Unit.Default)
                                .StartWith(Unit.Default)
                                .Select(_ => Processes
                                    .FirstOrDefault(vm =>
                                        ((IProcessContext)vm.Context)?.Process?.Id ==
                                        process.Id))
                                .Where(vm => vm != null)
                                .Take(1)
                                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                                .Subscribe(vm =>
                                {
                                    var ctx = vm.Context;
                                    if (ctx == null) return;

                                    TransitionToSelectedState(ctx.Process);

                                    _planViewerControlDelegate.OnItemsSelected(new[] { ctx });

                                    disposables.Dispose();
                                })
                                .DisposeWith(disposables);

                            this.WhenAnyValue(x => x.Drawing)
                                .Skip(1)
                                .Where(d => d?.Id != drawing.Id)
                                .Subscribe(_ => disposables.Dispose())
                                .DisposeWith(disposables);
                        }
                    }

                    else if (location != null)
                    {
                        // Reached only when the navigation carries neither an issue nor a process.
                        if (action.HasFlag(Action.Center))
                        {
                            // Uses the location's own Coordinates directly; no context is built in
                            // this branch.
                            Center = location.Coordinates;
                        }

                        if (action.HasFlag(Action.HighlightPermanently))
                        {
                            TransitionToHighlightedState(location, false);
                        }

                        if (action.HasFlag(Action.HighlightTemporarily))
                        {
                            TransitionToHighlightedState(location, true);
                        }

                        if (action.HasFlag(Action.Select))
                        {
                            // Unlike the issue and process branches, there is no Take(1) here. The
                            // subscription ends only through disposables.Dispose() inside the
                            // handler or through a drawing change.
                            var disposables = new CompositeDisposable();

                            // Matches by location Id through each view model's Context.
                            Locations
                                .ObserveCollectionChanges()
                                .Select(_ => Unit.Default)
                                .StartWith(Unit.Default)
                                .Select(_ => Locations
                                    .FirstOrDefault(vm =>
                                        vm.Context?.Location?.Id ==
                                        location.Id))
                                .Where(vm => vm != null)
                                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                                .Subscribe(vm =>
                                {
                                    var ctx = vm.Context;
                                    if (ctx == null) return;

                                    TransitionToSelectedState(ctx.Location);

                                    // Locations go to OnLocationsSelected rather than
                                    // OnItemsSelected, as in SelectLocationsCommand.
                                    _planViewerControlDelegate.OnLocationsSelected(new[] { ctx });
                                    
                                    disposables.Dispose();
                                })
                                .DisposeWith(disposables);

                            this.WhenAnyValue(x => x.Drawing)
                                .Skip(1)
                                .Where(d => d?.Id != drawing.Id)
                                .Subscribe(_ => disposables.Dispose())
                                .DisposeWith(disposables);
                        }
                    }
                })
                .DisposeWith(Disposables);
            
            // A cancelled location selection is removed so that Mode can fall back from Selection.
            this.WhenAnyValue(x => x.SelectLocationSession.State)
                .Where(a => a == ItemSelectionState.Cancelled)
                .Subscribe(a => { SetSessionOnMainThread<LocationSelectionSession>(x => x.SelectLocationSession, null); })
                .DisposeWith(Disposables);

            // A confirmed placement is passed to the delegate before the session is cleared. The
            // clear is posted to the main thread, so PlaceAndAddItemSession is still set during
            // OnItemPlaced.
            this.WhenAnyValue(x => x.PlaceAndAddItemSession.State)
                .Subscribe(state =>
                {
                    // Only Confirmed and Cancelled act here; InProgress and PendingConfirmation
                    // leave the session in place.
                    if (state == ItemEditingState.Confirmed)
                    {
                        _planViewerControlDelegate.OnItemPlaced(PlaceAndAddItemSession);
                        SetSessionOnMainThread<BaseItemPlaceAndAddSession>(
                            x => x.PlaceAndAddItemSession, null);
                    }
                    else if (state == ItemEditingState.Cancelled)
                    {
                        SetSessionOnMainThread<BaseItemPlaceAndAddSession>(
                            x => x.PlaceAndAddItemSession, null);
                    }
                })
                .DisposeWith(Disposables);

            // Works like the placement watcher: Confirmed reports to OnItemMoved and then queues
            // the clear, and Cancelled only queues the clear.
            this.WhenAnyValue(x => x.MoveItemSession.State)
                .Subscribe(state =>
                {
                    if (state == ItemEditingState.Confirmed)
                    {
                        // MoveItemSession is read inside the handler, and the clear is queued
                        // after this call, so the delegate receives the session that was
                        // confirmed.
                        _planViewerControlDelegate.OnItemMoved(MoveItemSession);
                        SetSessionOnMainThread<BaseItemMoveSession>(
                            x => x.MoveItemSession, null);
                    }
                    else if (state == ItemEditingState.Cancelled)
                    {
                        SetSessionOnMainThread<BaseItemMoveSession>(
                            x => x.MoveItemSession, null);
                    }
                })
                .DisposeWith(Disposables);

            // The new-location session is handled the same way; OnLocationPlaced gets the session
            // before it is cleared.
            this.WhenAnyValue(x => x.AddLocationSession.State)
                .Subscribe(state =>
                {
                    if (state == ItemEditingState.Confirmed)
                    {
                        _planViewerControlDelegate.OnLocationPlaced(AddLocationSession);
                        SetSessionOnMainThread<LocationPlacementSession>(
                            x => x.AddLocationSession, null);
                    }
                    else if (state == ItemEditingState.Cancelled)
                    {
                        SetSessionOnMainThread<LocationPlacementSession>(
                            x => x.AddLocationSession, null);
                    }
                })
                .DisposeWith(Disposables);

            // The last of the four edit watchers: Confirmed goes to OnLocationMoved, and Confirmed
            // or Cancelled clears MoveLocationSession.
            this.WhenAnyValue(x => x.MoveLocationSession.State)
                .Subscribe(state =>
                {
                    if (state == ItemEditingState.Confirmed)
                    {
                        _planViewerControlDelegate.OnLocationMoved(MoveLocationSession);
                        SetSessionOnMainThread<LocationMoveSession>(
                            x => x.MoveLocationSession, null);
                    }
                    else if (state == ItemEditingState.Cancelled)
                    {
                        SetSessionOnMainThread<LocationMoveSession>(
                            x => x.MoveLocationSession, null);
                    }
                })
                .DisposeWith(Disposables);
        }

        /// <summary>
        /// Unlike OnFirstActivation, this runs on each activation; the mode binding goes into the
        /// disposables passed in, so it lasts only for that activation.
        /// </summary>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Editing takes priority over Selection. Any placement or move session makes the mode
            // Editing, even when a selection session is also active. With no session the mode is
            // Browsing.
            this.WhenAnyValue(x => x.PlaceAndAddItemSession,x => x.AddLocationSession, x => x.MoveItemSession, x => x.MoveLocationSession,
                     x => x.SelectLocationSession )
                .Select(t => t.TupleToEnumerable().Any(o => o is BaseItemPlacementSession)
                    ? PlanViewerMode.Editing
                    : (t.TupleToEnumerable().Any(o => o is BaseItemSelectionSession)
                        ? PlanViewerMode.Selection
                        : PlanViewerMode.Browsing))
                .Do(mode => Logger.Debug($"PlanViewer mode --> {mode}"))
                .BindTo(this, t => t.Mode)
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Assigns a session property and swaps the tooltip on the main thread. The previous
        /// tooltip is disposed before the new one is set. Passing null as the session, with no
        /// tooltip, clears both.
        /// </summary>
        internal void SetSessionOnMainThread<TSession>(
            Expression<Func<PlanViewerControlViewModel, TSession>> sessionExpression,
            TSession session, BaseTootipViewModel sessionTooltip = null)
        {
            // Observable.Return completes after its one value, so this subscription ends by itself
            // and is not kept.
            Observable
                .Return(Unit.Default)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(_ =>
                {
                    // BindTo with the expression writes the property the expression names, for
                    // example x => x.MoveItemSession, which lets one method serve every session
                    // type.
                    Observable.Return(session)
                        .BindTo(this, sessionExpression);
                    SessionTooltipViewModel?.Dispose();
                    // The null step means every tooltip change passes through null, so observers
                    // see the old tooltip removed before the new one is set.
                    SessionTooltipViewModel = null;
                    SessionTooltipViewModel = sessionTooltip;
                });
        }

        /// <summary>
        /// Cancels every session on the main thread. The returned task completes after that single
        /// pass. Sessions that are null are skipped.
        /// </summary>
        internal Task CancellAllSessionsAsync()
        {
            // Take(1) completes the sequence, and ToTask finishes only when its source completes,
            // so the task ends after this single pass.
            return Observable.Return(Unit.Default)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Select(_ =>
                {
                    // All five session properties are read on the main thread, the thread
                    // SetSessionOnMainThread uses to assign them.
                    var sessions = new IPlanViewerSession[]
                    {
                        PlaceAndAddItemSession,
                        AddLocationSession,
                        MoveItemSession,
                        MoveLocationSession,
                        SelectLocationSession
                    };
                    SessionTooltipViewModel?.Dispose();
                    SessionTooltipViewModel = null;
                    // This method does not null the session properties itself; it only disposes
                    // the tooltip and calls Cancel on each non-null session.
                    foreach (var s in sessions) s?.Cancel();

                    // Unit is returned only so ToTask has a value; callers get a plain Task.
                    return Unit.Default;
                }).Take(1)
                .ToTask();
        }

        /// <summary>
        /// When temporarily is true, the highlight removes itself once its callback is invoked and
        /// the timeout has passed. When it is false, the highlight stays until the next navigation
        /// clears the list.
        /// </summary>
        private void TransitionToHighlightedState(
            ILocation location, bool temporarily = true)
        {
            // The temporary branch builds the same self-removing marker as the issue highlight in
            // the navigation handler, but as a LocationHighlightedStateSession.
            if (temporarily)
            {
                _highlightedStateSessionSourceList
                    .Edit(l =>
                    {
                        LocationHighlightedStateSession
                            highlightedStateSession = null;

                        var removeHighlightedStateSessionSubject = new Subject<Unit>();
                        IDisposable toDispose = null;
                        toDispose = removeHighlightedStateSessionSubject
                            .Throttle(_constantProvider.PlanViewerTemporaryHighlightSessionTimeout)
                            .Subscribe(_ =>
                            {
                                _highlightedStateSessionSourceList.Remove
                                    (highlightedStateSession);
                                toDispose.Dispose();
                            });

                        highlightedStateSession =
                            new LocationHighlightedStateSession(
                                () => removeHighlightedStateSessionSubject
                                    .OnNext(default),
                                location);

                        l.Add(highlightedStateSession);
                    });
            }
            else
            {
                // The permanent branch adds a marker with a null callback, so only the Clear at
                // the next navigation removes it.
                _highlightedStateSessionSourceList
                    .Edit(l =>
                    {
                        l.Add(new LocationHighlightedStateSession(null,
                            location));
                    });
            }
        }

        /// <summary>
        /// The session carries a callback that removes it from the selected list. The local is
        /// captured before it is assigned, so the callback refers to this exact instance.
        /// </summary>
        private void TransitionToSelectedState(ILocation location)
        {
            // No check for an existing marker is made: selecting the same location twice adds two
            // markers, and each callback removes only its own.
            _selectedStateSessionSourceList
                .Edit(l =>
                {
                    LocationSelectedStateSession selectedStateSession = null;
                    selectedStateSession = new LocationSelectedStateSession(() =>
                    {
                        _selectedStateSessionSourceList.Remove
                            (selectedStateSession);
                    }, location);

                    l.Add(selectedStateSession);
                });
        }

        /// <summary>
        /// Same pattern as the location overload; navigation's process Select path calls it once it
        /// finds the process view model.
        /// </summary>
        private void TransitionToSelectedState(IProcess process)
        {
            _selectedStateSessionSourceList
                .Edit(l =>
                {
                    ProcessSelectedStateSession selectedStateSession = null;
                    selectedStateSession = new ProcessSelectedStateSession(() =>
                    {
                        _selectedStateSessionSourceList.Remove
                            (selectedStateSession);
                    }, process);

                    l.Add(selectedStateSession);
                });
        }

        /// <summary>
        /// Called by the issue Select path in navigation; like the other overloads, it adds a
        /// marker without looking for one already present for the same issue.
        /// </summary>
        private void TransitionToSelectedState(IIssue issue)
        {
            _selectedStateSessionSourceList
                .Edit(l =>
                {
                    IssueSelectedStateSession selectedStateSession = null;
                    selectedStateSession = new IssueSelectedStateSession(() =>
                    {
                        _selectedStateSessionSourceList.Remove
                            (selectedStateSession);
                    }, issue);

                    l.Add(selectedStateSession);
                });
        }
    }
}

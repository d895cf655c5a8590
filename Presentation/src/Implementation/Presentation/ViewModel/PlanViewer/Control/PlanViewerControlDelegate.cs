/*
 * Turns plan viewer gestures on the current drawing into navigation, dialogs and calls to the
 * issue, process and location services. ChangeDrawingAsync must run first. It stores the drawing
 * and binds four drawing-service streams into source lists, which the DrillDowns, Locations,
 * Issues and Processes observables expose; the placement handlers also read the stored drawing.
 * Selection handlers count the items and their subcategories to choose between a detail page, a
 * sorted summary list and a subcategory picker. Placement, move and more-action handlers mostly
 * run on thread-pool tasks, which call services, show option sheets and act on the chosen button.
 * Each drawing's subscriptions sit in one serial disposable and are replaced when the drawing
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Message;
using ApplicationService.Contract.Navigation;
using Common.Collection;
using Common.Contract.Logger;
using Common.Drawing;
using Common.Extension;
using Common.Reactive;
using Common.Reactive.Contract;
using Common.Reactive.Extensions;
using DynamicData;
using Business.Contract.Model.Category;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;
using Business.Contract.Service.Drawing;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Location;
using Business.Contract.Service.Process;
using Presentation.Contract.Context;
using Presentation.Contract.Deleter;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Service.PlanViewer;
using Presentation.Contract.Sorter;
using Presentation.Extension.Entity.Drawing;
using Presentation.Extension.Entity.Issue;
using Presentation.Extension.Entity.Location;
using Presentation.Extension.Entity.Process;
using Presentation.Implementation.Context;
using Presentation.Implementation.Presentation.ViewModel.Process;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common.LocalNavigation;
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.Detail;
using Presentation.ViewModel.Issue.Summary;
using Presentation.ViewModel.Item.Profile;
using Presentation.ViewModel.Location;
using Presentation.ViewModel.Location.Summary;
using Presentation.ViewModel.Picker.Category;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer.Control.Session;
using Presentation.ViewModel.PlanViewer.Detail;
using Presentation.ViewModel.PlanViewer.SummaryList;
using Presentation.ViewModel.Process.AddEdit;
using Presentation.ViewModel.Process.Detail;
using Presentation.ViewModel.Process.Summary;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.Implementation.Presentation.ViewModel.PlanViewer.Control
{
    /// <summary>
    /// Handles plan viewer user actions for the current drawing. It keeps one live list each of
    /// drill-downs, locations, issues and processes, and routes selections, placements, moves and
    /// action menus to navigation, dialogs and entity services.
    /// </summary>
    public class PlanViewerControlDelegate: DisposableReactiveObject, IPlanViewerControlDelegate
    {
        /// <summary>
        /// Passed to every drawing observation, so updates from the drawing service arrive at most
        /// about four times a second per stream.
        /// </summary>
        private static readonly TimeSpan _planViewerObservableThrottle = TimeSpan.FromMilliseconds(250);
        
        /// <summary>
        /// These four lists are written only by the bindings made in ChangeDrawingAsync. Each
        /// binding replaces the whole contents of its list, so the lists always mirror the latest
        /// snapshot from the drawing service for the current drawing and are never edited item by
        /// item here.
        /// </summary>
        private readonly SourceList<IDrillDownContext> _drillDownsSourceList;
        private readonly SourceList<ILocationContext> _locationsSourceList;
        private readonly SourceList<IIssueWithStatusContext> _issueSourceList;
        private readonly SourceList<IProcessWithStatusContext> _processSourceList;

        /// <summary>
        /// Logger, event tracker and the services below are stored as given and used from the
        /// UI-facing handlers as well as from the Task.Run bodies, so their calls can come from
        /// thread-pool threads.
        /// </summary>
        private readonly ILogger _logger;
        private readonly IEventTracker _eventTracker;
        private readonly IPlanViewerNavigationService _planViewerNavigationService;
        private readonly IDrawingService _drawingService;
        private readonly ILocalNavigationComponentWithNavigationService _localNavigationComponentWithNavigationService;
        private readonly IPlanViewerController _planViewerController;
        private readonly IEntityDeleter<IIssue> _issueDeleter;
        private readonly IEntityDeleter<ILocation> _locationDeleter;
        private readonly IEntityDeleter<IProcess> _processDeleter;
        private readonly INavigationService _navigationService;
        private readonly IIssueService _issueService;
        private readonly IProcessService _processService;
        private readonly ILocationService _locationService;
        private readonly IDialogService _dialogService;
        private readonly ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;
        /// <summary>
        /// View-model factories are plain delegates. Some navigation calls take a lambda wrapping
        /// the factory, so the view model is built by the navigation service when it needs it.
        /// Summary lists, the picker and the location views are built here, before the push.
        /// </summary>
        private readonly Func<IProcessContext, INavigationService, ProcessDetailViewModel.ProcessDetailOptions?, ProcessDetailViewModel> _processDetailViewModelFactory;
        private readonly Func<IIssueContext, IssueDetailViewModel.IssueDetailOptions?, IssueDetailViewModel> _issueDetailViewModelFactory;
        private readonly Func<IIssueContext, IssueSummaryViewModel> _issueSummaryViewModelFactory;
        private readonly Func<INavigationService, ReadOnlyObservableCollection<IssueSummaryViewModel>, IssueSummaryListViewModel> _issueSummaryListViewModelFactory;
        private readonly Func<ILocationContext, LocationSummaryViewModel> _locationSummaryViewModelFactory;
        private readonly Func<INavigationService, IPlanViewerController, ReadOnlyObservableCollection<LocationSummaryViewModel>, LocationSummaryListViewModel>  _locationSummaryListViewModelFactory;
        private readonly Func<ILocationContext, INavigationService, IPlanViewerController, PlanViewerLocationDetailViewModel> _planViewerLocationDetailViewModelFactory;
        private readonly Func<IDrawingContext, PointD, AddEditLocationViewModel> _addLocationViewModelFactory;
        private readonly Func<ISubcategory, IProcessProfile, ProcessCreationContext, IObserver<IProcessContext>, ConfirmAddingProcessViewModel> _confirmAddingProcessViewModelFactory;
        private readonly Func<IIssueContext, IssueEditViewModel.IssueEditOptions?, IssueEditViewModel> _editIssueViewModelFactory;
        private readonly Func<IProcessContext, EditProcessViewModel> _editProcessViewModelFactory;
        private readonly Func<ILocationContext, AddEditLocationViewModel> _editLocationViewModelFactory;
        /// <summary>
        /// Sorters are used only when more than one item or location is shown, to order the summary
        /// list before each context is mapped to its summary view model.
        /// </summary>
        private readonly ISorter<IProcessContext> _processContextSorter;
        private readonly ISorter<IIssueContext> _issueContextSorter;
        private readonly ISorter<ILocationContext> _locationContextSorter;
        private readonly Func<IProcessContext, ProcessSummaryViewModel> _processSummaryViewModelFactory;
        private readonly Func<INavigationService, ReadOnlyObservableCollection<SubcategoryPickerViewModel.SubcategoryWrapper>, SubcategoryPickerViewModel.SubcategoryPickerOptions?, SubcategoryPickerViewModel> _subcategoryPickerViewModelFactory;
        private readonly Func<INavigationService, ReadOnlyObservableCollection<ProcessSummaryViewModel>, ProcessSummaryListViewModel> _processSummaryListViewModelFactory;
        
        /// <summary>
        /// Records the profile, drawing and location of the last issue or process created from the
        /// plan. It is set from background tasks and from the process confirmation callback, not
        /// only on the UI thread.
        /// </summary>
        [Reactive] 
        public EntityCreationContext? LatestCreatedEntityContext { get; set; }
        
        /// <summary>
        /// Holds the subscriptions of the drawing currently shown. Swapping its inner disposable
        /// tears down the previous drawing's bindings.
        /// </summary>
        private readonly SerialDisposable _drawingSerialDisposable;
        /// <summary>
        /// Raw drawing kept next to the Drawing context property. Both are assigned together in
        /// ChangeDrawingAsync, and this one is null until the first call.
        /// </summary>
        private IDrawing? _currentDrawing;

        /// <summary>
        /// Protected read-only access for derived types. They see the same logger and current
        /// drawing that the handlers here use.
        /// </summary>
        protected ILogger Logger => _logger;
        protected IDrawing? CurrentDrawing => _currentDrawing;

        /// <summary>
        /// Checks every dependency with AssertNotNull before storing it, so a missing registration
        /// fails at construction rather than at the first gesture. The four source lists start
        /// empty and receive data only once ChangeDrawingAsync binds them.
        /// </summary>
        public PlanViewerControlDelegate(ILogger logger,
            IEventTracker eventTracker,
            IPlanViewerNavigationService planViewerNavigationService,
            IDrawingService drawingService,
            ILocalNavigationComponentWithNavigationService localNavigationComponentWithNavigationService, 
            IPlanViewerController planViewerController,
            IEntityDeleter<IIssue> issueDeleter,
            IEntityDeleter<ILocation> locationDeleter,
            IEntityDeleter<IProcess> processDeleter,
            INavigationService navigationService,
            IIssueService issueService,
            IProcessService processService,
            ILocationService locationService,
            IDialogService dialogService,
            ISnackbarMessageService snackbarMessageService,
            ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory,
            Func<IProcessContext, INavigationService, ProcessDetailViewModel.ProcessDetailOptions?, ProcessDetailViewModel> processDetailViewModelFactory, 
            Func<IProcessContext, ProcessSummaryViewModel> processSummaryViewModelFactory,
            Func<INavigationService, ReadOnlyObservableCollection<SubcategoryPickerViewModel.SubcategoryWrapper>, SubcategoryPickerViewModel.SubcategoryPickerOptions?, SubcategoryPickerViewModel> subcategoryPickerViewModelFactory,
            Func<INavigationService, ReadOnlyObservableCollection<ProcessSummaryViewModel>, ProcessSummaryListViewModel> processSummaryListViewModelFactory,
            Func<IIssueContext, IssueDetailViewModel.IssueDetailOptions?, IssueDetailViewModel> issueDetailViewModelFactory,
            Func<IIssueContext, IssueSummaryViewModel> issueSummaryViewModelFactory, 
            Func<INavigationService, ReadOnlyObservableCollection<IssueSummaryViewModel>, IssueSummaryListViewModel> issueSummaryListViewModelFactory,
            Func<ILocationContext, LocationSummaryViewModel> locationSummaryViewModelFactory,
            Func<INavigationService, IPlanViewerController, ReadOnlyObservableCollection<LocationSummaryViewModel>, LocationSummaryListViewModel> locationSummaryListViewModelFactory, 
            Func<ILocationContext, INavigationService, IPlanViewerController, PlanViewerLocationDetailViewModel> planViewerLocationDetailViewModelFactory, 
            Func<IDrawingContext, PointD, AddEditLocationViewModel> addLocationViewModelFactory,
            Func<ISubcategory, IProcessProfile, ProcessCreationContext, IObserver<IProcessContext>, ConfirmAddingProcessViewModel> confirmAddingProcessViewModelFactory, 
            Func<IIssueContext, IssueEditViewModel.IssueEditOptions?, IssueEditViewModel> editIssueViewModelFactory, 
            Func<IProcessContext, EditProcessViewModel> editProcessViewModelFactory,
            Func<ILocationContext, AddEditLocationViewModel> editLocationViewModelFactory,
            ISorter<IProcessContext> processContextSorter, 
            ISorter<IIssueContext> issueContextSorter, 
            ISorter<ILocationContext> locationContextSorter)
        {
            logger.AssertNotNull(nameof(logger));
            eventTracker.AssertNotNull(nameof(eventTracker));
            planViewerNavigationService.AssertNotNull(nameof(planViewerNavigationService));
            drawingService.AssertNotNull(nameof(drawingService));
            localNavigationComponentWithNavigationService.AssertNotNull(nameof(localNavigationComponentWithNavigationService));
            planViewerController.AssertNotNull(nameof(planViewerController));
            issueDeleter.AssertNotNull(nameof(issueDeleter));
            locationDeleter.AssertNotNull(nameof(locationDeleter));
            processDeleter.AssertNotNull(nameof(processDeleter));
            navigationService.AssertNotNull(nameof(navigationService));
            issueService.AssertNotNull(nameof(issueService));
            processService.AssertNotNull(nameof(processService));
            locationService.AssertNotNull(nameof(locationService));
            dialogService.AssertNotNull(nameof(dialogService));
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));
            processDetailViewModelFactory.AssertNotNull(nameof(processDetailViewModelFactory));
            processSummaryViewModelFactory.AssertNotNull(nameof(processSummaryViewModelFactory));
            subcategoryPickerViewModelFactory.AssertNotNull(nameof(subcategoryPickerViewModelFactory));
            processSummaryListViewModelFactory.AssertNotNull(nameof(processSummaryListViewModelFactory));
            issueDetailViewModelFactory.AssertNotNull(nameof(issueDetailViewModelFactory));
            issueSummaryViewModelFactory.AssertNotNull(nameof(issueSummaryViewModelFactory));
            issueSummaryListViewModelFactory.AssertNotNull(nameof(issueSummaryListViewModelFactory));
            locationSummaryViewModelFactory.AssertNotNull(nameof(locationSummaryViewModelFactory));
            locationSummaryListViewModelFactory.AssertNotNull(nameof(locationSummaryListViewModelFactory));
            planViewerLocationDetailViewModelFactory.AssertNotNull(nameof(planViewerLocationDetailViewModelFactory));
            addLocationViewModelFactory.AssertNotNull(nameof(addLocationViewModelFactory));
            confirmAddingProcessViewModelFactory.AssertNotNull(nameof(confirmAddingProcessViewModelFactory));
            editIssueViewModelFactory.AssertNotNull(nameof(editIssueViewModelFactory));
            editProcessViewModelFactory.AssertNotNull(nameof(editProcessViewModelFactory));
            editLocationViewModelFactory.AssertNotNull(nameof(editLocationViewModelFactory));
            processContextSorter.AssertNotNull(nameof(processContextSorter));
            issueContextSorter.AssertNotNull(nameof(issueContextSorter));
            locationContextSorter.AssertNotNull(nameof(locationContextSorter));

            // Tying the serial disposable to Disposables means that disposing the delegate also
            // ends whichever drawing's subscriptions are current at that moment.
            _drawingSerialDisposable = new SerialDisposable().DisposeWith(Disposables);
            
            _drillDownsSourceList = new SourceList<IDrillDownContext>();
            _locationsSourceList = new SourceList<ILocationContext>();
            _issueSourceList = new SourceList<IIssueWithStatusContext>();
            _processSourceList = new SourceList<IProcessWithStatusContext>();

            _logger = logger;
            _eventTracker = eventTracker;
            _planViewerNavigationService = planViewerNavigationService;
            _drawingService = drawingService;
            _localNavigationComponentWithNavigationService = localNavigationComponentWithNavigationService;
            _planViewerController = planViewerController;
            _issueDeleter = issueDeleter;
            _locationDeleter = locationDeleter;
            _processDeleter = processDeleter;
            _navigationService = navigationService;
            _issueService = issueService;
            _processService = processService;
            _locationService = locationService;
            _dialogService = dialogService;
            _snackbarMessageService = snackbarMessageService;
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
            _processDetailViewModelFactory = processDetailViewModelFactory;
            _issueDetailViewModelFactory = issueDetailViewModelFactory;
            _issueSummaryViewModelFactory = issueSummaryViewModelFactory;
            _issueSummaryListViewModelFactory = issueSummaryListViewModelFactory;
            _locationSummaryViewModelFactory = locationSummaryViewModelFactory;
            _locationSummaryListViewModelFactory = locationSummaryListViewModelFactory;
            _planViewerLocationDetailViewModelFactory = planViewerLocationDetailViewModelFactory;
            _addLocationViewModelFactory = addLocationViewModelFactory;
            _confirmAddingProcessViewModelFactory = confirmAddingProcessViewModelFactory;
            _editIssueViewModelFactory = editIssueViewModelFactory;
            _editProcessViewModelFactory = editProcessViewModelFactory;
            _editLocationViewModelFactory = editLocationViewModelFactory;
            _processContextSorter = processContextSorter;
            _issueContextSorter = issueContextSorter;
            _locationContextSorter = locationContextSorter;
            _processSummaryViewModelFactory = processSummaryViewModelFactory;
            _subcategoryPickerViewModelFactory = subcategoryPickerViewModelFactory;
            _processSummaryListViewModelFactory = processSummaryListViewModelFactory;
        }
        
        /// <summary>
        /// Null until ChangeDrawingAsync runs. Being reactive, each assignment raises a property
        /// change. OnLocationPlaced, OnIssuePlaced and OnProcessPlaced read it to know which
        /// drawing new entities belong to.
        /// </summary>
        [Reactive]
        public IDrawingContext? Drawing { get; private set; }

        /// <summary>
        /// Each access builds a new Connect chain, so every subscriber gets its own subscription,
        /// which starts with the current list contents.
        /// </summary>
        public IObservable<IEnumerable<IDrillDownContext>> DrillDowns => _drillDownsSourceList.Connect().ToCollection();

        /// <summary>
        /// Same behaviour as DrillDowns: each access gives an independent subscription to the
        /// location list, emitting the full collection after every change.
        /// </summary>
        public IObservable<IEnumerable<ILocationContext>> Locations => _locationsSourceList.Connect().ToCollection();

        /// <summary>
        /// Issue contexts carry status. Every change to the issue list re-emits the whole
        /// collection, not just the changed items.
        /// </summary>
        public IObservable<IEnumerable<IIssueWithStatusContext>> Issues => _issueSourceList.Connect().ToCollection();

        /// <summary>
        /// Process counterpart of Issues. It follows the same rules and is fed by the process
        /// binding in ChangeDrawingAsync.
        /// </summary>
        public IObservable<IEnumerable<IProcessWithStatusContext>> Processes => _processSourceList.Connect().ToCollection();

        /// <summary>
        /// Runs synchronously and returns an already completed task. The lists fill in as the
        /// drawing service streams emit.
        /// </summary>
        public Task ChangeDrawingAsync(IDrawing drawing)
        {
            // Only debug logging happens here. Nothing checks whether the new drawing equals the
            // current one, so calling again with the same drawing rebuilds all four subscriptions.
            _logger.Debug("Changing drawing async...");
            
            var drawingDisposables = new CompositeDisposable();
            // Assigning a new CompositeDisposable to the SerialDisposable disposes the previous
            // drawing's subscriptions first. Without that, the earlier drawing's streams would
            // keep writing into the same source lists, mixing items from two drawings.
            _drawingSerialDisposable.Disposable = drawingDisposables;

            // Drawing and _currentDrawing are set before the subscriptions start, so anything
            // reacting to the first emitted lists already sees the new drawing.
            Drawing = new DrawingContext { Drawing = drawing };
            // Kept in step with Drawing so that CurrentDrawing and Drawing.Drawing refer to the
            // same object after this call.
            _currentDrawing = drawing;
            
            // Each of the four bindings replaces the whole source list with the latest emitted
            // snapshot. All four are owned by drawingDisposables, so they end together on the next
            // drawing change or on dispose.
            ObserveLocations(drawing)
                .Select(drawingLocationAggregates => drawingLocationAggregates
                    .Select(agg => agg.ToLocationContext()).ToList())
                .BindToSourceList(_locationsSourceList, true)
                .Subscribe()
                .DisposeWith(drawingDisposables);
            
            // Drill-down aggregates are mapped with ToDrillDownContext into a fresh list on every
            // emission. OnDrillDownSelected later reads DrillDown and LinkedDrawing from these
            // contexts.
            ObserveDrillDowns(drawing)
                .Select(drawingDrillDownAggregates => drawingDrillDownAggregates
                    .Select(agg => agg.ToDrillDownContext()).ToList())
                .BindToSourceList(_drillDownsSourceList, true)
                .Subscribe()
                .DisposeWith(drawingDisposables);
            
            // Issue aggregates become issue-with-status contexts. Only the issue list is touched,
            // so a slow issue stream does not hold back the other three lists.
            ObserveIssues(drawing)
                .Select(issueAggregates => issueAggregates
                    .Select(agg => agg.ToIssueWithStatusContext()).ToList())
                .BindToSourceList(_issueSourceList, true)
                .Subscribe()
                .DisposeWith(drawingDisposables);
            
            // Last of the four independent bindings. The order of the four calls does not matter,
            // because each one writes only its own source list.
            ObserveProcesses(drawing)
                .Select(processAggregates => processAggregates
                    .Select(agg => agg.ToProcessWithStatusContext()).ToList())
                .BindToSourceList(_processSourceList, true)
                .Subscribe()
                .DisposeWith(drawingDisposables);

            // The returned task is already complete when the subscriptions have only been started,
            // so awaiting it does not wait for any list to fill.
            return Task.CompletedTask;
        }

        /// <summary>
        /// All four Observe wrappers pass the same shared throttle to the drawing service, so the
        /// location, drill-down, issue and process streams are rate-limited alike.
        /// </summary>
        protected IObservable<IEnumerable<IDrawingLocationAggregate>> ObserveLocations(IDrawing drawing)
        {
            return _drawingService.ObserveLocations(drawing, _planViewerObservableThrottle);
        }
        
        protected IObservable<IEnumerable<IDrawingDrillDownAggregate>> ObserveDrillDowns(IDrawing drawing)
        {
            return _drawingService.ObserveDrillDowns(drawing, _planViewerObservableThrottle);
        }
        
        protected IObservable<IEnumerable<IDrawingIssueAggregate>> ObserveIssues(IDrawing drawing)
        {
            return _drawingService.ObserveIssues(drawing, _planViewerObservableThrottle);
        }
        
        protected IObservable<IEnumerable<IDrawingProcessAggregate>> ObserveProcesses(IDrawing drawing)
        {
            return _drawingService.ObserveProcesses(drawing, _planViewerObservableThrottle);
        }

        /// <summary>
        /// Every feature is reported as enabled, so all edit, move and delete buttons are offered,
        /// subject only to their own enabled observables and positioning checks. The method is
        /// public, and the action menus call it for every button.
        /// </summary>
        public bool IsFeatureEnabled(PlanViewFeature planViewFeature)
        {
            // The argument is ignored. With every feature enabled, the IsFeatureEnabled checks in
            // the three menu builders always pass, and only the extra positioning condition can
            // remove a move button.
            return true;
        }

        /// <summary>
        /// A null context, or a context without a drill-down, does nothing. A drill-down with no
        /// linked drawing shows an error snackbar instead of navigating.
        /// </summary>
        public void OnDrillDownSelected(IDrillDownContext drillDownContext)
        {
            // Null-conditional access covers both a null context and a context whose DrillDown is
            // null with one check.
            var drillDown = drillDownContext?.DrillDown;
            if (drillDown == null)
            {
                return;
            }
            
            // The event is tracked before the linked drawing is checked, so taps on drill-downs
            // without a drawing are still recorded.
            _eventTracker.UserEvent($"DrillDown Selected {drillDown.Id}");

            var linkedDrawing = drillDown.LinkedDrawing;
            if (linkedDrawing == null)
            {
                _snackbarMessageService.Show(_snackbarMessageConfigurationFactory.CreateErrorSnackbarMessage(Strings.PlanViewerDrawingUnavailableErrorMessage));
                return;
            }
                
            // Navigation goes through the plan viewer navigation service with the linked drawing
            // only. No location or item is selected on arrival.
            _planViewerNavigationService.NavigateTo(linkedDrawing);
        }

        /// <summary>
        /// Opens a single detail for exactly one item. Opens a sorted summary list when the items
        /// share one subcategory. With several subcategories, it first shows a subcategory picker.
        /// </summary>
        public void OnItemsSelected(IEnumerable<IPlanViewerItemContext>? items)
        {
            // Null and empty input both return before any logging, tracking or navigation.
            if (items is null || !items.Any())
            {
                return;
            }
            
            // Subcategories are grouped by Id, not by reference, so separate instances with the
            // same Id end up in one group.
            var subcategoryEqualityComparer = LambdaEqualityComparer.Create<ISubcategory, string?>(s => s.Id);

            // Items that are neither process nor issue contexts map to null and are dropped by the
            // filter. Items whose template has no subcategory are dropped as well.
            var itemGroupedBySubcategory = items.Select(item =>
                {
                    // Each item becomes an anonymous pair of its template's subcategory and the
                    // original item. The default arm yields null for that anonymous type, which is
                    // what lets the following filter drop unsupported items.
                    return item switch
                    {
                        IProcessContext processContext => new { Subcategory = processContext.Process.ProcessTemplate.Subcategory, Context = item },
                        IIssueContext issueContext => new { Subcategory = issueContext.Issue.IssueTemplate.Subcategory, Context = item },
                        _ => default
                    };
                })
                .Where(x => x?.Subcategory != null && x.Context != null)
                .GroupBy(x => x.Subcategory, subcategoryEqualityComparer).ToList();

            // Two items in one subcategory, for example, give one group of count 2 and go straight
            // to the summary list, skipping the picker.
            if (itemGroupedBySubcategory.Count == 1)
            {
                // Reached only when exactly one group exists. The group is enumerated more than
                // once below, and each pass re-runs its element sequence.
                var firstSubcategoryGroup = itemGroupedBySubcategory.FirstOrDefault();
                // A single item in a single subcategory opens that item's detail page. For
                // example, one issue alone yields one group of count 1, so this branch opens the
                // issue detail.
                if (firstSubcategoryGroup?.Count() == 1)
                {
                    var elt = firstSubcategoryGroup.FirstOrDefault();
                    // The runtime type of the stored context picks the detail page, independently
                    // of the subcategory type used for lists further down.
                    switch (elt?.Context)
                    {
                        case IProcessContext processContext:
                        {
                            Logger.Info("Display process detail");
                            // The returned task is not awaited, so OnItemsSelected returns before
                            // the push completes. The lambda lets the navigation component build
                            // the detail view model itself.
                            _localNavigationComponentWithNavigationService.PushToNavigationStackAsync(() => _processDetailViewModelFactory(processContext, _localNavigationComponentWithNavigationService, ProcessDetailViewModel.ProcessDetailOptions.From()));
                            return;
                        }
                        case IIssueContext issueContext:
                        {
                            Logger.Info("Display issue detail");
                            // Issue details open as a modal, while process details are pushed onto
                            // the local navigation stack.
                            _localNavigationComponentWithNavigationService.PresentModalAsync(() => _issueDetailViewModelFactory(issueContext, IssueDetailViewModel.IssueDetailOptions.From()));
                            return;
                        }
                        default:
                            // Only reachable if the single element's context is neither a process
                            // nor an issue, which the earlier mapping already filters out.
                            Logger.Error($"Unsupported item with context {elt?.Context?.GetType()}");
                            return;
                    }
                }

                // This branch is reached only when the single group holds more than one item. The
                // list type follows the subcategory's type, not the runtime type of each item, and
                // items of the other kind are filtered out by the casts.
                var subcategory = firstSubcategoryGroup.Key;
                // The subcategory of the group key decides which summary list to build.
                switch (subcategory.SubcategoryType)
                {
                    case SubcategoryType.Process:
                    {
                        // For example, a process subcategory group holding two process contexts
                        // and one issue context yields a list of two, because the issue's as-cast
                        // gives null and is removed.
                        var processContextList = firstSubcategoryGroup.Select(elt => elt.Context as IProcessContext).Where(ctx => ctx != null).ToList();
                        Logger.Info("Display process summary list");
                        // The sorted contexts are mapped to summary view models and copied into a
                        // fresh collection, so the list is a snapshot and does not follow later
                        // updates to the drawing's source lists.
                        _localNavigationComponentWithNavigationService.PushToNavigationStackAsync(_processSummaryListViewModelFactory(_localNavigationComponentWithNavigationService, new ReadOnlyObservableCollection<ProcessSummaryViewModel>(new ObservableCollection<ProcessSummaryViewModel>(_processContextSorter.Sort(processContextList).Select(_processSummaryViewModelFactory)))), true);
                        return;
                    }
                    case SubcategoryType.Issue:
                    {
                        var issueContextList = firstSubcategoryGroup.Select(elt => elt.Context as IIssueContext).Where(ctx => ctx != null).ToList();
                        Logger.Info("Display issue summary list");
                        _localNavigationComponentWithNavigationService.PushToNavigationStackAsync(_issueSummaryListViewModelFactory(_localNavigationComponentWithNavigationService, new ReadOnlyObservableCollection<IssueSummaryViewModel>(new ObservableCollection<IssueSummaryViewModel>(_issueContextSorter.Sort(issueContextList).Select(_issueSummaryViewModelFactory)))), true);
                        return;
                    }
                    default:
                        // Logged and ignored for subcategory types other than Process and Issue.
                        // Nothing is pushed in that case.
                        Logger.Error($"Unsupported SubcategoryType {subcategory?.SubcategoryType}");
                        return;
                }
            }

            // This point is also reached when every item was filtered out and no group remains. In
            // that case the picker opens with no entries.
            Logger.Info("Display subcategory grouping");
            // One picker entry per group, carrying the subcategory and its item count. For
            // example, three items with two in subcategory A and one in B give the entries (A, 2)
            // and (B, 1).
            var subcategoryPickerOptionsList = itemGroupedBySubcategory.Select(g => new SubcategoryPickerViewModel.SubcategoryWrapper(g.Key, g.Count())).ToList();
            // The picker gets a read-only snapshot of the entries and the local navigation
            // component. Its choice comes back through ActionObservable, not through a return
            // value.
            var subcategoryPickerViewModel = _subcategoryPickerViewModelFactory(_localNavigationComponentWithNavigationService, new ReadOnlyObservableCollection<SubcategoryPickerViewModel.SubcategoryWrapper>(new ObservableCollection<SubcategoryPickerViewModel.SubcategoryWrapper>(subcategoryPickerOptionsList)), SubcategoryPickerViewModel.SubcategoryPickerOptions.From());
            // The subscription lives in the delegate-wide Disposables rather than the per-drawing
            // ones, so it stays alive until the delegate is disposed.
            subcategoryPickerViewModel.ActionObservable.Subscribe(result =>
            {
                // Only a Set result leads anywhere. Any other action from the picker leaves the
                // navigation stack as the picker left it.
                if (result.Action != DataInputResultAction.Set)
                {
                    return;
                }

                // The chosen value is an ISubcategory and is compared by Id against the group keys
                // captured when the picker was built.
                var subcategory = result.Value;
                // The picker's result is matched back to a group with the same Id comparer. An
                // unmatched result does nothing.
                var itemGroupedByIssueTemplate = itemGroupedBySubcategory.FirstOrDefault(x => subcategoryEqualityComparer.Equals(x.Key, subcategory));
                if (itemGroupedByIssueTemplate is null)
                {
                    return;
                }
                
                // Uses the type of the returned subcategory rather than the group key. With the Id
                // comparer these are expected to describe the same subcategory.
                if (subcategory.SubcategoryType == SubcategoryType.Process)
                {
                    // Same filtering and sorting as the single-group branch above, applied to the
                    // group the user picked.
                    var processContextList = itemGroupedByIssueTemplate.Select(elt => elt.Context as IProcessContext).Where(ctx => ctx != null).ToList();
                    Logger.Info("Display process summary list");
                    _localNavigationComponentWithNavigationService.PushToNavigationStackAsync(_processSummaryListViewModelFactory(_localNavigationComponentWithNavigationService, new ReadOnlyObservableCollection<ProcessSummaryViewModel>(new ObservableCollection<ProcessSummaryViewModel>(_processContextSorter.Sort(processContextList).Select(_processSummaryViewModelFactory)))), true);
                    return;
                }
                
                if (subcategory.SubcategoryType == SubcategoryType.Issue)
                {
                    // Issue contexts are sorted with the issue sorter and shown as a summary list,
                    // just as in the single-subcategory case.
                    var issueContextList = itemGroupedByIssueTemplate.Select(elt => elt.Context as IIssueContext).Where(ctx => ctx != null).ToList();
                    Logger.Info("Display issue summary list");
                    _localNavigationComponentWithNavigationService.PushToNavigationStackAsync(_issueSummaryListViewModelFactory(_localNavigationComponentWithNavigationService, new ReadOnlyObservableCollection<IssueSummaryViewModel>(new ObservableCollection<IssueSummaryViewModel>(_issueContextSorter.Sort(issueContextList).Select(_issueSummaryViewModelFactory)))), true);
                    return;
                }

                // Reached when the picked subcategory is neither Process nor Issue. Only an error
                // is logged.
                Logger.Error($"Unsupported SubcategoryType {subcategory?.SubcategoryType}");
            }).DisposeWith(Disposables);

            // The subscription is made before the picker is pushed, so a result produced during or
            // right after the push is not missed.
            _localNavigationComponentWithNavigationService.PushToNavigationStackAsync(subcategoryPickerViewModel, true);
        }

        public void OnItemPlaced(BaseItemPlaceAndAddSession? itemPlacementSession)
        {
            // Any other session type, and null, match no case and are ignored without logging.
            switch (itemPlacementSession)
            {
                case IssuePlaceAndAddSession issuePlaceAndAddSession:
                    OnIssuePlaced(issuePlaceAndAddSession);
                    break;
                case ProcessPlaceAndAddSession processPlaceAndAddSession:
                    OnProcessPlaced(processPlaceAndAddSession);
                    break;
            }
        }

        public void OnItemMoved(BaseItemMoveSession? itemMoveSession)
        {
            // Dispatch mirrors OnItemPlaced. Unmatched or null sessions do nothing, and each
            // matched case returns at once because the handler starts a background task.
            switch (itemMoveSession)
            {
                case IssueMoveSession issueMoveSession:
                    OnIssueMoved(issueMoveSession);
                    break;
                
                case ProcessMoveSession processMoveSession:
                    OnProcessMoved(processMoveSession);
                    break;
            }
        }

        /// <summary>
        /// The issue menu and the process menu are both started, so a mixed selection can open two
        /// action sheets. Each menu uses only the first item of its own kind.
        /// </summary>
        public void OnItemsMoreAction(IEnumerable<IPlanViewerItemContext>? items)
        {
            if (items is null || !items.Any())
            {
                return;
            }

            // When there are no issues, the issue menu's task fails its non-null assertion in the
            // background. Nothing is shown for it.
            OnIssuesMoreActions(items.Where(i => i is IIssueContext).Cast<IIssueContext>());
            // Both calls start their own thread-pool task, and the two run independently, so with
            // a mixed selection this code does not fix which sheet appears first.
            OnProcessesMoreActions(items.Where(i => i is IProcessContext).Cast<IProcessContext>());
        }

        /// <summary>
        /// Zero contexts does nothing, one opens the location detail, and more than one opens the
        /// sorted location summary list.
        /// </summary>
        public void OnLocationsSelected(IEnumerable<ILocationContext> locationContexts)
        {
            // The input is materialised once so that its count can be checked without enumerating
            // it again for each test.
            var locationContextArr = locationContexts.ToList();
            if (locationContextArr.Count == 0)
            {
                return;
            }

            if (locationContextArr.Count == 1)
            {
                var locationContext = locationContextArr.First();
                
                // Location may be null here. The null-conditional call keeps the log line from
                // throwing in that case.
                _logger.Info($"Display location detail {locationContext.Location?.ToLogString()}");
                _localNavigationComponentWithNavigationService.PushToNavigationStackAsync(_planViewerLocationDetailViewModelFactory(locationContext, _localNavigationComponentWithNavigationService, _planViewerController), true);
                return;
            }

            // Two or more locations open a summary list built from the sorted contexts. The plan
            // viewer controller is passed so the list can act on the plan.
            _localNavigationComponentWithNavigationService.PushToNavigationStackAsync(_locationSummaryListViewModelFactory(_localNavigationComponentWithNavigationService, _planViewerController, new ReadOnlyObservableCollection<LocationSummaryViewModel>(new ObservableCollection<LocationSummaryViewModel>(_locationContextSorter.Sort(locationContexts).Select(_locationSummaryViewModelFactory)))), true);
        }


        public void OnLocationPlaced(LocationPlacementSession locationPlacementSession)
        {
            // Only debug logging records the placement. No event is tracked, unlike issue and
            // process placement.
            _logger.Debug($"Adding location at {locationPlacementSession.Coordinates}");
            // Drawing is passed as it stands and can be null if no drawing has been set yet.
            _navigationService.PresentModalAsync(() => _addLocationViewModelFactory(Drawing, locationPlacementSession.Coordinates));
        }
        
        public void OnLocationMoved(LocationMoveSession locationMoveSession)
        {
            // These run fire-and-forget on the thread pool. The caller is never told of
            // completion, and exceptions stay in the unobserved task.
            Task.Run(async () =>
            {
                // Tracking happens before the update. If the update fails, the move is still
                // recorded as a user event.
                _eventTracker.UserEvent($"Moving {locationMoveSession.Location.ToLogString()} to {locationMoveSession.Coordinates}");
                // Only the coordinates are set in the update info, and the result of the update is
                // not used here.
                await _locationService.UpdateLocationAsync(locationMoveSession.Location, new LocationUpdateInfo
                {
                    Coordinates = locationMoveSession.Coordinates
                });
            });
        }

        public void OnLocationsMoreActions(IEnumerable<ILocationContext> locations)
        {
            Task.Run(async () =>
            {
                _eventTracker.UserEvent("Show location manipulation menu");
                // Only the first location of the selection is used. An empty sequence gives null,
                // which the following assertion rejects inside the task.
                var location = locations.FirstOrDefault()?.Location;
                location.AssertNotNull(nameof(location));
                // Edit and move are enabled only for a location that does not yet exist on the
                // server.
                var notExistOnServerObservable = Observable.Return(!location.ExistsOnServer);
                // Delete is enabled only when the location is not on the server and has no issues
                // and no processes. StartWith(false) keeps it disabled until the two service
                // streams have each emitted.
                var hasDependantEntitiesObservable = Observable
                    .Return(location.ExistsOnServer)
                    .CombineLatest(
                        _locationService.ObserveIssues(location).Select(l => l.Any()),
                        _locationService.ObserveProcesses(location).Select(l => l.Any()),
                        (existOnServer, hasIssue, hasProcess) => !existOnServer && !hasIssue && !hasProcess)
                    .StartWith(false);

                // The order in which buttons are added is the order shown in the sheet: edit,
                // move, then delete.
                var buttons = new List<DialogButton>();
                if (IsFeatureEnabled(new PlanViewFeature { EntityType = typeof(ILocation), Action = PlanViewerAction.Edit }))
                {
                    buttons.Add(new DialogButton("editLocation")
                    {
                        Title = Strings.PlanViewerEditLocationDialogItemTitle,
                        IsEnabled = notExistOnServerObservable
                    });
                }
                if(IsFeatureEnabled(new PlanViewFeature { EntityType = typeof(ILocation), Action = PlanViewerAction.Move }))
                {
                    buttons.Add(new DialogButton("moveLocation")
                    {
                        Title = Strings.PlanViewerMoveLocationDialogItemTitle,
                        IsEnabled = notExistOnServerObservable
                    });
                }
                if (IsFeatureEnabled(new PlanViewFeature { EntityType = typeof(ILocation), Action = PlanViewerAction.Delete }))
                {
                    buttons.Add(new DialogButton("deleteLocation")
                    {
                        Title = Strings.PlanViewerDeleteLocationDialogItemTitle,
                        IsEnabled = hasDependantEntitiesObservable
                    });
                }

                // With IsFeatureEnabled always true the list always has three entries, so this
                // check never skips the dialog in practice.
                if (buttons.Any())
                {
                    // The sheet is titled with the location's title, and an empty string is used
                    // when the title is null.
                    var dialogResult = await _dialogService.ShowAsync(new DialogConfiguration.Builder
                    {
                        Type = DialogConfiguration.DialogType.OptionPicker,
                        Title = location.Title ?? "",
                        IsDismissable = true,
                        Buttons = buttons
                    }.Build());

                    // A dismissed sheet gives no button id, and then nothing happens.
                    switch (dialogResult.ButtonClicked?.Id)
                    {
                        case "editLocation":
                            _eventTracker.UserEvent($"Edit {location}");
                            // A new LocationContext carrying only the location is built for the
                            // edit view model. No drawing is attached to it.
                            await _navigationService.PresentModalAsync(() => _editLocationViewModelFactory(new LocationContext{Location = location}));
                            break;
                        case "moveLocation":
                            _eventTracker.UserEvent($"Move {location}");
                            // The controller starts an interactive move. The new position is
                            // expected to arrive later through OnLocationMoved with a
                            // LocationMoveSession.
                            _planViewerController.StartMovingLocation(location);
                            break;
                        case "deleteLocation":
                            _eventTracker.UserEvent($"Delete {location}");
                            // Deletion goes through the location deleter, and its result is not
                            // checked here.
                            await _locationDeleter.TryDeleteAsync(location);
                            break;
                    }
                }
            });
        }

        private void OnIssuePlaced(IssuePlaceAndAddSession issuePlaceAndAddSession)
        {
            Task.Run(async () =>
            {
                var addIssueSession = issuePlaceAndAddSession;
                // The item profile is taken from the session and reused both for creating the
                // issue and for the creation context recorded below.
                var issueItemProfile = addIssueSession.IssueItemProfile;
                var subcategory = addIssueSession.Subcategory;
                // Assumes a drawing has been set through ChangeDrawingAsync. Otherwise the
                // null-forgiving access throws inside the background task.
                var drawing = Drawing!.Drawing;
                // Location comes from the placement session and may differ from any location the
                // user has currently selected.
                var location = addIssueSession.Location;
                
                _eventTracker.UserEvent($"Adding issue at {addIssueSession.Coordinates}");
                // The issue is created on the service first. The edit modal afterwards works on
                // the issue the service returned.
                var issue = await _issueService.AddIssueAsync(drawing!, location, new IssueInfo
                {
                    Coordinates = addIssueSession.Coordinates,
                    IssueProfile = issueItemProfile.IssueProfile
                });
                // The log uses the issue's default string form, not ToLogString as the move and
                // delete paths do.
                Logger.Info($"Created {issue}.");
                
                // Set only after the issue has been created, and before the edit modal opens. A
                // failed add leaves the previous value in place.
                LatestCreatedEntityContext = new EntityCreationContext
                {
                    ItemProfile = issueItemProfile,
                    Drawing = drawing,
                    Location = location
                };
                
                // The edit modal opens in Add mode for the new issue, and the task ends once the
                // modal has been presented.
                await _navigationService.PresentModalAsync(() => _editIssueViewModelFactory(new IssueContext{Drawing = drawing, Location = addIssueSession.Location, Issue = issue}, IssueEditViewModel.IssueEditOptions.From(IssueEditViewModel.Mode.Add)));
            });
        }

        private void OnProcessPlaced(ProcessPlaceAndAddSession processPlaceAndAddSession)
        {
            Task.Run(async () =>
            {
                var addProcessSession = processPlaceAndAddSession;
                var processItemProfile = addProcessSession.ProcessItemProfile;
                var subcategory = addProcessSession.Subcategory;
                
                _eventTracker.UserEvent($"Starting adding process at {addProcessSession.Coordinates}");
                // Drawing is read inside the task, so a drawing change between the gesture and
                // this line makes the process use the newer drawing.
                var drawing = Drawing!.Drawing;
                var location = addProcessSession.Location;
                
                // The process is not created here. The confirmation view model reports the created
                // context through the observer, and only then is the creation context recorded and
                // the viewer sent to that process in edit mode.
                await _navigationService.PresentModalAsync(() => _confirmAddingProcessViewModelFactory(subcategory, 
                    processItemProfile.ProcessProfile,
                    new ProcessCreationContext { LocationContext = new LocationContext {Drawing = drawing, Location = location}, Coordinates = addProcessSession.Coordinates }, Observer.Create<IProcessContext>(processContext =>
                    {
                        // Runs when the confirmation view model pushes a created context into the
                        // observer, on whichever thread it calls from. If no context is reported,
                        // nothing is recorded.
                        LatestCreatedEntityContext = new EntityCreationContext
                        {
                            ItemProfile = processItemProfile,
                            Drawing = drawing,
                            Location = location
                        };
                        // The drawing, location and process come from the reported context, so
                        // navigation targets the created process even if the current drawing has
                        // changed meanwhile.
                        _planViewerNavigationService.NavigateTo(processContext.Drawing, processContext.Location, processContext.Process, global::Presentation.Contract.Service.PlanViewer.Action.Select);
                    })));
            });
        }

        private void OnIssueMoved(IssueMoveSession issueMoveSession)
        {
            Task.Run(async () =>
            {
                // Tracked before the update. The update sets only coordinates, and nothing is done
                // with its result.
                _eventTracker.UserEvent($"Moving {issueMoveSession.Issue.ToLogString()} to {issueMoveSession.Coordinates}");
                await _issueService.UpdateIssueAsync(issueMoveSession.Issue, new IssueUpdateInfo
                {
                    Coordinates = issueMoveSession.Coordinates
                });
            });
        }
        
        private void OnProcessMoved(ProcessMoveSession processMoveSession)
        {
            Task.Run(async () =>
            {
                _eventTracker.UserEvent($"Moving {processMoveSession.Process.ToLogString()} to {processMoveSession.Coordinates}");
                // Mirrors OnIssueMoved with the process service. Only the coordinates change.
                await _processService.UpdateProcessAsync(processMoveSession.Process, new ProcessUpdateInfo
                {
                    Coordinates = processMoveSession.Coordinates
                });
            });
        }

        private void OnIssuesMoreActions(IEnumerable<IIssueContext> issues)
        {
            Task.Run(async () =>
            {
                // Only the first issue context is used, so with several issues selected the sheet
                // acts on that one alone.
                var issueContext = issues.FirstOrDefault();
                _eventTracker.UserEvent("Show issue manipulation menu");
                var issue = issueContext?.Issue;
                var location = issueContext?.Location;
                issue.AssertNotNull(nameof(issue));
                // Move is enabled only for an issue not yet on the server. The observable emits a
                // single value that never changes while the sheet is open.
                var notExistOnServerObservable = Observable.Return(!issue.ExistsOnServer);
                // Delete uses the same not-on-server rule as move. Starting with false keeps the
                // button disabled until the value arrives.
                var dependantEntitiesObservable = Observable
                    .Return(!issue.ExistsOnServer)
                    .StartWith(false);

                var buttons = new List<DialogButton>();

                // Move is offered only when the template's display allows custom positioning.
                if (IsFeatureEnabled(new PlanViewFeature { EntityType = typeof(IIssue), Action = PlanViewerAction.Move }) && issue.IssueTemplate.IssueDisplayTemplate.CustomPositioning)
                {
                        buttons.Add(new DialogButton("moveIssue")
                        {
                            Title = Strings.PlanViewerMoveItemDialogItemTitle,
                            IsEnabled = notExistOnServerObservable
                        });
                }
                // An issue sheet has no edit entry. Delete is the only button that does not depend
                // on the template's positioning flag.
                if (IsFeatureEnabled(new PlanViewFeature { EntityType = typeof(IIssue), Action = PlanViewerAction.Delete }))
                {
                    buttons.Add(new DialogButton("deleteIssue")
                    {
                        Title = Strings.PlanViewerDeleteItemDialogItemTitle,
                        IsEnabled = dependantEntitiesObservable
                    });
                }

                if (buttons.Any())
                {
                    // Unlike the location sheet, this sheet has no title.
                    var dialogResult = await _dialogService.ShowAsync(new DialogConfiguration.Builder
                    {
                        Type = DialogConfiguration.DialogType.OptionPicker,
                        IsDismissable = true,
                        Buttons = buttons
                    }.Build());

                    // A dismissed sheet or an unknown id matches no case, and the task ends
                    // without action.
                    switch (dialogResult.ButtonClicked?.Id)
                    {
                        case "moveIssue":
                            _eventTracker.UserEvent($"Move {issue.ToLogString()}");
                            // The controller starts the interactive move. The final coordinates
                            // return later through OnItemMoved with an IssueMoveSession.
                            _planViewerController.StartMovingIssue(issue);
                            break;
                        case "deleteIssue":
                            _eventTracker.UserEvent($"Delete {issue.ToLogString()}");
                            // Deletion goes through the issue deleter, and its outcome is not
                            // inspected here.
                            await _issueDeleter.TryDeleteAsync(issue);
                            break;
                    }
                }
            });
        }
        
        private void OnProcessesMoreActions(IEnumerable<IProcessContext> processes)
        {
            Task.Run(async () =>
            {
                _eventTracker.UserEvent("Show process manipulation menu");
                // Only the first process context is used, and it is also the context handed to the
                // edit view model below.
                var processContext = processes.FirstOrDefault();
                var process = processContext?.Process;
                process.AssertNotNull(nameof(process));
                // Move and edit share this single-value observable, so both are enabled only while
                // the process is not yet on the server.
                var notExistOnServerObservable = Observable.Return(!process.ExistsOnServer);
                var dependantEntitiesObservable = Observable
                    .Return(!process.ExistsOnServer)
                    .StartWith(false);

                var buttons = new List<DialogButton>();

                // Move needs the process template's display to allow custom positioning, as with
                // issues.
                if (IsFeatureEnabled(new PlanViewFeature { EntityType = typeof(IProcess), Action = PlanViewerAction.Move }) && process.ProcessTemplate.ProcessDisplayTemplate.CustomPositioning)
                {
                    buttons.Add(new DialogButton("moveProcess")
                    {
                        Title = Strings.PlanViewerMoveItemDialogItemTitle,
                        IsEnabled = notExistOnServerObservable
                    });
                }
                if(IsFeatureEnabled(new PlanViewFeature { EntityType = typeof(IProcess), Action = PlanViewerAction.Edit }))
                {
                    buttons.Add(new DialogButton("editProcess")
                    {
                        Title = Strings.PlanViewerEditProcessDialogItemTitle,
                        IsEnabled = notExistOnServerObservable
                    });
                }
                if (IsFeatureEnabled(new PlanViewFeature { EntityType = typeof(IProcess), Action = PlanViewerAction.Delete }))
                {
                    buttons.Add(new DialogButton("deleteProcess")
                    {
                        Title = Strings.PlanViewerDeleteProcessDialogItemTitle,
                        IsEnabled = dependantEntitiesObservable
                    });
                }

                if (buttons.Any())
                {
                    var dialogResult = await _dialogService.ShowAsync(new DialogConfiguration.Builder
                    {
                        Type = DialogConfiguration.DialogType.OptionPicker,
                        IsDismissable = true,
                        Buttons = buttons
                    }.Build());

                    // Button ids here must match the ids given to the buttons above. Any other id,
                    // or none, does nothing.
                    switch (dialogResult.ButtonClicked?.Id)
                    {
                        case "moveProcess":
                            _eventTracker.UserEvent($"Move {process.ToLogString()}");
                            // The process move finishes through OnItemMoved with a
                            // ProcessMoveSession once the controller reports the new position.
                            _planViewerController.StartMovingProcess(process);
                            break;
                        case "editProcess":
                            _eventTracker.UserEvent($"Edit {process.ToLogString()}");
                            // Edit is pushed onto the main navigation stack, while location edit
                            // is presented as a modal.
                            await _navigationService.PushToNavigationStackAsync(() => _editProcessViewModelFactory(processContext));
                            break;
                        case "deleteProcess":
                            _eventTracker.UserEvent($"Delete {process.ToLogString()}");
                            // Deletion goes through the process deleter, and its result is not
                            // checked.
                            await _processDeleter.TryDeleteAsync(process);
                            break;
                    }
                }
            });
        }
    }
}

/*
 * Supplies the process summaries for one location, limited to one subcategory, and decides whether
 * a new process can be added there. Summaries come from the location service's process stream,
 * filtered by subcategory id, turned into process contexts, sorted and wrapped in summary view
 * models. Adding is allowed only when an add observer was given and at least one creatable process
 * profile for the subcategory passes the location's create-process permission filter. Adding
 * itself only hands the location and subcategory to that observer. Selecting a summary pushes a
 * process detail page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using Business.Contract.Service.Location;
using Business.Contract.Service.Permission.Location;
using Business.Contract.Service.Process;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.Contract.Helper.Permission;
using Presentation.Contract.Sorter;
using Presentation.Extension.Entity.Location;
using Presentation.Extension.Helper.Permission;
using Presentation.ViewModel.Process.Detail;
using Presentation.ViewModel.Process.Summary;
using Presentation.ViewModel.Settings.DisplaySettings;

namespace Presentation.Implementation.Presentation.ViewModel.PlanViewer.SummaryList
{
    public class LocationDetailProcessSummaryListViewModelDelegate : BaseProcessSummaryListViewModelDelegate
    {
        #region Fields

        /// <summary>
        /// Called lazily inside the navigation push, so a detail view model is built only when a
        /// summary is selected.
        /// </summary>
        private readonly Func<INavigationService, IProcessContext, ProcessDetailViewModel.ProcessDetailOptions?, ProcessDetailViewModel> _processDetailViewModelFactory;
        /// <summary>
        /// Applied once per sorted context on every emission of the process stream, so each
        /// emission yields new summary view models.
        /// </summary>
        private readonly Func<IProcessContext, ProcessSummaryViewModel> _processSummaryViewModelFactory;
        private readonly ISorter<IProcessContext> _processContextSorter;
        private readonly IProcessService _processService;
        private readonly ILocationService _locationService;
        private readonly IPermissionContextHelper _permissionContextHelper;
        private readonly ILocationPermissionService _locationPermissionService;
        private readonly ILocationContext _locationContext;
        /// <summary>
        /// Fixed subcategory; summaries are matched against its Id, and it is the only source of
        /// creatable profiles and display settings.
        /// </summary>
        private readonly global::Business.Contract.Model.Category.ISubcategory _subcategory;
        /// <summary>
        /// Optional; when null the add action is reported as unavailable, and when set it receives
        /// the location and subcategory instead of this class creating anything.
        /// </summary>
        private readonly IObserver<(ILocationContext locationContext, global::Business.Contract.Model.Category.ISubcategory subcategory)>? _addItemObserver;

        #endregion

        #region Constructors

        public LocationDetailProcessSummaryListViewModelDelegate(
            INavigationService navigationService,
            Func<ProcessDisplaySettingsOptions?, EditProcessDisplaySettingsViewModel> editProcessDisplaySettingsViewModelFactory,
            IProcessService processService,
            ILocationService locationService,
            IPermissionContextHelper permissionContextHelper,
            ILocationPermissionService locationPermissionService,
            Func<INavigationService, IProcessContext, ProcessDetailViewModel.ProcessDetailOptions?, ProcessDetailViewModel> processDetailViewModelFactory,
            Func<IProcessContext, ProcessSummaryViewModel> processSummaryViewModelFactory,
            ISorter<IProcessContext> processContextSorter,
            ILocationContext locationContext,
            global::Business.Contract.Model.Category.ISubcategory subcategory,
            IObserver<(ILocationContext locationContext, global::Business.Contract.Model.Category.ISubcategory subcategory)>? addItemObserver = null)
			: base(navigationService, editProcessDisplaySettingsViewModelFactory)
        {
            processService.AssertNotNull(nameof(processService));
            locationService.AssertNotNull(nameof(locationService));
            permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
            locationPermissionService.AssertNotNull(nameof(locationPermissionService));
            processDetailViewModelFactory.AssertNotNull(nameof(processDetailViewModelFactory));
            processSummaryViewModelFactory.AssertNotNull(nameof(processSummaryViewModelFactory));
            processContextSorter.AssertNotNull(nameof(processContextSorter));
            locationContext.AssertNotNull(nameof(locationContext));
            permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
            subcategory.AssertNotNull(nameof(subcategory));

            _processDetailViewModelFactory = processDetailViewModelFactory;
            _processSummaryViewModelFactory = processSummaryViewModelFactory;
            _processContextSorter = processContextSorter;
            _processService = processService;
            _locationService = locationService;
            _permissionContextHelper = permissionContextHelper;
            _locationPermissionService = locationPermissionService;
            _locationContext = locationContext;
            _subcategory = subcategory;
            _addItemObserver = addItemObserver;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Work is deferred per subscriber: each subscription captures its own permission context
        /// and fetches profiles again, and unsubscribing disposes both through one
        /// CompositeDisposable.
        /// </summary>
        public override IObservable<bool> CanAddItem
        {
            get
            {
                if (_addItemObserver is null)
                {
                    // Without an observer an add request would have nowhere to go, so a single
                    // false is emitted and the sequence completes.
                    return Observable.Return(false);
                }

                return Observable.Create<bool>
                (obs =>
                {
                    var compositeDisposable = new CompositeDisposable();

                    // The permission context is scoped to this location and is tied to the
                    // subscription's lifetime by DisposeWith.
                    var permissionContext =
                        _permissionContextHelper
                            .CaptureContext()
                            .WithLocationContext(_locationContext)
                            .DisposeWith(compositeDisposable);

                    // Produces a stream of predicates over process profiles for the create-process
                    // action in the captured context.
                    var actionOptionFilter = _locationPermissionService.ActionOptionFilter<global::Business.Contract.Model.Process.IProcessProfile>(global::Business.Contract.Model.Permission.Location.LocationPermissionAction.CreateProcess, permissionContext);

                    // The task result arrives once, and CombineLatest waits for both it and a
                    // first predicate, then re-evaluates whenever a new predicate is emitted
                    // against the same profile list.
                    _processService
                        .GetCreatableProcessProfilesAggreagteAsync(_subcategory)
                        .ToObservable()
                        .CombineLatest(actionOptionFilter)
                        .Select
                        (x =>
                        {
                            (var aggs, var predicate) = x;
                            // True as soon as any profile passes, for example three creatable
                            // profiles with one permitted gives true; an empty profile list gives
                            // false.
                            return aggs
                                .Any(agg => predicate(agg.ProcessProfile));
                        })
                        .Subscribe(obs)
                        .DisposeWith(compositeDisposable);

                    return compositeDisposable;
                });
            }
        }

        #endregion

        #region Methods

        public override Task AddItemAsync()
        {
            // Passes the fixed location and subcategory so the observer can start creation in the
            // right place.
            _addItemObserver!.OnNext((_locationContext, _subcategory));
            return Task.CompletedTask;
        }

        public override IObservable<IEnumerable<ProcessSummaryViewModel>> ObserveSummaries()
        {
            // The service is given this location and a 250 ms span; each emitted batch is mapped
            // to a complete, sorted list.
            return _locationService
                .ObserveProcesses(_locationContext.Location, TimeSpan.FromMilliseconds(250))
                .Select
                (aggs =>
                {
                    // Only processes whose template subcategory Id equals the fixed subcategory's
                    // Id are kept; for aggregates in subcategories A, B, A and a fixed subcategory
                    // A, two summaries result.
                    var processWithStatusContext =
                        aggs
                            .Where(agg => agg.Process.ProcessTemplate.Subcategory.Id == _subcategory.Id)
                            .Select(agg => agg.ToProcessWithStatusContext());

                    // ToList materializes the sorted sequence so consumers get a fixed list per
                    // emission rather than a query that rebuilds view models on every enumeration.
                    return
                        _processContextSorter
                            .Sort(processWithStatusContext)
                            .Select(_processSummaryViewModelFactory)
                            .ToList();
                });
        }

        public override void OnSummarySelected(ProcessSummaryViewModel summary)
        {
            // The selected summary's context and the same navigation service are handed to the
            // detail factory.
            NavigationService.PushToNavigationStackAsync(() => _processDetailViewModelFactory(NavigationService, summary.Context, ProcessDetailViewModel.ProcessDetailOptions.From(true, false)));
        }

        protected override global::Business.Contract.Model.Category.ISubcategory? GetSubcategoryForProcessDisplaySettingsOptions()
        {
            // Display settings always refer to the fixed subcategory, whatever summaries are
            // currently shown.
            return _subcategory;
        }

        #endregion
    }
}

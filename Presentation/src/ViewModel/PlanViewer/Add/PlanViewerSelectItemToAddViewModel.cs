/*
 * Builds the list of things that can be added to a drawing in the plan viewer, grouped by category
 * and subcategory, and reports the user's choice through an observer. On activation it loads the
 * drawing's locations and the creatable issue and process profiles from the delegate. It then
 * subscribes, for each location, to permission filters. Every filter emission updates shared
 * profile-to-location sets and pings a subject. That subject is throttled on a dedicated event
 * loop, and each quiet period rebuilds the groups with ComputeProfileMappings and replaces the
 * contents of a source list that is bound to Items on the main thread. Selecting a subcategory
 * sends one result and then completes the observer, while cancelling completes it with no result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Autofac;
using Business.Contract.Model.Category;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Location;
using Business.Contract.Model.Permission.Location;
using Business.Contract.Model.Process;
using Business.Contract.Model.Project;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Permission.Location;
using Business.Contract.Service.Process;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using DynamicData;
using DynamicData.Binding;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Helper.Permission;
using Presentation.Extension;
using Presentation.Extension.Entity.Category;
using Presentation.Extension.Entity.Drawing;
using Presentation.Extension.Entity.Form;
using Presentation.Extension.Entity.Location;
using Presentation.Extension.Entity.Project;
using Presentation.Extension.Helper.Permission;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.PlanViewer.Add
{
    /// <summary>
    /// Context is the drawing context: its Drawing decides which locations are loaded, and it is
    /// also put into each location's permission context.
    /// </summary>
    public class PlanViewerSelectItemToAddViewModel : ContextualActivableBaseViewModel<IDrawingContext>
    {
        #region Fields

        private readonly ReactiveCommand<Unit, Unit> _cancelCommand;
        private readonly IPlanViewerSelectItemToAddViewModelDelegate _planViewerSelectItemToAddViewModelDelegate;
        /// <summary>
        /// Receives the chosen subcategory together with the locations where it may be created,
        /// followed by completion; completion alone means the user backed out.
        /// </summary>
        private readonly IObserver<PlanViewerItemToAddSelectionResult> _selectionObserver;
        private readonly IIssueService _issueService;
        private readonly IProcessService _processService;
        private readonly ILocationPermissionService _locationPermissionService;
        private readonly IPermissionContextHelper _permissionContextHelper;

        /// <summary>
        /// Builds a category group from the category and the already ordered, read-only collection
        /// of its subcategory groups.
        /// </summary>
        private readonly Func<ICategory, ReadOnlyObservableCollection<ItemGroupViewModel>, CategoryGroupViewModel>
            _categoryGroupViewModelFactory;

        /// <summary>
        /// Builds a subcategory group from the subcategory, a flag and its distinct allowed
        /// locations; ComputeProfileMappings passes true when the subcategory stands alone at the
        /// top level and false when it is nested in a category group.
        /// </summary>
        private readonly Func<ISubcategory, bool, IEnumerable<ILocation>, SubcategoryGroupViewModel>
            _subcategoryGroupViewModelFactory;

        /// <summary>
        /// Edited from the grouping scheduler's thread; _items is the UI-facing view of it and only
        /// changes on the main thread.
        /// </summary>
        private readonly SourceList<ItemGroupViewModel> _itemSourceList;
        private readonly ReadOnlyObservableCollection<ItemGroupViewModel> _items;
        private readonly ReactiveCommand<ItemGroupViewModel, Unit> _selectItemCommand;

        #endregion

        #region Constructors

        public PlanViewerSelectItemToAddViewModel(ILogger logger, ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker, IErrorTracker errorTracker, IDrawingContext drawingContext,
            IPlanViewerSelectItemToAddViewModelDelegate planViewerSelectItemToAddViewModelDelegate,
            IObserver<PlanViewerItemToAddSelectionResult> selectionObserver, IIssueService issueService,
            IProcessService processService, ILocationPermissionService locationPermissionService,
            IPermissionContextHelper permissionContextHelper,
            Func<ICategory, ReadOnlyObservableCollection<ItemGroupViewModel>, CategoryGroupViewModel>
                categoryGroupViewModelFactory,
            Func<ISubcategory, bool, IEnumerable<ILocation>, SubcategoryGroupViewModel>
                subcategoryGroupViewModelFactory) : base(logger, schedulerProvider, eventTracker, errorTracker,
            drawingContext)
        {
            planViewerSelectItemToAddViewModelDelegate.AssertNotNull(nameof(planViewerSelectItemToAddViewModelDelegate));
            selectionObserver.AssertNotNull(nameof(selectionObserver));
            issueService.AssertNotNull(nameof(issueService));
            processService.AssertNotNull(nameof(processService));
            locationPermissionService.AssertNotNull(nameof(locationPermissionService));
            permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
            categoryGroupViewModelFactory.AssertNotNull(nameof(categoryGroupViewModelFactory));
            subcategoryGroupViewModelFactory.AssertNotNull(nameof(subcategoryGroupViewModelFactory));

            _planViewerSelectItemToAddViewModelDelegate = planViewerSelectItemToAddViewModelDelegate;
            _selectionObserver = selectionObserver;
            _issueService = issueService;
            _processService = processService;
            _locationPermissionService = locationPermissionService;
            _permissionContextHelper = permissionContextHelper;
            _categoryGroupViewModelFactory = categoryGroupViewModelFactory;
            _subcategoryGroupViewModelFactory = subcategoryGroupViewModelFactory;

            _itemSourceList = new();
            // ObserveOn moves the change sets to the main thread, so the bound collection changes
            // on the UI thread even though the edits are made on a background thread.
            _itemSourceList.Connect()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out _items)
                .Subscribe()
                .DisposeWith(Disposables);

            // Completing without OnNext is how the observer learns the user cancelled.
            _cancelCommand = ViewModelExtensions.HandleException(ReactiveCommand.Create(() =>
                {
                    EventTracker.UserEvent("Back");
                    _selectionObserver.OnCompleted();
                }), this);

            _selectItemCommand = ViewModelExtensions.HandleException(
                ReactiveCommand.Create<ItemGroupViewModel>(
                    vm =>
                    {
                        // Only subcategory groups are selectable; a category group passed here is
                        // ignored and the observer stays open.
                        if (vm is not SubcategoryGroupViewModel svm)
                        {
                            return;
                        }

                        var subcategory = svm.Subcategory;
                        EventTracker.UserEvent($"Select Item [{subcategory.ToLogString()}]");

                        // The allowed locations travel with the subcategory, so the receiver does
                        // not need to check permissions again.
                        _selectionObserver.OnNext(
                            new PlanViewerItemToAddSelectionResult(subcategory, svm.AllowedLocations));
                        _selectionObserver.OnCompleted();
                    }), this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Null while items are shown, Info when the drawing has no locations, and Warning when
        /// there are no configured profiles or no permission for any of them.
        /// </summary>
        [Reactive] public InformativeMessage? Message { get; private set; }

        #endregion

        #region Commands

        public ReadOnlyObservableCollection<ItemGroupViewModel> Items => _items;
        public ReactiveCommand<Unit, Unit> CancelCommand => _cancelCommand;
        public ReactiveCommand<ItemGroupViewModel, Unit> SelectItemCommand => _selectItemCommand;

        #endregion

        #region Methods

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // Runs off the UI thread and is not awaited, so every failure has to be caught inside
            // and reported through the error tracker.
            Task.Run(
                async () =>
                {
                    try
                    {
                        // Clears any message left over from an earlier activation before loading
                        // again.
                        Message = null;

                        var locations = await _planViewerSelectItemToAddViewModelDelegate.GetLocationsAsync(Context.Drawing);
                        // With no locations there is nothing to check permissions against, so the
                        // method stops before it loads any profiles.
                        if (locations.Count == 0)
                        {
                            Message = InformativeMessage.Info(Strings.PlanViewerAddItemNoLocationAvailableInformativeMessage);
                            return;
                        }

                        var issueProfiles = await _planViewerSelectItemToAddViewModelDelegate
                            .GetCreatableIssueProfilesAsync();
                        var processProfiles =
                            await _planViewerSelectItemToAddViewModelDelegate.GetCreatableProcessProfilesAsync();

                        // A warning is shown only when both lists are empty; one non-empty kind is
                        // enough to go on.
                        if (issueProfiles.Count == 0 && processProfiles.Count == 0)
                        {
                            Message = InformativeMessage.Warning(Strings.PlanViewerAddItemNoConfiguredSubcategoryInformativeMessage);
                            return;
                        }

                        // Profiles are matched by Id, so two instances with the same Id share one
                        // entry. The template caches live for this activation, so each profile's
                        // template is fetched at most once per activation.
                        var issueProfileLocationMapping =
                            new Dictionary<IIssueProfile, HashSet<ILocation>>(
                                LambdaEqualityComparer.Create<IIssueProfile, string>(l => l.Id));
                        var issueTemplateCache =
                            new Dictionary<IIssueProfile, IIssueTemplate>(
                                LambdaEqualityComparer.Create<IIssueProfile, string>(l => l.Id));
                        var processProfileLocationMapping =
                            new Dictionary<IProcessProfile, HashSet<ILocation>>(
                                LambdaEqualityComparer.Create<IProcessProfile, string>(l => l.Id));
                        var processTemplateCache =
                            new Dictionary<IProcessProfile, IProcessTemplate>(
                                LambdaEqualityComparer.Create<IProcessProfile, string>(l => l.Id));
                        var profileMappingUpdatedSubject = new Subject<Unit>();
                        // Permission callbacks and the throttled recompute both run on this single
                        // thread, so the dictionaries above are never read and written at the same
                        // time. The scheduler is disposed when the view deactivates.
                        var groupingSignalScheduler = new EventLoopScheduler().DisposeWith(disposables);

                        void UpdateItems(IEnumerable<ItemGroupViewModel> items)
                        {
                            _itemSourceList.Edit(l =>
                            {
                                // The previous group view models are disposed before being
                                // replaced, because every recompute creates new instances.
                                l.DisposeItemsAndClear();
                                l.AddRange(items);
                            });

                            // The caller passes a materialized list, so Any and AddRange both see
                            // the same elements. An empty result after the checks above means
                            // permission was denied everywhere.
                            if (items.Any())
                            {
                                Message = null;
                            }
                            else
                            {
                                Message = InformativeMessage.Warning(Strings.PlanViewerAddItemPermissionNotGrantedInformativeMessage);
                            }
                        }

                        // Throttling merges bursts of signals. For example, three locations that
                        // each emit an issue filter and a process filter make six signals in quick
                        // succession, but they cause only one recompute, 200 ms after the last of
                        // them.
                        profileMappingUpdatedSubject
                            .Throttle(TimeSpan.FromMilliseconds(200), groupingSignalScheduler)
                            .Select(_ => ComputeProfileMappings(issueProfileLocationMapping, issueTemplateCache,
                                processProfileLocationMapping, processTemplateCache))
                            .Subscribe(UpdateItems)
                            .DisposeWith(disposables);

                        // Tying the subscriptions to the activation disposables stops permission
                        // tracking when the view deactivates; a later activation builds everything
                        // again from scratch.
                        MaintainProfileLocationMapping(locations, issueProfiles, processProfiles,
                            issueProfileLocationMapping, processProfileLocationMapping, profileMappingUpdatedSubject,
                            groupingSignalScheduler)
                            .DisposeWith(disposables);
                    }
                    catch (Exception ex)
                    {
                        // Covers failures in loading, such as delegate calls that throw; errors
                        // raised inside permission callbacks are logged there instead.
                        ErrorTracker.NotifyAndTrackError(ex);
                    }
                });
        }

        /// <summary>
        /// For each location, subscribes to the create-issue and create-process permission filters
        /// and keeps the two mappings in step with them. Every emission sets, for that one
        /// location, whether each profile is allowed there, and then signals the observer. The
        /// returned disposable ends all subscriptions and releases the permission contexts.
        /// </summary>
        private IDisposable MaintainProfileLocationMapping(
            IEnumerable<ILocation> locations,
            IEnumerable<IIssueProfile> issueProfiles, IEnumerable<IProcessProfile> processProfiles,
            IDictionary<IIssueProfile, HashSet<ILocation>> issueProfileLocationMapping,
            IDictionary<IProcessProfile, HashSet<ILocation>> processProfileLocationMapping,
            IObserver<Unit> profileMappingUpdatedObserver,
            IScheduler scheduler)
        {
            var disposables = new CompositeDisposable();

            foreach (var location in locations)
            {
                // Each location gets its own permission context, built from the current capture
                // plus the drawing context and the location, and it lives as long as the returned
                // disposable.
                var globalPermissionContext = _permissionContextHelper
                    .CaptureContext()
                    .WithDrawingContext(Context)
                    .With(location)
                    .DisposeWith(disposables);

                // The filter can emit again whenever permissions change; each emission adds or
                // removes only this location in each profile's set and leaves other locations
                // alone.
                _locationPermissionService.ActionOptionFilter<IIssueProfile>(LocationPermissionAction.CreateIssue,
                        globalPermissionContext)
                    .ObserveOn(scheduler)
                    .Subscribe(filter =>
                        {
                            foreach (var issueProfile in issueProfiles)
                            {
                                if (filter(issueProfile))
                                {
                                    // A profile's set is created the first time any location
                                    // allows it.
                                    if (!issueProfileLocationMapping.TryGetValue(issueProfile, out var locationSet))
                                    {
                                        locationSet =
                                            new HashSet<ILocation>(
                                                LambdaEqualityComparer.Create<ILocation, string>(l => l.Id));
                                        issueProfileLocationMapping.Add(issueProfile, locationSet);
                                    }

                                    if (!locationSet.Contains(location))
                                    {
                                        locationSet.Add(location);
                                    }
                                }
                                else
                                {
                                    // On denial the location is removed, but the profile keeps its
                                    // possibly empty set; ComputeProfileMappings skips empty sets.
                                    if (issueProfileLocationMapping.TryGetValue(issueProfile, out var locationSet))
                                    {
                                        if (locationSet.Contains(location))
                                        {
                                            locationSet.Remove(location);
                                        }
                                    }
                                }
                            }

                            // Signals after every emission, including one that changed nothing;
                            // the throttle absorbs the repeats.
                            profileMappingUpdatedObserver.OnNext(Unit.Default);
                        },
                        ex => Logger.Error(ex))
                    .DisposeWith(disposables);

                // Same per-location bookkeeping as for issue profiles, using the create-process
                // action and the process mapping.
                _locationPermissionService.ActionOptionFilter<IProcessProfile>(LocationPermissionAction.CreateProcess,
                        globalPermissionContext)
                    .ObserveOn(scheduler)
                    .Subscribe(filter =>
                        {
                            foreach (var processProfile in processProfiles)
                            {
                                if (filter(processProfile))
                                {
                                    if (!processProfileLocationMapping.TryGetValue(processProfile, out var locationSet))
                                    {
                                        locationSet =
                                            new HashSet<ILocation>(
                                                LambdaEqualityComparer.Create<ILocation, string>(l => l.Id));
                                        processProfileLocationMapping.Add(processProfile, locationSet);
                                    }

                                    if (!locationSet.Contains(location))
                                    {
                                        locationSet.Add(location);
                                    }
                                }
                                else
                                {
                                    if (processProfileLocationMapping.TryGetValue(processProfile, out var locationSet))
                                    {
                                        if (locationSet.Contains(location))
                                        {
                                            locationSet.Remove(location);
                                        }
                                    }
                                }
                            }

                            profileMappingUpdatedObserver.OnNext(Unit.Default);
                        },
                        ex => Logger.Error(ex))
                    .DisposeWith(disposables);
            }

            return disposables;
        }

        /// <summary>
        /// Runs on the grouping thread. It turns the profile-to-location sets into top-level
        /// groups: it resolves each non-empty profile to its template's subcategory, merges
        /// locations per subcategory, groups the subcategories by category and sorts them. It can
        /// fill the template caches as it goes.
        /// </summary>
        private IEnumerable<ItemGroupViewModel> ComputeProfileMappings(
            IDictionary<IIssueProfile, HashSet<ILocation>> issueProfileLocationMapping,
            IDictionary<IIssueProfile, IIssueTemplate> issueTemplateCache,
            IDictionary<IProcessProfile, HashSet<ILocation>> processProfileLocationMapping,
            IDictionary<IProcessProfile, IProcessTemplate> processTemplateCache)
        {
            // Keyed by subcategory Id, so issue and process profiles whose templates share a
            // subcategory merge into one entry.
            var groupedKvp = new Dictionary<ISubcategory, List<ILocation>>(
                LambdaEqualityComparer.Create<ISubcategory, string>(s => s.Id));

            foreach (var kvp in
                     issueProfileLocationMapping.Where(kvp => kvp.Value.Any()))
            {
                var profile = kvp.Key;
                if (!issueTemplateCache.TryGetValue(profile, out var template))
                {
                    // Blocks the grouping thread until the template loads; the cache spares later
                    // recomputes this call.
                    template = _issueService.GetTemplateForProfileAsync(profile).GetAwaiter().GetResult();
                    issueTemplateCache.Add(profile, template);
                }

                var subcategory = template.Subcategory;
                if (!groupedKvp.TryGetValue(subcategory, out var locations))
                {
                    locations = new List<ILocation>();
                    groupedKvp.Add(subcategory, locations);
                }

                // The same location can be added more than once here when several profiles map to
                // one subcategory; the duplicates are removed when the groups are built.
                locations.AddRange(kvp.Value);
            }

            foreach (var kvp in
                     processProfileLocationMapping.Where(kvp => kvp.Value.Any()))
            {
                var profile = kvp.Key;
                if (!processTemplateCache.TryGetValue(profile, out var template))
                {
                    template = _processService.GetTemplateForProfileAsync(profile).GetAwaiter().GetResult();
                    processTemplateCache.Add(profile, template);
                }

                var subcategory = template.Subcategory;
                if (!groupedKvp.TryGetValue(subcategory, out var locations))
                {
                    locations = new List<ILocation>();
                    groupedKvp.Add(subcategory, locations);
                }

                locations.AddRange(kvp.Value);
            }

            // Groups subcategories by category Id, since category instances from different
            // templates may not be the same object.
            var gkvpByCategory = groupedKvp
                .GroupBy(x => x.Key.Category, LambdaEqualityComparer.Create<ICategory, string>(s => s.Id))
                .ToList();

            var groups = new List<ItemGroupViewModel>();

            foreach (var gkvp in gkvpByCategory)
            {
                var category = gkvp.Key;

                // A category whose only subcategory has the same title is flattened. For example,
                // category "Defects" with only subcategory "Defects" becomes one top-level
                // subcategory group with the flag true. Category "Safety" with "Fire" and "Falls"
                // becomes a category group holding both, each with the flag false.
                if (gkvp.Count() == 1 && category.Title == gkvp.First().Key.Title)
                {
                    var subcategoryLocationKvp = gkvp.First();
                    var subcategory = subcategoryLocationKvp.Key;
                    groups.Add(_subcategoryGroupViewModelFactory(subcategory, true,
                        subcategoryLocationKvp.Value.DistinctBy(l => l.Id).ToArray()));
                }
                else
                {
                    groups.Add(_categoryGroupViewModelFactory(category,
                        new ReadOnlyObservableCollection<ItemGroupViewModel>(new ObservableCollection<ItemGroupViewModel>(gkvp
                            .Select(x => _subcategoryGroupViewModelFactory(x.Key, false,
                                x.Value.DistinctBy(l => l.Id).ToArray()))
                            .OrderBy(x => x.SubcategorySort)))));
                }
            }

            // Top-level groups, whether category or standalone subcategory, are ordered by
            // CategorySort; ToList materializes the result once so the caller does not run the
            // projection again.
            return groups.OrderBy(x => x.CategorySort).ToList();
        }

        #endregion
    }
}

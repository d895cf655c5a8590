/*
 * Supplies the issue summaries for one location, limited to one subcategory, to a summary list and
 * handles the list's actions. ObserveSummaries watches the location's issues, keeps those in the
 * subcategory, sorts them and turns each into a summary view model. Selecting a summary opens an
 * issue detail modal. Adding an issue is handed off: when an add observer was supplied, CanAddItem
 * reports whether any creatable issue profile for the subcategory passes the location's
 * create-issue permission filter, and AddItemAsync pushes the location and subcategory to that
 * observer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Category;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Location;
using Business.Contract.Model.Permission.Location;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Location;
using Business.Contract.Service.Permission.Location;
using Business.Contract.Service.Permission.PermissionContext;
using Common.Extension;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.Context;
using Presentation.Contract.Helper.Permission;
using Presentation.Contract.Sorter;
using Presentation.Extension.Entity.Location;
using Presentation.Extension.Helper.Permission;
using Presentation.ViewModel.Issue.Detail;
using Presentation.ViewModel.Issue.Summary;
using Presentation.ViewModel.Settings.DisplaySettings;

namespace Presentation.Implementation.Presentation.ViewModel.PlanViewer.SummaryList
{
    /// <summary>
    /// Binds the summary list to one location context and one subcategory, both fixed at
    /// construction.
    /// </summary>
    public class LocationDetailIssueSummaryListViewModelDelegate : BaseIssueSummaryListViewModelDelegate
    {
        private readonly Func<IIssueContext, IssueDetailViewModel.IssueDetailOptions?, IssueDetailViewModel>
            _issueDetailViewModelFactory;

        private readonly Func<IIssueContext, IssueSummaryViewModel> _issueSummaryViewModelFactory;
        private readonly ISorter<IIssueWithStatusContext> _issueContextSorter;

        private readonly IIssueService _issueService;
        private readonly ILocationService _locationService;

        private readonly IPermissionContextHelper _permissionContextHelper;
        private readonly ILocationPermissionService _locationPermissionService;

        private readonly ILocationContext _locationContext;
        private readonly ISubcategory _subcategory;

        /// <summary>
        /// Optional receiver of add requests; when it is null, CanAddItem yields false.
        /// </summary>
        private readonly IObserver<(ILocationContext locationContext, ISubcategory subcategory)> _addItemObserver;


        public LocationDetailIssueSummaryListViewModelDelegate(
            INavigationService navigationService,
            Func<IssueDisplaySettingsOptions?, EditIssueDisplaySettingsViewModel>
                editIssueDisplaySettingsViewModelFactory,
            IIssueService issueService,
            ILocationService locationService,
            IPermissionContextHelper permissionContextHelper,
            ILocationPermissionService locationPermissionService,
            Func<IIssueContext, IssueDetailViewModel.IssueDetailOptions?, IssueDetailViewModel>
                issueDetailViewModelFactory,
            Func<IIssueContext, IssueSummaryViewModel> issueSummaryViewModelFactory,
            ISorter<IIssueWithStatusContext> issueContextSorter,
            ILocationContext locationContext,
            ISubcategory subcategory,
            IObserver<(ILocationContext locationContext, ISubcategory subcategory)> addItemObserver = null) :
            base(navigationService, editIssueDisplaySettingsViewModelFactory)
        {
            // Every dependency except the add observer is checked here; the navigation service and
            // the settings factory are passed to the base constructor without a check in this
            // class.
            issueService.AssertNotNull(nameof(issueService));
            locationService.AssertNotNull(nameof(locationService));
            permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
            locationPermissionService.AssertNotNull(nameof(locationPermissionService));
            issueDetailViewModelFactory.AssertNotNull(nameof(issueDetailViewModelFactory));
            issueSummaryViewModelFactory.AssertNotNull(nameof(issueSummaryViewModelFactory));
            issueContextSorter.AssertNotNull(nameof(issueContextSorter));
            locationContext.AssertNotNull(nameof(locationContext));
            permissionContextHelper.AssertNotNull(nameof(permissionContextHelper));
            subcategory.AssertNotNull(nameof(subcategory));

            _issueDetailViewModelFactory = issueDetailViewModelFactory;
            _issueSummaryViewModelFactory = issueSummaryViewModelFactory;
            _issueContextSorter = issueContextSorter;

            _issueService = issueService;
            _locationService = locationService;

            _permissionContextHelper = permissionContextHelper;
            _locationPermissionService = locationPermissionService;

            _locationContext = locationContext;
            _subcategory = subcategory;

            _addItemObserver = addItemObserver;
        }

        public override IObservable<bool> CanAddItem
        {
            get
            {
                // Without an observer there is nowhere to send an add request, so adding is
                // reported as unavailable and no permission or profile query runs.
                if (_addItemObserver == null)
                {
                    return Observable.Return(false);
                }

                // Runs once per subscriber, so each subscription captures its own permission
                // context, and disposing the subscription releases both that context and the
                // combined stream.
                IDisposable SubscribeCanAddItem(IObserver<bool> obs)
                {
                    CompositeDisposable disposable = new CompositeDisposable();

                    // The captured context is scoped to this location and added to the
                    // subscription's disposable, so it lives exactly as long as the subscription.
                    IConfigurableGlobalPermissionContext permissionContext = _permissionContextHelper
                        .CaptureContext()
                        .WithLocationContext(_locationContext)
                        .DisposeWith(disposable);

                    IObservable<Func<IIssueProfile, bool>> canCreateFilter = _locationPermissionService
                        .ActionOptionFilter<IIssueProfile>(
                            LocationPermissionAction.CreateIssue,
                            permissionContext);

                    // CombineLatest emits only after both the one-shot profile task and the
                    // permission filter have produced a value; each later filter emission
                    // re-checks the same profile list, so the flag can change while subscribed.
                    _issueService
                        .GetCreatableIssueProfilesAggregateAsync(_subcategory)
                        .ToObservable()
                        .CombineLatest(canCreateFilter)
                        .Select(x =>
                        {
                            IEnumerable<IIssueProfileAggregate> aggs = x.Item1;
                            Func<IIssueProfile, bool> predicate = x.Item2;
                            // True if at least one profile passes: with profiles A and B where
                            // only B is creatable the result is true, and an empty profile list
                            // gives false.
                            return aggs.Any(agg => predicate(agg.IssueProfile));
                        })
                        .Subscribe(obs)
                        .DisposeWith(disposable);

                    return disposable;
                }

                // Observable.Create defers the work until subscription, so reading the property
                // alone starts no permission or profile query.
                return Observable.Create<bool>(SubscribeCanAddItem);
            }
        }

        public override Task AddItemAsync()
        {
            // Only signals the observer with this list's location and subcategory; the returned
            // task is already completed.
            _addItemObserver.OnNext((_locationContext, _subcategory));
            return Task.CompletedTask;
        }

        public override IObservable<IEnumerable<IssueSummaryViewModel>> ObserveSummaries()
        {
            // Each emission of the location's issue aggregates is rebuilt into a new, filtered and
            // sorted list.
            return _locationService
                .ObserveIssues(_locationContext.Location, TimeSpan.FromMilliseconds(250))
                .Select(aggs =>
                {
                    // Matches on the subcategory Id rather than the object, so a different
                    // instance of the same subcategory still matches.
                    IEnumerable<IIssueWithStatusContext> issueAggregates = aggs
                        .Where(agg => agg.Issue.IssueTemplate.Subcategory.Id == _subcategory.Id)
                        .Select(agg => agg.ToIssueWithStatusContext());

                    // ToList materialises the view models once per emission, so enumerating the
                    // result again does not call the factory again.
                    return _issueContextSorter
                        .Sort(issueAggregates)
                        .Select(_issueSummaryViewModelFactory)
                        .ToList();
                });
        }

        public override void OnSummarySelected(IssueSummaryViewModel summary)
        {
            // The detail view model is built inside a lambda handed to the navigation service,
            // with fixed option flags and a fixed final argument.
            NavigationService.PresentModalAsync(
                () => _issueDetailViewModelFactory(
                    summary.Context,
                    IssueDetailViewModel.IssueDetailOptions.From(true, false)),
                true);
        }

        /// <summary>
        /// Returns the fixed subcategory whenever the base class asks for one when building display
        /// settings options.
        /// </summary>
        protected override ISubcategory GetSubcategoryForIssueDisplaySettingsOptions()
        {
            return _subcategory;
        }
    }
}

/*
 * Drives a searchable list of issues, optionally scoped to one subcategory taken from Options. The
 * constructor builds an issue unified search view model with this finder as its delegate.
 * PerformSearchAsync runs the issue search service with a filter and passes lazily created summary
 * view models, along with the disposable group that holds them, to ShowResults. Selecting a
 * summary pushes an issue detail screen whose delete command is handed to SearchAgainOnDelete. A
 * second command centres the issue on the plan viewer, or shows a warning when its drawing or
 * location is missing. The title, the result count text and the display settings modal all change
 * with whether a subcategory is set.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Business.Contract.Model.Category;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Search;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Contract.Service.Item;
using Presentation.Contract.Service.PlanViewer;
using Presentation.Extension.Entity.Issue;
using Presentation.ViewModel.Issue.Detail;
using Presentation.ViewModel.Issue.Summary;
using Presentation.ViewModel.Settings.DisplaySettings;
using Presentation.ViewModel.UnifiedSearch;
using ReactiveUI.Fody.Helpers;
using static Presentation.Extension.Entity.Issue.IssueExtensions;
using ApplicationService.Contract.Message;
using ApplicationService.Contract.Navigation;
using Presentation.Resources.i18n;
using ReactiveUI;
using System.Reactive.Linq;

namespace Presentation.ViewModel.Finder
{
    public class IssueFinderViewModel : BaseFinderViewModel<IssueSummaryViewModel, IssueUnifiedSearchViewModel>,
        IIssueUnifiedSearchViewModelDelegate
    {
        private readonly IIssueSearchService _issueSearchService;
        private readonly ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;
        /// <summary>
        /// Builds the display settings editor when ShowDisplaySettingsAsync presents its modal.
        /// </summary>
        private readonly Func<IssueDisplaySettingsOptions?, EditIssueDisplaySettingsViewModel>
            _editIssueDisplaySettingsViewModelFactory;

        /// <summary>
        /// Called once for each search hit, and only when that entry of the lazy result list is
        /// read.
        /// </summary>
        private readonly Func<IIssueContext, IssueSummaryViewModel> _issueSummaryViewModelFactory;

        /// <summary>
        /// Invoked only inside the push delegate, so a detail view model exists only once the
        /// navigation service runs that delegate.
        /// </summary>
        private readonly Func<IIssueContext, IssueDetailViewModel.IssueDetailOptions?, IssueDetailViewModel>
            _issueDetailViewModelFactory;

        private readonly IPlanViewerRedirectionService _planViewerRedirectionService;

        /// <summary>
        /// Called once, in the constructor, with the finder's subcategory and this instance as the
        /// delegate.
        /// </summary>
        private readonly Func<ISubcategory, IIssueUnifiedSearchViewModelDelegate, IssueUnifiedSearchViewModel>
            _issueUnifiedSearchViewModelFactory;

        public IssueFinderViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IItemService itemService,
            IIssueSearchService issueSearchService,
            ISnackbarMessageService snackbarMessageService,
            ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory,
            Func<IssueDisplaySettingsOptions?, EditIssueDisplaySettingsViewModel>
                editIssueDisplaySettingsViewModelFactory,
            Func<IIssueContext, IssueSummaryViewModel> issueSummaryViewModelFactory,
            Func<IIssueContext, IssueDetailViewModel.IssueDetailOptions?, IssueDetailViewModel>
                issueDetailViewModelFactory,
            IPlanViewerRedirectionService planViewerRedirectionService,
            Func<ISubcategory, IIssueUnifiedSearchViewModelDelegate, IssueUnifiedSearchViewModel>
                issueUnifiedSearchViewModelFactory,
            FinderOptions? options = null) : base(logger,
            schedulerProvider,
            eventTracker,
            errorTracker,
            navigationService,
            itemService,
            options)
        {
            // Each dependency that belongs only to this finder goes through AssertNotNull before
            // it is stored; the logger and the other shared services go to the base constructor
            // instead.
            issueSearchService.AssertNotNull(nameof(issueSearchService));
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));
            editIssueDisplaySettingsViewModelFactory.AssertNotNull(nameof(editIssueDisplaySettingsViewModelFactory));
            issueSummaryViewModelFactory.AssertNotNull(nameof(issueSummaryViewModelFactory));
            issueDetailViewModelFactory.AssertNotNull(nameof(issueDetailViewModelFactory));
            planViewerRedirectionService.AssertNotNull(nameof(planViewerRedirectionService));
            issueUnifiedSearchViewModelFactory.AssertNotNull(nameof(issueUnifiedSearchViewModelFactory));
            _issueSearchService = issueSearchService;
            _snackbarMessageService = snackbarMessageService;
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
            _editIssueDisplaySettingsViewModelFactory = editIssueDisplaySettingsViewModelFactory;
            _issueSummaryViewModelFactory = issueSummaryViewModelFactory;
            _issueDetailViewModelFactory = issueDetailViewModelFactory;
            _planViewerRedirectionService = planViewerRedirectionService;
            _issueUnifiedSearchViewModelFactory = issueUnifiedSearchViewModelFactory;
            // Runs after every field is assigned but before both commands exist, so the factory
            // receives an instance whose commands are still null; the created view model is added
            // to Disposables.
            UnifiedSearchViewModel = _issueUnifiedSearchViewModelFactory(Options.Subcategory, this)
                .DisposeWith(Disposables);
            // A null summary skips navigation and the command still completes with Unit.Default;
            // otherwise the open is logged and a detail screen is pushed.
            _selectIssueCommand = ReactiveCommand.CreateFromTask(async (IssueSummaryViewModel issueVm) =>
            {
                if (issueVm != null)
                {
                    EventTracker.UserEvent($"Open {issueVm.Context.Issue}");
                    // The detail view model is built inside this delegate, not beforehand, and
                    // autoDisposeViewModel is set for the pushed screen.
                    await NavigationService.PushToNavigationStackAsync(() =>
                        {
                            var issueDetailViewModel = _issueDetailViewModelFactory(issueVm.Context,
                                IssueDetailViewModel.IssueDetailOptions.From(true, true));
                            // The delete command is passed to SearchAgainOnDelete before the view
                            // model is returned, so the hookup is in place before the screen can
                            // use it.
                            SearchAgainOnDelete(issueDetailViewModel.DeleteIssueCommand);
                            return issueDetailViewModel;
                        },
                        autoDisposeViewModel: true);
                }

                return Unit.Default;
            });
            // Unlike SelectIssueCommand, there is no early null check: for a null summary the ?.
            // chains yield null for both Drawing and Location, so it falls into the warning
            // branch.
            _navigateToIssueCommand = ReactiveCommand.CreateFromTask<IssueSummaryViewModel>(issueVm =>
            {
                // With a null summary the whole ?. chain short-circuits before ToLogString,
                // leaving an empty slot in the logged text.
                EventTracker.UserEvent($"View {issueVm?.Context.Issue.ToLogString()} on plan viewer");
                // Either part missing is enough: a warning snackbar is shown and an already
                // completed task is returned, so no redirect happens.
                if (issueVm?.Context.Drawing == null || issueVm?.Context.Location == null)
                {
                    var snackbarMessageConfiguration =
                        _snackbarMessageConfigurationFactory.CreateWarningSnackbarMessage(
                            Strings.IssueOrProcessNoReadPermissionOfDrawingOrLocationWarningMessage);
                    _snackbarMessageService.Show(snackbarMessageConfiguration);
                    return Task.CompletedTask;
                }

                // The returned task is the command's execution, and the plan viewer is asked to
                // centre on this issue within its drawing and location.
                return _planViewerRedirectionService.RedirectToPlanViewerAsync(new NavigationInfo
                {
                    Drawing = issueVm.Context.Drawing,
                    Location = issueVm.Context.Location,
                    Issue = issueVm.Context.Issue,
                    Action = Contract.Service.PlanViewer.Action.Center
                });
            });
        }

        private readonly ReactiveCommand<IssueSummaryViewModel, Unit> _selectIssueCommand;

        private readonly ReactiveCommand<IssueSummaryViewModel, Unit> _navigateToIssueCommand;

        public ReactiveCommand<IssueSummaryViewModel, Unit> SelectIssueCommand => _selectIssueCommand;

        public ReactiveCommand<IssueSummaryViewModel, Unit> NavigateToIssueCommand => _navigateToIssueCommand;

        /// <summary>
        /// Awaits the search, then wraps the aggregates in a lazy list whose converter builds each
        /// summary on first access and adds it to resultDisposables; that group goes to ShowResults
        /// with the list, which keeps these summaries grouped with this result set.
        /// </summary>
        public async Task PerformSearchAsync(ISearchWithFieldFilter<Business.Contract.Model.Issue.IIssue> filter)
        {
            var issueAggregates = await _issueSearchService.SearchIssuesAsync(filter);
            var resultDisposables = new CompositeDisposable();
            ShowResults(new ReadOnlyLazyConvertedList<IIssueAggregate, IssueSummaryViewModel>(issueAggregates,
                    x => _issueSummaryViewModelFactory(x.ToIssueContext()).DisposeWith(resultDisposables), true),
                resultDisposables);
        }

        /// <summary>
        /// With no subcategory the generic title is used; otherwise the subcategory's Title is
        /// inserted into the format string.
        /// </summary>
        protected override string GetTitle()
        {
            if (Options.Subcategory == null)
            {
                return Strings.IssueFinderNoSubcategoryViewTitle;
            }

            return string.Format(Strings.IssueFinderWithSubcategoryViewTitle, Options.Subcategory.Title);
        }

        /// <summary>
        /// Without a subcategory only counts above 1 take the plural message, so 0 and 1 both use
        /// the singular one; for example, 5 gives the plural text with 5. With a subcategory, one
        /// message takes both the count and the Title whatever the count.
        /// </summary>
        protected override string FormatResultTitle(int resultCount)
        {
            if (Options.Subcategory == null)
            {
                if (resultCount > 1)
                {
                    return string.Format(Strings.IssueFinderIssueCountPluralFormMessage, resultCount);
                }

                return string.Format(Strings.IssueFinderIssueCountSingularFormMessage, resultCount);
            }

            return string.Format(Strings.IssueFinderWithSubcategoryResultCountMessage, resultCount,
                Options.Subcategory.Title);
        }

        /// <summary>
        /// The options come from the current subcategory, which may be null, and are captured so
        /// that the modal's factory delegate builds the editor with them.
        /// </summary>
        protected override Task ShowDisplaySettingsAsync()
        {
            var options = IssueDisplaySettingsOptions.From(Options.Subcategory);
            return NavigationService.PresentModalAsync(() => _editIssueDisplaySettingsViewModelFactory(options), true);
        }
    }
}

/*
 * Drives a searchable list of processes, optionally scoped to one subcategory taken from Options.
 * The constructor builds a process unified search view model with this finder as its delegate.
 * PerformSearchAsync runs the process search service with a filter and passes lazily created
 * summary view models, along with the disposable group that holds them, to ShowResults. Selecting
 * a summary pushes a process detail screen whose delete command is handed to SearchAgainOnDelete.
 * A second command centres the process on the plan viewer, or shows a warning when its drawing or
 * location is missing. The title, the result count text and the display settings modal all change
 * with whether a subcategory is set.
 */
using Business.Contract.Model.Category;
using Business.Contract.Model.Process;
using Business.Contract.Service.Process;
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
using Presentation.Extension.Entity.Process;
using Presentation.ViewModel.Process.Detail;
using Presentation.ViewModel.Process.Summary;
using Presentation.ViewModel.Settings.DisplaySettings;
using Presentation.ViewModel.UnifiedSearch;
using ReactiveUI.Fody.Helpers;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using ApplicationService.Contract.Message;
using ApplicationService.Contract.Navigation;
using Presentation.Resources.i18n;
using ReactiveUI;
using System.Reactive.Linq;

namespace Presentation.ViewModel.Finder
{
    public class ProcessFinderViewModel : BaseFinderViewModel<ProcessSummaryViewModel, ProcessUnifiedSearchViewModel>,
        IProcessUnifiedSearchViewModelDelegate
    {
        private readonly IProcessSearchService _processSearchService;
        private readonly ISnackbarMessageService _snackbarMessageService;
        private readonly ISnackbarMessageConfigurationFactory _snackbarMessageConfigurationFactory;

        /// <summary>
        /// Builds the display settings editor when ShowDisplaySettingsAsync presents its modal.
        /// </summary>
        private readonly Func<ProcessDisplaySettingsOptions?, EditProcessDisplaySettingsViewModel>
            _editProcessDisplaySettingsViewModelFactory;

        /// <summary>
        /// Called once for each search hit, and only when that entry of the lazy result list is
        /// read.
        /// </summary>
        private readonly Func<IProcessContext, ProcessSummaryViewModel> _processSummaryViewModelFactory;

        /// <summary>
        /// Invoked only inside the push delegate, so a detail view model exists only once the
        /// navigation service runs that delegate.
        /// </summary>
        private readonly Func<IProcessContext, ProcessDetailViewModel.ProcessDetailOptions?, ProcessDetailViewModel>
            _processDetailViewModelFactory;

        private readonly IPlanViewerRedirectionService _planViewerRedirectionService;

        /// <summary>
        /// Called once, in the constructor, with the finder's subcategory and this instance as the
        /// delegate.
        /// </summary>
        private readonly Func<ISubcategory, IProcessUnifiedSearchViewModelDelegate, ProcessUnifiedSearchViewModel>
            _processUnifiedSearchViewModelFactory;

        public ProcessFinderViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IItemService itemService,
            IProcessSearchService processSearchService,
            ISnackbarMessageService snackbarMessageService,
            ISnackbarMessageConfigurationFactory snackbarMessageConfigurationFactory,
            Func<ProcessDisplaySettingsOptions?, EditProcessDisplaySettingsViewModel>
                editProcessDisplaySettingsViewModelFactory,
            Func<IProcessContext, ProcessSummaryViewModel> processSummaryViewModelFactory,
            Func<IProcessContext, ProcessDetailViewModel.ProcessDetailOptions?, ProcessDetailViewModel>
                processDetailViewModelFactory,
            IPlanViewerRedirectionService planViewerRedirectionService,
            Func<ISubcategory, IProcessUnifiedSearchViewModelDelegate, ProcessUnifiedSearchViewModel>
                processUnifiedSearchViewModelFactory,
            FinderOptions? finderOptions = null) : base(logger,
            schedulerProvider,
            eventTracker,
            errorTracker,
            navigationService,
            itemService,
            finderOptions)
        {
            // Each dependency that belongs only to this finder goes through AssertNotNull before
            // it is stored; the logger and the other shared services go to the base constructor
            // along with finderOptions.
            processSearchService.AssertNotNull(nameof(processSearchService));
            snackbarMessageService.AssertNotNull(nameof(snackbarMessageService));
            snackbarMessageConfigurationFactory.AssertNotNull(nameof(snackbarMessageConfigurationFactory));
            editProcessDisplaySettingsViewModelFactory.AssertNotNull(nameof(editProcessDisplaySettingsViewModelFactory));
            processSummaryViewModelFactory.AssertNotNull(nameof(processSummaryViewModelFactory));
            processDetailViewModelFactory.AssertNotNull(nameof(processDetailViewModelFactory));
            planViewerRedirectionService.AssertNotNull(nameof(planViewerRedirectionService));
            processUnifiedSearchViewModelFactory.AssertNotNull(nameof(processUnifiedSearchViewModelFactory));
            _processSearchService = processSearchService;
            _snackbarMessageService = snackbarMessageService;
            _snackbarMessageConfigurationFactory = snackbarMessageConfigurationFactory;
            _editProcessDisplaySettingsViewModelFactory = editProcessDisplaySettingsViewModelFactory;
            _processSummaryViewModelFactory = processSummaryViewModelFactory;
            _processDetailViewModelFactory = processDetailViewModelFactory;
            _planViewerRedirectionService = planViewerRedirectionService;
            _processUnifiedSearchViewModelFactory = processUnifiedSearchViewModelFactory;
            // Runs after every field is assigned but before both commands exist, so the factory
            // receives an instance whose commands are still null; the created view model is added
            // to Disposables.
            UnifiedSearchViewModel = _processUnifiedSearchViewModelFactory(Options.Subcategory, this)
                .DisposeWith(Disposables);
            // A null summary skips navigation and the command still completes with Unit.Default;
            // otherwise the open is logged and a detail screen is pushed.
            _selectProcessCommand = ReactiveCommand.CreateFromTask(async (ProcessSummaryViewModel processVm) =>
            {
                if (processVm != null)
                {
                    EventTracker.UserEvent($"Open {processVm.Context.Process}");
                    // The detail view model is built inside this delegate, not beforehand, and
                    // autoDisposeViewModel is set for the pushed screen.
                    await NavigationService.PushToNavigationStackAsync(() =>
                        {
                            var processDetailViewModel = _processDetailViewModelFactory(processVm.Context,
                                ProcessDetailViewModel.ProcessDetailOptions.From(true, true));
                            // The delete command is passed to SearchAgainOnDelete before the view
                            // model is returned, so the hookup is in place before the screen can
                            // use it.
                            SearchAgainOnDelete(processDetailViewModel.DeleteProcessCommand);
                            return processDetailViewModel;
                        },
                        autoDisposeViewModel: true);
                }

                return Unit.Default;
            });
            // Unlike SelectProcessCommand, there is no early null check: for a null summary the ?.
            // chains yield null for both Drawing and Location, so it falls into the warning
            // branch.
            _navigateToProcessCommand =
                ReactiveCommand.CreateFromTask<ProcessSummaryViewModel>(processVm =>
                {
                    // With a null summary the whole ?. chain short-circuits before ToLogString,
                    // leaving an empty slot in the logged text.
                    EventTracker.UserEvent($"View {processVm?.Context.Process.ToLogString()} on plan viewer");
                    // Either part missing is enough: a warning snackbar is shown using the same
                    // message string as the issue finder, and an already completed task is
                    // returned, so no redirect happens.
                    if (processVm?.Context.Drawing == null || processVm?.Context.Location == null)
                    {
                        var snackbarMessageConfiguration =
                            _snackbarMessageConfigurationFactory.CreateWarningSnackbarMessage(
                                Strings.IssueOrProcessNoReadPermissionOfDrawingOrLocationWarningMessage);
                        _snackbarMessageService.Show(snackbarMessageConfiguration);
                        return Task.CompletedTask;
                    }

                    // The returned task is the command's execution; NavigationInfo sets Process
                    // instead of Issue, and the plan viewer is asked to centre on it within its
                    // drawing and location.
                    return _planViewerRedirectionService.RedirectToPlanViewerAsync(new NavigationInfo
                    {
                        Drawing = processVm.Context.Drawing,
                        Location = processVm.Context.Location,
                        Process = processVm.Context.Process,
                        Action = Contract.Service.PlanViewer.Action.Center
                    });
                });
        }

        private readonly ReactiveCommand<ProcessSummaryViewModel, Unit> _selectProcessCommand;

        private readonly ReactiveCommand<ProcessSummaryViewModel, Unit> _navigateToProcessCommand;

        public ReactiveCommand<ProcessSummaryViewModel, Unit> SelectProcessCommand => _selectProcessCommand;

        public ReactiveCommand<ProcessSummaryViewModel, Unit> NavigateToProcessCommand => _navigateToProcessCommand;

        /// <summary>
        /// Awaits the search, then wraps the aggregates in a lazy list whose converter builds each
        /// summary on first access and adds it to resultDisposables; that group goes to ShowResults
        /// with the list, which keeps these summaries grouped with this result set.
        /// </summary>
        public async Task PerformSearchAsync(
            ISearchWithFieldFilter<IProcess> filter)
        {
            var processAggregates = await _processSearchService.SearchProcessesAsync(filter);
            var resultDisposables = new CompositeDisposable();
            ShowResults(new ReadOnlyLazyConvertedList<IProcessAggregate, ProcessSummaryViewModel>(processAggregates,
                    x => _processSummaryViewModelFactory(x.ToProcessContext()).DisposeWith(resultDisposables), true),
                resultDisposables);
        }

        /// <summary>
        /// With no subcategory the generic process title is used; otherwise the subcategory's Title
        /// is inserted into the format string.
        /// </summary>
        protected override string GetTitle()
        {
            if (Options.Subcategory == null)
            {
                return Strings.ProcessFinderNoSubcategoryViewTitle;
            }

            return string.Format(Strings.ProcessFinderWithSubcategoryViewTitle, Options.Subcategory.Title);
        }

        /// <summary>
        /// Without a subcategory only counts above 1 take the plural message, so 0 and 1 both use
        /// the singular one; for example, 3 gives the plural text with 3. With a subcategory, one
        /// message takes both the count and the Title whatever the count.
        /// </summary>
        protected override string FormatResultTitle(int resultCount)
        {
            if (Options.Subcategory == null)
            {
                if (resultCount > 1)
                {
                    return string.Format(Strings.ProcessFinderIssueCountPluralFormMessage, resultCount);
                }

                return string.Format(Strings.ProcessFinderIssueCountSingularFormMessage, resultCount);
            }

            return string.Format(Strings.ProcessFinderWithSubcategoryResultCountMessage, resultCount,
                Options.Subcategory.Title);
        }

        /// <summary>
        /// The options come from the current subcategory, which may be null, and are captured so
        /// that the modal's factory delegate builds the editor with them.
        /// </summary>
        protected override Task ShowDisplaySettingsAsync()
        {
            var options = ProcessDisplaySettingsOptions.From(Options.Subcategory);
            return NavigationService.PresentModalAsync(() => _editProcessDisplaySettingsViewModelFactory(options), true);
        }
    }
}

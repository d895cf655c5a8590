/*
 * Provides the shared behaviour for issue summary list delegates. Subclasses supply the summaries,
 * the selection handling, the add-item state and a subcategory. This base class turns that
 * subcategory into display settings options and presents the edit display settings screen as a
 * modal through the navigation service. The display settings item is offered by default.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Category;
using Presentation.ViewModel.Issue.Summary;
using Presentation.ViewModel.PlanViewer.SummaryList;
using Presentation.ViewModel.Settings.DisplaySettings;
using Common.Extension;

namespace Presentation.Implementation.Presentation.ViewModel.PlanViewer.SummaryList
{
    public abstract class BaseIssueSummaryListViewModelDelegate :
        IItemSummaryListViewModelDelegate<IssueSummaryViewModel>
    {
        private readonly INavigationService _navigationService;

        /// <summary>
        /// Builds the edit display settings view model from options. Its parameter is nullable, but
        /// this class always passes options made from a non-null subcategory.
        /// </summary>
        private readonly Func<IssueDisplaySettingsOptions?, EditIssueDisplaySettingsViewModel>
            _editIssueDisplaySettingsViewModelFactory;

        public BaseIssueSummaryListViewModelDelegate(
            INavigationService navigationService,
            Func<IssueDisplaySettingsOptions?, EditIssueDisplaySettingsViewModel>
                editIssueDisplaySettingsViewModelFactory)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            editIssueDisplaySettingsViewModelFactory.AssertNotNull(nameof(editIssueDisplaySettingsViewModelFactory));

            this._navigationService = navigationService;
            this._editIssueDisplaySettingsViewModelFactory = editIssueDisplaySettingsViewModelFactory;
        }

        /// <summary>
        /// Emits true once and then completes. It is virtual so that a subclass can hide the
        /// display settings item.
        /// </summary>
        public virtual IObservable<bool> CanShowDisplaySettingsItem => Observable.Return(true);

        public abstract IObservable<bool> CanAddItem { get; }

        protected INavigationService NavigationService => this._navigationService;

        public Task ShowDisplaySettingsAsync()
        {
            var subcategory = GetSubcategoryForIssueDisplaySettingsOptions();

            // Without a subcategory there is nothing to build options from, so no modal is shown
            // and an already completed task is returned.
            if (subcategory == null)
            {
                return Task.CompletedTask;
            }

            // The options and the view model are built inside the delegate, so the factory runs
            // only when the navigation service invokes it.
            return this._navigationService.PresentModalAsync(() =>
            {
                var issueDisplaySettingsOptions = IssueDisplaySettingsOptions.From(subcategory);
                return this._editIssueDisplaySettingsViewModelFactory
                    .Invoke(issueDisplaySettingsOptions);
            }, true);
        }

        public abstract Task AddItemAsync();

        public abstract IObservable<IEnumerable<IssueSummaryViewModel>> ObserveSummaries();

        public abstract void OnSummarySelected(IssueSummaryViewModel summary);

        /// <summary>
        /// A subclass can return null here to make ShowDisplaySettingsAsync do nothing.
        /// </summary>
        protected abstract ISubcategory GetSubcategoryForIssueDisplaySettingsOptions();
    }
}

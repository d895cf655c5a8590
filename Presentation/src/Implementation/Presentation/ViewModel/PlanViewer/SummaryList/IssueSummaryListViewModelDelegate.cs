/*
 * Serves a fixed list of issue summaries in which selecting one opens that issue's detail screen
 * as a modal. The navigation service inherited from the base class presents the detail view model,
 * which the injected factory builds from the summary's issue context. Adding items is disabled,
 * and the display settings subcategory comes from the first summary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using Presentation.ViewModel.Issue.Detail;
using Presentation.ViewModel.Issue.Summary;
using Presentation.ViewModel.Settings.DisplaySettings;
using Common.Extension;
using Presentation.Contract.Context;

namespace Presentation.Implementation.Presentation.ViewModel.PlanViewer.SummaryList
{
    public class
        IssueSummaryListViewModelDelegate : BaseIssueSummaryListViewModelDelegate
    {
        private readonly IEnumerable<IssueSummaryViewModel> _issueSummaryViewModels;

        /// <summary>
        /// Creates the issue detail view model from an issue context and optional detail options.
        /// </summary>
        private readonly Func<IIssueContext, IssueDetailViewModel.IssueDetailOptions?, IssueDetailViewModel>
            _issueDetailViewModelFactory;

        public IssueSummaryListViewModelDelegate(
            INavigationService navigationService,
            Func<IssueDisplaySettingsOptions?, EditIssueDisplaySettingsViewModel>
                editIssueDisplaySettingsViewModelFactory,
            IEnumerable<IssueSummaryViewModel> issueSummaryViewModels,
            Func<IIssueContext, IssueDetailViewModel.IssueDetailOptions?, IssueDetailViewModel>
                issueDetailViewModelFactory)
            : base(navigationService, editIssueDisplaySettingsViewModelFactory)
        {
            issueSummaryViewModels.AssertNotNull(nameof(issueSummaryViewModels));
            issueDetailViewModelFactory.AssertNotNull(nameof(issueDetailViewModelFactory));
            this._issueSummaryViewModels = issueSummaryViewModels;
            this._issueDetailViewModelFactory = issueDetailViewModelFactory;
        }

        /// <summary>
        /// The list is read-only here: adding is never offered, and AddItemAsync completes
        /// immediately.
        /// </summary>
        public override IObservable<bool> CanAddItem => Observable.Return(false);

        public override Task AddItemAsync() => Task.CompletedTask;


        /// <summary>
        /// Publishes the collection given at construction once and then completes.
        /// </summary>
        public override IObservable<IEnumerable<IssueSummaryViewModel>> ObserveSummaries() =>
            Observable.Return<IEnumerable<IssueSummaryViewModel>>(this._issueSummaryViewModels);

        public override void OnSummarySelected(IssueSummaryViewModel summary)
        {
            // This uses the protected NavigationService from the base class. The lambda captures
            // summary, so summary.Context is read and the detail view model is created only when
            // the navigation service invokes the delegate.
            this.NavigationService.PresentModalAsync(() => this._issueDetailViewModelFactory.Invoke(
                summary.Context,
                IssueDetailViewModel.IssueDetailOptions.From(true, false)), true);
        }

        protected override global::Business.Contract.Model.Category.ISubcategory GetSubcategoryForIssueDisplaySettingsOptions()
        {
            // Takes the subcategory from the first summary only. An empty list or a missing
            // context gives null, which stops the display settings modal from opening.
            return this._issueSummaryViewModels
                .FirstOrDefault()
                ?.Context
                ?.Issue
                .IssueTemplate
                .Subcategory;
        }
    }
}

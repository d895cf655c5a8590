/*
 * Serves a fixed list of issue summaries for picking an issue. Each selected summary is pushed to
 * the observer given to the constructor, and no screen is opened. Adding items is disabled, and
 * the display settings subcategory is taken from the first summary in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using Presentation.ViewModel.Issue.Summary;
using Presentation.ViewModel.Settings.DisplaySettings;
using Common.Extension;

namespace Presentation.Implementation.Presentation.ViewModel.PlanViewer.SummaryList
{
    public class
        IssueSelectionIssueSummaryListViewModelDelegate : BaseIssueSummaryListViewModelDelegate
    {
        private readonly IEnumerable<IssueSummaryViewModel> _issueSummaryViewModels;

        private readonly IObserver<IssueSummaryViewModel> _selectionObserver;

        public IssueSelectionIssueSummaryListViewModelDelegate(
            INavigationService navigationService,
            Func<IssueDisplaySettingsOptions?, EditIssueDisplaySettingsViewModel>
                editIssueDisplaySettingsViewModelFactory,
            IEnumerable<IssueSummaryViewModel> issueSummaryViewModels,
            IObserver<IssueSummaryViewModel> selectionObserver)
            : base(navigationService, editIssueDisplaySettingsViewModelFactory)
        {
            issueSummaryViewModels.AssertNotNull(nameof(issueSummaryViewModels));
            selectionObserver.AssertNotNull(nameof(selectionObserver));
            this._issueSummaryViewModels = issueSummaryViewModels;
            this._selectionObserver = selectionObserver;
        }

        /// <summary>
        /// Adding is never offered here, and AddItemAsync below matches this by doing nothing.
        /// </summary>
        public override IObservable<bool> CanAddItem => Observable.Return(false);

        public override Task AddItemAsync() => Task.CompletedTask;


        /// <summary>
        /// Emits the constructor's collection as a single value and then completes.
        /// </summary>
        public override IObservable<IEnumerable<IssueSummaryViewModel>> ObserveSummaries() =>
            Observable.Return<IEnumerable<IssueSummaryViewModel>>(this._issueSummaryViewModels);

        public override void OnSummarySelected(IssueSummaryViewModel summary)
        {
            // Only OnNext is called, so this class never completes or faults the observer.
            this._selectionObserver.OnNext(summary);
        }

        protected override global::Business.Contract.Model.Category.ISubcategory GetSubcategoryForIssueDisplaySettingsOptions()
        {
            // Only the first summary is consulted, so its subcategory decides the options for the
            // whole list. An empty list, or a first summary with no context, yields null, and
            // ShowDisplaySettingsAsync then shows nothing.
            return this._issueSummaryViewModels
                .FirstOrDefault()
                ?.Context
                ?.Issue
                .IssueTemplate
                .Subcategory;
        }
    }
}

/*
 * Issue summary list for the plan viewer. It fixes BaseItemSummaryListViewModel to
 * IssueSummaryViewModel and adds no behaviour of its own.
 */
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.Issue.Summary;
using ApplicationService.Contract.Navigation;

namespace Presentation.ViewModel.PlanViewer.SummaryList
{
    public class IssueSummaryListViewModel : BaseItemSummaryListViewModel<IssueSummaryViewModel>
    {
        /// <summary>
        /// Every dependency is passed straight to the base. The delegate given here decides which
        /// issues appear and what selecting or adding one does.
        /// </summary>
        public IssueSummaryListViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IItemSummaryListViewModelDelegate<IssueSummaryViewModel> itemSummaryListViewModelDelegate)
        : base(logger, schedulerProvider, eventTracker, errorTracker, navigationService, itemSummaryListViewModelDelegate)
        {
        }
    }
}

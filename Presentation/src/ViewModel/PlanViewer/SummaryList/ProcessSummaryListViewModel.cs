/*
 * Process summary list for the plan viewer. It fixes BaseItemSummaryListViewModel to
 * ProcessSummaryViewModel and adds no behaviour of its own.
 */
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.Process.Summary;
using ApplicationService.Contract.Navigation;

namespace Presentation.ViewModel.PlanViewer.SummaryList
{
    public class ProcessSummaryListViewModel : BaseItemSummaryListViewModel<ProcessSummaryViewModel>
    {
        /// <summary>
        /// Every dependency is passed straight to the base. The delegate given here decides which
        /// processes appear and what selecting or adding one does.
        /// </summary>
        public ProcessSummaryListViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IItemSummaryListViewModelDelegate<ProcessSummaryViewModel> itemSummaryListViewModelDelegate)
        : base(logger, schedulerProvider, eventTracker, errorTracker, navigationService, itemSummaryListViewModelDelegate)
        {
        }
    }
}

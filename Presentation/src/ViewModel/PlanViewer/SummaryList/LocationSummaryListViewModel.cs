/*
 * Location summary list for the plan viewer. It fixes BaseItemSummaryListViewModel to
 * LocationSummaryViewModel and adds no behaviour of its own.
 */
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.ViewModel.Location.Summary;
using ApplicationService.Contract.Navigation;

namespace Presentation.ViewModel.PlanViewer.SummaryList
{
    public class LocationSummaryListViewModel : BaseItemSummaryListViewModel<LocationSummaryViewModel>
    {
        /// <summary>
        /// Every dependency is passed straight to the base. The delegate given here decides which
        /// locations appear and what selecting or adding one does.
        /// </summary>
        public LocationSummaryListViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IItemSummaryListViewModelDelegate<LocationSummaryViewModel> itemSummaryListViewModelDelegate)
        : base(logger, schedulerProvider, eventTracker, errorTracker, navigationService, itemSummaryListViewModelDelegate)
        {
        }
    }
}

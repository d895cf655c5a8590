/*
 * Common base for plan-viewer tooltip view models. It adds nothing of its own and passes the
 * logger, scheduler provider and both trackers to ActivableBaseViewModel.
 */
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;

namespace Presentation.ViewModel.PlanViewer.Control.Tooltip
{
    public abstract class BaseTootipViewModel : ActivableBaseViewModel
    {
        protected BaseTootipViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
        }
    }
}

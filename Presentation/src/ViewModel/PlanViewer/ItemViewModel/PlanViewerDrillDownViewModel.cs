/*
 * Exposes a drill-down context's Id and Coordinates to the plan viewer, copied from
 * Context.DrillDown when the view model is constructed.
 */
using Common.Contract.Logger;
using Common.Drawing;
using Common.Reactive.Contract.Provider;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;

namespace Presentation.ViewModel.PlanViewer.ItemViewModel
{
    public class PlanViewerDrillDownViewModel : ContextualBaseViewModel<IDrillDownContext>
    {
        public PlanViewerDrillDownViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IDrillDownContext drillDownContext)
        : base(logger, schedulerProvider, eventTracker, errorTracker, drillDownContext)
        {
            // These are read once, so a different DrillDown later placed on the context would not
            // show up here.
            Id = Context.DrillDown.Id;
            Coordinates = Context.DrillDown.Coordinates;
        }

        public string Id { get; }
        public PointD Coordinates { get; }
    }
}

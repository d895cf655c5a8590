/*
 * Exposes a location context's Id, Title and Coordinates to the plan viewer as get-only values,
 * read once from Context.Location during construction.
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
    public class PlanViewerLocationViewModel : ContextualBaseViewModel<ILocationContext>
    {
        public PlanViewerLocationViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            ILocationContext locationContext)
        : base(logger, schedulerProvider, eventTracker, errorTracker, locationContext)
        {
            // Unlike the issue and process item view models, the title here is the location's own
            // Title rather than a value evaluated from a header field template.
            Id = Context.Location.Id;
            Title = Context.Location.Title;
            Coordinates = Context.Location.Coordinates;
        }

        public string Id { get; }
        public string Title { get; }
        public PointD Coordinates { get; }
    }
}

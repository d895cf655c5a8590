/*
 * Defines the items listed in plan viewer search results. An abstract base exposes a title and an
 * item count, and two concrete kinds extend it: one wraps a drawing with a resource view model,
 * and one wraps a location inside a drawing. Each concrete item copies its title from the wrapped
 * model when it is constructed and stores the count passed in, which defaults to zero. The drawing
 * and location are internal, so the search view model can match on the item's type and navigate,
 * while views see only the title, the count and the resource.
 */
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;

namespace Presentation.ViewModel.PlanViewer
{
    /// <summary>
    /// Common base that lets drawing and location results share one grouped result list and one
    /// select command; each subclass supplies Title and ItemCount.
    /// </summary>
    public abstract class BaseSearchResultItemViewModel : ActivableBaseViewModel
    {
        public abstract string Title { get; }
        public abstract int ItemCount { get; }

        protected BaseSearchResultItemViewModel(ILogger logger,
                                                ISchedulerProvider schedulerProvider,
                                                IEventTracker eventTracker,
                                                IErrorTracker errorTracker) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
        }
    }

    public class DrawingSearchResultItemViewModel : BaseSearchResultItemViewModel
    {
        /// <summary>
        /// Internal so the search view model can hand this drawing to navigation when the result is
        /// selected.
        /// </summary>
        internal Business.Contract.Model.Drawing.IDrawing Drawing { get; }
        public Presentation.ViewModel.Resource.IResourceViewModel Resource { get; }
        public override string Title { get; }
        public override int ItemCount { get; }

        public DrawingSearchResultItemViewModel(ILogger logger,
                                                ISchedulerProvider schedulerProvider,
                                                IEventTracker eventTracker,
                                                IErrorTracker errorTracker,
                                                Business.Contract.Model.Drawing.IDrawing drawing,
                                                Presentation.ViewModel.Resource.IResourceViewModel resourceViewModel,
                                                int itemCount = 0) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            Drawing = drawing;
            Resource = resourceViewModel;

            // Read once here, so the item keeps this title even if the drawing's title changes
            // later.
            Title = drawing.Title;
            ItemCount = itemCount;
        }
    }

    public class LocationSearchResultItemViewModel : BaseSearchResultItemViewModel
    {
        internal Business.Contract.Model.Drawing.IDrawing Drawing { get; }
        /// <summary>
        /// Both models are kept because selecting a location result navigates with the drawing and
        /// the location together.
        /// </summary>
        internal Business.Contract.Model.Location.ILocation Location { get; }
        public override string Title { get; }
        public override int ItemCount { get; }

        public LocationSearchResultItemViewModel(ILogger logger,
                                                 ISchedulerProvider schedulerProvider,
                                                 IEventTracker eventTracker,
                                                 IErrorTracker errorTracker,
                                                 Business.Contract.Model.Drawing.IDrawing drawing,
                                                 Business.Contract.Model.Location.ILocation location,
                                                 int itemCount = 0) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            Drawing = drawing;
            Location = location;

            // The title shown is the location's own title, not the title of its drawing.
            Title = location.Title;
            ItemCount = itemCount;
        }
    }
}

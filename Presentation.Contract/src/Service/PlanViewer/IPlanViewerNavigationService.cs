using Business.Contract.Model.Drawing;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;
using System;

namespace Presentation.Contract.Service.PlanViewer
{
    /// <summary>
    /// Action to execute when navigating to a location
    /// </summary>
    [Flags]
    public enum Action
    {
        /// <summary>
        /// No additional action
        /// </summary>
        None = 0,

        /// <summary>
        /// Scroll items into view, making sure the target location is in the center
        /// </summary>
        Center = 1,

        /// <summary>
        /// Select all items on the target location
        /// </summary>
        Select = 2,

        /// <summary>
        /// Highlight all items on the target location permanently
        /// </summary>
        HighlightPermanently = 4,

        /// <summary>
        /// Highlight all items on the target location for a specified amount of time
        /// </summary>
        HighlightTemporarily = 8
    }

    /// <summary>
    /// This interface declares methods for plan viewer navigation service.
    /// </summary>
    public interface IPlanViewerNavigationService
    {
        /// <summary>
        /// Navigation observable
        /// </summary>
        public IObservable<NavigationInfo> NavigationObservable { get; }

        /// <summary>
        /// Navigates to a drawing.
        /// </summary>
        /// <param name="drawing">Drawing</param>
        void NavigateTo(IDrawing drawing);

        /// <summary>
        /// Navigates to a drawing and location.
        /// </summary>
        /// <param name="drawing">Drawing</param>
        /// <param name="location">Location</param>
        /// <param name="action"><see cref="Action" /> to execute when navigating to a location</param>
        void NavigateTo(IDrawing drawing, ILocation location, Action action = Action.Center);

        /// <summary>
        /// Navigates to a drawing - and highlights the last issue on the supplied location.
        /// </summary>
        /// <param name="drawing">Drawing</param>
        /// <param name="location">Location</param>
        /// <param name="issue">Highlighted issue</param>
        /// <param name="action"><see cref="Action" /> to execute when navigating to a location</param>
        void NavigateTo(IDrawing drawing, ILocation location, IIssue issue, Action action = Action.Center);

        /// <summary>
        /// Navigates to a drawing - and highlights the last process on the supplied location.
        /// </summary>
        /// <param name="drawing">Drawing</param>
        /// <param name="location">Location</param>
        /// <param name="process">Highlighted process</param>
        /// <param name="action"><see cref="Action" /> to execute when navigating to a location</param>
        void NavigateTo(IDrawing drawing, ILocation location, IProcess process, Action action = Action.Center);
    }
}

/*
 * Publishes plan viewer navigation requests as a stream: each NavigateTo overload checks its
 * arguments, logs the target and pushes a NavigationInfo onto one shared subject that subscribers
 * read through NavigationObservable. The overloads differ only in which of drawing, location,
 * issue or process they fill in; fields left out keep their defaults. Because it is a plain
 * Subject, subscribers see only requests raised after they subscribe.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;
using Common.Extension;
using Common.Contract.Logger;
using Presentation.Contract.Service.PlanViewer;
using Action = Presentation.Contract.Service.PlanViewer.Action;

namespace Presentation.Implementation.Presentation.ViewModel.PlanViewer
{
    public class PlanViewerNavigationService: IPlanViewerNavigationService
    {
        /// <summary>
        /// Shared by all overloads; OnNext runs subscribers synchronously on the caller's thread,
        /// so their handlers execute inside NavigateTo.
        /// </summary>
        private readonly ISubject<NavigationInfo> _planViewerNavigationSubject;
        private readonly ILogger _logger;

        public PlanViewerNavigationService(ILogger logger)
        {
            logger.AssertNotNull(nameof(logger));
            _logger = logger;
            _planViewerNavigationSubject = new Subject<NavigationInfo>();
        }

        /// <summary>
        /// AsObservable hides the subject so consumers cannot push their own navigation events.
        /// </summary>
        public IObservable<NavigationInfo> NavigationObservable => _planViewerNavigationSubject.AsObservable();

        public void NavigateTo(IDrawing drawing)
        {
            drawing.AssertNotNull(nameof(drawing));

            _logger.Info($"Navigating to {drawing}");

            _planViewerNavigationSubject.OnNext(
                new NavigationInfo
                {
                    Drawing = drawing
                });
        }

        public void NavigateTo(IDrawing drawing, ILocation location, Action action = Action.Center)
        {
            drawing.AssertNotNull(nameof(drawing));
            location.AssertNotNull(nameof(location));

            // The doubled braces print literal braces around the action, e.g. "with action {
            // Center }".
            _logger.Info($"Navigating to {location} of {drawing} with action {{ {action} }}");

            _planViewerNavigationSubject.OnNext(
                new NavigationInfo
                {
                    Drawing = drawing,
                    Location = location,
                    Action = action
                });
        }

        public void NavigateTo(IDrawing drawing, ILocation location, IIssue issue, Action action = Action.Center)
        {
            drawing.AssertNotNull(nameof(drawing));
            location.AssertNotNull(nameof(location));
            issue.AssertNotNull(nameof(issue));

            _logger.Info($"Navigating to {issue} on {location} of {drawing} with action {{ {action} }}");

            _planViewerNavigationSubject.OnNext(
                new NavigationInfo
                {
                    Drawing = drawing,
                    Location = location,
                    Issue = issue,
                    Action = action
                });
        }
        
        /// <summary>
        /// Issue and process have separate overloads, so a request built here carries one or the
        /// other, never both.
        /// </summary>
        public void NavigateTo(IDrawing drawing, ILocation location, IProcess process, Action action = Action.Center)
        {
            drawing.AssertNotNull(nameof(drawing));
            location.AssertNotNull(nameof(location));
            process.AssertNotNull(nameof(process));

            _logger.Info($"Navigating to {process} on {location} of {drawing} with action {{ {action} }}");

            _planViewerNavigationSubject.OnNext(
                new NavigationInfo
                {
                    Drawing = drawing,
                    Location = location,
                    Process = process,
                    Action = action
                });
        }
    }
}

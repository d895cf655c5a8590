/*
 * Wraps a plan viewer navigation service so that its navigation stream replays the most recent
 * navigation to anyone who subscribes later. Every NavigateTo overload forwards unchanged to the
 * wrapped service. The constructor feeds the wrapped service's stream into a behavior subject
 * once, and the exposed observable reads from that subject. Disposing ends that feed, after which
 * subscribers get no new navigations.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Presentation.Contract.Service.PlanViewer;
using Common.Extension;
using Action = Presentation.Contract.Service.PlanViewer.Action;

namespace Presentation.Implementation.Presentation.ViewModel.PlanViewer
{
    public class ReplayPlanViewerNavigationServiceDecorator : IPlanViewerNavigationService, IDisposable
    {
        private readonly IPlanViewerNavigationService _innerPlanViewerNavigationService;

        private bool _disposedValue; // To detect redundant calls

        private readonly IObservable<NavigationInfo> _replayNavigationObservable;

        private CompositeDisposable _disposables;

        public ReplayPlanViewerNavigationServiceDecorator(IPlanViewerNavigationService innerPlanViewerNavigationService)
        {
            innerPlanViewerNavigationService.AssertNotNull(nameof(innerPlanViewerNavigationService));

            _innerPlanViewerNavigationService = innerPlanViewerNavigationService;

            _disposables = new CompositeDisposable();

            // The subject is seeded with null to mean "no navigation yet". The filter below drops
            // that seed and unwraps the rest, so subscribers never see null. If navigations A then
            // B have happened, a new subscriber gets B first, then anything later. Before the
            // first navigation it gets nothing.
            var subject = new BehaviorSubject<NavigationInfo?>(null);
            _replayNavigationObservable = subject.Where(x => x.HasValue).Select(x => x.Value);

            // Subscribing the subject directly also passes completion and errors from the wrapped
            // stream on to subscribers.
            _innerPlanViewerNavigationService
                .NavigationObservable
                .Select(x => new NavigationInfo?(x))
                .Subscribe(subject)
                .DisposeWith(_disposables);
        }

        /// <summary>
        /// All subscribers share the one subject, so every subscriber sees the same latest value.
        /// </summary>
        public IObservable<NavigationInfo> NavigationObservable => _replayNavigationObservable;

        public void NavigateTo(global::Business.Contract.Model.Drawing.IDrawing drawing)
        {
            _innerPlanViewerNavigationService.NavigateTo(drawing);
        }

        public void NavigateTo(
            global::Business.Contract.Model.Drawing.IDrawing drawing,
            global::Business.Contract.Model.Location.ILocation location,
            Action action = Action.Center)
        {
            _innerPlanViewerNavigationService.NavigateTo(drawing, location, action);
        }

        public void NavigateTo(
            global::Business.Contract.Model.Drawing.IDrawing drawing,
            global::Business.Contract.Model.Location.ILocation location,
            global::Business.Contract.Model.Issue.IIssue issue,
            Action action = Action.Center)
        {
            _innerPlanViewerNavigationService.NavigateTo(drawing, location, issue, action);
        }

        public void NavigateTo(
            global::Business.Contract.Model.Drawing.IDrawing drawing,
            global::Business.Contract.Model.Location.ILocation location,
            global::Business.Contract.Model.Process.IProcess process,
            Action action = Action.Center)
        {
            _innerPlanViewerNavigationService.NavigateTo(drawing, location, process, action);
        }

        // This code added to correctly implement the disposable pattern.
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                // This cuts only the feed from the wrapped service. The subject is neither
                // completed nor disposed, so existing subscribers simply stop receiving items.
                // Nulling the field and setting the flag make repeated calls do nothing.
                _disposables?.Dispose();
                _disposables = null;

                _disposedValue = true;
            }
        }

        ~ReplayPlanViewerNavigationServiceDecorator()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

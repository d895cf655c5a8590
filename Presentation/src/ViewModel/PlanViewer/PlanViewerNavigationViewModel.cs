/*
 * Keeps a back/forward history of plan drawings and exposes backward, forward and home commands.
 * The current drawing lives in a private reactive container. Each new non-null drawing assigned to
 * it is pushed onto the backward stack and passed to the navigation service, unless the service
 * already reports that drawing. Navigations reported by the service clear the forward stack and
 * become current. On first activation, each current project's main drawing is loaded and made the
 * root, which resets both histories.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Manager;
using Presentation.Contract.Service.PlanViewer;
using Presentation.Extension;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Business.Contract.Service.Drawing;
using Business.Contract.Model.Project;
using Business.Contract.Model.Drawing;

namespace Presentation.ViewModel.PlanViewer
{
    public class PlanViewerNavigationViewModel : ActivableBaseViewModel
    {
        private readonly IProjectManager _projectManager;
        private readonly IDrawingService _drawingService;
        private readonly IPlanViewerNavigationService _planViewerNavigationService;

        private readonly ReactiveCommand<Unit, Unit> _navigateBackwardCommand;
        private readonly ReactiveCommand<Unit, Unit> _navigateForwardCommand;
        private readonly ReactiveCommand<Unit, Unit> _homeCommand;

        /// <summary>
        /// Target of the home command. It is set only by SetRootDrawing and stays null until a
        /// project's main drawing has loaded.
        /// </summary>
        private IDrawing _rootDrawing;

        private readonly PropertyIsolationContainer _propertyIsolationContainer;
        /// <summary>
        /// Once navigation has started, the top of this stack is the current drawing, so going
        /// backward needs at least two entries.
        /// </summary>
        private readonly ObservableStack<IDrawing> _navigationBackwardDrawingStack;
        private readonly ObservableStack<IDrawing> _navigationForwardDrawingStack;

        /// <summary>
        /// Wraps CurrentDrawing as a [Reactive] property so the WhenAnyValue subscription in the
        /// constructor sees each assignment.
        /// </summary>
        private class PropertyIsolationContainer : ReactiveObject, IPropertyIsolationContainer
        {
            [Reactive] public IDrawing CurrentDrawing { get; set; }
        }

        public PlanViewerNavigationViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IProjectManager projectManager,
            IDrawingService drawingService,
            IPlanViewerNavigationService planViewerNavigationService) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            projectManager.AssertNotNull(nameof(projectManager));
            drawingService.AssertNotNull(nameof(drawingService));
            planViewerNavigationService.AssertNotNull(nameof(planViewerNavigationService));

            _projectManager = projectManager;
            _drawingService = drawingService;
            _planViewerNavigationService = planViewerNavigationService;

            _navigationBackwardDrawingStack = new ObservableStack<IDrawing>();
            Disposables.Add(Disposable.Create(_navigationBackwardDrawingStack.Clear));

            _navigationForwardDrawingStack = new ObservableStack<IDrawing>();
            Disposables.Add(Disposable.Create(_navigationForwardDrawingStack.Clear));

            _propertyIsolationContainer = new PropertyIsolationContainer();

            // Starts as null so that reading Value below works before the service has emitted
            // anything. It then holds the latest navigation the service reported.
            var navigationBehaviorSubject = new BehaviorSubject<NavigationInfo?>(null);

            _planViewerNavigationService.NavigationObservable.Select(navigation => (NavigationInfo?) navigation)
                .Subscribe(navigationBehaviorSubject)
                .DisposeWith(Disposables);

            navigationBehaviorSubject.Subscribe(navigation =>
            {
                if (navigation != null)
                {
                    var drawing = navigation.Value.Drawing;
                    // Ignores null drawings and repeats of the drawing already shown. A new
                    // drawing from outside discards forward history: with backward [A,B] and
                    // forward [C], a reported D empties forward and D becomes current.
                    if (drawing != null && drawing.Id != _propertyIsolationContainer.CurrentDrawing?.Id)
                    {
                        _navigationForwardDrawingStack.Clear();
                        _propertyIsolationContainer.CurrentDrawing = drawing;
                    }
                }
            }).DisposeWith(Disposables);

            this
                .WhenAnyValue(x => x._propertyIsolationContainer.CurrentDrawing)
                .Where(d => d != null)
                .DistinctUntilChanged(d => d.Id)
                .Subscribe(d =>
                {
                    // Avoids a duplicate top entry. The backward command sets current to the
                    // drawing already on top, so that drawing must not be pushed twice.
                    if (_navigationBackwardDrawingStack.Count == 0 || _navigationBackwardDrawingStack.Peek()?.Id != d.Id)
                    {
                        _navigationBackwardDrawingStack.Push(d);
                    }

                    var navigation = navigationBehaviorSubject.Value;
                    // Calls NavigateTo only when the change did not come from the service, such as
                    // a command or home. If the service emitted this drawing, calling it again
                    // would echo the same navigation back.
                    if (navigation == null || navigation.Value.Drawing?.Id != _propertyIsolationContainer.CurrentDrawing?.Id)
                    {
                        _planViewerNavigationService.NavigateTo(d);
                    }
                }).DisposeWith(Disposables);

            // Needs more than one entry because the top entry is the drawing being shown.
            var canNavigateBackward =
                this.DeferObservableSubscriptionToFirstActivation(() => _navigationBackwardDrawingStack.ObserveCount().Select(c => c > 1), false, SchedulerProvider.MainThreadScheduler, true);

            _navigateBackwardCommand = ReactiveCommand.Create(() =>
            {
                if (_navigationBackwardDrawingStack.Count <= 1)
                {
                    return;
                }

                // With backward [A,B,C], C moves to the forward stack and B becomes current. B is
                // already on top, so the check above does not push it again.
                _navigationForwardDrawingStack.Push(_navigationBackwardDrawingStack.Pop());

                var nextDrawing = _navigationBackwardDrawingStack.Peek();

                EventTracker.UserEvent($"Navigate backward to {nextDrawing}");

                _propertyIsolationContainer.CurrentDrawing = nextDrawing;
            }, canNavigateBackward);

            var canNavigateForward =
                this.DeferObservableSubscriptionToFirstActivation(() => _navigationForwardDrawingStack.ObserveCount().Select(c => c > 0), false, SchedulerProvider.MainThreadScheduler, true);

            _navigateForwardCommand = ReactiveCommand.Create(() =>
            {
                if (_navigationForwardDrawingStack.Count == 0)
                {
                    return;
                }

                // With forward [C] and backward [A,B], C becomes current and the subscription
                // above pushes it, giving backward [A,B,C].
                var nextDrawing = _navigationForwardDrawingStack.Pop();

                EventTracker.UserEvent($"Navigate forward to {nextDrawing}");

                _propertyIsolationContainer.CurrentDrawing = nextDrawing;
            }, canNavigateForward);

            // Both stacks are cleared first, so the root becomes the only backward entry. If the
            // root is null, or is already current, the Where/DistinctUntilChanged filters drop the
            // assignment and the backward stack stays empty.
            _homeCommand = ReactiveCommand.Create(() =>
            {
                EventTracker.UserEvent($"Navigate to home {_rootDrawing}");
                _navigationBackwardDrawingStack.Clear();
                _navigationForwardDrawingStack.Clear();
                _propertyIsolationContainer.CurrentDrawing = _rootDrawing;
            });
        }

        public ReactiveCommand<Unit, Unit> NavigateBackwardCommand => _navigateBackwardCommand;

        public ReactiveCommand<Unit, Unit> NavigateForwardCommand => _navigateForwardCommand;

        public ReactiveCommand<Unit, Unit> HomeCommand => _homeCommand;

        protected override void OnFirstActivation()
        {
            base.OnFirstActivation();

            // Switch drops a pending load when the project changes, and Catch turns a failed load
            // into no value so the subscription does not end. Results are delivered on the main
            // thread.
            this
                .WhenAnyValue(x => x._projectManager.CurrentProject)
                .Where(p => p != null)
                .Select(p => Observable.FromAsync(() => _drawingService.GetMainDrawingAsync(p))
                    .Catch((Exception ex) => Observable.Empty<IDrawing>()))
                .Switch()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Subscribe(d =>
                {
                    SetRootDrawing(d);
                }).DisposeWith(Disposables);
        }

        private void SetRootDrawing(IDrawing rootDrawing)
        {
            // Computed before _rootDrawing is overwritten. The view moves to the root on a project
            // change, or when nothing is shown yet; on the first load with a drawing already
            // current, that drawing is kept.
            var setDefaultDrawing = _rootDrawing != null || _propertyIsolationContainer.CurrentDrawing == null;

            _rootDrawing = rootDrawing;

            _navigationBackwardDrawingStack.Clear();
            _navigationForwardDrawingStack.Clear();

            if (setDefaultDrawing && rootDrawing != null)
            {
                // Goes through the service rather than setting CurrentDrawing directly. Any
                // navigation the service reports back then becomes current through the
                // subscription above, refilling the cleared backward stack.
                _planViewerNavigationService.NavigateTo(rootDrawing);
            }
        }
    }
}

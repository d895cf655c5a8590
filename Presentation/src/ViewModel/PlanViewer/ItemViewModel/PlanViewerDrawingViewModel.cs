/*
 * Wraps a drawing context for the plan viewer. It takes its Id from the context's drawing and
 * leaves creation of the drawing resource view model to the supplied delegate until
 * DrawingResource is first read.
 */
using Common.Contract.Logger;
using Common.Drawing;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using System;
using System.Reactive.Disposables;

namespace Presentation.ViewModel.PlanViewer.ItemViewModel
{
    public class PlanViewerDrawingViewModel : ContextualBaseViewModel<IDrawingContext>
    {
        private readonly IPlanViewerDrawingViewModelDelegate _planViewerDrawingViewModelDelegate;
        private readonly Lazy<IDrawingResourceViewModel> _lazyDrawingResourceViewModel;

        public PlanViewerDrawingViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IDrawingContext drawingContext,
            IPlanViewerDrawingViewModelDelegate planViewerDrawingViewModelDelegate)
        : base(logger, schedulerProvider, eventTracker, errorTracker, drawingContext)
        {
            planViewerDrawingViewModelDelegate.AssertNotNull(nameof(planViewerDrawingViewModelDelegate));
            _planViewerDrawingViewModelDelegate = planViewerDrawingViewModelDelegate;

            Id = Context.Drawing.Id;
            // Lazy keeps the delegate call out of the constructor. With the default Lazy mode the
            // factory runs once, and the resource view model it returns is added to Disposables so
            // it is disposed together with this view model.
            _lazyDrawingResourceViewModel = new Lazy<IDrawingResourceViewModel>(() =>
                _planViewerDrawingViewModelDelegate.GetDrawingResourceViewModel(Context.Drawing).DisposeWith(Disposables));
        }

        /// <summary>
        /// Assigned once from Context.Drawing.Id in the constructor and not changed afterwards.
        /// </summary>
        public string Id { get; private set; }
        public IDrawingResourceViewModel DrawingResource => _lazyDrawingResourceViewModel.Value;
    }
}

/*
 * Restores a plan viewer deep link by opening the plan viewer as a modal screen and, when the link
 * names a drawing, navigating to that drawing. The same IPlanViewerNavigationService instance is
 * passed to the view model factory and later used for NavigateTo, so the view model and that call
 * share one navigation service.
 */
using Common.Contract.Logger;
using Common.Extension;
using ApplicationService.Contract.Navigation;
using System;
using Presentation.Contract.Service.DeepLink.Context;
using System.Threading.Tasks;
using Business.Contract.Service.Drawing;
using Presentation.Contract.Service.PlanViewer;
using Presentation.ViewModel.PlanViewer;

namespace Presentation.Implementation.Presentation.Service.DeepLink.ContextRestorer
{
    public class PlanViewerDeepLinkContextRestorer : BaseDeepLinkContextRestorer<IPlanViewerDeepLinkContext>
    {
        private readonly IDrawingService _drawingService;
        private readonly IPlanViewerNavigationService _planViewerNavigationService;
        private readonly Func<IPlanViewerNavigationService, PlanViewerViewModel> _planViewerViewModelFactory;

        public PlanViewerDeepLinkContextRestorer(
            ILogger logger,
            INavigationService navigationService,
            IDrawingService drawingService,
            IPlanViewerNavigationService planViewerNavigationService,
            Func<IPlanViewerNavigationService, PlanViewerViewModel> planViewerViewModelFactory)
            : base(logger, navigationService)
        {
            drawingService.AssertNotNull(nameof(drawingService));
            planViewerNavigationService.AssertNotNull(nameof(planViewerNavigationService));
            planViewerViewModelFactory.AssertNotNull(nameof(planViewerViewModelFactory));

            _drawingService = drawingService;
            _planViewerNavigationService = planViewerNavigationService;
            _planViewerViewModelFactory = planViewerViewModelFactory;
        }

        public override async Task RestoreContextAsync(IPlanViewerDeepLinkContext deepLinkContext)
        {
            // Unlike the other restorers, this one creates the view model before presentation, and
            // the callback only returns it. There is no id check, so a link without a drawing id
            // still opens the viewer.
            PlanViewerViewModel planViewerViewModel = _planViewerViewModelFactory(_planViewerNavigationService);
            await NavigationService.PresentModalAsync(() =>
            {
                return planViewerViewModel;
            }, true);

            // The drawing is looked up only after PresentModalAsync has completed, so an unknown
            // drawing id throws after the viewer has already been presented. DeepLinkService then
            // reports that error.
            if (!string.IsNullOrEmpty(deepLinkContext.DrawingId))
            {
                IDrawingAggregate drawingAggregate = await _drawingService.GetDrawingFromIdAsync(deepLinkContext.DrawingId);
                if (drawingAggregate == null)
                {
                    throw new Exception($"Drawing not found: [Id: {deepLinkContext.DrawingId}]");
                }
                _planViewerNavigationService.NavigateTo(drawingAggregate.Drawing);
            }
        }
    }
}

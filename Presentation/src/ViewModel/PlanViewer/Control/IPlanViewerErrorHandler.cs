/*
 * Handles an exception raised while rendering, given the control view model in which it occurred.
 */
using System;

namespace Presentation.ViewModel.PlanViewer.Control
{
    public interface IPlanViewerErrorHandler
    {
        void HandleRenderingException(PlanViewerControlViewModel planViewerControlViewModel, Exception exception);
    }
}

/*
 * Receives rendering exceptions together with the dashboard viewer view model in which they arose.
 */
namespace Presentation.ViewModel.DashboardViewer
{
    using System;

    public interface IDashboardViewerErrorHandler
    {
        void HandleRenderingException(DashboardViewerViewModel dashboardViewerViewModel, Exception exception);
    }
}

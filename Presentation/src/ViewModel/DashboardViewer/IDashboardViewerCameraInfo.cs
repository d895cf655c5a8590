/*
 * Exposes the dashboard viewer camera's current zoom as a double.
 */
namespace Presentation.ViewModel.DashboardViewer
{
    public interface IDashboardViewerCameraInfo
    {
        double Zoom { get; }
    }
}

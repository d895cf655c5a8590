/*
 * Camera position as X and Y, plus the zoom level, for the plan viewer.
 */
namespace Presentation.ViewModel.PlanViewer.Control
{
    public interface IPlanViewerCameraInfo
    {
        double X { get; }

        double Y { get; }

        double Zoom { get; }
    }
}

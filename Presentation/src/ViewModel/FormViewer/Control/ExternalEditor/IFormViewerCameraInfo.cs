/*
 * Read-only form viewer camera state: X and Y position and a zoom, all as doubles.
 */
namespace Presentation.ViewModel.FormViewer.Control.ExternalEditor
{
    public interface IFormViewerCameraInfo
    {
        double X { get; }
        double Y { get; }
        double Zoom { get; }
    }
}

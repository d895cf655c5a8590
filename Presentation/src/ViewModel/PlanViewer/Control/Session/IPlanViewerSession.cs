/*
 * Internal contract for a plan viewer session that can be cancelled.
 */
namespace Presentation.ViewModel.PlanViewer.Control.Session
{
    internal interface IPlanViewerSession
    {
        void Cancel();
    }
}

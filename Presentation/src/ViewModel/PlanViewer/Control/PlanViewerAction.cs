/*
 * Operations a user can perform on plan viewer content.
 */
namespace Presentation.ViewModel.PlanViewer.Control
{
    public enum PlanViewerAction
    {
        Add,
        Move,
        Edit,
        Delete,
        Clone
    }
}

/*
 * Lifecycle of an item selection, with no pending-confirmation step.
 */
namespace Presentation.ViewModel.PlanViewer.Control.Session
{
    public enum ItemSelectionState
    {
        Unknown,
        InProgress,
        Cancelled,
        Confirmed
    }
}

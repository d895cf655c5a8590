/*
 * Lifecycle of an item edit; unlike selection, it has a PendingConfirmation step.
 */
namespace Presentation.ViewModel.PlanViewer.Control.Session
{
    public enum ItemEditingState
    {
        Unknown,
        InProgress,
        Cancelled,
        PendingConfirmation,
        Confirmed
    }
}

/*
 * Progress of one synchronization step, ending in Completed or Failed.
 */
namespace Presentation.ViewModel.Project
{
    public enum SynchronizationStepStatus
    {
        NotStarted,
        InProgress,
        Completed,
        Failed
    }
}

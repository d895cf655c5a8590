/*
 * Outcome of a computation run; Unknown is the default value.
 */
namespace Presentation.ViewModel.FormViewer
{
    public enum ExecutionStatus
    {
        Unknown,
        ComputationSuccess,
        ComputationFailure,
        NoComputation
    }
}

/*
 * Outcome of a computation run with explicit values zero to three, so Unknown is the enum's
 * default.
 */
namespace Presentation.ViewModel.Issue
{
    public enum ExecutionStatus
    {
        Unknown = 0,
        ComputationSuccess = 1,
        ComputationFailure = 2,
        NoComputation = 3
    }
}

/*
 * Immutable pair of the trigger that started a computation run and the status that run ended with,
 * both fixed at construction.
 */
namespace Presentation.ViewModel.FormViewer
{
    public readonly struct ComputationExecutionResult
    {
        public ComputationExecutionResult(IComputationTrigger computationTrigger, ExecutionStatus executionStatus)
        {
            ComputationTrigger = computationTrigger;
            ExecutionStatus = executionStatus;
        }

        public IComputationTrigger ComputationTrigger
        {
            get;
        }

        public ExecutionStatus ExecutionStatus
        {
            get;
        }
    }
}

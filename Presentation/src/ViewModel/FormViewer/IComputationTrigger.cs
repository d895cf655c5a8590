/*
 * Cause of a form computation, tagged with a Guid that identifies the execution.
 */
namespace Presentation.ViewModel.FormViewer
{
    using System;

    public interface IComputationTrigger
    {
        Guid ExecutionId { get; }
    }
}

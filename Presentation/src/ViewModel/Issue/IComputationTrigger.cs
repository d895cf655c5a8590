/*
 * Computation trigger identified by a Guid execution id.
 */
using System;

namespace Presentation.ViewModel.Issue
{
    public interface IComputationTrigger
    {
        Guid ExecutionId { get; }
    }
}

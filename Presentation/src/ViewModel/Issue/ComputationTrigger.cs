/*
 * Defines the objects that start a computation run and the result that reports on one. A
 * field-change trigger carries the edited fields, and a compute-all trigger carries nothing but
 * its id. Both can only be built through static Create, because their constructors are private,
 * and each gets a fresh Guid execution id. ComputationExecutionResult pairs a trigger with its
 * ExecutionStatus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Presentation.ViewModel.Issue.AddEdit.Field;

namespace Presentation.ViewModel.Issue
{
    public readonly struct ComputationExecutionResult
    {
        public ComputationExecutionResult(IComputationTrigger computationTrigger, ExecutionStatus executionStatus)
        {
            this.ComputationTrigger = computationTrigger;
            this.ExecutionStatus = executionStatus;
        }
        
        public IComputationTrigger ComputationTrigger { get; }
        
        public ExecutionStatus ExecutionStatus { get; }
    }

    public class FieldValueChangeComputationTrigger: IFieldValueChangeComputationTrigger
    {
        public IEnumerable<BaseIssueEditFieldViewModel> ModifiedIssueFields { get; private set; }
        
        public Guid ExecutionId { get; private set; }
        
        private FieldValueChangeComputationTrigger(){}

        public static FieldValueChangeComputationTrigger Create(IEnumerable<BaseIssueEditFieldViewModel> modifiedIssueFields)
        {
            return new FieldValueChangeComputationTrigger()
            {
                ExecutionId = Guid.NewGuid(),
                ModifiedIssueFields = modifiedIssueFields?.ToList() ?? Enumerable.Empty<BaseIssueEditFieldViewModel>()
            };
        }
    }

    public class ComputeAllComputationTrigger : IComputeAllComputationTrigger
    {
        public Guid ExecutionId { get; private set; }

        private ComputeAllComputationTrigger(){}

        public static ComputeAllComputationTrigger Create()
        {
            return new ComputeAllComputationTrigger()
            {
                ExecutionId = Guid.NewGuid(),
            };
        }
    }
}

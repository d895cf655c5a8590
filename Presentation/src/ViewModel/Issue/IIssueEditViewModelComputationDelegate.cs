using System;
using System.Collections.Generic;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;
using Presentation.ViewModel.Issue.AddEdit.Field;

namespace Presentation.ViewModel.Issue
{
    /// <summary>
    /// Runs the computed fields of the issue add and edit screen.
    /// </summary>
    public interface IIssueEditViewModelComputationDelegate
    {
        /// <summary>
        /// Computes the fields on each trigger unless suspended; each run's status goes to the
        /// result observer. Disposing ends the computation.
        /// </summary>
        IDisposable SetupFieldComputation(IIssueTemplate issueTemplate,
                                          IEnumerable<BaseIssueEditFieldViewModel> fields,
                                          IObservable<IIssueStatus> issueStatus,
                                          IObservable<bool> suspendComputation,
                                          IObservable<IComputationTrigger> triggerComputation,
                                          IObserver<ComputationExecutionResult> resultObserver = null);
    }
}

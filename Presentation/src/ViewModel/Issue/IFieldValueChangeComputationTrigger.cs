/*
 * Computation trigger raised by value changes, listing the modified issue edit fields.
 */
using System.Collections.Generic;
using Presentation.ViewModel.Issue.AddEdit.Field;

namespace Presentation.ViewModel.Issue
{
    public interface IFieldValueChangeComputationTrigger : IComputationTrigger
    {
        IEnumerable<BaseIssueEditFieldViewModel> ModifiedIssueFields { get; }
    }
}

using Business.Contract.Model.Issue.Status;

namespace Presentation.ViewModel.Issue
{
    /// <summary>
    /// The issue's current status and the one picked to add.
    /// </summary>
    public interface IAddIssueStatusState
    {
        IIssueStatus? CurrentIssueStatus { get; }

        IIssueStatus? SelectedIssueStatus { get; }
    }
}

using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Service.ItemHistory;

namespace Business.Contract.Service.Issue
{
    /// <summary>
    /// Follows the history of a issue: its status and field changes grouped into snapshots.
    /// </summary>
    public interface IIssueHistoryService : IItemHistoryService<IIssue, IIssueStatusHistory, IIssueFieldHistory>
    {
    }
}

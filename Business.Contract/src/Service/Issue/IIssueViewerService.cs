using Business.Contract.Model.Issue;
using Business.Contract.Service.Viewer;

namespace Business.Contract.Service.Issue
{
    /// <summary>
    /// Reads and records who has viewed a issue.
    /// </summary>
    public interface IIssueViewerService : IViewerService<IIssue, IIssueViewer>
    {
    }
}

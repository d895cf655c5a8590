using Business.Contract.Model.Viewer;

namespace Business.Contract.Model.Issue
{
    /// <summary>
    /// The teams and users that have viewed the issue.
    /// </summary>
    public interface IIssueViewer : IViewer
    {
    }
}

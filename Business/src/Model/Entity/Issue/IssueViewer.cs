/*
 * An issue-side viewer type that adds nothing beyond the Viewer base and IIssueViewer.
 */
using Business.Contract.Model.Issue;
using Business.Model.Entity.Viewer;

namespace Business.Model.Entity.Issue
{
  internal class IssueViewer:Viewer.Viewer,IIssueViewer
  {
    public IssueViewer(  ) { }

  }
}

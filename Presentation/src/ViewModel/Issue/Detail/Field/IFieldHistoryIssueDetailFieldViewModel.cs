/*
 * Issue detail field that exposes its template and updates itself from an issue field history
 * entry.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Service.Issue;

namespace Presentation.ViewModel.Issue.Detail.Field
{
    public interface IFieldHistoryIssueDetailFieldViewModel
    {
        IIssueFieldTemplate IssueFieldTemplate { get; }
        
        void UpdateFrom(IIssueFieldHistory issueFieldHistory);
    }
}

/*
 * Issue edit field that exposes its template, updates from an issue field history entry and
 * toggles editability.
 */
using Business.Contract.Model.Issue.Field;

namespace Presentation.ViewModel.Issue.AddEdit.Field
{
    public interface IFieldHistoryIssueEditFieldViewModel
    {
        IIssueFieldTemplate IssueFieldTemplate { get; }
        void UpdateFrom(IIssueFieldHistory issueFieldHistory);
        void SetIsEditable(bool isEditable);
    }
}

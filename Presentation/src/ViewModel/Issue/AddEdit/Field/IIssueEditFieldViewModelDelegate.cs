/*
 * Shows issue field history info asynchronously, from either a field history or a field history
 * info. A flag tells whether showing it is possible.
 */
using System.Threading.Tasks;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Service.Issue;

namespace Presentation.ViewModel.Issue.AddEdit.Field
{
    public interface IIssueEditFieldViewModelDelegate
    {
        bool CanShowFieldHistoryInfo { get; }

        Task ShowFieldHistoryInfoAsync(IIssueFieldHistory issueFieldHistory);
        Task ShowFieldHistoryInfoAsync(IIssueFieldHistoryInfo issueFieldHistory);
    }
}

/*
 * Item profile for an issue, carrying its IIssueProfile.
 */
using Business.Contract.Model.Issue;

namespace Presentation.ViewModel.Item.Profile
{
    public interface IIssueItemProfile : IItemProfile
    {
        IIssueProfile IssueProfile { get; }
    }
}

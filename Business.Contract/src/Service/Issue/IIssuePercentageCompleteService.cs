using Business.Contract.Model.Issue;
using Business.Contract.Service.ItemPercentageComplete;

namespace Business.Contract.Service.Issue
{
    /// <summary>
    /// Follows how complete a issue is.
    /// </summary>
    public interface IIssuePercentageCompleteService : IItemPercentageCompleteService<IIssue>
    {
    }
}

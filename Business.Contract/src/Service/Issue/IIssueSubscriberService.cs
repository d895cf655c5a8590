using Business.Contract.Model.Issue;
using Business.Contract.Service.Subscriber;

namespace Business.Contract.Service.Issue
{
    /// <summary>
    /// Follows and adds the subscribers of a issue.
    /// </summary>
    public interface IIssueSubscriberService : ISubscriberService<IIssue, IIssueSubscriber>
    {
    }
}

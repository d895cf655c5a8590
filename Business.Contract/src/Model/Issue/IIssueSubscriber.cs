using Business.Contract.Model.Subscriber;

namespace Business.Contract.Model.Issue
{
    /// <summary>
    /// A user following a issue.
    /// </summary>
    public interface IIssueSubscriber : ISubscriber
    {
    }
}

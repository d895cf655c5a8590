using Business.Contract.Model.Issue;
using Business.Contract.Service.Controller;

namespace Business.Contract.Service.Issue
{
    /// <summary>
    /// Reads, follows and sets the controlling team of a issue.
    /// </summary>
    public interface IIssueControllerService : IControllerService<IIssue, IIssueController>
    {
    }
}

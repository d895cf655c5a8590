using Business.Contract.Model.Controller;

namespace Business.Contract.Model.Issue
{
    /// <summary>
    /// The team controlling a issue.
    /// </summary>
    public interface IIssueController : IController
    {
    }
}

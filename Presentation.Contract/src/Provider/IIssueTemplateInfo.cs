using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;

namespace Presentation.Contract.Provider
{
    /// <summary>
    /// This interface represents issue template info, which is basically an issue template accompanied by issue statuses.
    /// </summary>
    public interface IIssueTemplateInfo : IItemTemplateInfo<IIssueTemplate, IIssueStatus>
    {
    }
}

using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;

namespace Business.Contract.Service.LinkField
{
    /// <summary>
    /// A link to an item made from a link field of an issue.
    /// </summary>
    public interface IIssueLinkReference : ILinkReference<IIssue, IIssueFieldTemplate>
    {
    }
}

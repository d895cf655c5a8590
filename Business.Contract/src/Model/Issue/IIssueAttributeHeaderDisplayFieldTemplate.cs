using Business.Contract.Model.Common.Item.Template;

namespace Business.Contract.Model.Issue
{
    /// <summary>
    /// A header slot filled from an attribute of the issue.
    /// </summary>
    public interface IIssueAttributeHeaderDisplayFieldTemplate : IIssueHeaderDisplayFieldTemplate, IAttributeHeaderDisplayFieldTemplate<IssueHeaderDisplayAttribute>
    {
    }
}

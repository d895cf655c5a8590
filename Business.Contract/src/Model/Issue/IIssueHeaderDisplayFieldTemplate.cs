using Business.Contract.Model.Common.Item.Template;

namespace Business.Contract.Model.Issue
{
    /// <summary>
    /// A header slot of the issue display template.
    /// </summary>
    public interface IIssueHeaderDisplayFieldTemplate : IHeaderDisplayFieldTemplate
    {
    }
}

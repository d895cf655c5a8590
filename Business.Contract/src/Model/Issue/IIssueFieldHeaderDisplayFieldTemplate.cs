using Business.Contract.Model.Common.Item.Template;
using Business.Contract.Model.Issue.Field;

namespace Business.Contract.Model.Issue
{
    /// <summary>
    /// A header slot showing the value of an issue field.
    /// </summary>
    public interface IIssueFieldHeaderDisplayFieldTemplate : IIssueHeaderDisplayFieldTemplate, IFieldHeaderDisplayFieldTemplate<IIssueFieldTemplate>
    {
    }
}

using Business.Contract.Model.Common.Item.Template;

namespace Business.Contract.Model.Issue
{
    /// <summary>
    /// A header slot showing a fixed text.
    /// </summary>
    public interface IIssueTextHeaderDisplayFieldTemplate : IIssueHeaderDisplayFieldTemplate, ITextHeaderDisplayFieldTemplate
    {
    }
}

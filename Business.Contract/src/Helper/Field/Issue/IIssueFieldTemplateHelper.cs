using Business.Contract.Model.Issue.Field;

namespace Business.Contract.Helper.Field.Issue
{
    /// <summary>
    /// Reads and writes issue field history values according to the field template.
    /// </summary>
    public interface IIssueFieldTemplateHelper : IFieldTemplateHelper<IIssueFieldTemplate, IIssueFieldHistory>
    {
    }
}

using Business.Contract.Model.Common.Field.Template.MetaData;

namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// Template metadata of a text field.
    /// </summary>
    public interface ITextFieldTemplateMetaData : IIssueFieldTemplateMetaData, IMultiLineProviderFieldTemplateMetaData
    {
    }
}

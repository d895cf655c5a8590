using Business.Contract.Model.Common.Field.Template.MetaData;

namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// Template metadata of a read-only date field, with its format and locale.
    /// </summary>
    public interface IReadOnlyDateFieldTemplateMetaData : IIssueFieldTemplateMetaData, IFormatProviderFieldTemplateMetaData, ILocaleProviderFieldTemplateMetaData
    {
    }
}

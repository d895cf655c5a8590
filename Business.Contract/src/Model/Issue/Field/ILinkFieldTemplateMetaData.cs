using Business.Contract.Model.Common.Field.Template.MetaData;

namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// Template metadata of a link field: what it links and how it shows.
    /// </summary>
    public interface ILinkFieldTemplateMetaData : IIssueFieldTemplateMetaData, ILinkFormatProviderFieldTemplateMetaData
    {
    }
}

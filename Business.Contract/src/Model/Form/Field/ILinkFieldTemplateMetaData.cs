using Business.Contract.Model.Common.Field.Template.MetaData;

namespace Business.Contract.Model.Form.Field
{
    /// <summary>
    /// Template metadata of a link field: what it links and how it shows.
    /// </summary>
    public interface ILinkFieldTemplateMetaData : IFormFieldTemplateMetaData, ILinkFormatProviderFieldTemplateMetaData
    {
    }
}

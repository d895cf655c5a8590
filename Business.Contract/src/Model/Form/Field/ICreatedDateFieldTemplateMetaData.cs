using Business.Contract.Model.Common.Field.Template.MetaData;

namespace Business.Contract.Model.Form.Field
{
    /// <summary>
    /// Template metadata of the created-date field, with its display format.
    /// </summary>
    public interface ICreatedDateFieldTemplateMetaData : IFormFieldTemplateMetaData, IFormatProviderFieldTemplateMetaData
    {
    }
}

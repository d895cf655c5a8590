using Business.Contract.Model.Common.Field.Template.MetaData;

namespace Business.Contract.Model.Form.Field
{
    /// <summary>
    /// Template metadata of a read-only time field, with its format and locale.
    /// </summary>
    public interface IReadOnlyTimeFieldTemplateMetaData : IFormFieldTemplateMetaData, IFormatProviderFieldTemplateMetaData, ILocaleProviderFieldTemplateMetaData
    {
    }
}

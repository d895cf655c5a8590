using Business.Contract.Model.Common.Field.Template.MetaData;

namespace Business.Contract.Model.Form.Field
{
    /// <summary>
    /// Template metadata of a date field, with its format and locale.
    /// </summary>
    public interface IDateFieldTemplateMetaData : IFormFieldTemplateMetaData, IFormatProviderFieldTemplateMetaData, ILocaleProviderFieldTemplateMetaData
    {
    }
}

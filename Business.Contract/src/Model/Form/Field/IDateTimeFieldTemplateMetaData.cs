using Business.Contract.Model.Common.Field.Template.MetaData;

namespace Business.Contract.Model.Form.Field
{
    /// <summary>
    /// Template metadata of a date and time field, with its format and locale.
    /// </summary>
    public interface IDateTimeFieldTemplateMetaData : IFormFieldTemplateMetaData, IFormatProviderFieldTemplateMetaData, ILocaleProviderFieldTemplateMetaData
    {
    }
}

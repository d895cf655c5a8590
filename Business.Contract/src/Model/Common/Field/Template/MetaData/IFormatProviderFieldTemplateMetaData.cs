/*
 * Mixin for field-template metadata that supplies a format string.
 */
namespace Business.Contract.Model.Common.Field.Template.MetaData
{
    public interface IFormatProviderFieldTemplateMetaData
    {
        string Format { get; }
    }
}

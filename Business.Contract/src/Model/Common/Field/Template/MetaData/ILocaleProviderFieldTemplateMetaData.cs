/*
 * Mixin for field-template metadata that supplies a locale string.
 */
namespace Business.Contract.Model.Common.Field.Template.MetaData
{
    public interface ILocaleProviderFieldTemplateMetaData
    {
        string Locale { get; }
    }
}

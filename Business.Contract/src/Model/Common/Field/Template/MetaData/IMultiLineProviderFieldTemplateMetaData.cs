/*
 * Mixin for field-template metadata that supplies a single multi-line flag.
 */
namespace Business.Contract.Model.Common.Field.Template.MetaData
{
    public interface IMultiLineProviderFieldTemplateMetaData
    {
        bool MultiLine { get; }
    }
}

/*
 * Mixin for field-template metadata that supplies a decimal-places count, which may be null.
 */
namespace Business.Contract.Model.Common.Field.Template.MetaData
{
    public interface IDecimalPlacesProviderFieldTemplateMetaData
    {
        int? DecimalPlaces { get; }
    }
}

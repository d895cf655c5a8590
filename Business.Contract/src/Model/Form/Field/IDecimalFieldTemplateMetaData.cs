/*
 * Decimal field metadata with nullable Max and Min bounds, plus a nullable decimal-places count
 * from the mixin.
 */
namespace Business.Contract.Model.Form.Field
{
    public interface IDecimalFieldTemplateMetaData : IFormFieldTemplateMetaData,
        global::Business.Contract.Model.Common.Field.Template.MetaData.IDecimalPlacesProviderFieldTemplateMetaData
    {
        decimal? Max { get; }
        decimal? Min { get; }
    }
}

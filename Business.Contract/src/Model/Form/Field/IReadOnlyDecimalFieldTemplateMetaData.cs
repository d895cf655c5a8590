using Business.Contract.Model.Common.Field.Template.MetaData;

namespace Business.Contract.Model.Form.Field
{
    /// <summary>
    /// Template metadata of a read-only decimal field, with its bounds and decimal places.
    /// </summary>
    public interface IReadOnlyDecimalFieldTemplateMetaData : IFormFieldTemplateMetaData, IDecimalPlacesProviderFieldTemplateMetaData
    {
        decimal? Max { get; }
        decimal? Min { get; }
    }
}

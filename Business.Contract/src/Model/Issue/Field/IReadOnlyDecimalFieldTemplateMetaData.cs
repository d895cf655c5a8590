using Business.Contract.Model.Common.Field.Template.MetaData;

namespace Business.Contract.Model.Issue.Field
{
    /// <summary>
    /// Template metadata of a read-only decimal field, with its bounds and decimal places.
    /// </summary>
    public interface IReadOnlyDecimalFieldTemplateMetaData : IIssueFieldTemplateMetaData, IDecimalPlacesProviderFieldTemplateMetaData
    {
        decimal? Max { get; }
        decimal? Min { get; }
    }
}

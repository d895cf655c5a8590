/*
 * Metadata for decimal issue field templates: optional minimum and maximum bounds, plus decimal
 * places from the shared provider interface.
 */
using Business.Contract.Model.Common.Field.Template.MetaData;

namespace Business.Contract.Model.Issue.Field
{
    public interface IDecimalFieldTemplateMetaData : IIssueFieldTemplateMetaData, IDecimalPlacesProviderFieldTemplateMetaData
    {
        decimal? Max { get; }

        decimal? Min { get; }
    }
}

/*
 * Converts issue field history metadata to and from JSON, taking the issue field template content
 * type on each call. Reading returns an unresolved wrapper and accepts an optional conversion
 * context, which is null by default.
 */
using Business.Model.MetaDataConverter;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal interface IIssueFieldHistoryMetaDataConverter
    {
        IUnresolvedMetaData<IIssueFieldHistoryMetaData> FromJson(
            string                     json,
            IssueFieldTemplateContentType contentType,
            IConversionContext           conversionContext = default
        );

        string ToJson(
            IssueFieldTemplateContentType contentType,
            IIssueFieldHistoryMetaData      metaData
        );
    }
}

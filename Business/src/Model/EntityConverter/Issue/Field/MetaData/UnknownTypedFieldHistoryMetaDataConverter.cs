/*
 * Fallback converter for the Unknown field content type. It keeps only DataInputInfo when writing.
 * When reading, it returns the deserialized mapper itself, which implements
 * IIssueFieldHistoryMetaData.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal class UnknownTypedFieldHistoryMetaDataConverter
        : BaseTypedFieldHistoryMetaDataConverter<IIssueFieldHistoryMetaData>
    {
        /// <inheritdoc />
        public override IssueFieldTemplateContentType HandlingFieldContentType =>
            IssueFieldTemplateContentType.Unknown;

        /// <inheritdoc />
        protected override object ConvertToJsonMapper(IIssueFieldHistoryMetaData issueFieldHistoryMetaData)
        {
            // Any type-specific values on the incoming metadata are dropped here, because From
            // copies only DataInputInfo.
            return UnknownIssueFieldHistoryMetaDataJsonMapper.From(issueFieldHistoryMetaData);
        }

        /// <inheritdoc />
        protected override IIssueFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
            JsonSerializerSettings jsonSerializerSettings)
        {
            // JSON keys that the base mapper does not define are not represented on the returned
            // object.
            return JsonConvert.DeserializeObject<UnknownIssueFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);
        }

        private class UnknownIssueFieldHistoryMetaDataJsonMapper : BaseFieldHistoryMetaDataJsonMapper,
            IIssueFieldHistoryMetaData
        {
            public static UnknownIssueFieldHistoryMetaDataJsonMapper
                From(IIssueFieldHistoryMetaData issueFieldHistoryMetaData)
            {
                // Only DataInputInfo is copied; anything else on the source object is lost.
                return new UnknownIssueFieldHistoryMetaDataJsonMapper()
                {
                    DataInputInfo = issueFieldHistoryMetaData.DataInputInfo,
                };
            }
        }
    }
}

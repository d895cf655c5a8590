/*
 * Converts read-only image issue field history metadata to and from JSON. The private mapper
 * builds on the image mapper base and implements the contract interface. Serialization copies
 * DataInputInfo and ImageType into the mapper, and deserialization returns the mapper itself as
 * the result.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal class ReadOnlyImageTypedFieldHistoryMetaDataConverter : BaseTypedFieldHistoryMetaDataConverter<IReadOnlyImageIssueFieldHistoryMetaData>
    {
        /// <summary>
        /// Ties this converter to IssueFieldTemplateContentType.ReadOnlyImage.
        /// </summary>
        public override IssueFieldTemplateContentType HandlingFieldContentType => IssueFieldTemplateContentType.ReadOnlyImage;

        /// <summary>
        /// Copying into the mapper means only DataInputInfo and ImageType reach the JSON.
        /// </summary>
        protected override object ConvertToJsonMapper(IReadOnlyImageIssueFieldHistoryMetaData issueFieldHistoryMetaData)
        {
            return ReadOnlyImageIssueFieldHistoryMetaDataJsonMapper.From(issueFieldHistoryMetaData);
        }

        protected override IReadOnlyImageIssueFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json, JsonSerializerSettings jsonSerializerSettings)
        {
            // No conversion step follows, because the mapper already implements
            // IReadOnlyImageIssueFieldHistoryMetaData.
            return JsonConvert.DeserializeObject<ReadOnlyImageIssueFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);
        }

        private class ReadOnlyImageIssueFieldHistoryMetaDataJsonMapper : BaseImageFieldHistoryMetaDataJsonMapper, IReadOnlyImageIssueFieldHistoryMetaData
        {
            /// <summary>
            /// Unlike the computable read-only converters, no ComputationInfo is copied here;
            /// ImageType is carried instead.
            /// </summary>
            public static ReadOnlyImageIssueFieldHistoryMetaDataJsonMapper From(IReadOnlyImageIssueFieldHistoryMetaData issueFieldHistoryMetaData)
            {
                return new ReadOnlyImageIssueFieldHistoryMetaDataJsonMapper
                {
                    DataInputInfo = issueFieldHistoryMetaData.DataInputInfo,
                    ImageType = issueFieldHistoryMetaData.ImageType
                };
            }
        }
    }
}

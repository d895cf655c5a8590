/*
 * Converts read-only text issue field history metadata to and from JSON. The private mapper takes
 * computable-field properties from its base and implements the contract interface. Serialization
 * copies ComputationInfo and DataInputInfo into it, and deserialization hands back the mapper
 * itself.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal class ReadOnlyTextTypedFieldHistoryMetaDataConverter : BaseTypedFieldHistoryMetaDataConverter<IReadOnlyTextIssueFieldHistoryMetaData>
    {
        /// <summary>
        /// Ties this converter to IssueFieldTemplateContentType.ReadOnlyText.
        /// </summary>
        public override IssueFieldTemplateContentType HandlingFieldContentType => IssueFieldTemplateContentType.ReadOnlyText;

        /// <summary>
        /// Routing through the mapper keeps the written JSON to what the mapper and its base
        /// declare.
        /// </summary>
        protected override object ConvertToJsonMapper(IReadOnlyTextIssueFieldHistoryMetaData issueFieldHistoryMetaData)
        {
            return ReadOnlyTextIssueFieldHistoryMetaDataJsonMapper.From(issueFieldHistoryMetaData);
        }

        protected override IReadOnlyTextIssueFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json, JsonSerializerSettings jsonSerializerSettings)
        {
            // No conversion is needed, because the mapper is an
            // IReadOnlyTextIssueFieldHistoryMetaData.
            return JsonConvert.DeserializeObject<ReadOnlyTextIssueFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);
        }

        private class ReadOnlyTextIssueFieldHistoryMetaDataJsonMapper : BaseComputableFieldHistoryMetaDataJsonMapper, IReadOnlyTextIssueFieldHistoryMetaData
        {
            /// <summary>
            /// Only ComputationInfo and DataInputInfo are carried; both are copied by reference.
            /// </summary>
            public static ReadOnlyTextIssueFieldHistoryMetaDataJsonMapper From(IReadOnlyTextIssueFieldHistoryMetaData issueFieldHistoryMetaData)
            {
                return new ReadOnlyTextIssueFieldHistoryMetaDataJsonMapper
                {
                    ComputationInfo = issueFieldHistoryMetaData.ComputationInfo,
                    DataInputInfo = issueFieldHistoryMetaData.DataInputInfo
                };
            }
        }
    }
}

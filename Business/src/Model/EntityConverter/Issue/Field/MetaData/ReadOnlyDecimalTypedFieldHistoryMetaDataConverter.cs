/*
 * Converts read-only decimal issue field history metadata to and from JSON. The private mapper
 * inherits its computable-field properties from its base and implements the contract interface.
 * Serialization therefore copies only ComputationInfo and DataInputInfo into the mapper, and
 * deserialization returns the mapper directly.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal class ReadOnlyDecimalTypedFieldHistoryMetaDataConverter : BaseTypedFieldHistoryMetaDataConverter<IReadOnlyDecimalIssueFieldHistoryMetaData>
    {
        /// <summary>
        /// Ties this converter to IssueFieldTemplateContentType.ReadOnlyDecimal.
        /// </summary>
        public override IssueFieldTemplateContentType HandlingFieldContentType => IssueFieldTemplateContentType.ReadOnlyDecimal;

        /// <summary>
        /// Wrapping in the mapper limits the JSON to the properties the mapper and its base
        /// declare.
        /// </summary>
        protected override object ConvertToJsonMapper(IReadOnlyDecimalIssueFieldHistoryMetaData issueFieldHistoryMetaData)
        {
            return ReadOnlyDecimalIssueFieldHistoryMetaDataJsonMapper.From(issueFieldHistoryMetaData);
        }

        protected override IReadOnlyDecimalIssueFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json, JsonSerializerSettings jsonSerializerSettings)
        {
            // Returned as is, because the mapper implements
            // IReadOnlyDecimalIssueFieldHistoryMetaData.
            return JsonConvert.DeserializeObject<ReadOnlyDecimalIssueFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);
        }

        private class ReadOnlyDecimalIssueFieldHistoryMetaDataJsonMapper : BaseComputableFieldHistoryMetaDataJsonMapper, IReadOnlyDecimalIssueFieldHistoryMetaData
        {
            /// <summary>
            /// ComputationInfo and DataInputInfo are copied by reference; no other data goes into
            /// the JSON.
            /// </summary>
            public static ReadOnlyDecimalIssueFieldHistoryMetaDataJsonMapper From(IReadOnlyDecimalIssueFieldHistoryMetaData issueFieldHistoryMetaData)
            {
                return new ReadOnlyDecimalIssueFieldHistoryMetaDataJsonMapper
                {
                    ComputationInfo = issueFieldHistoryMetaData.ComputationInfo,
                    DataInputInfo = issueFieldHistoryMetaData.DataInputInfo
                };
            }
        }
    }
}

/*
 * Converts read-only integer issue field history metadata to and from JSON. The private mapper
 * takes its computable-field properties from its base and implements the contract interface.
 * Writing copies ComputationInfo and DataInputInfo into it, and reading returns the deserialized
 * mapper unchanged.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal class ReadOnlyIntegerTypedFieldHistoryMetaDataConverter : BaseTypedFieldHistoryMetaDataConverter<IReadOnlyIntegerIssueFieldHistoryMetaData>
    {
        /// <summary>
        /// Ties this converter to IssueFieldTemplateContentType.ReadOnlyInteger.
        /// </summary>
        public override IssueFieldTemplateContentType HandlingFieldContentType => IssueFieldTemplateContentType.ReadOnlyInteger;

        /// <summary>
        /// The mapper decides the JSON shape, so only the two copied properties are written.
        /// </summary>
        protected override object ConvertToJsonMapper(IReadOnlyIntegerIssueFieldHistoryMetaData issueFieldHistoryMetaData)
        {
            return ReadOnlyIntegerIssueFieldHistoryMetaDataJsonMapper.From(issueFieldHistoryMetaData);
        }

        protected override IReadOnlyIntegerIssueFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json, JsonSerializerSettings jsonSerializerSettings)
        {
            // Returned directly, because the mapper implements
            // IReadOnlyIntegerIssueFieldHistoryMetaData.
            return JsonConvert.DeserializeObject<ReadOnlyIntegerIssueFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);
        }

        private class ReadOnlyIntegerIssueFieldHistoryMetaDataJsonMapper : BaseComputableFieldHistoryMetaDataJsonMapper, IReadOnlyIntegerIssueFieldHistoryMetaData
        {
            /// <summary>
            /// Copies ComputationInfo and DataInputInfo by reference; the mapper's layout matches
            /// the decimal and text converters.
            /// </summary>
            public static ReadOnlyIntegerIssueFieldHistoryMetaDataJsonMapper From(IReadOnlyIntegerIssueFieldHistoryMetaData issueFieldHistoryMetaData)
            {
                return new ReadOnlyIntegerIssueFieldHistoryMetaDataJsonMapper
                {
                    ComputationInfo = issueFieldHistoryMetaData.ComputationInfo,
                    DataInputInfo = issueFieldHistoryMetaData.DataInputInfo
                };
            }
        }
    }
}

/*
 * Serializes integer issue field history metadata to JSON and back, for fields with the Integer
 * content type. As with the decimal converter, the nested mapper implements the integer metadata
 * interface itself, so the deserialized mapper is returned as the result. From copies only the
 * computation info and input info.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal class IntegerTypedFieldHistoryMetaDataConverter : BaseTypedFieldHistoryMetaDataConverter<IIntegerIssueFieldHistoryMetaData>
    {
        public override IssueFieldTemplateContentType HandlingFieldContentType => IssueFieldTemplateContentType.Integer;

        protected override object ConvertToJsonMapper(IIntegerIssueFieldHistoryMetaData issueFieldHistoryMetaData)
        {
            return IntegerIssueFieldHistoryMetaDataJsonMapper.From(issueFieldHistoryMetaData);
        }

        protected override IIntegerIssueFieldHistoryMetaData? ConvertToFieldHistoryMetaData(string json, JsonSerializerSettings jsonSerializerSettings)
        {
            // No conversion step follows: the mapper is the metadata, and a null result is
            // returned unchanged.
            return JsonConvert.DeserializeObject<IntegerIssueFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);
        }

        /// <summary>
        /// All of its data lives in the computable base mapper; this class adds only the interface
        /// and the From factory.
        /// </summary>
        class IntegerIssueFieldHistoryMetaDataJsonMapper : BaseComputableFieldHistoryMetaDataJsonMapper, IIntegerIssueFieldHistoryMetaData
        {
            public static IntegerIssueFieldHistoryMetaDataJsonMapper From(IIntegerIssueFieldHistoryMetaData issueFieldHistoryMetaData)
            {
                return new IntegerIssueFieldHistoryMetaDataJsonMapper
                {
                    ComputationInfo = issueFieldHistoryMetaData.ComputationInfo,
                    DataInputInfo = issueFieldHistoryMetaData.DataInputInfo
                };
            }
        }
    }
}

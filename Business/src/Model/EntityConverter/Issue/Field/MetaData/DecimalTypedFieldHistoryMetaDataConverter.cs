/*
 * Serializes decimal issue field history metadata to JSON and back. The nested mapper implements
 * the decimal metadata interface itself, so deserialization returns the mapper directly with no
 * separate abstraction step. From copies only the computation info and input info into it.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal class DecimalTypedFieldHistoryMetaDataConverter : BaseTypedFieldHistoryMetaDataConverter<IDecimalIssueFieldHistoryMetaData>
    {
        public override IssueFieldTemplateContentType HandlingFieldContentType => IssueFieldTemplateContentType.Decimal;

        protected override object ConvertToJsonMapper(IDecimalIssueFieldHistoryMetaData issueFieldHistoryMetaData)
        {
            return DecimalIssueFieldHistoryMetaDataJsonMapper.From(issueFieldHistoryMetaData);
        }

        protected override IDecimalIssueFieldHistoryMetaData? ConvertToFieldHistoryMetaData(string json, JsonSerializerSettings jsonSerializerSettings)
        {
            // The deserialized mapper is the result. A null from the serializer passes straight
            // through, which the nullable return type allows.
            return JsonConvert.DeserializeObject<DecimalIssueFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);
        }

        /// <summary>
        /// Takes its properties from the computable base mapper and exposes them through the
        /// decimal metadata interface.
        /// </summary>
        class DecimalIssueFieldHistoryMetaDataJsonMapper : BaseComputableFieldHistoryMetaDataJsonMapper, IDecimalIssueFieldHistoryMetaData
        {
            public static DecimalIssueFieldHistoryMetaDataJsonMapper From(IDecimalIssueFieldHistoryMetaData issueFieldHistoryMetaData)
            {
                return new DecimalIssueFieldHistoryMetaDataJsonMapper
                {
                    ComputationInfo = issueFieldHistoryMetaData.ComputationInfo,
                    DataInputInfo = issueFieldHistoryMetaData.DataInputInfo
                };
            }
        }
    }
}

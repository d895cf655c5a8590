/*
 * Maps history metadata for text fields to and from JSON through a private mapper. The mapper
 * defines no properties of its own: ComputationInfo and DataInputInfo, with their JSON naming,
 * come from the computable-field base mapper. Deserialized JSON is returned as the mapper itself,
 * since it implements ITextIssueFieldHistoryMetaData.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal class TextTypedFieldHistoryMetaDataConverter
        : BaseTypedFieldHistoryMetaDataConverter<ITextIssueFieldHistoryMetaData>
    {
        /// <inheritdoc />
        public override IssueFieldTemplateContentType HandlingFieldContentType =>
            IssueFieldTemplateContentType.Text;

        /// <inheritdoc />
        protected override object ConvertToJsonMapper(ITextIssueFieldHistoryMetaData issueFieldHistoryMetaData)
        {
            // The copy, not the caller's instance, is what the base converter serializes.
            return TextIssueFieldHistoryMetaDataJsonMapper.From(issueFieldHistoryMetaData);
        }

        /// <inheritdoc />
        protected override ITextIssueFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
            JsonSerializerSettings jsonSerializerSettings)
        {
            // No post-processing is needed, as the mapper type already implements the interface.
            return JsonConvert.DeserializeObject<TextIssueFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);
        }

        private class TextIssueFieldHistoryMetaDataJsonMapper : BaseComputableFieldHistoryMetaDataJsonMapper,
            ITextIssueFieldHistoryMetaData
        {
            public static TextIssueFieldHistoryMetaDataJsonMapper From(ITextIssueFieldHistoryMetaData issueFieldHistoryMetaData)
            {
                // Both values are copied as references; the mapper adds nothing text-specific.
                return new TextIssueFieldHistoryMetaDataJsonMapper
                {
                    ComputationInfo = issueFieldHistoryMetaData.ComputationInfo,
                    DataInputInfo = issueFieldHistoryMetaData.DataInputInfo,
                };
            }
        }
    }
}

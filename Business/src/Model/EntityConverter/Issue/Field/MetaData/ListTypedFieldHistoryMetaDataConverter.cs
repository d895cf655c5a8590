/*
 * Converts list-type issue field history metadata to and from JSON for the List content type. For
 * writing, ConvertToJsonMapper copies the metadata into a private mapper whose attributes fix the
 * JSON property names. For reading, the JSON is deserialized straight into that mapper. Because
 * the mapper implements IListIssueFieldHistoryMetaData, it is returned as the result with no
 * further copy.
 */
using System.Collections.Generic;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal class ListTypedFieldHistoryMetaDataConverter : BaseTypedFieldHistoryMetaDataConverter<IListIssueFieldHistoryMetaData>
    {
        /// <summary>
        /// Ties this converter to IssueFieldTemplateContentType.List.
        /// </summary>
        public override IssueFieldTemplateContentType HandlingFieldContentType => IssueFieldTemplateContentType.List;

        /// <summary>
        /// Copying into the mapper makes the written JSON use the mapper's attribute names, not the
        /// layout of whatever concrete type was passed in.
        /// </summary>
        protected override object ConvertToJsonMapper(IListIssueFieldHistoryMetaData issueFieldHistoryMetaData)
        {
            return ListIssueFieldHistoryMetaDataJsonMapper.From(issueFieldHistoryMetaData);
        }

        protected override IListIssueFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json, JsonSerializerSettings jsonSerializerSettings)
        {
            // No conversion step follows, because the deserialized mapper already is an
            // IListIssueFieldHistoryMetaData.
            return JsonConvert.DeserializeObject<ListIssueFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);
        }

        private class ListIssueFieldHistoryMetaDataJsonMapper : BaseFieldHistoryMetaDataJsonMapper, IListIssueFieldHistoryMetaData
        {
            [JsonProperty("presetId")]
            public string PresetId { get; set; }

            /// <summary>
            /// NullValueHandling.Include writes "value" even when it is null, whatever the
            /// serializer settings say about nulls.
            /// </summary>
            [JsonProperty("value", NullValueHandling = NullValueHandling.Include)]
            public object Value { get; set; }

            [JsonProperty("items")]
            public IReadOnlyList<string> Items { get; set; }

            /// <summary>
            /// Copies the four properties by reference, so Items points to the same list instance
            /// as the source.
            /// </summary>
            public static ListIssueFieldHistoryMetaDataJsonMapper From(IListIssueFieldHistoryMetaData issueFieldHistoryMetaData)
            {
                return new ListIssueFieldHistoryMetaDataJsonMapper
                {
                    DataInputInfo = issueFieldHistoryMetaData.DataInputInfo,
                    Items = issueFieldHistoryMetaData.Items,
                    PresetId = issueFieldHistoryMetaData.PresetId,
                    Value = issueFieldHistoryMetaData.Value
                };
            }
        }
    }
}

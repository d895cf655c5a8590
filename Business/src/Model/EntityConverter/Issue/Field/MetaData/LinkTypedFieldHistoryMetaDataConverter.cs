/*
 * Converts link issue field history metadata to and from JSON, for fields with the Link content
 * type. The nested mapper implements the link metadata interface itself, so deserialization
 * returns it directly. From copies the input info, the linked issue, process and document ids, and
 * the list of link changes from the source. Each list has its own JSON name and defaults to empty.
 */
using System.Collections.Generic;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Model.EntityConverter.Issue.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal class LinkTypedFieldHistoryMetaDataConverter : BaseTypedFieldHistoryMetaDataConverter<ILinkIssueFieldHistoryMetaData>
    {
        public override IssueFieldTemplateContentType HandlingFieldContentType => IssueFieldTemplateContentType.Link;

        protected override object ConvertToJsonMapper(ILinkIssueFieldHistoryMetaData issueFieldHistoryMetaData)
        {
            return LinkIssueFieldHistoryMetaDataJsonMapper.From(issueFieldHistoryMetaData);
        }

        protected override ILinkIssueFieldHistoryMetaData? ConvertToFieldHistoryMetaData(string json, JsonSerializerSettings jsonSerializerSettings)
        {
            return JsonConvert.DeserializeObject<LinkIssueFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);
        }

        class LinkIssueFieldHistoryMetaDataJsonMapper : BaseFieldHistoryMetaDataJsonMapper, ILinkIssueFieldHistoryMetaData
        {
            /// <summary>
            /// Each list starts empty, so a JSON object without that key deserializes to an empty
            /// list rather than null.
            /// </summary>
            [JsonProperty("issueIds")]
            public IReadOnlyList<string> IssueIds { get; set; } = new List<string>();

            [JsonProperty("processIds")]
            public IReadOnlyList<string> ProcessIds { get; set; } = new List<string>();

            [JsonProperty("documentIds")]
            public IReadOnlyList<string> DocumentIds { get; set; } = new List<string>();

            [JsonProperty("changes")]
            public IReadOnlyList<LinkEvent> Changes { get; set; } = new List<LinkEvent>();

            public static LinkIssueFieldHistoryMetaDataJsonMapper From(ILinkIssueFieldHistoryMetaData issueFieldHistoryMetaData)
            {
                // The lists are assigned by reference from the source, not copied element by
                // element.
                return new LinkIssueFieldHistoryMetaDataJsonMapper
                {
                    DataInputInfo = issueFieldHistoryMetaData.DataInputInfo,
                    IssueIds = issueFieldHistoryMetaData.IssueIds,
                    ProcessIds = issueFieldHistoryMetaData.ProcessIds,
                    DocumentIds = issueFieldHistoryMetaData.DocumentIds,
                    Changes = issueFieldHistoryMetaData.Changes
                };
            }
        }
    }
}

/*
 * Converts link form-field history metadata to and from JSON for the Link content type. A private
 * mapper implements ILinkFormFieldHistoryMetaData and holds the issue, process and document id
 * lists plus the list of link changes, each under a fixed JSON property name. Outgoing data is
 * copied into the mapper by From. Incoming JSON is deserialized into the mapper, which is returned
 * directly as the interface.
 */
using System.Collections.Generic;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    internal class LinkTypedFieldHistoryMetaDataConverter : BaseTypedFieldHistoryMetaDataConverter<ILinkFormFieldHistoryMetaData>
    {
        public override Business.Contract.Model.Form.Field.FormFieldTemplateContentType HandlingFieldContentType => Business.Contract.Model.Form.Field.FormFieldTemplateContentType.Link;

        protected override object ConvertToJsonMapper(ILinkFormFieldHistoryMetaData formFieldHistoryMetaData)
        {
            return LinkFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);
        }

        protected override ILinkFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json, JsonSerializerSettings jsonSerializerSettings)
        {
            return JsonConvert.DeserializeObject<LinkFormFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);
        }

        private class LinkFormFieldHistoryMetaDataJsonMapper : BaseFieldHistoryMetaDataJsonMapper, ILinkFormFieldHistoryMetaData
        {
            /// <summary>
            /// Each list starts as an empty List, so a key absent from the JSON leaves an empty
            /// list rather than null.
            /// </summary>
            [JsonProperty("issueIds")]
            public IReadOnlyList<string> IssueIds { get; set; } = new List<string>();

            [JsonProperty("processIds")]
            public IReadOnlyList<string> ProcessIds { get; set; } = new List<string>();

            [JsonProperty("documentIds")]
            public IReadOnlyList<string> DocumentIds { get; set; } = new List<string>();

            /// <summary>
            /// Changes holds the LinkEvent entries; their own JSON shape comes from the LinkEvent
            /// type.
            /// </summary>
            [JsonProperty("changes")]
            public IReadOnlyList<LinkEvent> Changes { get; set; } = new List<LinkEvent>();

            /// <summary>
            /// The assignments share the source's list references rather than copying their
            /// contents, so the mapper and the source point at the same lists.
            /// </summary>
            public static LinkFormFieldHistoryMetaDataJsonMapper From(ILinkFormFieldHistoryMetaData formFieldHistoryMetaData)
            {
                return new LinkFormFieldHistoryMetaDataJsonMapper()
                {
                    DataInputInfo = formFieldHistoryMetaData.DataInputInfo,
                    IssueIds = formFieldHistoryMetaData.IssueIds,
                    ProcessIds = formFieldHistoryMetaData.ProcessIds,
                    DocumentIds = formFieldHistoryMetaData.DocumentIds,
                    Changes = formFieldHistoryMetaData.Changes,
                };
            }
        }
    }
}

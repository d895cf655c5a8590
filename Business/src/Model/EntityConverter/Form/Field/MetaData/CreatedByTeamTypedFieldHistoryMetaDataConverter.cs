/*
 * Converts created-by-team field history metadata to and from JSON for the CreatedByTeam content
 * type. The JSON holds the data-input info and the team id. ToJson goes through From to build the
 * private mapper, while FromJson deserializes into that mapper and returns it directly as the
 * metadata, because it implements the interface. Metadata of another type is written by the base
 * as an empty object.
 */
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    internal class CreatedByTeamTypedFieldHistoryMetaDataConverter : BaseTypedFieldHistoryMetaDataConverter<ICreatedByTeamFormFieldHistoryMetaData>
    {
        public override FormFieldTemplateContentType HandlingFieldContentType => FormFieldTemplateContentType.CreatedByTeam;

        protected override object ConvertToJsonMapper(ICreatedByTeamFormFieldHistoryMetaData formFieldHistoryMetaData)
            => CreatedByTeamFormFieldHistoryMetaDataJsonMapper.From(formFieldHistoryMetaData);

        protected override ICreatedByTeamFormFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json, JsonSerializerSettings jsonSerializerSettings)
            => JsonConvert.DeserializeObject<CreatedByTeamFormFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);

        private class CreatedByTeamFormFieldHistoryMetaDataJsonMapper : BaseFieldHistoryMetaDataJsonMapper, ICreatedByTeamFormFieldHistoryMetaData
        {
            /// <summary>
            /// No NullValueHandling is set on this attribute, so whether a null id is written
            /// depends on the settings passed in.
            /// </summary>
            [JsonProperty("teamId")]
            public string TeamId { get; set; }

            /// <summary>
            /// Copies only the data-input info and team id, because this mapper has no computation
            /// fields.
            /// </summary>
            public static CreatedByTeamFormFieldHistoryMetaDataJsonMapper From(ICreatedByTeamFormFieldHistoryMetaData formFieldHistoryMetaData)
                => new CreatedByTeamFormFieldHistoryMetaDataJsonMapper
                {
                    DataInputInfo = formFieldHistoryMetaData.DataInputInfo,
                    TeamId = formFieldHistoryMetaData.TeamId
                };
        }
    }
}

/*
 * Converts created-by-team field history metadata to and from JSON, storing the team id next to
 * the data input info. The private mapper implements the metadata interface. Deserializing
 * therefore yields the result directly, and serializing builds a fresh mapper from any
 * implementation.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal class CreatedByTeamTypedFieldHistoryMetaDataConverter : BaseTypedFieldHistoryMetaDataConverter<ICreatedByTeamIssueFieldHistoryMetaData>
    {
        #region Properties
        public override IssueFieldTemplateContentType HandlingFieldContentType => IssueFieldTemplateContentType.CreatedByTeam;
        #endregion

        #region Functions
        protected override object ConvertToJsonMapper(ICreatedByTeamIssueFieldHistoryMetaData issueFieldHistoryMetaData) =>
            CreatedByTeamIssueFieldHistoryMetaDataJsonMapper.From(issueFieldHistoryMetaData);

        /// <summary>
        /// If teamId is missing, TeamId is left null; if dataInputInfo is missing, it reads back as
        /// Manual.
        /// </summary>
        protected override ICreatedByTeamIssueFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json, JsonSerializerSettings jsonSerializerSettings) =>
            JsonConvert.DeserializeObject<CreatedByTeamIssueFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);
        #endregion

        #region Inner types
        private class CreatedByTeamIssueFieldHistoryMetaDataJsonMapper : BaseFieldHistoryMetaDataJsonMapper, ICreatedByTeamIssueFieldHistoryMetaData
        {
            #region Properties
            /// <summary>
            /// This attribute sets no null handling, so a null team id is written as null unless
            /// the serializer settings ignore nulls.
            /// </summary>
            [JsonProperty("teamId")]
            public string TeamId { get; set; }
            #endregion

            #region Functions
            /// <summary>
            /// Copies both values; DataInputInfo goes through the base setter, which stores a new
            /// value rather than the source object.
            /// </summary>
            public static CreatedByTeamIssueFieldHistoryMetaDataJsonMapper From(ICreatedByTeamIssueFieldHistoryMetaData issueFieldHistoryMetaData) =>
                new CreatedByTeamIssueFieldHistoryMetaDataJsonMapper()
                {
                    DataInputInfo = issueFieldHistoryMetaData.DataInputInfo,
                    TeamId = issueFieldHistoryMetaData.TeamId
                };
            #endregion
        }
        #endregion
    }
}

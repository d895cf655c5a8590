/*
 * Maps history metadata for team-list fields to and from JSON. Outgoing metadata is copied into a
 * private mapper with JSON property names. Incoming JSON is deserialized into that same mapper and
 * returned directly, because it implements ITeamListIssueFieldHistoryMetaData.
 */
using Business.Contract.Model.Common.Field;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal class TeamListTypedFieldHistoryMetaDataConverter
        : BaseTypedFieldHistoryMetaDataConverter<ITeamListIssueFieldHistoryMetaData>
    {
        /// <inheritdoc />
        public override IssueFieldTemplateContentType HandlingFieldContentType =>
            IssueFieldTemplateContentType.TeamList;

        /// <inheritdoc />
        protected override object ConvertToJsonMapper(ITeamListIssueFieldHistoryMetaData issueFieldHistoryMetaData)
        {
            // Serialization works on this mapper copy rather than the caller's object, so only the
            // mapped values are written.
            return TeamListIssueFieldHistoryMetaDataJsonMapper.From(issueFieldHistoryMetaData);
        }

        /// <inheritdoc />
        protected override ITeamListIssueFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
            JsonSerializerSettings jsonSerializerSettings)
        {
            // Deserializes into the private mapper type, which already satisfies the return
            // interface.
            return JsonConvert.DeserializeObject<TeamListIssueFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);
        }

        private class TeamListIssueFieldHistoryMetaDataJsonMapper : BaseFieldHistoryMetaDataJsonMapper,
            ITeamListIssueFieldHistoryMetaData
        {
            /// <summary>
            /// The team id is stored under the "teamId" key; changing it would leave TeamId null
            /// when reading earlier entries.
            /// </summary>
            [JsonProperty("teamId")]
            public string TeamId { get; set; }


            public static TeamListIssueFieldHistoryMetaDataJsonMapper
                From(ITeamListIssueFieldHistoryMetaData issueFieldHistoryMetaData)
            {
                // Only DataInputInfo and TeamId are copied, so those two values make up the
                // round-tripped content.
                return new TeamListIssueFieldHistoryMetaDataJsonMapper
                {
                    DataInputInfo = issueFieldHistoryMetaData.DataInputInfo,
                    TeamId = issueFieldHistoryMetaData.TeamId,
                };
            }
        }
    }
}

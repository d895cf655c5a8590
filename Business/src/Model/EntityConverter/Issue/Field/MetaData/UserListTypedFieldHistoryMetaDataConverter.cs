/*
 * Maps history metadata for user-list fields to and from JSON. Outgoing metadata is copied into a
 * private mapper with JSON property names. Incoming JSON is deserialized into that same mapper and
 * returned directly, because it implements IUserListIssueFieldHistoryMetaData.
 */
using Business.Contract.Model.Common.Field;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal class UserListTypedFieldHistoryMetaDataConverter
        : BaseTypedFieldHistoryMetaDataConverter<IUserListIssueFieldHistoryMetaData>
    {
        /// <inheritdoc />
        public override IssueFieldTemplateContentType HandlingFieldContentType =>
            IssueFieldTemplateContentType.UserList;

        /// <inheritdoc />
        protected override object ConvertToJsonMapper(IUserListIssueFieldHistoryMetaData issueFieldHistoryMetaData)
        {
            // The mapper copy is what gets serialized, so only values copied in From are written.
            return UserListIssueFieldHistoryMetaDataJsonMapper.From(issueFieldHistoryMetaData);
        }

        /// <inheritdoc />
        protected override IUserListIssueFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
            JsonSerializerSettings jsonSerializerSettings)
        {
            // Returns the deserialized mapper as is; no conversion step follows.
            return JsonConvert.DeserializeObject<UserListIssueFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);
        }

        private class UserListIssueFieldHistoryMetaDataJsonMapper : BaseFieldHistoryMetaDataJsonMapper, IUserListIssueFieldHistoryMetaData
        {
            /// <summary>
            /// The user id is stored under the "userId" key; renaming it would leave UserId null
            /// when reading earlier entries.
            /// </summary>
            [JsonProperty("userId")]
            public string UserId { get; set; }


            public static UserListIssueFieldHistoryMetaDataJsonMapper
                From(IUserListIssueFieldHistoryMetaData issueFieldHistoryMetaData)
            {
                // Copies DataInputInfo and UserId, the two values this metadata round-trips.
                return new UserListIssueFieldHistoryMetaDataJsonMapper
                {
                    DataInputInfo = issueFieldHistoryMetaData.DataInputInfo,
                    UserId = issueFieldHistoryMetaData.UserId,
                };
            }
        }
    }
}

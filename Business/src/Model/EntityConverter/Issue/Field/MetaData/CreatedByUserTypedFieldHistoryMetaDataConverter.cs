/*
 * Converts created-by-user field history metadata to and from JSON, storing the user id next to
 * the data input info. The private mapper implements the metadata interface. Deserializing
 * therefore yields the result directly, and serializing builds a fresh mapper from any
 * implementation.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal class CreatedByUserTypedFieldHistoryMetaDataConverter :
        BaseTypedFieldHistoryMetaDataConverter<ICreatedByUserIssueFieldHistoryMetaData>
    {
        #region Properties
        public override IssueFieldTemplateContentType HandlingFieldContentType => IssueFieldTemplateContentType.CreatedByUser;
        #endregion

        #region Functions
        protected override object ConvertToJsonMapper(ICreatedByUserIssueFieldHistoryMetaData issueFieldHistoryMetaData) =>
            CreatedByUserIssueFieldHistoryMetaDataJsonMapper.From(issueFieldHistoryMetaData);

        /// <summary>
        /// If userId is missing, UserId is left null; if dataInputInfo is missing, it reads back as
        /// Manual.
        /// </summary>
        protected override ICreatedByUserIssueFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json, JsonSerializerSettings jsonSerializerSettings) =>
            JsonConvert.DeserializeObject<CreatedByUserIssueFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);
        #endregion

        #region Inner types
        private class CreatedByUserIssueFieldHistoryMetaDataJsonMapper : BaseFieldHistoryMetaDataJsonMapper, ICreatedByUserIssueFieldHistoryMetaData
        {
            #region Properties
            /// <summary>
            /// This attribute sets no null handling, so a null user id is written as null unless
            /// the serializer settings ignore nulls.
            /// </summary>
            [JsonProperty("userId")]
            public string UserId { get; set; }
            #endregion

            #region Functions
            /// <summary>
            /// Copies both values; DataInputInfo goes through the base setter, which stores a new
            /// value rather than the source object.
            /// </summary>
            public static CreatedByUserIssueFieldHistoryMetaDataJsonMapper From(ICreatedByUserIssueFieldHistoryMetaData issueFieldHistoryMetaData) =>
                new CreatedByUserIssueFieldHistoryMetaDataJsonMapper()
                {
                    DataInputInfo = issueFieldHistoryMetaData.DataInputInfo,
                    UserId = issueFieldHistoryMetaData.UserId
                };
            #endregion
        }
        #endregion
    }
}

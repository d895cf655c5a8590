/*
 * Converts created-date field history metadata to and from JSON. The mapper stores date and time
 * as separate strings, and it is not itself the metadata type. When reading, ToAbstraction turns
 * it into a plain private class. When writing, the mapper is filled through Init from the
 * interface.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Model.Common.Field.History.MetaData;
using Newtonsoft.Json;
using System;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal class CreatedDateTypedFieldHistoryMetaDataConverter :
        BaseTypedFieldHistoryMetaDataConverter<ICreatedDateIssueFieldHistoryMetaData>
    {
        #region Properties
        public override IssueFieldTemplateContentType HandlingFieldContentType => IssueFieldTemplateContentType.CreatedDate;
        #endregion

        #region Functions
        protected override object ConvertToJsonMapper(ICreatedDateIssueFieldHistoryMetaData issueFieldHistoryMetaData) =>
            CreatedDateIssueFieldHistoryMetaDataJsonMapper.From(issueFieldHistoryMetaData);

        /// <summary>
        /// ToAbstraction parses Date and Time back into a DateTime, so text that does not parse
        /// becomes a null DateTime rather than an error.
        /// </summary>
        protected override ICreatedDateIssueFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json, JsonSerializerSettings jsonSerializerSettings) =>
            JsonConvert.DeserializeObject<CreatedDateIssueFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings).ToAbstraction();
        #endregion

        #region Inner types
        private class CreatedDateIssueFieldHistoryMetaDataJsonMapper : BaseDateTimeTypeMetaDataJsonMapper
        {
            #region Functions
            /// <summary>
            /// Only the entry info and the parsed date-time are carried over; any isComputed or
            /// computationError read from JSON is dropped here.
            /// </summary>
            public ICreatedDateIssueFieldHistoryMetaData ToAbstraction() =>
                new CreatedDateIssueFieldHistoryMetaData()
                {
                    DataInputInfo = this.DataInputInfo,
                    DateTime = this.GetDateTime()
                };

            public static CreatedDateIssueFieldHistoryMetaDataJsonMapper From(ICreatedDateIssueFieldHistoryMetaData issueFieldHistoryMetaData)
            {
                CreatedDateIssueFieldHistoryMetaDataJsonMapper createdDateIssueFieldHistoryMetaDataJsonMapper = new CreatedDateIssueFieldHistoryMetaDataJsonMapper();
                // Passing null computation info means isComputed and computationError are never
                // written for created dates. The HH:mm format also drops seconds, so they are lost
                // on a round trip.
                createdDateIssueFieldHistoryMetaDataJsonMapper.Init(issueFieldHistoryMetaData.DateTime, issueFieldHistoryMetaData.DataInputInfo, null);
                return createdDateIssueFieldHistoryMetaDataJsonMapper;
            }

            /// <summary>
            /// A plain holder for the parsed values, handed out only through the created-date
            /// interface.
            /// </summary>
            private class CreatedDateIssueFieldHistoryMetaData : ICreatedDateIssueFieldHistoryMetaData
            {
                #region Properties
                public IDataInputInfo DataInputInfo { get; set; }
                public DateTime? DateTime { get; set; }
                #endregion
            }
            #endregion
        }
        #endregion
    }
}

/*
 * Converts read-only date-time issue field history metadata to and from JSON. Here the mapper does
 * not implement the contract interface. When writing, From fills the mapper through the base
 * class's Init. When reading, the JSON is deserialized into the mapper and ToAbstraction then
 * copies it into a separate plain object. The date-time goes in through Init and comes back
 * through GetDateTime, so the base mapper decides how it is stored in JSON.
 */
using System;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal class ReadOnlyDateTimeTypedFieldHistoryMetaDataConverter : BaseTypedFieldHistoryMetaDataConverter<IReadOnlyDateTimeIssueFieldHistoryMetaData>
    {
        /// <summary>
        /// Ties this converter to IssueFieldTemplateContentType.ReadOnlyDateTime.
        /// </summary>
        public override IssueFieldTemplateContentType HandlingFieldContentType => IssueFieldTemplateContentType.ReadOnlyDateTime;

        protected override object ConvertToJsonMapper(IReadOnlyDateTimeIssueFieldHistoryMetaData issueFieldHistoryMetaData)
        {
            return ReadOnlyDateTimeIssueFieldHistoryMetaDataJsonMapper.From(issueFieldHistoryMetaData);
        }

        protected override IReadOnlyDateTimeIssueFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json, JsonSerializerSettings jsonSerializerSettings)
        {
            // The mapper is not an IReadOnlyDateTimeIssueFieldHistoryMetaData, so ToAbstraction
            // must run after deserializing to produce the returned type.
            return JsonConvert.DeserializeObject<ReadOnlyDateTimeIssueFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings).ToAbstraction();
        }
        private class ReadOnlyDateTimeIssueFieldHistoryMetaDataJsonMapper : BaseDateTimeTypeMetaDataJsonMapper
        {
            /// <summary>
            /// DateTime is taken from the base's GetDateTime rather than a field of this class, so
            /// any reshaping done by the base mapper is applied on the way out.
            /// </summary>
            public IReadOnlyDateTimeIssueFieldHistoryMetaData ToAbstraction()
            {
                return new ReadOnlyDateTimeIssueFieldHistoryMetaData
                {
                    DataInputInfo = DataInputInfo,
                    DateTime = GetDateTime(),
                    ComputationInfo = ComputationInfo
                };
            }

            /// <summary>
            /// Uses Init instead of an object initializer, so the date-time, input info and
            /// computation info all pass through the base mapper's setup in a single call.
            /// </summary>
            public static ReadOnlyDateTimeIssueFieldHistoryMetaDataJsonMapper From(IReadOnlyDateTimeIssueFieldHistoryMetaData issueFieldHistoryMetaData)
            {
                var instance = new ReadOnlyDateTimeIssueFieldHistoryMetaDataJsonMapper();
                instance.Init(
                    issueFieldHistoryMetaData.DateTime,
                    issueFieldHistoryMetaData.DataInputInfo,
                    issueFieldHistoryMetaData.ComputationInfo
                );

                return instance;
            }

            /// <summary>
            /// Plain holder that ToAbstraction returns; it is private, so only this mapper creates
            /// instances of it.
            /// </summary>
            private class ReadOnlyDateTimeIssueFieldHistoryMetaData : IReadOnlyDateTimeIssueFieldHistoryMetaData
            {
                public IDataInputInfo DataInputInfo { get; set; }

                public DateTime? DateTime { get; set; }

                public IComputationInfo ComputationInfo { get; set; }
            }
        }
    }
}

/*
 * Converts read-only time issue field history metadata to and from JSON. Here the mapper does not
 * implement the contract interface. Writing goes through From, which passes the time, input info
 * and computation info to the base mapper's Init. Reading deserializes into the mapper and then
 * calls ToAbstraction to build a separate plain object. The time value goes in through Init and
 * comes back through GetTime, so the base mapper decides its JSON form.
 */
using System;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal class ReadOnlyTimeTypedFieldHistoryMetaDataConverter : BaseTypedFieldHistoryMetaDataConverter<IReadOnlyTimeIssueFieldHistoryMetaData>
    {
        /// <summary>
        /// Ties this converter to IssueFieldTemplateContentType.ReadOnlyTime.
        /// </summary>
        public override IssueFieldTemplateContentType HandlingFieldContentType => IssueFieldTemplateContentType.ReadOnlyTime;

        protected override object ConvertToJsonMapper(IReadOnlyTimeIssueFieldHistoryMetaData issueFieldHistoryMetaData)
        {
            return ReadOnlyTimeIssueFieldHistoryMetaDataJsonMapper.From(issueFieldHistoryMetaData);
        }

        protected override IReadOnlyTimeIssueFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json, JsonSerializerSettings jsonSerializerSettings)
        {
            // ToAbstraction must follow deserialization, because the mapper is not an
            // IReadOnlyTimeIssueFieldHistoryMetaData.
            return JsonConvert.DeserializeObject<ReadOnlyTimeIssueFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings).ToAbstraction();
        }
        private class ReadOnlyTimeIssueFieldHistoryMetaDataJsonMapper : BaseTimeTypeMetaDataJsonMapper
        {
            /// <summary>
            /// Time comes from the base's GetTime rather than a field of this class, so it reflects
            /// however the base mapper rebuilds the value.
            /// </summary>
            public IReadOnlyTimeIssueFieldHistoryMetaData ToAbstraction()
            {
                return new ReadOnlyTimeIssueFieldHistoryMetaData
                {
                    DataInputInfo = DataInputInfo,
                    Time = GetTime(),
                    ComputationInfo = ComputationInfo
                };
            }

            /// <summary>
            /// Init sets the three values through the base mapper in one call, matching the date
            /// and date-time converters.
            /// </summary>
            public static ReadOnlyTimeIssueFieldHistoryMetaDataJsonMapper From(IReadOnlyTimeIssueFieldHistoryMetaData issueFieldHistoryMetaData)
            {
                var instance = new ReadOnlyTimeIssueFieldHistoryMetaDataJsonMapper();
                instance.Init(
                    issueFieldHistoryMetaData.Time,
                    issueFieldHistoryMetaData.DataInputInfo,
                    issueFieldHistoryMetaData.ComputationInfo
                );

                return instance;
            }

            /// <summary>
            /// Private holder returned by ToAbstraction; its Time is a DateTime?, so a missing
            /// value stays null.
            /// </summary>
            private class ReadOnlyTimeIssueFieldHistoryMetaData : IReadOnlyTimeIssueFieldHistoryMetaData
            {
                public IDataInputInfo DataInputInfo { get; set; }

                public DateTime? Time { get; set; }

                public IComputationInfo ComputationInfo { get; set; }
            }
        }
    }
}

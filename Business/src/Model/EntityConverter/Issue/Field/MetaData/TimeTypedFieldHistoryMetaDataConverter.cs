/*
 * Maps history metadata for time fields to and from JSON. Unlike the other field converters, the
 * private mapper does not implement ITimeIssueFieldHistoryMetaData. Writing goes through the base
 * mapper's Init, reading goes through GetTime, and ToAbstraction builds a separate plain object
 * for callers. The time value is nullable throughout.
 */
using System;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal class TimeTypedFieldHistoryMetaDataConverter
        : BaseTypedFieldHistoryMetaDataConverter<ITimeIssueFieldHistoryMetaData>
    {
        /// <inheritdoc />
        public override IssueFieldTemplateContentType HandlingFieldContentType =>
            IssueFieldTemplateContentType.Time;

        /// <inheritdoc />
        protected override object ConvertToJsonMapper(ITimeIssueFieldHistoryMetaData issueFieldHistoryMetaData)
        {
            // The mapper is filled through Init rather than property setters, so the time is
            // stored in whatever form the base mapper defines.
            return TimeIssueFieldHistoryMetaDataJsonMapper.From(issueFieldHistoryMetaData);
        }

        /// <inheritdoc />
        protected override ITimeIssueFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json,
            JsonSerializerSettings jsonSerializerSettings)
        {
            // The deserialized mapper must pass through ToAbstraction, because it cannot itself be
            // returned as the interface.
            return JsonConvert.DeserializeObject<TimeIssueFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings).ToAbstraction();
        }

        private class TimeIssueFieldHistoryMetaDataJsonMapper : BaseTimeTypeMetaDataJsonMapper
        {
            public ITimeIssueFieldHistoryMetaData ToAbstraction()
            {
                // Time is read back through GetTime, the counterpart of the Init call in From; the
                // other two values are copied directly.
                return new TimeIssueFieldHistoryMetaData
                {
                    DataInputInfo = DataInputInfo,
                    Time = GetTime(),
                    ComputationInfo = ComputationInfo,
                };
            }

            public static TimeIssueFieldHistoryMetaDataJsonMapper From(ITimeIssueFieldHistoryMetaData issueFieldHistoryMetaData)
            {
                var mapper = new TimeIssueFieldHistoryMetaDataJsonMapper();
                // The order of arguments matters: time, then input info, then computation info.
                mapper.Init(issueFieldHistoryMetaData.Time, issueFieldHistoryMetaData.DataInputInfo, issueFieldHistoryMetaData.ComputationInfo);

                return mapper;
            }

            /// <summary>
            /// Plain property holder returned to callers, so they never see the JSON mapper.
            /// </summary>
            private class TimeIssueFieldHistoryMetaData : ITimeIssueFieldHistoryMetaData
            {
                public IDataInputInfo DataInputInfo { get; set; }
                public DateTime? Time { get; set; }
                public IComputationInfo ComputationInfo { get; set; }
            }
        }
    }
}

/*
 * Converts the metadata of a date-time issue field's history entry to and from JSON, and reports
 * DateTime as the content type it handles. On write, From builds a nested JSON mapper from the
 * metadata. On read, the mapper is deserialized with the caller's settings and turned back into a
 * plain metadata object through ToAbstraction. The date-time value passes through the base
 * mapper's Init and GetDateTime, so its stored JSON form is set there.
 */
using System;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal class DateTimeTypedFieldHistoryMetaDataConverter : BaseTypedFieldHistoryMetaDataConverter<IDateTimeIssueFieldHistoryMetaData>
    {
        public override IssueFieldTemplateContentType HandlingFieldContentType => IssueFieldTemplateContentType.DateTime;

        protected override object ConvertToJsonMapper(IDateTimeIssueFieldHistoryMetaData issueFieldHistoryMetaData)
        {
            return DateTimeIssueFieldHistoryMetaDataJsonMapper.From(issueFieldHistoryMetaData);
        }

        protected override IDateTimeIssueFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json, JsonSerializerSettings jsonSerializerSettings)
        {
            // Unlike the decimal, integer, image and link converters, the deserialized mapper is
            // not the result itself; ToAbstraction copies its data into a separate metadata
            // object.
            return JsonConvert
                .DeserializeObject<DateTimeIssueFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings)
                .ToAbstraction();
        }

        class DateTimeIssueFieldHistoryMetaDataJsonMapper : BaseDateTimeTypeMetaDataJsonMapper
        {
            public IDateTimeIssueFieldHistoryMetaData ToAbstraction()
            {
                // The result is a new object separate from the mapper. GetDateTime comes from the
                // base mapper and reads back the date-time it stores.
                return new DateTimeIssueFieldHistoryMetaData
                {
                    DataInputInfo = DataInputInfo,
                    DateTime = GetDateTime(),
                    ComputationInfo = ComputationInfo
                };
            }

            public static DateTimeIssueFieldHistoryMetaDataJsonMapper From(IDateTimeIssueFieldHistoryMetaData issueFieldHistoryMetaData)
            {
                var mapper = new DateTimeIssueFieldHistoryMetaDataJsonMapper();
                // Init on the base mapper takes the value first, then the input info, then the
                // computation info, all copied from the source metadata.
                mapper.Init(issueFieldHistoryMetaData.DateTime, issueFieldHistoryMetaData.DataInputInfo, issueFieldHistoryMetaData.ComputationInfo);
                return mapper;
            }

            /// <summary>
            /// A plain settable implementation of the contract, used only as the return value of
            /// ToAbstraction.
            /// </summary>
            class DateTimeIssueFieldHistoryMetaData : IDateTimeIssueFieldHistoryMetaData
            {
                public Contract.Model.Common.Field.History.MetaData.IDataInputInfo? DataInputInfo { get; set; }
                public DateTime? DateTime { get; set; }
                public Contract.Model.Common.Field.History.MetaData.IComputationInfo? ComputationInfo { get; set; }
            }
        }
    }
}

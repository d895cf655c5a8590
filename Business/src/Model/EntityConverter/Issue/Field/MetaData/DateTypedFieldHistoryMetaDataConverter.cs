/*
 * Reads and writes the JSON form of a date issue field's history metadata, for fields whose
 * content type is Date. Writing goes through From, which loads the date, input info and
 * computation info into a mapper derived from the base date mapper. Reading deserializes that
 * mapper with the caller's settings and copies its data into a plain metadata object via
 * ToAbstraction. How the date is stored in JSON is decided by the base mapper's Init and GetDate.
 */
using System;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal class DateTypedFieldHistoryMetaDataConverter : BaseTypedFieldHistoryMetaDataConverter<IDateIssueFieldHistoryMetaData>
    {
        public override IssueFieldTemplateContentType HandlingFieldContentType => IssueFieldTemplateContentType.Date;

        protected override object ConvertToJsonMapper(IDateIssueFieldHistoryMetaData issueFieldHistoryMetaData)
        {
            return DateIssueFieldHistoryMetaDataJsonMapper.From(issueFieldHistoryMetaData);
        }

        protected override IDateIssueFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json, JsonSerializerSettings jsonSerializerSettings)
        {
            // The mapper is converted rather than returned: ToAbstraction builds the result object
            // from its fields.
            return JsonConvert
                .DeserializeObject<DateIssueFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings)
                .ToAbstraction();
        }

        class DateIssueFieldHistoryMetaDataJsonMapper : BaseDateTypeMetaDataJsonMapper
        {
            public IDateIssueFieldHistoryMetaData ToAbstraction()
            {
                // GetDate from the base mapper supplies the date back as a DateTime?, which
                // matches the Date property.
                return new DateIssueFieldHistoryMetaData
                {
                    DataInputInfo = DataInputInfo,
                    Date = GetDate(),
                    ComputationInfo = ComputationInfo
                };
            }

            public static DateIssueFieldHistoryMetaDataJsonMapper From(IDateIssueFieldHistoryMetaData issueFieldHistoryMetaData)
            {
                var mapper = new DateIssueFieldHistoryMetaDataJsonMapper();
                // Init needs its arguments in this order: the date, then the input info, then the
                // computation info.
                mapper.Init(issueFieldHistoryMetaData.Date, issueFieldHistoryMetaData.DataInputInfo, issueFieldHistoryMetaData.ComputationInfo);
                return mapper;
            }

            /// <summary>
            /// A settable carrier for the contract interface, created only by ToAbstraction.
            /// </summary>
            class DateIssueFieldHistoryMetaData : IDateIssueFieldHistoryMetaData
            {
                public Contract.Model.Common.Field.History.MetaData.IDataInputInfo? DataInputInfo { get; set; }
                public DateTime? Date { get; set; }
                public Contract.Model.Common.Field.History.MetaData.IComputationInfo? ComputationInfo { get; set; }
            }
        }
    }
}

/*
 * Converts read-only date issue field history metadata to and from JSON. When writing, From passes
 * the date, input info and computation info to the base mapper's Init. When reading, the JSON is
 * deserialized into the mapper and ToAbstraction copies it into a plain object that implements the
 * contract interface. The date goes in through Init and comes back through GetDate, so the base
 * mapper decides its JSON form.
 */
using System;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal class ReadOnlyDateTypedFieldHistoryMetaDataConverter : BaseTypedFieldHistoryMetaDataConverter<IReadOnlyDateIssueFieldHistoryMetaData>
    {
        /// <summary>
        /// Ties this converter to IssueFieldTemplateContentType.ReadOnlyDate.
        /// </summary>
        public override IssueFieldTemplateContentType HandlingFieldContentType => IssueFieldTemplateContentType.ReadOnlyDate;

        protected override object ConvertToJsonMapper(IReadOnlyDateIssueFieldHistoryMetaData issueFieldHistoryMetaData)
        {
            return ReadOnlyDateIssueFieldHistoryMetaDataJsonMapper.From(issueFieldHistoryMetaData);
        }

        protected override IReadOnlyDateIssueFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json, JsonSerializerSettings jsonSerializerSettings)
        {
            // ToAbstraction is required, because the deserialized mapper does not itself implement
            // IReadOnlyDateIssueFieldHistoryMetaData.
            return JsonConvert.DeserializeObject<ReadOnlyDateIssueFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings).ToAbstraction();
        }

        private class ReadOnlyDateIssueFieldHistoryMetaDataJsonMapper : BaseDateTypeMetaDataJsonMapper
        {
            /// <summary>
            /// Date is read through the base's GetDate, so the value returned is whatever the base
            /// mapper rebuilds from its stored state.
            /// </summary>
            public IReadOnlyDateIssueFieldHistoryMetaData ToAbstraction()
            {
                return new ReadOnlyDateIssueFieldHistoryMetaData
                {
                    DataInputInfo = DataInputInfo,
                    Date = GetDate(),
                    ComputationInfo = ComputationInfo
                };
            }

            /// <summary>
            /// Init hands all three values to the base mapper in one call, instead of setting
            /// properties one at a time.
            /// </summary>
            public static ReadOnlyDateIssueFieldHistoryMetaDataJsonMapper From(IReadOnlyDateIssueFieldHistoryMetaData issueFieldHistoryMetaData)
            {
                var instance = new ReadOnlyDateIssueFieldHistoryMetaDataJsonMapper();
                instance.Init(
                    issueFieldHistoryMetaData.Date,
                    issueFieldHistoryMetaData.DataInputInfo,
                    issueFieldHistoryMetaData.ComputationInfo
                );

                return instance;
            }

            /// <summary>
            /// Private result type returned by ToAbstraction; it only holds the three values.
            /// </summary>
            private class ReadOnlyDateIssueFieldHistoryMetaData : IReadOnlyDateIssueFieldHistoryMetaData
            {
                public IDataInputInfo DataInputInfo { get; set; }

                public DateTime? Date { get; set; }

                public IComputationInfo ComputationInfo { get; set; }
            }
        }
    }
}

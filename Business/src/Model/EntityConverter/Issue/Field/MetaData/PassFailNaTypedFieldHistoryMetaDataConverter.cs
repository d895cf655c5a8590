/*
 * Converts pass/fail/NA issue field history metadata to and from JSON. DataInputInfo is the only
 * property this file copies. The private mapper implements the contract interface, so
 * deserializing into it gives the result directly.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal class PassFailNaTypedFieldHistoryMetaDataConverter : BaseTypedFieldHistoryMetaDataConverter<IPassFailNaIssueFieldHistoryMetaData>
    {
        /// <summary>
        /// Ties this converter to IssueFieldTemplateContentType.PassFailNa.
        /// </summary>
        public override IssueFieldTemplateContentType HandlingFieldContentType => IssueFieldTemplateContentType.PassFailNa;

        /// <summary>
        /// Only what the mapper declares through its base is written, so other members of the
        /// passed object are not serialized.
        /// </summary>
        protected override object ConvertToJsonMapper(IPassFailNaIssueFieldHistoryMetaData issueFieldHistoryMetaData)
        {
            return PassFailNaIssueFieldHistoryMetaDataJsonMapper.From(issueFieldHistoryMetaData);
        }

        protected override IPassFailNaIssueFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json, JsonSerializerSettings jsonSerializerSettings)
        {
            // Returned without conversion, because the mapper implements
            // IPassFailNaIssueFieldHistoryMetaData.
            return JsonConvert.DeserializeObject<PassFailNaIssueFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);
        }

        private class PassFailNaIssueFieldHistoryMetaDataJsonMapper : BaseFieldHistoryMetaDataJsonMapper, IPassFailNaIssueFieldHistoryMetaData
        {
            /// <summary>
            /// Only DataInputInfo is copied; anything else on the source is left out of the JSON.
            /// </summary>
            public static PassFailNaIssueFieldHistoryMetaDataJsonMapper From(IPassFailNaIssueFieldHistoryMetaData issueFieldHistoryMetaData)
            {
                return new PassFailNaIssueFieldHistoryMetaDataJsonMapper
                {
                    DataInputInfo = issueFieldHistoryMetaData.DataInputInfo
                };
            }
        }
    }
}

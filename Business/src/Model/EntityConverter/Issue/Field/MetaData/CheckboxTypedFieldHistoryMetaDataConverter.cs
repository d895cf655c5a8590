/*
 * Converts checkbox field history metadata to and from JSON. The only stored value is how the data
 * was entered. Both directions go through a private mapper that itself implements the checkbox
 * metadata interface.
 */
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal class CheckboxTypedFieldHistoryMetaDataConverter :
        BaseTypedFieldHistoryMetaDataConverter<ICheckboxIssueFieldHistoryMetaData>
    {
        #region Properties
        public override IssueFieldTemplateContentType HandlingFieldContentType => IssueFieldTemplateContentType.Checkbox;
        #endregion

        #region Functions
        protected override object ConvertToJsonMapper(ICheckboxIssueFieldHistoryMetaData issueFieldHistoryMetaData) =>
            CheckboxIssueFieldHistoryMetaDataJsonMapper.From(issueFieldHistoryMetaData);

        /// <summary>
        /// The deserialized mapper is returned as the metadata itself; because it implements the
        /// checkbox interface, no separate abstraction step is needed.
        /// </summary>
        protected override ICheckboxIssueFieldHistoryMetaData ConvertToFieldHistoryMetaData(string json, JsonSerializerSettings jsonSerializerSettings) =>
            JsonConvert.DeserializeObject<CheckboxIssueFieldHistoryMetaDataJsonMapper>(json, jsonSerializerSettings);
        #endregion

        #region Inner types
        private class CheckboxIssueFieldHistoryMetaDataJsonMapper : BaseFieldHistoryMetaDataJsonMapper, ICheckboxIssueFieldHistoryMetaData
        {
            #region Functions
            /// <summary>
            /// Copies only DataInputInfo. The setter stores a new value, so later changes to the
            /// source metadata do not reach the mapper.
            /// </summary>
            public static CheckboxIssueFieldHistoryMetaDataJsonMapper From(ICheckboxIssueFieldHistoryMetaData issueFieldHistoryMetaData) =>
                new CheckboxIssueFieldHistoryMetaDataJsonMapper()
                {
                    DataInputInfo = issueFieldHistoryMetaData.DataInputInfo
                };
            #endregion
        }
        #endregion
    }
}

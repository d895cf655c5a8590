/*
 * Root of the issue field history JSON mappers, carrying how the field value was entered.
 */
using Business.Contract.Model.Issue.Field.MetaData;
using Newtonsoft.Json;
using Business.Contract.Model.Common.Field.History.MetaData;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal abstract class BaseFieldHistoryMetaDataJsonMapper : IIssueFieldHistoryMetaData
    {
        #region Properties
        /// <summary>
        /// This private backing property is still serialized under dataInputInfo, and it is omitted
        /// when null.
        /// </summary>
        [JsonProperty("dataInputInfo", NullValueHandling = NullValueHandling.Ignore)]
        private DataInputInfo? BackingDataInputInfo { get; set; }

        [JsonIgnore]
        public IDataInputInfo DataInputInfo
        {
            // A missing value reads back as Manual, so callers never get null here.
            get => this.BackingDataInputInfo ?? Contract.Model.Common.Field.History.MetaData.DataInputInfo.Manual;
            // The type and extra are copied into a new DataInputInfo value, so the passed object
            // is not kept.
            set => this.BackingDataInputInfo =
                value == null ? (DataInputInfo?)null : new DataInputInfo(value.DataInputType, value.Extra);
        }
        #endregion
    }
}

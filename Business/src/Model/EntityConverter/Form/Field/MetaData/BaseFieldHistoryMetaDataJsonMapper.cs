/*
 * Lets form field history metadata round-trip through Newtonsoft.Json: the public DataInputInfo is
 * hidden from JSON, while a private nullable struct backing property is written as "dataInputInfo"
 * and left out when null.
 */
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Form.Field.MetaData;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    /// <summary>
    /// Defines the <see cref="BaseFieldHistoryMetaDataJsonMapper" />
    /// </summary>
    internal abstract class BaseFieldHistoryMetaDataJsonMapper : IFormFieldHistoryMetaData
    {
        /// <summary>
        /// Gets or sets the BackingDataInputInfo
        /// </summary>
        [JsonProperty("dataInputInfo", NullValueHandling = NullValueHandling.Ignore)]
        private DataInputInfo? BackingDataInputInfo { get; set; }

        /// <summary>
        /// Gets or sets the DataInputInfo
        /// </summary>
        [JsonIgnore]
        public IDataInputInfo DataInputInfo
        {
            // When nothing was set or read from JSON, the getter returns Manual instead of null.
            get => BackingDataInputInfo ?? Business.Contract.Model.Common.Field.History.MetaData.DataInputInfo.Manual;
            // Copies type and extra into a new struct; assigning null clears it, so it then reads
            // as Manual.
            set => BackingDataInputInfo = value != null
                    ? new DataInputInfo(value.DataInputType, value.Extra)
                    : default(DataInputInfo?);
        }
    }
}

using Business.Contract.Model.Form.Field.MetaData;
using Common.Contract;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Form.Field.MetaData
{
    /// <summary>
    /// Defines the <see cref="BaseImageFieldHistoryMetaDataJsonMapper" />
    /// </summary>
    internal abstract class BaseImageFieldHistoryMetaDataJsonMapper : BaseFieldHistoryMetaDataJsonMapper, IImageBasedFieldHistoryMetaData
    {
        /// <summary>
        /// Gets or sets the ImageType
        /// </summary>
        [JsonProperty("imageType")]
        public FileFormatType ImageType { get; set; }
    }
}

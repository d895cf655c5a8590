/*
 * Base for history JSON mappers of image-based fields; it adds the image file format, serialized
 * as imageType, to the shared data input info.
 */
using Business.Contract.Model.Issue.Field.MetaData;
using Common.Contract;
using Newtonsoft.Json;

namespace Business.Model.EntityConverter.Issue.Field.MetaData
{
    internal abstract class BaseImageFieldHistoryMetaDataJsonMapper : BaseFieldHistoryMetaDataJsonMapper, IImageBasedFieldHistoryMetaData
    {
        #region Properties
        [JsonProperty("imageType")]
        public FileFormatType ImageType { get; set; }
        #endregion
    }
}

/*
 * History metadata for an image field. It records width and height as unsigned integers, the
 * ImageSource, an optional GeolocationCapture that is null until assigned, and the FileFormatType;
 * it is not computable.
 */
using Business.Contract.Model.Common;
using Business.Contract.Model.Form.Field.MetaData;
using Common.Contract;

namespace Business.Model.Entity.Form.Instance.Field.MetaData
{
    internal class ImageFormFieldHistoryMetaData : BaseFormFieldHistoryMetaData, IImageFormFieldHistoryMetaData
    {
        /// <inheritdoc />
        public uint Width { get; set; }
        /// <inheritdoc />
        public uint Height { get; set; }
        /// <inheritdoc />
        public ImageSource ImageSource { get; set; }
        /// <inheritdoc />
        public GeolocationCapture? GeolocationCapture { get; set; }
        /// <inheritdoc />
        public FileFormatType ImageType { get; set; }
    }
}

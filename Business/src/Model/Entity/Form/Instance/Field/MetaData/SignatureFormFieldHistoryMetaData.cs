/*
 * History metadata for a signature field, recording unsigned width, height and the FileFormatType.
 * Unlike the image class, it has no source or geolocation.
 */
using Business.Contract.Model.Form.Field.MetaData;
using Common.Contract;

namespace Business.Model.Entity.Form.Instance.Field.MetaData
{
    internal class SignatureFormFieldHistoryMetaData : BaseFormFieldHistoryMetaData, ISignatureFormFieldHistoryMetaData
    {
        /// <inheritdoc />
        public uint Width { get; set; }
        /// <inheritdoc />
        public uint Height { get; set; }
        /// <inheritdoc />
        public FileFormatType ImageType { get; set; }
    }
}

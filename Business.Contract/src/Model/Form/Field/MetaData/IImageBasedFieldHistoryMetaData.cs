/*
 * Base for image-based history metadata, giving the image file format.
 */
using Common.Contract;

namespace Business.Contract.Model.Form.Field.MetaData
{
    public interface IImageBasedFieldHistoryMetaData : IFormFieldHistoryMetaData
    {
        FileFormatType ImageType { get; }
    }
}

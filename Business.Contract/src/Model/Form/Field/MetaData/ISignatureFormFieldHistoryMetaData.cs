/*
 * Signature field history metadata: an unsigned width and height, plus the inherited image format.
 */
namespace Business.Contract.Model.Form.Field.MetaData
{
    public interface ISignatureFormFieldHistoryMetaData : IFormFieldHistoryMetaData, IImageBasedFieldHistoryMetaData
    {
        uint Width { get; }

        uint Height { get; }
    }
}

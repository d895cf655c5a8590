/*
 * Image field history metadata: an unsigned width and height, the ImageSource (gallery or camera),
 * and a GeolocationCapture declared with ? so it may be absent.
 */
using Business.Contract.Model.Common;

namespace Business.Contract.Model.Form.Field.MetaData
{
    public interface IImageFormFieldHistoryMetaData : IFormFieldHistoryMetaData, IImageBasedFieldHistoryMetaData
    {
        uint Width { get; }
        uint Height { get; }
        ImageSource ImageSource { get; }
        Business.Contract.Model.Common.GeolocationCapture? GeolocationCapture { get; }
    }
}

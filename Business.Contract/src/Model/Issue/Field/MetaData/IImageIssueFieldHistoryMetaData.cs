/*
 * History metadata for an image field value: width and height, image source, inherited file
 * format, and a geolocation capture that is null when none exists.
 */
using Business.Contract.Model.Common;

namespace Business.Contract.Model.Issue.Field.MetaData
{
    public interface IImageIssueFieldHistoryMetaData : IIssueFieldHistoryMetaData, IImageBasedFieldHistoryMetaData
    {
        uint Width { get; }
        uint Height { get; }

        ImageSource ImageSource { get; }

        GeolocationCapture? GeolocationCapture { get; }
    }
}

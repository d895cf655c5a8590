/*
 * Image field metadata: width and height as unsigned values, so they can never be negative, plus
 * the image source, file format type and an optional geolocation capture that is null when absent.
 */
using Business.Contract.Model.Common;
using Business.Contract.Model.Issue.Field.MetaData;
using Common.Contract;

namespace Business.Model.Entity.Issue.Instance.Field.MetaData
{
    internal class ImageIssueFieldHistoryMetaData : BaseIssueFieldHistoryMetaData, IImageIssueFieldHistoryMetaData
    {
        public uint Width { get; set; }
        public uint Height { get; set; }
        public ImageSource ImageSource { get; set; }
        public GeolocationCapture? GeolocationCapture { get; set; }
        public FileFormatType ImageType { get; set; }
    }
}

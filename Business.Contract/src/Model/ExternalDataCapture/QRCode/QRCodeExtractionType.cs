/*
 * QR extraction type; Content is the only member besides Unknown, the zero default.
 */
namespace Business.Contract.Model.ExternalDataCapture.QRCode
{
    public enum QRCodeExtractionType
    {
        Unknown,

        Content
    }
}

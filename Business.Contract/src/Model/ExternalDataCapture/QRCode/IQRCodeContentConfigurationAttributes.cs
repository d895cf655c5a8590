/*
 * QR code content attributes, adding which content extraction method applies.
 */
namespace Business.Contract.Model.ExternalDataCapture.QRCode
{
    public interface IQRCodeContentConfigurationAttributes : IQRCodeConfigurationAttributes
    {
        QRCodeContentExtractionMethod ContentExtractionMethod { get; }
    }
}

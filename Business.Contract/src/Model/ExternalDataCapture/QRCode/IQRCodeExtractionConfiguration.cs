using Business.Contract.Model.ExternalDataCapture.Output;

namespace Business.Contract.Model.ExternalDataCapture.QRCode
{
    /// <summary>
    /// How data is extracted from a QR code and where it goes.
    /// </summary>
    public interface IQRCodeExtractionConfiguration : IExtractionConfiguration<QRCodeExtractionType, IQRCodeConfigurationAttributes, IOutput>
    {
    }
}

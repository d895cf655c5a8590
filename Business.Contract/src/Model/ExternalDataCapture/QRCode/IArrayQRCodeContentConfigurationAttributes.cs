/*
 * Array-style QR content attributes, adding a Separator string.
 */
namespace Business.Contract.Model.ExternalDataCapture.QRCode
{
    public interface IArrayQRCodeContentConfigurationAttributes : IQRCodeContentConfigurationAttributes
    {
        string Separator { get; }
    }
}

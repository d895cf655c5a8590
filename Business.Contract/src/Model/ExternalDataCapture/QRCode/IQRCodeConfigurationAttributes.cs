namespace Business.Contract.Model.ExternalDataCapture.QRCode
{
    /// <summary>
    /// Attributes of a QR code extraction; each extraction method derives from it.
    /// </summary>
    public interface IQRCodeConfigurationAttributes
    {
    }
}

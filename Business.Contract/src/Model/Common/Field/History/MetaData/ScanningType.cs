/*
 * Scan method, QR code or NFC, with Unknown as the zero default.
 */
namespace Business.Contract.Model.Common.Field.History.MetaData
{
    public enum ScanningType
    {
        Unknown,

        QRCode,

        NFC
    }
}

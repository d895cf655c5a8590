/*
 * QR content formats: array, query string or JSON object, with Unknown as zero.
 */
namespace Business.Contract.Model.ExternalDataCapture.QRCode
{
    public enum QRCodeContentExtractionMethod
    {
        Unknown,

        Array,

        QueryString,

        JsonObject
    }
}

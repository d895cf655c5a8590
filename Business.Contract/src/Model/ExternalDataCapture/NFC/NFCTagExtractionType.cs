/*
 * NFC extraction type, either a tag property or its content; Unknown is zero.
 */
namespace Business.Contract.Model.ExternalDataCapture.NFC
{
    public enum NFCTagExtractionType
    {
        Unknown,

        Property,

        Content
    }
}

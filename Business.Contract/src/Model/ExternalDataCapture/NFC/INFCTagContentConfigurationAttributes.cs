/*
 * NFC content extraction attributes, adding the method used to extract tag content.
 */
namespace Business.Contract.Model.ExternalDataCapture.NFC
{
    public interface INFCTagContentConfigurationAttributes : INFCTagConfigurationAttributes
    {
        NFCTagContentExtractionMethod ContentExtractionMethod { get; }
    }
}

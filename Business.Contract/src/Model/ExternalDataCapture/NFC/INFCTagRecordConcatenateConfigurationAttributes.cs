/*
 * Record-concatenate NFC attributes, adding a Separator string.
 */
namespace Business.Contract.Model.ExternalDataCapture.NFC
{
    public interface INFCTagRecordConcatenateConfigurationAttributes : INFCTagContentConfigurationAttributes
    {
        string Separator { get; }
    }
}

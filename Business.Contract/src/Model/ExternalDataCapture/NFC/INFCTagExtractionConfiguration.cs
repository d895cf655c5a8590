using Business.Contract.Model.ExternalDataCapture.Output;

namespace Business.Contract.Model.ExternalDataCapture.NFC
{
    /// <summary>
    /// How data is extracted from an NFC tag and where it goes.
    /// </summary>
    public interface INFCTagExtractionConfiguration : IExtractionConfiguration<NFCTagExtractionType, INFCTagConfigurationAttributes, IOutput>
    {
    }
}

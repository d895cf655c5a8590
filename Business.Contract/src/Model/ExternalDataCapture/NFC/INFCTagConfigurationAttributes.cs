namespace Business.Contract.Model.ExternalDataCapture.NFC
{
    /// <summary>
    /// Attributes of an NFC tag extraction; each extraction method derives from it.
    /// </summary>
    public interface INFCTagConfigurationAttributes
    {
    }
}

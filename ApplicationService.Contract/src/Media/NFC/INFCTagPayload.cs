namespace ApplicationService.Contract.Media.NFC
{
    /// <summary>
    /// The content of a tag; the subtype tells raw, block-based and NDEF content apart.
    /// </summary>
    public interface INFCTagPayload
    {
    }
}

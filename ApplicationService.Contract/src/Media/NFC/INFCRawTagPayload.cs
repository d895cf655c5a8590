/*
 * A tag payload exposed as a single raw byte array.
 */
namespace ApplicationService.Contract.Media.NFC
{
    public interface INFCRawTagPayload : INFCTagPayload
    {
        byte[] RawData { get; }
    }
}

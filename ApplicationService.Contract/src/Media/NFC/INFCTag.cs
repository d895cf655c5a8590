/*
 * A scanned tag: its type, identifier bytes, serial number and payload.
 */
namespace ApplicationService.Contract.Media.NFC
{
    public interface INFCTag
    {
        TagType TagType { get; }

        byte[] Identifier { get; }

        string SerialNumber { get; }

        INFCTagPayload Payload { get; }
    }
}

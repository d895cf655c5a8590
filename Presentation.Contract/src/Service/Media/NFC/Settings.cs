/*
 * NFC options: a support flag and the encoding used to serialize raw tag payloads.
 */
namespace Presentation.Contract.Service.Media.NFC
{
    public struct Settings
    {
        public bool IsNFCSupported { get; set; }

        public Encoding NFCRawTagPayloadSerializationEncoding { get; set; }
    }
}

/*
 * NFC tag content held as an unparsed byte array.
 */
namespace ApplicationService.Media.NFC
{
    using ApplicationService.Contract.Media.NFC;

    public class NFCRawTagPayload : INFCRawTagPayload
    {
        public NFCRawTagPayload(byte[] rawData)
        {
            this.RawData = rawData;
        }

        public byte[] RawData { get; }
    }
}

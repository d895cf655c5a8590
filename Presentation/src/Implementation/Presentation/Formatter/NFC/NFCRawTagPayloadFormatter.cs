/*
 * Formats a raw NFC payload by passing its RawData bytes to the shared byte formatter; a null
 * payload or null RawData gives null.
 */
using ApplicationService.Contract.Media.NFC;
using Presentation.Contract.Formatter;

namespace Presentation.Implementation.Presentation.Formatter.NFC
{
    public class NFCRawTagPayloadFormatter : BaseNFCRawTagPayloadFormatter, IFormatter<INFCRawTagPayload>
    {
        public NFCRawTagPayloadFormatter(IFormatter<byte[]> rawPayloadFormatter)
            : base(rawPayloadFormatter)
        {
        }

        public string? Format(INFCRawTagPayload? t) => Format(t?.RawData);
    }
}

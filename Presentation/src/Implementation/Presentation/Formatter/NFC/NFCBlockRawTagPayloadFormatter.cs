/*
 * Formats a block-based raw NFC payload by flattening all blocks, in order, into one byte array
 * for the shared byte formatter; blocks [1,2] and [3] become [1,2,3], and a null payload or null
 * Blocks gives null.
 */
using ApplicationService.Contract.Media.NFC;
using Presentation.Contract.Formatter;
using System.Linq;

namespace Presentation.Implementation.Presentation.Formatter.NFC
{
    public class NFCBlockRawTagPayloadFormatter : BaseNFCRawTagPayloadFormatter, IFormatter<INFCBlockRawTagPayload>
    {
        public NFCBlockRawTagPayloadFormatter(IFormatter<byte[]> rawPayloadFormatter)
            : base(rawPayloadFormatter)
        {
        }

        public string? Format(INFCBlockRawTagPayload? t)
            => Format(t?.Blocks?.SelectMany(x => x)?.ToArray());
    }
}

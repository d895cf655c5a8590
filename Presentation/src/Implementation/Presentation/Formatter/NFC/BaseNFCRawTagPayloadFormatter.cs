/*
 * Shared base for NFC payload formatters that reduce a payload to one byte array. Subclasses
 * extract the bytes and call Format, which returns null when there are no bytes and otherwise
 * hands them to the injected byte formatter.
 */
using Common.Extension;
using Presentation.Contract.Formatter;

namespace Presentation.Implementation.Presentation.Formatter.NFC
{
    public abstract class BaseNFCRawTagPayloadFormatter
    {
        private readonly IFormatter<byte[]> _rawPayloadFormatter;

        protected BaseNFCRawTagPayloadFormatter(IFormatter<byte[]> rawPayloadFormatter)
        {
            rawPayloadFormatter.AssertNotNull(nameof(rawPayloadFormatter));

            _rawPayloadFormatter = rawPayloadFormatter;
        }

        protected string? Format(byte[]? bytes) => bytes is null ? null : _rawPayloadFormatter.Format(bytes);
    }
}

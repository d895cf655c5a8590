/*
 * Sends an NFC tag or payload to the formatter for its concrete payload kind: raw, block-raw or
 * NDEF. A tag is first unwrapped to its Payload. All three formatters are injected and must be
 * non-null.
 */
using ApplicationService.Contract.Media.NFC;
using Common.Extension;
using Presentation.Contract.Formatter;

namespace Presentation.Implementation.Presentation.Formatter.NFC
{
    public class NFCTagPayloadFormatter : IFormatter<INFCTagPayload>, IFormatter<INFCTag>
    {
        private readonly IFormatter<INFCRawTagPayload> _rawTagPayload;
        private readonly IFormatter<INFCBlockRawTagPayload> _blockRawTagPayload;
        private readonly IFormatter<INFCNdefTagPayload> _ndefTagPayload;

        public NFCTagPayloadFormatter(
            IFormatter<INFCRawTagPayload> rawTagPayload,
            IFormatter<INFCBlockRawTagPayload> blockRawTagPayload,
            IFormatter<INFCNdefTagPayload> ndefTagPayload)
        {
            rawTagPayload.AssertNotNull(nameof(rawTagPayload));
            blockRawTagPayload.AssertNotNull(nameof(blockRawTagPayload));
            ndefTagPayload.AssertNotNull(nameof(ndefTagPayload));

            _rawTagPayload = rawTagPayload;
            _blockRawTagPayload = blockRawTagPayload;
            _ndefTagPayload = ndefTagPayload;
        }

        /// <summary>
        /// Cases are tried in order, so a payload implementing more than one interface goes to the
        /// first match: raw, then block, then NDEF. Null or any other type throws, and for null the
        /// message has an empty type name.
        /// </summary>
        public string? Format(INFCTagPayload? p)
            => p switch
            {
                INFCRawTagPayload rawPayload => _rawTagPayload.Format(rawPayload),
                INFCBlockRawTagPayload rawBlockPayload => _blockRawTagPayload.Format(rawBlockPayload),
                INFCNdefTagPayload ndefPayload => _ndefTagPayload.Format(ndefPayload),
                _ => throw new System.Exception("Unsupported tag payload " + p?.GetType().Name)
            };

        /// <summary>
        /// t is dereferenced directly, so a null tag throws NullReferenceException rather than the
        /// unsupported-payload exception.
        /// </summary>
        public string? Format(INFCTag t) => Format(t.Payload);
    }
}

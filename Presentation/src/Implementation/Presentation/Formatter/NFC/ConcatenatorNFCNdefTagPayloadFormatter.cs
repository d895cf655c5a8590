/*
 * Formats an NDEF payload by running each record through the injected record formatter and joining
 * the results with the delimiter, a comma by default.
 */
using ApplicationService.Contract.Media.NFC;
using System.Linq;
using NdefRecord = ApplicationService.Contract.Media.NFC.INdefRecord;
using Presentation.Contract.Formatter;

namespace Presentation.Implementation.Presentation.Formatter.NFC
{
    public class ConcatenatorNFCNdefTagPayloadFormatter : IFormatter<INFCNdefTagPayload>
    {
        private readonly IFormatter<NdefRecord> _recordFormatter;
        private readonly string _delimiter;

        public ConcatenatorNFCNdefTagPayloadFormatter(
            IFormatter<NdefRecord> recordFormatter,
            string delimiter = ",")
        {
            _recordFormatter = recordFormatter;
            _delimiter = delimiter;
        }

        /// <summary>
        /// A null payload gives null and null Records gives an empty string; records formatted as
        /// "a" and "b" give "a,b", and a null record result joins as an empty entry.
        /// </summary>
        public string? Format(INFCNdefTagPayload p)
            => p is null ? default : string.Join(_delimiter, p.Records?.Select(_recordFormatter.Format) ?? Enumerable.Empty<string?>());
    }
}

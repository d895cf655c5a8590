/*
 * Formats an NDEF record as its Uri when its type format is WellKnown, and as its Message for
 * every other type format.
 */
using ApplicationService.Contract.Media.NFC;
using Presentation.Contract.Formatter;
using NdefRecord = ApplicationService.Contract.Media.NFC.INdefRecord;

namespace Presentation.Implementation.Presentation.Formatter.NFC
{
    public class NdefRecordFormatter : IFormatter<NdefRecord>
    {
        public string? Format(NdefRecord r)
            => r.TypeFormat switch
            {
                NdefTypeFormat.WellKnown => r.Uri,
                _ => r.Message,
            };
    }
}

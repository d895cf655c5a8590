/*
 * A tag payload holding NDEF records along with the tag's capacity.
 */
using System.Collections.Generic;

namespace ApplicationService.Contract.Media.NFC
{
    public interface INFCNdefTagPayload : INFCTagPayload
    {
        int Capacity { get; }

        IEnumerable<INdefRecord> Records { get; }
    }
}

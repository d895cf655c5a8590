/*
 * NFC tag content as NDEF records, along with the tag's capacity.
 */
namespace ApplicationService.Media.NFC
{
    using System.Collections.Generic;
    using ApplicationService.Contract.Media.NFC;
    
    public class NFCNdefTagPayload : INFCNdefTagPayload
    {
        public NFCNdefTagPayload(int capacity, IEnumerable<INdefRecord> records)
        {
            this.Capacity = capacity;
            this.Records = records;
        }

        public int Capacity { get; }

        public IEnumerable<INdefRecord> Records { get; }
    }
}

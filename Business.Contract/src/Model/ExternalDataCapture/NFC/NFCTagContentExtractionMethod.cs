/*
 * NFC content extraction methods: by record index, by concatenating records, or by memory dump.
 */
namespace Business.Contract.Model.ExternalDataCapture.NFC
{
    public enum NFCTagContentExtractionMethod
    {
        Unknown,

        RecordIndex,

        RecordConcatenate,

        MemoryDump
    }
}

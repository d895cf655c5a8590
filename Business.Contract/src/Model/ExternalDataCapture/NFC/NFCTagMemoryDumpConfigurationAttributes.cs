/*
 * Memory-dump NFC attributes, adding how the dump is serialized: ASCII, hexadecimal, Base64 or
 * UTF-8, with Unknown as zero.
 */
namespace Business.Contract.Model.ExternalDataCapture.NFC
{
    public interface INFCTagMemoryDumpConfigurationAttributes : INFCTagContentConfigurationAttributes
    {
        MemoryDumpSerializationMethod SerializationMethod { get; }
    }

    public enum MemoryDumpSerializationMethod
    {
        Unknown,

        ASCII,

        Hexadecimal,

        Base64,

        UTF8
    }
}

/*
 * NFC tag with its type, identifier bytes, an optional payload set later, and a serial number
 * derived from the identifier.
 */
namespace ApplicationService.Media.NFC
{
    using ApplicationService.Contract.Media.NFC;
    using Common.Extension;

    public class Tag : INFCTag
    {
        public Tag(TagType tagType, byte[] identifier)
        {
            this.TagType = tagType;
            this.Identifier = identifier;
            // Derived once from the identifier bytes through ToHexString; a null identifier gives
            // a null serial number.
            this.SerialNumber = identifier?.ToHexString();
        }

        public TagType TagType { get; }

        public byte[] Identifier { get; }

        public string SerialNumber { get; }

        public INFCTagPayload Payload { get; set; }
    }
}

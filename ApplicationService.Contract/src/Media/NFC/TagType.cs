/*
 * NFC tag technology families, with Unknown as the zero default.
 */
namespace ApplicationService.Contract.Media.NFC
{
    public enum TagType
    {
        Unknown = 0,

        ISO15693 = 1,

        ISO7816 = 2,

        FeliCa = 3,

        Mifare = 4,

        Content = 5
    }
}

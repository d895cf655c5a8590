// Stands in for Android.Nfc.Tag: a tag the adapter discovered, with its ID and the names of its technologies.
namespace Android.Nfc
{
    public sealed partial class Tag : Java.Lang.Object, Android.OS.IParcelable
    {
        private readonly byte[] _id;
        private readonly string[] _techList;

        public Tag(byte[] id, string[] techList)
        {
            _id = id;
            _techList = techList;
        }

        public byte[] GetId() => _id;

        public string[] GetTechList() => _techList;
    }
}

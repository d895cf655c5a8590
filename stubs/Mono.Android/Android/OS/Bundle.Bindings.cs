// Stands in for Android.OS.Bundle as bound libraries and the push plugin name it: the strings put in it.
using System.Collections.Generic;

namespace Android.OS
{
    public partial class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();

        public ICollection<string> KeySet() => _strings.Keys;

        public void PutString(string key, string value) => _strings[key] = value;

        public string GetString(string key) => _strings.TryGetValue(key, out var value) ? value : null;
    }
}

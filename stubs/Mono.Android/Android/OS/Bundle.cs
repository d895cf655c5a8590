// Stands in for Android.OS.Bundle: a map of keys to the values put in it.
using System.Collections.Generic;

namespace Android.OS
{
    public partial class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public Bundle(Bundle bundle)
        {
            if (bundle != null)
            {
                PutAll(bundle);
            }
        }

        public ICollection<string> KeySet() => _values.Keys;

        /// <summary>
        /// A null key is never found here, and a Put with a null key throws from the dictionary,
        /// whereas Android's bundle, backed by an ArrayMap, accepts and finds a null key.
        /// </summary>
        public bool ContainsKey(string key) => key != null && _values.ContainsKey(key);

        public bool IsEmpty => _values.Count == 0;

        public int Size() => _values.Count;

        public void Remove(string key) => _values.Remove(key);

        public void Clear() => _values.Clear();

        public void PutAll(Bundle bundle)
        {
            foreach (var pair in bundle._values)
            {
                _values[pair.Key] = pair.Value;
            }
        }

        /// <summary>
        /// The value put under the key, boxed as Java boxes it (text, a boolean, an int).
        /// </summary>
        public Java.Lang.Object Get(string key) => _values.TryGetValue(key, out var value) ? value switch
        {
            string text => new Java.Lang.String(text),
            bool flag => new Java.Lang.Boolean(flag),
            int number => new Java.Lang.Integer(number),
            _ => value as Java.Lang.Object
        } : null;

        public void PutString(string key, string value) => _values[key] = value;

        public string GetString(string key) => GetString(key, null);

        public string GetString(string key, string defaultValue) => _values.TryGetValue(key, out var value) && value is string text ? text : defaultValue;

        public void PutInt(string key, int value) => _values[key] = value;

        public int GetInt(string key, int defaultValue = 0) => _values.TryGetValue(key, out var value) && value is int number ? number : defaultValue;

        public void PutLong(string key, long value) => _values[key] = value;

        public long GetLong(string key, long defaultValue = 0) => _values.TryGetValue(key, out var value) && value is long number ? number : defaultValue;

        public void PutDouble(string key, double value) => _values[key] = value;

        public double GetDouble(string key, double defaultValue = 0) => _values.TryGetValue(key, out var value) && value is double number ? number : defaultValue;

        public void PutBoolean(string key, bool value) => _values[key] = value;

        public bool GetBoolean(string key, bool defaultValue = false) => _values.TryGetValue(key, out var value) && value is bool flag ? flag : defaultValue;

        public void PutStringArray(string key, string[] value) => _values[key] = value;

        public string[] GetStringArray(string key) => _values.TryGetValue(key, out var value) ? value as string[] : null;

        public void PutStringArrayList(string key, IList<string> value) => _values[key] = value;

        public IList<string> GetStringArrayList(string key) => _values.TryGetValue(key, out var value) ? value as IList<string> : null;

        public void PutIntegerArrayList(string key, IList<Java.Lang.Integer> value) => _values[key] = value;

        public IList<Java.Lang.Integer> GetIntegerArrayList(string key) => _values.TryGetValue(key, out var value) ? value as IList<Java.Lang.Integer> : null;

        public void PutBundle(string key, Bundle value) => _values[key] = value;

        public Bundle GetBundle(string key) => _values.TryGetValue(key, out var value) ? value as Bundle : null;

        public void PutParcelable(string key, IParcelable value) => _values[key] = value;

        public Java.Lang.Object GetParcelable(string key) => _values.TryGetValue(key, out var value) ? value as Java.Lang.Object : null;

        public void PutSerializable(string key, Java.IO.ISerializable value) => _values[key] = value;

        public Java.IO.ISerializable GetSerializable(string key) => _values.TryGetValue(key, out var value) ? value as Java.IO.ISerializable : null;
    }

    /// <summary>
    /// Stands in for Android.OS.PersistableBundle: a bundle kept across restarts of the device.
    /// </summary>
    public sealed partial class PersistableBundle : Java.Lang.Object
    {
        /// <summary>
        /// This stub keeps only strings, whereas Android's PersistableBundle also holds ints,
        /// longs, doubles, booleans, their arrays and nested persistable bundles.
        /// </summary>
        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();

        public void PutString(string key, string value) => _strings[key] = value;

        public string GetString(string key) => _strings.TryGetValue(key, out var value) ? value : null;
    }

    /// <summary>
    /// Stands in for Android.OS.IParcelable: a value a bundle can carry.
    /// </summary>
    public partial interface IParcelable
    {
    }
}

namespace Java.IO
{
    /// <summary>
    /// Stands in for Java.IO.ISerializable: a value a bundle can carry.
    /// </summary>
    public partial interface ISerializable
    {
    }
}

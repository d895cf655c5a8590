// Stands in for Android's shared preferences (ISharedPreferences and its editor): the values are kept in an XML
// file under the data folder, as Android keeps them, read on first use and written on Commit/Apply.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Android.Content
{
    public partial interface ISharedPreferences
    {
        IDictionary<string, object> All { get; }

        bool Contains(string key);

        string GetString(string key, string defValue);

        bool GetBoolean(string key, bool defValue);

        int GetInt(string key, int defValue);

        long GetLong(string key, long defValue);

        float GetFloat(string key, float defValue);

        ISharedPreferencesEditor Edit();
    }

    public partial interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);

        ISharedPreferencesEditor PutBoolean(string key, bool value);

        ISharedPreferencesEditor PutInt(string key, int value);

        ISharedPreferencesEditor PutLong(string key, long value);

        ISharedPreferencesEditor PutFloat(string key, float value);

        ISharedPreferencesEditor Remove(string key);

        ISharedPreferencesEditor Clear();

        bool Commit();

        void Apply();
    }

    internal partial class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        private readonly string _path;
        private readonly Dictionary<string, object> _values;

        public SharedPreferences(string path)
        {
            _path = path;
            _values = Read(path);
        }

        public IDictionary<string, object> All
        {
            get
            {
                lock (_values)
                {
                    return new Dictionary<string, object>(_values);
                }
            }
        }

        public bool Contains(string key)
        {
            lock (_values)
            {
                return _values.ContainsKey(key);
            }
        }

        public string GetString(string key, string defValue) => Get(key, defValue);

        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);

        public int GetInt(string key, int defValue) => Get(key, defValue);

        public long GetLong(string key, long defValue) => Get(key, defValue);

        public float GetFloat(string key, float defValue) => Get(key, defValue);

        public ISharedPreferencesEditor Edit() => new Editor(this);

        private T Get<T>(string key, T defValue)
        {
            lock (_values)
            {
                // A value stored under another type gives defValue here, unlike Android, which
                // throws ClassCastException; GetInt on a stored long, for example, returns
                // defValue.
                return _values.TryGetValue(key, out var value) && value is T typed ? typed : defValue;
            }
        }

        private void Write(Dictionary<string, object> changes, ICollection<string> removals, bool clear)
        {
            lock (_values)
            {
                if (clear)
                {
                    _values.Clear();
                }
                foreach (var key in removals)
                {
                    _values.Remove(key);
                }
                foreach (var change in changes)
                {
                    _values[change.Key] = change.Value;
                }
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(_path));
                new XDocument(new XElement("map", _values.Select(ToElement))).Save(_path);
            }
        }

        private static XElement ToElement(KeyValuePair<string, object> pair)
        {
            var name = new XAttribute("name", pair.Key);
            switch (pair.Value)
            {
                case string text:
                    return new XElement("string", name, text);
                case bool flag:
                    return new XElement("boolean", name, new XAttribute("value", flag ? "true" : "false"));
                case int number:
                    return new XElement("int", name, new XAttribute("value", number));
                case long number:
                    return new XElement("long", name, new XAttribute("value", number));
                default:
                    return new XElement("float", name, new XAttribute("value", ((float)pair.Value).ToString(CultureInfo.InvariantCulture)));
            }
        }

        private static Dictionary<string, object> Read(string path)
        {
            var values = new Dictionary<string, object>();
            if (!System.IO.File.Exists(path))
            {
                return values;
            }
            foreach (var element in XDocument.Load(path).Root.Elements())
            {
                var key = (string)element.Attribute("name");
                var value = (string)element.Attribute("value");
                values[key] = element.Name.LocalName switch
                {
                    "string" => element.Value,
                    "boolean" => value == "true",
                    "int" => int.Parse(value, CultureInfo.InvariantCulture),
                    "long" => long.Parse(value, CultureInfo.InvariantCulture),
                    _ => float.Parse(value, CultureInfo.InvariantCulture)
                };
            }
            return values;
        }

        private class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            private readonly SharedPreferences _preferences;
            private readonly Dictionary<string, object> _changes = new Dictionary<string, object>();
            private readonly List<string> _removals = new List<string>();
            private bool _clear;

            public Editor(SharedPreferences preferences)
            {
                _preferences = preferences;
            }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                if (value == null)
                {
                    return Remove(key);
                }
                _changes[key] = value;
                return this;
            }

            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);

            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);

            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);

            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);

            public ISharedPreferencesEditor Remove(string key)
            {
                _changes.Remove(key);
                _removals.Add(key);
                return this;
            }

            public ISharedPreferencesEditor Clear()
            {
                _clear = true;
                return this;
            }

            public bool Commit()
            {
                // This always returns true, unlike Android, which returns false when the write
                // fails; here a failed save throws out of Write instead.
                _preferences.Write(_changes, _removals, _clear);
                return true;
            }

            /// <summary>
            /// This runs synchronously, file write included, unlike Android, whose Apply changes
            /// memory at once and writes to disk in the background.
            /// </summary>
            public void Apply() => Commit();

            private ISharedPreferencesEditor Put(string key, object value)
            {
                _changes[key] = value;
                return this;
            }
        }
    }
}

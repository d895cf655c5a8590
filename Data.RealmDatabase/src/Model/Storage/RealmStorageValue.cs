/*
 * Keeps a key, a value and a data type as strings; keys are not unique.
 */
using Realms;

namespace Data.RealmDatabase.Model.Storage
{
    public class RealmStorageValue : RealmObject
    {
        public string DataType { get; set; }

        public string Key { get; set; }

        public string Value { get; set; }
    }
}

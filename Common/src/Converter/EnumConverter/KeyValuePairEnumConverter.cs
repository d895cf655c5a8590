/*
 * Converts between string keys and values of a struct type in both directions. Two dictionaries
 * are built once from the same pairs, and lookups that miss return the configured defaults instead
 * of throwing.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Contract.Converter;
using Common.Extension;

namespace Common.Converter.EnumConverter
{
    public class KeyValuePairEnumConverter<TEnumType> : IEnumConverter<TEnumType> where TEnumType : struct
    {
        private readonly IDictionary<string, TEnumType> _stringMapper;
        private readonly IDictionary<TEnumType, string> _typeMapper;
        private readonly TEnumType _defaultValue;
        private readonly string _defaultKey;

        public KeyValuePairEnumConverter(IEnumerable<KeyValuePair<string, TEnumType>> keyValuePairs, TEnumType defaultValue = default, string defaultKey = null)
        {
            // ToDictionary throws on a duplicate key, and the next line throws when two keys share
            // a value, so the pairs must map one to one. Keys use the default string comparer, so
            // "Foo" and "foo" are different keys.
            _stringMapper = keyValuePairs.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
            _typeMapper = keyValuePairs.ToDictionary(kvp => kvp.Value, kvp => kvp.Key);
            _defaultValue = defaultValue;
            _defaultKey = defaultKey;
        }

        public TEnumType FromString(string key)
        {
            key.AssertNotNull(nameof(key));
            return _stringMapper.TryGetValue(key, out var type) ? type : _defaultValue;
        }

        public string ToString(TEnumType key)
        {
            // A value with no pair returns _defaultKey, which is null unless the constructor was
            // given one.
            return _typeMapper.TryGetValue(key, out var type) ? type : _defaultKey;
        }
    }
}

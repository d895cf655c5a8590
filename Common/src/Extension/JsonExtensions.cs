using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json.Linq;

namespace Common.Extension
{
    /// <summary>
    ///     Defines json extensions
    /// </summary>
    public static class JsonExtensions
    {
        /// <summary>
        ///     Converts a <see cref="JObject"/> to a <see cref="IDictionary{TValue,TKey}"/>
        /// </summary>
        /// <remarks>
        ///     Newtonsoft.Json and YamlDotNet parse a JSON/YAML object to a <see cref="JObject"/>/<see cref="Dictionary{TValue,TKey}"/> instance.
        ///     When using a pure Newtonsoft.Json/YamlDotNet <see cref="JsonSerializer.Deserialize{T}(JsonReader)"/> to deserialize to a specific Type (e.g. List of Strings),
        ///     we can use the overload <see cref="JsonSerializer.Deserialize(JsonReader,Type)"/>. When we need to deserialize not only strings, or we don't know the exact type
        ///     (e.g. dictionary with int, string, bool, ...), we can't specify the exact type anymore. An alternative is to use <see cref="JToken.ToObject{T}()"/>
        ///     and use as T a clr defined type which exactly can represent JSON/YAML objects or arrays. But this still fails because JObject or JArray is not supported, nor can
        ///     we deserialize a <see cref=" Dictionary{TKey,TValue}"/> (which requires <c>IDictionary</c>).
        ///
        ///     That's the reason why we should be able to convert a JObject to a usable Dictionary type
        /// </remarks>
        /// <param name="json">To be converted JObject</param>
        /// <returns>The converted dictionary containing the values of the <see cref="JObject"/></returns>
        public static IDictionary<string, object> ToDictionary(this JObject json)
        {
            // Nested objects and arrays come back from ToObject as JObject and JArray; the two
            // passes below replace them recursively with dictionaries and object arrays.
            var propertyValuePairs = json.ToObject<Dictionary<string, object>>();

            ProcessJObjectProperties(propertyValuePairs);
            ProcessJArrayProperties(propertyValuePairs);

            return propertyValuePairs;
        }

        /// <summary>
        ///     Converts a <see cref="JArray"/> to a <see cref="IEnumerable{T}"/>
        /// </summary>
        public static object[] ToArray(this JArray array) => 
            array.ToObject<object[]>()
                .Select(ProcessArrayEntry)
                .ToArray();

        /// <summary>
        /// Keys are collected into a list first because assigning into the dictionary while
        /// enumerating it would invalidate the enumeration.
        /// </summary>
        private static void ProcessJObjectProperties(IDictionary<string, object> propertyValuePairs)
            => propertyValuePairs.Select(property => new { property, property.Key})
                .Select(b => new { b.property, b.property.Value })
                .Where(b => b.Value is JObject)
                .Select(b => b.property.Key)
                .ToList()
                .ForEach(propertyName => propertyValuePairs[propertyName] = ToDictionary((JObject)propertyValuePairs[propertyName]));

        /// <summary>
        /// Same materialization as for objects; runs after the object pass, which only replaced
        /// JObject values and so leaves the JArray values in place.
        /// </summary>
        private static void ProcessJArrayProperties(IDictionary<string, object> propertyValuePairs)
            => propertyValuePairs.Select(property => new {property, property.Key})
                .Select(b => new {b.property, b.property.Value})
                .Where(b => b.Value is JArray)
                .Select(b => b.property.Key)
                .ToList()
                .ForEach(propertyName => propertyValuePairs[propertyName] = ((JArray)propertyValuePairs[propertyName]).ToArray());

        /// <summary>
        /// Array entries get the same recursive conversion so nesting of any depth ends up free of
        /// JObject and JArray.
        /// </summary>
        private static object ProcessArrayEntry(object value)
        {
            if (value is JObject valueAsJObject)
                return valueAsJObject.ToDictionary();

            if (value is JArray valueAsJArray)
                return valueAsJArray.ToArray();

            return value;
        }
    }
}

/*
 * Builds a TValue from a JSON token and exposes a string TypeKey alongside it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Common.JsonConverter {
    public interface IFactory<TValue> {
        string TypeKey { get; }
        TValue From(JToken config);
    }
}

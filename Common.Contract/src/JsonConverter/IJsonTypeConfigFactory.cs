using Newtonsoft.Json.Linq;

namespace Common.Contract.JsonConverter
{
    /// <summary>
    /// Builds a <typeparamref name="TValue"/> from a type key and its json config.
    /// </summary>
    public interface IJsonTypeConfigFactory<TValue>
    {
        TValue From(string type, JToken config);
    }
}

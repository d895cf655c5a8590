using Common.Contract.JsonConverter;
using Common.Extension;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.JsonConverter
{
    /// <summary>
    /// a json type config factory which looks up in a dictionary of factories to build 
    /// the desired type depended on the given type key.
    /// </summary>
    /// <typeparam name="TValue"></typeparam>
    /// <see cref="IJsonTypeConfigFactory{T}"/>
    public class JsonTypeConfigFactoryRegistry<TValue> : IJsonTypeConfigFactory<TValue>
    {
        private readonly Dictionary<string, IFactory<TValue>> _factories;

        public JsonTypeConfigFactoryRegistry(IEnumerable<IFactory<TValue>> factories)
        {
            factories.AssertNotNull(nameof(factories));

            // TypeKey must be unique and non-null; a duplicate or null key makes ToDictionary
            // throw.
            _factories = factories.ToDictionary(
                x => x.TypeKey,
                x => x);
        }

        public TValue From(string type, JToken config)
        {
            // Lookup uses the default case-sensitive comparer; a null type throws
            // ArgumentNullException.
            if(_factories.TryGetValue(type, out var factory))
            {
                return factory.From(config);
            }

            // An unregistered key raises a plain Exception that names the key.
            throw new Exception("No factory registered for type: " + type);
        }
    }
}

// Stands in for the Realm .NET SDK, which is not served here; written from the callers in the
// parts: the classes a database holds.
using System;
using System.Collections.Generic;
using System.Linq;
using Realms.Sync;

namespace Realms.Schema
{
    /// <summary>
    /// The classes a <see cref="Realm"/> holds.
    /// </summary>
    public sealed class RealmSchema
    {
        private readonly IEnumerable<Type> _types;

        internal RealmSchema(IEnumerable<Type> types)
        {
            _types = types;
        }

        /// <summary>
        /// Finds the class stored under <paramref name="name"/>.
        /// </summary>
        public bool TryFindObjectSchema(string name, out ObjectSchema schema)
        {
            var type = _types.FirstOrDefault(t => ObjectShape.Of(t).Name == name);
            schema = type == null ? null : new ObjectSchema(name, type);
            return schema != null;
        }
    }

    /// <summary>
    /// One class of a <see cref="RealmSchema"/>.
    /// </summary>
    public sealed class ObjectSchema
    {
        internal ObjectSchema(string name, Type type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }

        internal Type Type { get; }
    }
}

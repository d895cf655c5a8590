// Stands in for the Realm .NET SDK, which is not served here; written from the callers in the
// parts: reading a database by class name, as the migrations do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using Realms.Exceptions;

namespace Realms.Dynamic
{
    /// <summary>
    /// Reads the objects of a <see cref="Realm"/> by class name; their properties are read and
    /// written as <c>dynamic</c>.
    /// </summary>
    public sealed class DynamicRealmApi
    {
        private readonly Realm _realm;

        internal DynamicRealmApi(Realm realm)
        {
            _realm = realm;
        }

        /// <summary>
        /// Every object of the class stored under <paramref name="className"/>; a foreach reads them
        /// as <c>dynamic</c>.
        /// </summary>
        public DynamicRealmResults All(string className)
        {
            return new DynamicRealmResults(_realm.Store.Objects(Type(className).Type)
                .Select(o => (IRealmObject)new DynamicRealmObject(o))
                .AsQueryable());
        }

        /// <summary>
        /// The object of the class stored under <paramref name="className"/> whose primary key is
        /// <paramref name="primaryKey"/>, or null.
        /// </summary>
        public IRealmObject Find(string className, string primaryKey)
        {
            var obj = _realm.Store.Find(Type(className).Type, primaryKey);
            return obj == null ? null : new DynamicRealmObject(obj);
        }

        private Schema.ObjectSchema Type(string className)
        {
            return _realm.Schema.TryFindObjectSchema(className, out var schema)
                ? schema
                : throw new RealmException($"The schema has no class {className}.");
        }

        /// <summary>
        /// The results of <see cref="All"/>.
        /// </summary>
        public sealed class DynamicRealmResults : IQueryable<IRealmObject>
        {
            private readonly IQueryable<IRealmObject> _objects;

            internal DynamicRealmResults(IQueryable<IRealmObject> objects)
            {
                _objects = objects;
            }

            public Type ElementType => _objects.ElementType;

            public Expression Expression => _objects.Expression;

            public IQueryProvider Provider => _objects.Provider;

            public IEnumerator<dynamic> GetEnumerator() => _objects.GetEnumerator();

            IEnumerator<IRealmObject> IEnumerable<IRealmObject>.GetEnumerator() => _objects.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => _objects.GetEnumerator();
        }

        /// <summary>
        /// A stored object seen through its property names; a name it lacks fails to bind.
        /// </summary>
        private sealed class DynamicRealmObject : DynamicObject, IRealmObject
        {
            private readonly object _obj;

            public DynamicRealmObject(object obj)
            {
                _obj = obj;
            }

            public override bool TryGetMember(GetMemberBinder binder, out object result)
            {
                var property = _obj.GetType().GetProperty(binder.Name);
                result = property?.GetValue(_obj);
                return property != null;
            }

            public override bool TrySetMember(SetMemberBinder binder, object value)
            {
                var property = _obj.GetType().GetProperty(binder.Name);
                property?.SetValue(_obj, value);
                return property != null;
            }
        }
    }
}

// Stands in for the Realm .NET SDK, which is not served here; written from the callers in the
// parts: the model base types and the attributes that mark their properties.
using System;
using Realms.Sync;

namespace Realms
{
    /// <summary>
    /// Any object a <see cref="Realm"/> can hold.
    /// </summary>
    public interface IRealmObjectBase
    {
    }

    /// <summary>
    /// An object stored on its own in a <see cref="Realm"/>.
    /// </summary>
    public interface IRealmObject : IRealmObjectBase
    {
    }

    /// <summary>
    /// An object stored only inside the object that holds it.
    /// </summary>
    public interface IEmbeddedObject : IRealmObjectBase
    {
    }

    /// <summary>
    /// Base of the stored model classes. Their to-many properties (<c>IList&lt;T&gt; X { get; }</c>)
    /// start as empty lists and their backlink properties find the objects that link here.
    /// </summary>
    public abstract class RealmObject : IRealmObject
    {
        protected RealmObject()
        {
            ObjectShape.Of(GetType()).Initialize(this);
        }

        /// <summary>
        /// The realm that added the object, or null while it is not held.
        /// </summary>
        public Realm Realm => Realm.ManagerOf(this);
    }

    /// <summary>
    /// Base of the embedded model classes.
    /// </summary>
    public abstract class EmbeddedObject : IEmbeddedObject
    {
        protected EmbeddedObject()
        {
            ObjectShape.Of(GetType()).Initialize(this);
        }

        /// <summary>
        /// The realm of the object that holds this one, or null.
        /// </summary>
        public Realm Realm => (Parent as RealmObject)?.Realm ?? (Parent as EmbeddedObject)?.Realm;

        /// <summary>
        /// The held object whose property (or list) holds this one, or null.
        /// </summary>
        public IRealmObjectBase Parent => Realm.ParentOf(this);
    }

    /// <summary>
    /// Marks the property whose value identifies the object; <see cref="Realm.Find{T}"/> looks it up.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class PrimaryKeyAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a property that queries look up often.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IndexedAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a property that is not stored.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IgnoredAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a property that must hold a value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RequiredAttribute : Attribute
    {
    }

    /// <summary>
    /// Gives the name a class or property is stored and queried under.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public sealed class MapToAttribute : Attribute
    {
        public MapToAttribute(string mapping)
        {
            Mapping = mapping;
        }

        public string Mapping { get; }
    }

    /// <summary>
    /// Marks an <c>IQueryable&lt;T&gt;</c> property that holds every T whose property
    /// <paramref name="property"/> links to (or lists) this object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class BacklinkAttribute : Attribute
    {
        public BacklinkAttribute(string property)
        {
            Property = property;
        }

        public string Property { get; }
    }
}

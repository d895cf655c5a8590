// Stands in for the Realm .NET SDK, which is not served here; written from the callers in the
// parts: a database held in memory per database path and kept in its file.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Realms.Dynamic;
using Realms.Exceptions;
using Realms.Schema;
using Realms.Sync;

namespace Realms
{
    /// <summary>
    /// One open database. Objects added to it are managed: queries return those same instances,
    /// and they stay in the database (its file) until removed.
    /// </summary>
    public sealed class Realm : IDisposable
    {
        private static readonly ConditionalWeakTable<object, Realm> _managers = new ConditionalWeakTable<object, Realm>();
        private static readonly ConditionalWeakTable<object, IRealmObjectBase> _parents = new ConditionalWeakTable<object, IRealmObjectBase>();

        private Transaction _transaction;

        private Realm(RealmConfigurationBase config, RealmStore store)
        {
            Config = config;
            Store = store;
        }

        public RealmConfigurationBase Config { get; }

        public bool IsInTransaction => _transaction != null;

        /// <summary>
        /// The classes of the configuration's schema, or of the objects held when it names none.
        /// </summary>
        public RealmSchema Schema => new RealmSchema(Config.Schema ?? Store.Types());

        public DynamicRealmApi DynamicApi => new DynamicRealmApi(this);

        internal RealmStore Store { get; }

        /// <summary>
        /// Opens the database of <paramref name="config"/>, read from its file when not held. A
        /// database kept at an older schema version runs the configuration's migration callback
        /// first.
        /// </summary>
        public static Realm GetInstance(RealmConfigurationBase config)
        {
            var store = RealmStore.Open(config.DatabasePath, config.SchemaVersion);
            var realm = new Realm(config, store);
            lock (store)
            {
                foreach (var obj in store.ReadFile())
                {
                    _managers.AddOrUpdate(obj, realm);
                    AdoptEmbedded((IRealmObjectBase)obj);
                }

                if (store.SchemaVersion < config.SchemaVersion
                    && config is RealmConfiguration configuration && configuration.MigrationCallback != null)
                {
                    realm.Write(() =>
                    {
                        configuration.MigrationCallback(new Migration(new Realm(config, store), realm), store.SchemaVersion);
                        store.SchemaVersion = config.SchemaVersion;
                    });
                }

                store.SchemaVersion = Math.Max(store.SchemaVersion, config.SchemaVersion);
            }

            return realm;
        }

        public static void DeleteRealm(RealmConfigurationBase config)
        {
            RealmStore.Delete(config.DatabasePath);
        }

        public IQueryable<T> All<T>() where T : IRealmObject
        {
            return new RealmResults<T>(this, Live<T>());
        }

        /// <summary>
        /// The object of type T whose primary key is <paramref name="primaryKey"/>, or null.
        /// </summary>
        public T Find<T>(string primaryKey) where T : IRealmObject
        {
            return (T)Store.Find(typeof(T), primaryKey);
        }

        /// <summary>
        /// Adds <paramref name="obj"/> and the objects it links to. An object whose primary key is
        /// held already is refused, or with <paramref name="update"/> copied onto the held one,
        /// which is returned.
        /// </summary>
        public T Add<T>(T obj, bool update = false) where T : IRealmObject
        {
            return (T)Manage(obj, update);
        }

        public void Add<T>(IEnumerable<T> objs, bool update = false) where T : IRealmObject
        {
            foreach (var obj in objs)
            {
                Manage(obj, update);
            }
        }

        public void Remove(IRealmObjectBase obj)
        {
            CheckInTransaction();
            if (RealmStore.OwnerOf(obj) != Store)
            {
                throw new RealmException("The object is not managed by this realm.");
            }

            Store.Remove(new object[] { obj });
        }

        public void RemoveRange<T>(IQueryable<T> range) where T : IRealmObjectBase
        {
            CheckInTransaction();
            Store.Remove(range.Cast<object>().ToList());
        }

        public void RemoveAll<T>() where T : IRealmObject
        {
            CheckInTransaction();
            Store.Remove(Store.Objects(typeof(T)));
        }

        public void RemoveAll()
        {
            CheckInTransaction();
            Store.Remove(Store.Types().SelectMany(Store.Objects).ToList());
        }

        /// <summary>
        /// Runs <paramref name="action"/> in a write transaction, committed when it returns and
        /// rolled back when it throws.
        /// </summary>
        public void Write(Action action)
        {
            using (var transaction = BeginWrite())
            {
                action();
                transaction.Commit();
            }
        }

        /// <summary>
        /// Starts the write transaction; it waits for one open on the same path by another realm.
        /// </summary>
        public Transaction BeginWrite()
        {
            if (IsInTransaction)
            {
                throw new RealmInvalidTransactionException("The realm is already in a write transaction.");
            }

            Store.WriteLock.Wait();
            return _transaction = new Transaction(this, Store.Save());
        }

        /// <summary>
        /// Writes the objects held into the database of <paramref name="config"/>, as copies.
        /// </summary>
        public void WriteCopy(RealmConfigurationBase config)
        {
            var copies = Store.Types().SelectMany(Store.Objects).ToDictionary(o => o, o =>
            {
                var copy = Activator.CreateInstance(o.GetType(), true);
                ObjectShape.Of(o.GetType()).Write(copy, ObjectShape.Of(o.GetType()).Read(o));
                return copy;
            }, ReferenceEqualityComparer.Instance);

            using (var target = GetInstance(config))
            {
                target.Write(() =>
                {
                    foreach (var copy in copies.Values)
                    {
                        ObjectShape.Of(copy.GetType()).Relink(copy, o => copies.TryGetValue(o, out var c) ? c : null);
                    }

                    foreach (var copy in copies.Values)
                    {
                        target.Manage(copy, true);
                    }
                });
            }
        }

        public void Dispose()
        {
            _transaction?.Dispose();
        }

        internal void EndTransaction()
        {
            _transaction = null;
            Store.WriteLock.Release();
        }

        private object Manage(object obj, bool update)
        {
            CheckInTransaction();
            var owner = RealmStore.OwnerOf(obj);
            if (owner == Store)
            {
                return obj;
            }

            if (owner != null)
            {
                throw new RealmObjectManagedByAnotherRealmException("The object is managed by another realm.");
            }

            var shape = ObjectShape.Of(obj.GetType());
            var managed = shape.Key == null ? null : Store.Find(obj.GetType(), shape.Key.GetValue(obj));
            if (managed == null)
            {
                Store.Insert(obj);
                managed = obj;
            }
            else if (update)
            {
                shape.Write(managed, shape.Read(obj));
            }
            else
            {
                throw new RealmException($"An object of {shape.Name} with primary key {shape.Key.GetValue(obj)} is held already.");
            }

            shape.Relink(managed, o => Manage(o, update));
            _managers.AddOrUpdate(managed, this);
            AdoptEmbedded((IRealmObjectBase)managed);
            return managed;
        }

        internal static Realm ManagerOf(object obj) => RealmStore.OwnerOf(obj) != null && _managers.TryGetValue(obj, out var realm) ? realm : null;

        internal static IRealmObjectBase ParentOf(object obj) => _parents.TryGetValue(obj, out var parent) ? parent : null;

        /// <summary>
        /// Records <paramref name="parent"/> as the parent of the embedded objects its properties hold.
        /// </summary>
        private static void AdoptEmbedded(IRealmObjectBase parent)
        {
            foreach (var property in parent.GetType().GetProperties()
                .Where(p => p.DeclaringType != typeof(RealmObject) && p.DeclaringType != typeof(EmbeddedObject) && p.GetIndexParameters().Length == 0))
            {
                var value = property.GetValue(parent);
                var children = value is IEmbeddedObject one ? new[] { one } : (value as System.Collections.IList)?.OfType<IEmbeddedObject>() ?? Enumerable.Empty<IEmbeddedObject>();
                foreach (var child in children.ToList())
                {
                    _parents.AddOrUpdate(child, parent);
                    AdoptEmbedded(child);
                }
            }
        }

        private IEnumerable<T> Live<T>()
        {
            foreach (var obj in Store.Objects(typeof(T)))
            {
                yield return (T)obj;
            }
        }

        private void CheckInTransaction()
        {
            if (!IsInTransaction)
            {
                throw new RealmInvalidTransactionException("Cannot change a realm outside a write transaction.");
            }
        }
    }
}

using System;
using System.Linq;
using Data.RealmDatabase.Model;
using Realms;

namespace Data.RealmDatabase.Remover
{
    /// <summary>
    /// Removes one stored object and, unless the removal is <see cref="RemovalType.Permanent"/>, the
    /// objects it owns through their removers. With <see cref="RemovalType.OnlyUnsynced"/> an object
    /// that the server knows stays.
    /// </summary>
    public abstract class RealmObjectRemover<TRealmObject> : IRealmObjectRemover<TRealmObject>
        where TRealmObject : RealmObject
    {
        public bool Remove(Realm realm, TRealmObject record, RemovalType removalType = RemovalType.Cascading)
        {
            if (record == null || (removalType == RemovalType.OnlyUnsynced && !(record is ISynchronizable synchronizable && synchronizable.NeedSync)))
            {
                return false;
            }

            if (removalType != RemovalType.Permanent)
            {
                RemoveOwned(realm, record, removalType);
            }

            realm.Remove(record);
            return true;
        }

        /// <summary>
        /// Removes the objects that <paramref name="record"/> owns.
        /// </summary>
        protected virtual void RemoveOwned(Realm realm, TRealmObject record, RemovalType removalType)
        {
        }

        /// <summary>
        /// Removes each object of type <typeparamref name="TOwned"/> that <paramref name="isOwned"/> picks.
        /// </summary>
        protected static void RemoveOwned<TOwned>(Realm realm, IRealmObjectRemover<TOwned> remover, Func<TOwned, bool> isOwned, RemovalType removalType)
            where TOwned : IRealmObject
        {
            foreach (var owned in realm.All<TOwned>().Where(isOwned).ToList())
            {
                remover.Remove(realm, owned, removalType);
            }
        }
    }
}

/*
 * Looks up a Realm entity by string id, and lets callers add an entity to a local cache under an
 * id.
 */
using Data.RealmDatabase.Model;
using Realms;

namespace Business.Implementation.Synchronization
{
    internal interface IRealmResolver<TRealmEntity>
        where TRealmEntity : class, IRealmObjectBase, IRealmEntity
    {
        TRealmEntity Resolve(string id);
        void AddToLocalCache(string id, TRealmEntity entity);
    }
}

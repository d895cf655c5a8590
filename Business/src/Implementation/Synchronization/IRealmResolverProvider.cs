/*
 * Hands out a resolver for any entity type that is a class, a Realm object and an IRealmEntity.
 */
using Data.RealmDatabase.Model;
using Realms;

namespace Business.Implementation.Synchronization
{
    internal interface IRealmResolverProvider
    {
        IRealmResolver<TRealmEntity> GetResolver<TRealmEntity>()
            where TRealmEntity : class, IRealmObject, IRealmEntity;
    }
}

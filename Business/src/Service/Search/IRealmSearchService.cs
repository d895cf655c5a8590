/*
 * Searches a Realm for entities of the Realm type that match a field filter built on the business
 * entity type, and returns them as a read-only list.
 */
using System.Collections.Generic;
using Realms;

namespace Business.Service.Search
{
    using Business.Contract.Model;
    using Business.Contract.Service.Search;

    internal interface IRealmSearchService<TRealmEntity, TEntity>
        where TRealmEntity : class, IRealmObjectBase
        where TEntity : IEntity
    {
        IReadOnlyList<TRealmEntity> SearchRealmEntities(Realm realm, ISearchWithFieldFilter<TEntity> filter);
    }
}

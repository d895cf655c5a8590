/*
 * Resolves entities of one type by id, first from an in-memory cache and then from the Realm,
 * caching each database hit. Entries put in through AddToLocalCache therefore take precedence over
 * the database for the same id. An id found in neither place ends in DependencyNotFoundException.
 */
using Business.Contract.Exceptions.Synchronization;
using Data.RealmDatabase.Model;
using Realms;
using System.Collections.Generic;

namespace Business.Implementation.Synchronization
{
    internal class RealmResolver<TRealmEntity> : IRealmResolver<TRealmEntity>
        where TRealmEntity : class, IRealmObject, IRealmEntity
    {
        private readonly Realm _realm;
        private IDictionary<string, TRealmEntity> _cache;

        public RealmResolver(Realm realm)
        {
            _realm = realm;
            _cache = new Dictionary<string, TRealmEntity>();
        }
        public TRealmEntity Resolve(string id)
        {
            // Checked before the cache because a Dictionary lookup throws ArgumentNullException on
            // a null key.
            if (id == null)
            {
                throw new DependencyNullException($"Dependency {{ {typeof(TRealmEntity).Name} }} is null.");
            }

            if (_cache.TryGetValue(id, out TRealmEntity result))
            {
                return result;
            }

            // A null Realm makes this lookup null, so that case also ends in
            // DependencyNotFoundException.
            var realmEntity = _realm?.Find<TRealmEntity>(id);
            if (realmEntity != null)
            {
                _cache.Add(id, realmEntity);
                return realmEntity;
            }

            var typeIdStr = $"{typeof(TRealmEntity).Name} {{ Id = {id} }}";
            throw new DependencyNotFoundException($"{{ {typeIdStr} }} not found in both new data and existing database.");
        }

        public void Dispose()
        {
            _cache.Clear();
        }

        /// <summary>
        /// Replaces any existing entry, so the latest entity given for an id wins.
        /// </summary>
        public void AddToLocalCache(string id, TRealmEntity entity)
        {
            if (_cache.ContainsKey(id))
            {
                _cache.Remove(id);
            }

            _cache.Add(id, entity);
        }
    }
}

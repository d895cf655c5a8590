/*
 * Hands out one resolver per entity type over a shared Realm, keyed by the entity's Type. Repeated
 * requests for the same type reuse the same resolver and its entity cache. Disposing disposes
 * every resolver it created and detaches the Realm.
 */
using Data.RealmDatabase.Model;
using Realms;
using System;
using System.Collections.Generic;

namespace Business.Implementation.Synchronization
{
    internal class RealmResolverProvider : IRealmResolverProvider, IDisposable
    {
        private Realm _realm;
        private IDictionary<Type, object> _resolverCache;

        public RealmResolverProvider(Realm realm)
        {
            _realm = realm;
            _resolverCache = new Dictionary<Type, object>();
        }

        public IRealmResolver<TRealmEntity> GetResolver<TRealmEntity>() where TRealmEntity : class, IRealmObject, IRealmEntity
        {
            // After Dispose the Realm is null, so any later request throws.
            if(_realm == null)
            {
                throw new Exception();
            }
            
            if(_resolverCache.TryGetValue(typeof(TRealmEntity), out object resolverObject))
            {
                if(resolverObject is IRealmResolver<TRealmEntity> resolver)
                {
                    return resolver;
                }
            }
            
            IRealmResolver<TRealmEntity> realmResolver = new RealmResolver<TRealmEntity>(_realm);
            _resolverCache.Add(typeof(TRealmEntity), realmResolver);

            return realmResolver;
        }

        public void Dispose()
        {
            // Each resolver's Dispose clears its entity cache; entries that are not IDisposable
            // are skipped.
            foreach (object resolverObject in _resolverCache.Values)
            {
                (resolverObject as IDisposable)?.Dispose();
            }

            _resolverCache.Clear();
            _realm = null;
        }
    }
}

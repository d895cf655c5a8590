/*
 * Hands out one Realm service per database path. The first request for a path creates it through
 * the factory, later requests share it, and a RealmService found closed is replaced by a new one.
 * The lock makes lookup and creation one step, so two threads asking for the same path get the
 * same service.
 */
using System;
using System.Collections.Generic;
using Realms;

namespace Data.RealmDatabase.Service.Realm
{
    public class RealmServiceProvider : IRealmServiceProvider
    {
        private readonly Func<RealmConfiguration, IRealmService> _realmServiceFactory;
        private readonly Dictionary<string, IRealmService> _realmServices = new Dictionary<string, IRealmService>();

        public RealmServiceProvider(Func<RealmConfiguration, IRealmService> realmServiceFactory)
        {
            _realmServiceFactory = realmServiceFactory;
        }

        public IRealmService GetRealmService(RealmConfiguration realmConfiguration)
        {
            lock (_realmServices)
            {
                if (!_realmServices.TryGetValue(realmConfiguration.DatabasePath, out var realmService)
                    || (realmService as RealmService)?.IsClosed == true)
                {
                    _realmServices[realmConfiguration.DatabasePath] = realmService = _realmServiceFactory(realmConfiguration);
                }

                return realmService;
            }
        }
    }
}

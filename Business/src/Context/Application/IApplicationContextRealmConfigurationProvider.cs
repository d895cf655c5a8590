/*
 * Adds a parameterless Realm configuration lookup for the application context, beside the
 * inherited path-based one.
 */
using Realms;

namespace Business.Context.Application
{
    internal interface IApplicationContextRealmConfigurationProvider : IRealmConfigurationProvider
    {
        RealmConfiguration GetRealmConfiguration();
    }
}

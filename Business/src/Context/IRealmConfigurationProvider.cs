/*
 * Returns a Realm configuration for a database file given by its path.
 */
using Realms;

namespace Business.Context
{
    public interface IRealmConfigurationProvider
    {
        RealmConfiguration GetRealmConfiguration(string dbPath);
    }
}

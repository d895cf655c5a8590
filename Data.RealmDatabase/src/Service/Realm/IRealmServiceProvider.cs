using Realms;

namespace Data.RealmDatabase.Service.Realm
{
    /// <summary>
    /// Hands out the service of each database.
    /// </summary>
    public interface IRealmServiceProvider
    {
        /// <summary>
        /// The open service of the database at the configuration's path, or a new one.
        /// </summary>
        IRealmService GetRealmService(RealmConfiguration realmConfiguration);
    }
}

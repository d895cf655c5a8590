/*
 * Adds a per-user Realm configuration lookup beside the inherited path-based one.
 */
using Business.Contract.Model.User;
using Realms;

namespace Business.Context.User
{
    internal interface IUserContextRealmConfigurationProvider : IRealmConfigurationProvider
    {
        RealmConfiguration GetRealmConfiguration(IUser user);
    }
}

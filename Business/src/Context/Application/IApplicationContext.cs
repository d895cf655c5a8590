/*
 * Exposes application-wide state: a settable last-logged-in user and a Realm service.
 */
using Business.Contract.Model.User;
using Data.RealmDatabase.Service.Realm;

namespace Business.Context.Application
{
    internal interface IApplicationContext
    {
        IUser LastLoggedInUser { get; set; }

        IRealmService RealmService { get; }
    }
}

/*
 * Pairs a user with the Realm service belonging to that user's context.
 */
using Business.Contract.Model.User;
using Data.RealmDatabase.Service.Realm;

namespace Business.Context.User
{
    internal interface IUserContext
    {
        IUser User { get; }

        IRealmService RealmService { get; }
    }
}

/*
 * Returns the user context for a given user.
 */
using Business.Contract.Model.User;

namespace Business.Context.User
{
    internal interface IUserContextProvider
    {
        IUserContext GetUserContext(IUser user);
    }
}

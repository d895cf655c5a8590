/*
 * Gives an extended resource description for a Realm object, either from the object alone or with
 * a user and project supplied.
 */
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Realms;

namespace Business.Resource
{
    internal interface IRealmEntityResourceIdentifier
    {
        IExtendedResourceDescription GetResourceDescription(IRealmObject entity);

        IExtendedResourceDescription GetResourceDescription(IRealmObject entity, IUser user, IProject project);
    }
}

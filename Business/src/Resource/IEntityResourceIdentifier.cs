/*
 * Gives the resource description of a business entity, either from the entity alone or with a user
 * and project supplied. The returned extended description adds an IsPresetResource flag to
 * IResourceDescription.
 */
using Business.Contract.Model;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Contract.Service.Resource;
using Common.Contract;

namespace Business.Resource
{
    internal interface IEntityResourceIdentifier
    {
        IExtendedResourceDescription GetResourceDescription(IEntity entity);

        IExtendedResourceDescription GetResourceDescription(IEntity entity, IUser user, IProject project);
    }

    public interface IExtendedResourceDescription : IResourceDescription
    {
        bool IsPresetResource { get; }
    }
}

/*
 * Builds an extended resource description from a resource type, a raw resource id string, a file
 * format, the user and the project.
 */
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Contract.Service.Resource;
using Common.Contract;

namespace Business.Resource
{
    internal interface IResourceDescriptionProvider
    {
        IExtendedResourceDescription GetResourceDescription(
            ResourceType resourceType,
            string rawResourceId,
            FileFormatType fileFormat,
            IUser user,
            IProject project
        );
    }
}

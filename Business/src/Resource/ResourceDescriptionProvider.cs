/*
 * Builds a resource description by copying raw request values into a new description object.
 */
using Business.Contract.Service.Resource;
using Common.Contract;

namespace Business.Resource
{
    internal class ResourceDescriptionProvider : IResourceDescriptionProvider
    {
        public IExtendedResourceDescription GetResourceDescription(ResourceType resourceType, string rawResourceId,
            FileFormatType fileFormat, Contract.Model.User.IUser user, Contract.Model.Project.IProject project)
        {
            // A null or empty id yields null instead of a description, so callers must handle a
            // missing result.
            if (string.IsNullOrEmpty(rawResourceId))
            {
                return null;
            }

            // IsPresetResource is true only for ResourceType.PresetImage; any other type leaves it
            // false.
            return new ExtendedResourceDescription
            {
                ResourceId = rawResourceId,
                ResourceFormatType = fileFormat,
                Project = project,
                User = user,
                IsPresetResource = resourceType == ResourceType.PresetImage,
                ResourceType = resourceType
            };
        }
    }
}

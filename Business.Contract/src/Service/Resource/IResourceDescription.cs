/*
 * Identifies one resource by project, user, identifier, resource type and file format.
 * IResourceService takes it to test, open or delete that resource.
 */
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Common.Contract;

namespace Business.Contract.Service.Resource
{
    public interface IResourceDescription
    {
        IProject Project { get; }

        IUser User { get; }

        string ResourceId { get; }

        ResourceType ResourceType { get; }

        FileFormatType ResourceFormatType { get; }
    }
}

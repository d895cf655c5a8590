/*
 * Mutable data holder for one resource's project, user, id, file format and type, plus a preset
 * flag that the description provider derives from the type.
 */
using Business.Contract.Service.Resource;
using Common.Contract;

namespace Business.Resource
{
    internal class ExtendedResourceDescription : IExtendedResourceDescription
    {
        public Contract.Model.Project.IProject Project { get; set; }
        public Contract.Model.User.IUser User { get; set; }
        public string ResourceId { get; set; }
        public FileFormatType ResourceFormatType { get; set; }
        public bool IsPresetResource { get; set; }
        public ResourceType ResourceType { get; set; }
    }
}

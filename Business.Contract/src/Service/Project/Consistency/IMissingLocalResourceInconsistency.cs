/*
 * Inconsistency that names a resource by identifier. Its ResourceType is nullable and may be
 * absent.
 */
using Business.Contract.Service.Resource;

namespace Business.Contract.Service.Project.Consistency
{
    public interface IMissingLocalResourceInconsistency : IInconsistencyWithMetaData
    {
        string ResourceId { get; }

        ResourceType? ResourceType { get; }
    }
}

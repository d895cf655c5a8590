/*
 * Projection states and what started a projection. The zero defaults are InProgress and Unknown.
 */
using Business.Contract.Model.Project;

namespace Business.Contract.Service.Projection
{
    public enum ProjectionStatus
    {
        InProgress,
        Done,
        Failed
    }

    public enum ProjectionInitiator
    {
        Unknown,
        ProjectSynchronization,
        ExplicitRequest,
        StorageMigration
    }
}

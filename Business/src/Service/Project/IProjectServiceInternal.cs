/*
 * Extends the project service with asynchronous access to project status aggregates, either for
 * all projects or for a single one.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Service.Project;

namespace Business.Service.Project
{
    using Contract.Model.Project;

    internal interface IProjectServiceInternal : IProjectService
    {
        Task<IEnumerable<IProjectStatusAggregate>> GetAllProjectStatusAggregatesAsync();

        Task<IProjectStatusAggregate>              GetProjectStatusAggregateAsync(IProject project);
    }
}

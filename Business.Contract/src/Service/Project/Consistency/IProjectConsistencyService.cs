/*
 * Collects the inconsistencies of one project for one user as a read-only list. Each has a group
 * and a severity.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;

namespace Business.Contract.Service.Project.Consistency
{
    public interface IProjectConsistencyService
    {
        Task<IReadOnlyList<IInconsistency>> CollectProjectInconsitenciesAsync(IUser user, IProject project);
    }
}

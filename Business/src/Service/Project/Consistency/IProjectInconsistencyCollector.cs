/*
 * Collects the inconsistencies found in a project for a user, asynchronously, and returns them as
 * a sequence of inconsistency objects.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Contract.Service.Project.Consistency;

namespace Business.Service.Project.Consistency
{
    internal interface IProjectInconsistencyCollector
    {
        Task<IEnumerable<IInconsistency>> CollectProjectInconsitenciesAsync(
            IUser user,
            IProject project
        );
    }
}

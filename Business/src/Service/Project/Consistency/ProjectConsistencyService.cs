/*
 * Gathers project inconsistencies by running every registered collector for the same user and
 * project at the same time, then merging all their findings into one flat list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Project;
using Business.Contract.Service.Project.Consistency;
using Common.Extension;

namespace Business.Service.Project.Consistency
{
    internal class ProjectConsistencyService : IProjectConsistencyService
    {
        private readonly IList<IProjectInconsistencyCollector> _projectInconsistencyCollectors;

        public ProjectConsistencyService(IEnumerable<IProjectInconsistencyCollector> projectInconsistencyCollectors)
        {
            projectInconsistencyCollectors.AssertNotNull(nameof(projectInconsistencyCollectors));

            // Copied into a list once, so the injected sequence is enumerated only at
            // construction.
            _projectInconsistencyCollectors = projectInconsistencyCollectors.ToList();
        }

        public async Task<IReadOnlyList<IInconsistency>> CollectProjectInconsitenciesAsync(Contract.Model.User.IUser user, IProject project)
        {
            // Task.WhenAll keeps collector order, so findings are grouped by collector in
            // registration order. With no collectors the result is an empty list, and a failing
            // collector makes the await throw.
            return (await Task.WhenAll(
                _projectInconsistencyCollectors.Select(
                    c => c.CollectProjectInconsitenciesAsync(user, project))))
                .SelectMany(x => x)
                .ToList();
        }
    }
}

/*
 * Summarizes the inconsistencies of the current project for the logged-in user as a
 * "CurrentProjectInconsistencies" metadata entry. It returns "None" at once when either the user
 * or the project is absent. When the consistency service finds nothing, it returns a fixed
 * message. Otherwise it counts the inconsistencies per group name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.User;
using Business.Contract.Model.Project;
using Business.Contract.Service.Project.Consistency;
using Common.Extension;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.Provider.MetaData
{
    using MetaData = global::Presentation.Contract.Provider.MetaData;

    internal class CurrentProjectInconsistencyMetaDataCollector : IMetaDataCollector
    {
        private readonly IUserManager _userManager;
        private readonly IProjectManager _projectManager;
        private readonly IProjectConsistencyService _projectConsistencyService;

        public CurrentProjectInconsistencyMetaDataCollector(IUserManager userManager, IProjectManager projectManager, IProjectConsistencyService projectConsistencyService)
        {
            userManager.AssertNotNull(nameof(userManager));
            projectManager.AssertNotNull(nameof(projectManager));
            projectConsistencyService.AssertNotNull(nameof(projectConsistencyService));

            _userManager = userManager;
            _projectManager = projectManager;
            _projectConsistencyService = projectConsistencyService;
        }

        public async Task<MetaData> CollectMetaDataAsync()
        {
            IUser user = _userManager.LoggedInUser;
            IProject project = _projectManager.CurrentProject;

            string metaName = "CurrentProjectInconsistencies";
            // The consistency check needs both values, so the service is only called when a user
            // is logged in and a project is open.
            if (user == null || project == null)
            {
                return new MetaData(metaName, "None");
            }

            IReadOnlyList<IInconsistency> inconsistencies = await _projectConsistencyService.CollectProjectInconsitenciesAsync(user, project);

            if (!inconsistencies.Any())
            {
                return new MetaData(metaName, "No inconsistency detected");
            }

            // Groups by each inconsistency's group name and formats the count of each group. For
            // example, three items in group "A" and one in group "B" give {"A": "Count 3", "B":
            // "Count 1"}. GroupBy has already merged equal names, so ToDictionary sees each key
            // once.
            var attributes = inconsistencies.GroupBy(i => i.Group.Name).ToDictionary(g => g.Key, g => $"Count {g.Count()}");

            return new MetaData(metaName, attributes);
        }
    }
}

/*
 * Reads and writes the installation info kept on the project context for a given user and project.
 * The context comes from the injected provider, and nothing is stored in this service itself.
 */
using Business.Contract.Model.Installation;
using Business.Contract.Service.Installation;
using Business.Context.Project;
using Common.Extension;
using System.Threading.Tasks;

namespace Business.Service.Installation
{
    internal class InstallationInfoService : IInstallationInfoService
    {
        private readonly IProjectContextProvider _projectContextProvider;

        public InstallationInfoService(IProjectContextProvider projectContextProvider)
        {
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));

            _projectContextProvider = projectContextProvider;
        }

        public Task<IInstallationInfo> GetRegisteredInstallationInfoAsync(Contract.Model.User.IUser user, Contract.Model.Project.IProject project)
        {
            // The lookup runs synchronously on the caller's thread, and the returned task is
            // already completed.
            return Task.FromResult(_projectContextProvider.GetProjectContext(user, project).InstallationInfo);
        }

        public Task MarkInstallationInfoAsRegisteredAsync(Contract.Model.User.IUser user, Contract.Model.Project.IProject project, IInstallationInfo installationInfo)
        {
            // The assignment runs on a thread-pool thread, so callers must await this task before
            // a read through GetRegisteredInstallationInfoAsync is guaranteed to see the new
            // value.
            return Task.Run(() =>
            {
                _projectContextProvider.GetProjectContext(user, project).InstallationInfo = installationInfo;
            });
        }
    }
}

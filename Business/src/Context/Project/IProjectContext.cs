/*
 * Bundles, for one user and project, the project's installation info, a resource service and three
 * separate Realm services. InstallationInfo is the only settable member. The context is
 * disposable, so its holder must release it when finished.
 */
using System;
using System.Threading.Tasks;
using Business.Contract.Model.Installation;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Contract.Service.Resource;
using Data.RealmDatabase.Service.Realm;

namespace Business.Context.Project
{
    internal interface IProjectContext : IDisposable
    {
        IUser User { get; }

        IProject Project { get; }

        IInstallationInfo InstallationInfo { get; set; }

        /// <summary>
        /// There are three Realm services, one each for project data, metadata and projection, so
        /// callers choose the store explicitly.
        /// </summary>
        IRealmService ProjectRealmService { get; }

        IRealmService ProjectMetaDataRealmService { get; }

        IRealmService ProjectProjectionRealmService { get; }

        IResourceService ResourceService { get; }

        Task DeleteProjectAsync();
    }
}

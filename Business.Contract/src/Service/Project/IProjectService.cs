/*
 * Observes projects with their local data and participation status, and counts unsynchronized
 * changes. It also deletes, restores and refreshes project data asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Project;
using Business.Contract.Model.Viewer;

namespace Business.Contract.Service.Project
{
    public interface IProjectService
    {
        /// <summary>
        /// Each emission is the whole project list as status aggregates.
        /// </summary>
        IObservable<IEnumerable<IProjectStatusAggregate>> ObserveProjects();

        IObservable<IProjectStatusAggregate> ObserveProject(IProject project);

        /// <summary>
        /// Emits the count of changes not yet synchronized for this project as an integer stream.
        /// </summary>
        IObservable<int> ObserveUnsynchronizedChanges(IProject project);

        /// <summary>
        /// The result is a nullable struct, so a project can lack last synchronization info.
        /// </summary>
        Task<ProjectLastSynchronizationInfo?> GetLastSynchronizationInfoAsync(IProject project);

        Task LocallyDeleteProjectAsync(IProject project);

        Task DeleteUnsyncedProjectDataAsync(IProject project);

        Task RestoreProjectAsync(IProject project);

        Task RefreshProjectsAsync();
    }
}

/*
 * Prepares a project for synchronization. It marks the context's handle as started and deletes the
 * project when its local data was never downloaded. It then restores a valid backup if one exists,
 * discards the backup, and takes a new backup when the project had local data. The progress step
 * on the handle switches to Restore and CreateBackup as those stages run. The library's project
 * argument is used only for logging, and all work uses the business project from the context.
 */
using Business.Contract.Model.Project;
using Business.Contract.Service.Project;
using Business.Implementation.Synchronization.Context;
using Business.Service.Project;
using Business.Service.Project.Recovery;
using Business.Service.Project.Synchronization;
using Common.Contract.Logger;
using Common.Extension;
using JetBrains.Annotations;
using System.Threading.Tasks;
using TalreRen.RDrive.Synchronization.Contract;
using IProject = Business.Contract.Model.Project.IProject;

namespace Business.Implementation.Synchronization
{
    internal class SynchronizationInitializer : ISynchronizationInitializer
    {
        [NotNull] private readonly ILogger _logger;
        [NotNull] private readonly IProjectServiceInternal _projectService;
        [NotNull] private readonly IProjectRecoveryService _projectRecoveryService;
        [NotNull] private readonly IRealmSynchronizationContext _realmSynchronizationContext;

        public SynchronizationInitializer(
            [NotNull] ILogger logger,
            [NotNull] IProjectServiceInternal projectService,
            [NotNull] IProjectRecoveryService projectRecoveryService,
            [NotNull] IRealmSynchronizationContext realmSynchronizationContext)
        {
            _logger = logger.AssertNotNull(nameof(logger));
            _projectService = projectService.AssertNotNull(nameof(projectService));
            _projectRecoveryService = projectRecoveryService.AssertNotNull(nameof(projectRecoveryService));
            _realmSynchronizationContext = realmSynchronizationContext.AssertNotNull(nameof(realmSynchronizationContext));
        }

        public async Task InitializeAsync(TalreRen.RDrive.Synchronization.Contract.IProject @_)
        {
            _logger.Debug($"Initializing sync for project {@_.Code}");

            IProject project = _realmSynchronizationContext.Project;
            SynchronizationHandle synchronizationHandle = _realmSynchronizationContext.SynchronizationHandle;
            // Called before the status lookup or any recovery step, so the handle is marked
            // started even if a later step throws.
            synchronizationHandle.Starts();

            IProjectStatusAggregate projectStatusAggregate = await _projectService.GetProjectStatusAggregateAsync(project);

            if (projectStatusAggregate.LocalDataStatus == ProjectLocalDataStatus.NotDownloaded)
            {
                // The project context is disposed by the using declaration when the if block ends,
                // after the deletion has completed.
                using var projectContext = _realmSynchronizationContext.GetProjectContext();
                await projectContext.DeleteProjectAsync();
            }

            if (_projectRecoveryService.HasValidBackup(project))
            {
                _logger.Debug($"Restoring backup for project {project}");
                synchronizationHandle.SynchronizationProgressImpl.SetSpecificSynchronizationStep(Business.Contract.Service.Project.Synchronization.SynchronizationStepType.Restore);

                _projectRecoveryService.RestoreProjectFromBackup(project);
            }

            // Runs unconditionally, so no backup carries over into the new run; a valid one has
            // already been restored above.
            _projectRecoveryService.DeleteBackupOfProject(project);

            // Uses the status read before deletion and restore, so a project that was
            // NotDownloaded gets no new backup even after a backup was restored into it.
            if (projectStatusAggregate.LocalDataStatus != ProjectLocalDataStatus.NotDownloaded)
            {
                _logger.Debug($"Creating backup for project {project}");
                synchronizationHandle.SynchronizationProgressImpl.MoveToNextStep(Business.Contract.Service.Project.Synchronization.SynchronizationStepType.CreateBackup);

                _projectRecoveryService.CreateBackupOfProject(project);
            }
        }
    }
}

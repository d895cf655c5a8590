/*
 * Coordinates project backups for the current user. It creates a backup through a creator built
 * for the project's context, deletes the backup directory, reports whether a complete backup
 * exists, and restores from it. A backup counts as valid only when both the backup directory and
 * its marker file exist. A restore first checks this, then disposes the open project context, then
 * obtains a context again and hands it to a restorer. A project is reported healthy exactly when
 * it has no valid backup, so deleting the backup is what makes a project count as healthy again.
 */
using System;
using System.IO;
using Business.Contract.Manager;
using Business.Context.Project;
using Common.Contract.Logger;

namespace Business.Service.Project.Recovery
{
    internal class ProjectRecoveryService : IProjectRecoveryService
    {
        private readonly ILogger _logger;
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IProjectContextProvider _projectContextProvider;
        private readonly IProjectBackupComponentPathProvider _projectBackupComponentPathProvider;
        private readonly ProjectBackupCreatorFactory _projectBackupCreatorFactory;
        private readonly ProjectRestorerFactory _projectRestorerFactory;

        public ProjectRecoveryService(
            ILogger logger,
            IBusinessContextManager businessContextManager,
            IProjectContextProvider projectContextProvider,
            IProjectBackupComponentPathProvider projectBackupComponentPathProvider,
            ProjectBackupCreatorFactory projectBackupCreatorFactory,
            ProjectRestorerFactory projectRestorerFactory)
        {
            _logger = logger;
            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;
            _projectBackupComponentPathProvider = projectBackupComponentPathProvider;
            _projectBackupCreatorFactory = projectBackupCreatorFactory;
            _projectRestorerFactory = projectRestorerFactory;
        }

        /// <summary>
        /// These factory delegates build a creator or a restorer bound to one project context, once
        /// per operation.
        /// </summary>
        public delegate IProjectBackupCreator ProjectBackupCreatorFactory(IProjectContext projectContext);

        public delegate IProjectRestorer ProjectRestorerFactory(IProjectContext projectContext);

        private Contract.Model.User.IUser CurrentUser => _businessContextManager.CurrentUser;

        public void CreateBackupOfProject(Contract.Model.Project.IProject project)
        {
            _logger.Debug($"Create backup of project {project}");

            IProjectContext projectContext = GetProjectContext(project);

            // A new creator is built on each call, and it throws if a backup directory already
            // exists.
            _projectBackupCreatorFactory(projectContext)
                .CreateBackup();
        }

        public void DeleteBackupOfProject(Contract.Model.Project.IProject project)
        {
            _logger.Debug($"Delete backup of project {project}");

            string backupDirectoryPath = _projectBackupComponentPathProvider.GetBackupDirectoryPath(project);
            // A missing backup directory makes this a no-op. Otherwise the directory is removed
            // recursively, together with its archive and marker.
            if (Directory.Exists(backupDirectoryPath))
            {
                Directory.Delete(backupDirectoryPath, true);
            }
        }

        public void RestoreProjectFromBackup(Contract.Model.Project.IProject project)
        {
            _logger.Debug($"Restore from backup of project {project}");

            // Validation runs before anything is closed, so an invalid backup leaves the open
            // project context untouched.
            ValidateBackup(project);

            // The existing context is disposed before a context is requested again, so the
            // restorer gets the context returned after disposal, not the one that was open.
            CloseExistingProjectContext(project);

            IProjectContext projectContext = GetProjectContext(project);
            _projectRestorerFactory(projectContext)
                .RestoreFromBackup();
        }

        public bool HasValidBackup(Contract.Model.Project.IProject project)
        {
            // Both checks are needed. A backup that threw midway leaves the directory without a
            // marker, and such a backup is not valid.
            bool backupExists = BackupExists(project);
            bool backupHasValidMarker = BackupHasValidMarker(project);

            return backupExists && backupHasValidMarker;
        }

        public bool IsProjectHealthy(Contract.Model.Project.IProject project)
        {
            // Example: once CreateBackupOfProject completes, HasValidBackup is true and the
            // project reports unhealthy until DeleteBackupOfProject removes the directory.
            return !HasValidBackup(project);
        }

        private void ValidateBackup(Contract.Model.Project.IProject project)
        {
            if (!BackupExists(project))
            {
                throw new Exception("Backup doesn't exist.");
            }
            if (!BackupHasValidMarker(project))
            {
                throw new Exception("Backup doesn't seem valid.");
            }
        }

        private void CloseExistingProjectContext(Contract.Model.Project.IProject project)
        {
            _projectContextProvider.DisposeProjectContext(CurrentUser, project);
        }

        private bool BackupExists(Contract.Model.Project.IProject project)
        {
            return Directory.Exists(_projectBackupComponentPathProvider.GetBackupDirectoryPath(project));
        }

        private bool BackupHasValidMarker(Contract.Model.Project.IProject project)
        {
            return File.Exists(_projectBackupComponentPathProvider.GetValidBackupMarkerFilePath(project));
        }

        private IProjectContext GetProjectContext(Contract.Model.Project.IProject project)
        {
            return _projectContextProvider.GetProjectContext(CurrentUser, project);
        }
    }
}

/*
 * Writes a backup of one project's context. It creates a fresh backup directory, zips the project
 * database, the optional projection database and the permission and automation rule files into the
 * data archive, and then drops an empty marker file. The user and project come from the project
 * context passed in, while every location comes from the path providers. The marker is written
 * only after the archive has been closed, so it exists only when every earlier step finished
 * without throwing.
 */
using System.IO;
using System.IO.Compression;
using Business.Context.Project;
using Business.Service.AutomationRule;
using Business.Service.Permission;

namespace Business.Service.Project.Recovery
{
    internal class ProjectBackupCreator : IProjectBackupCreator
    {
        private readonly IProjectContext _projectContext;
        private readonly IProjectBackupComponentPathProvider _projectBackupComponentPathProvider;
        private readonly IProjectContextDatabaseFilePathProvider _projectContextDatabaseFilePathProvider;
        private readonly IAutomationRuleStorageFilePathProvider _automationRuleStorageFilePathProvider;
        private readonly IPermissionRuleStorageFilePathProvider _permissionRuleStorageFilePathProvider;

        public ProjectBackupCreator(
            IProjectContext projectContext,
            IProjectBackupComponentPathProvider projectBackupComponentPathProvider,
            IProjectContextDatabaseFilePathProvider projectContextDatabaseFilePathProvider,
            IAutomationRuleStorageFilePathProvider automationRuleStorageFilePathProvider,
            IPermissionRuleStorageFilePathProvider permissionRuleStorageFilePathProvider)
        {
            _projectContext = projectContext;
            _projectBackupComponentPathProvider = projectBackupComponentPathProvider;
            _projectContextDatabaseFilePathProvider = projectContextDatabaseFilePathProvider;
            _automationRuleStorageFilePathProvider = automationRuleStorageFilePathProvider;
            _permissionRuleStorageFilePathProvider = permissionRuleStorageFilePathProvider;
        }

        private Contract.Model.User.IUser TargetProjectUser => _projectContext.User;
        private Contract.Model.Project.IProject TargetProject => _projectContext.Project;

        /// <summary>
        /// Order matters here. The directory must exist before the archive file is created inside
        /// it, and the using block disposes the archive, writing it out, before the marker is
        /// created.
        /// </summary>
        public void CreateBackup()
        {
            CreateBackupDirectory();

            using (ZipArchive dataArchive = CreateDataArchiveFile())
            {
                CopyRealmDatabaseToDataArchive(dataArchive);
                CopyRulesToDataArchive(dataArchive);
            }

            CreateValidBackupMarker();
        }

        /// <summary>
        /// An existing backup directory is never reused, so an older backup is never mixed with a
        /// new one; the old backup has to be deleted before a new one can be created.
        /// </summary>
        private void CreateBackupDirectory()
        {
            string backupDirectoryPath = _projectBackupComponentPathProvider.GetBackupDirectoryPath(TargetProject);

            if (Directory.Exists(backupDirectoryPath))
            {
                throw new System.Exception("Backup directory already exists.");
            }

            Directory.CreateDirectory(backupDirectoryPath);
        }

        private ZipArchive CreateDataArchiveFile()
        {
            string dataArchivePath = _projectBackupComponentPathProvider.GetDataArchiveFilePath(TargetProject);

            // File.Create creates the file or truncates it. The archive owns the stream and closes
            // it when the archive is disposed.
            return new ZipArchive(File.Create(dataArchivePath), ZipArchiveMode.Create);
        }

        private void CopyRealmDatabaseToDataArchive(ZipArchive dataArchive)
        {
            string databaseFilePath = _projectContextDatabaseFilePathProvider.GetProjectDatabaseFilePath(_projectContext.User, _projectContext.Project);
            string databaseEntryName = _projectBackupComponentPathProvider.DataArchiveDatabaseEntryName;

            // The main database is always copied. CreateEntryFromFile stores it under the fixed
            // entry name, not under its own file name.
            dataArchive.CreateEntryFromFile(databaseFilePath, databaseEntryName);

            string projectionDatabaseFilePath = _projectContextDatabaseFilePathProvider.GetProjectProjectionDatabaseFilePath(_projectContext.User, _projectContext.Project);
            // The projection database may not exist, so it is archived only when it is present;
            // the restorer checks for this entry before extracting it.
            if (File.Exists(projectionDatabaseFilePath))
            {
                string projectionDatabaseEntryName = _projectBackupComponentPathProvider.DataArchiveProjectionDatabaseEntryName;

                dataArchive.CreateEntryFromFile(projectionDatabaseFilePath, projectionDatabaseEntryName);
            }
        }

        private void CopyRulesToDataArchive(ZipArchive dataArchive)
        {
            string permissionRulesFilePath = _permissionRuleStorageFilePathProvider.GetFilePath(TargetProjectUser, TargetProject);
            string automationRulesFilePath = _automationRuleStorageFilePathProvider.GetFilePath(TargetProjectUser, TargetProject);

            string permissionRulesEntryName = _projectBackupComponentPathProvider.DataArchivePermissionRulesEntryName;
            string automationRulesEntryName = _projectBackupComponentPathProvider.DataArchiveAutomationRulesEntryName;

            // Both rule files are copied unconditionally.
            dataArchive.CreateEntryFromFile(permissionRulesFilePath, permissionRulesEntryName);
            dataArchive.CreateEntryFromFile(automationRulesFilePath, automationRulesEntryName);
        }

        private void CreateValidBackupMarker()
        {
            // Creates an empty file and closes its handle at once; later checks look only at
            // whether the file exists.
            File.Create(_projectBackupComponentPathProvider.GetValidBackupMarkerFilePath(TargetProject)).Dispose();
        }
    }
}

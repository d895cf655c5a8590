/*
 * Builds the file-system locations of a project backup, all nested under the current user's
 * project context directory: a backup directory, a zip data archive inside it, and an empty marker
 * file that flags the backup as complete. It also names the entries stored in the archive, so the
 * code that writes it and the code that reads it agree. For a context directory "/ctx", the backup
 * directory is "/ctx/ProjectBackup", the archive is "/ctx/ProjectBackup/Data" and the marker is
 * "/ctx/ProjectBackup/ValidBackup".
 */
using System.IO;
using Business.Contract.Manager;
using Business.Contract.Model.Project;
using Business.Delegate;

namespace Business.Service.Project.Recovery
{
    internal class ProjectBackupComponentPathProvider : IProjectBackupComponentPathProvider
    {
        private const string _dataArchiveFileName = "Data";
        private const string _backupDirectoryName = "ProjectBackup";
        private const string _validBackupMarkerFileName = "ValidBackup";

        private readonly IBusinessContextManager _businessContextManager;
        private readonly IBusinessFilePathDelegate _businessFilePathDelegate;

        public ProjectBackupComponentPathProvider(
            IBusinessContextManager businessContextManager,
            IBusinessFilePathDelegate businessFilePathDelegate)
        {
            _businessContextManager = businessContextManager;
            _businessFilePathDelegate = businessFilePathDelegate;
        }

        /// <summary>
        /// Read on every call, so the paths follow whichever user is current at that moment.
        /// </summary>
        private Contract.Model.User.IUser CurrentUser => _businessContextManager.CurrentUser;

        /// <summary>
        /// These entry names are used unchanged both when the archive is created and when it is
        /// extracted. Renaming one means archives written with the old name are no longer found
        /// under it.
        /// </summary>
        public string DataArchiveDatabaseEntryName => "Database";

        public string DataArchiveProjectionDatabaseEntryName => "ProjectionDatabase";

        public string DataArchiveAutomationRulesEntryName => "AutomationRules";

        public string DataArchivePermissionRulesEntryName => "PermissionRules";

        public string GetBackupDirectoryPath(IProject project)
        {
            return Path.Combine(GetProjectContextDirectoryPath(project), _backupDirectoryName);
        }

        public string GetDataArchiveFilePath(IProject project)
        {
            return GetFilePathInBackupDirectory(project, _dataArchiveFileName);
        }

        public string GetValidBackupMarkerFilePath(IProject project)
        {
            return GetFilePathInBackupDirectory(project, _validBackupMarkerFileName);
        }

        private string GetFilePathInBackupDirectory(IProject project, string fileName)
        {
            return Path.Combine(GetBackupDirectoryPath(project), fileName);
        }

        private string GetProjectContextDirectoryPath(IProject project)
        {
            return _businessFilePathDelegate.GetProjectContextDirectoryPath(CurrentUser, project);
        }
    }
}

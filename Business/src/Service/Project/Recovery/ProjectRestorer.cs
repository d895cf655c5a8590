/*
 * Restores a project's files from the backup data archive. It opens the archive read-only,
 * replaces the project database and, when one was archived, the projection database, and then
 * overwrites the permission and automation rule files. Locations and entry names come from the
 * same providers the backup creator uses, so both sides refer to the same paths and entries. The
 * archive and the marker are left in place, so the backup still counts as valid after a restore
 * until it is deleted.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Business.Context.Project;
using Business.Service.AutomationRule;
using Business.Service.Permission;

namespace Business.Service.Project.Recovery
{
    internal class ProjectRestorer : IProjectRestorer
    {
        private readonly IProjectContext _projectContext;
        private readonly IProjectContextDatabaseFilePathProvider _projectContextDatabaseFilePathProvider;
        private readonly IProjectBackupComponentPathProvider _projectBackupComponentPathProvider;
        private readonly IPermissionRuleStorageFilePathProvider _permissionRuleStorageFilePathProvider;
        private readonly IAutomationRuleStorageFilePathProvider _automationRuleStorageFilePathProvider;

        public ProjectRestorer(
            IProjectContext projectContext,
            IProjectContextDatabaseFilePathProvider projectContextDatabaseFilePathProvider,
            IProjectBackupComponentPathProvider projectBackupComponentPathProvider,
            IPermissionRuleStorageFilePathProvider permissionRuleStorageFilePathProvider,
            IAutomationRuleStorageFilePathProvider automationRuleStorageFilePathProvider)
        {
            _projectContext = projectContext;
            _projectContextDatabaseFilePathProvider = projectContextDatabaseFilePathProvider;
            _projectBackupComponentPathProvider = projectBackupComponentPathProvider;
            _permissionRuleStorageFilePathProvider = permissionRuleStorageFilePathProvider;
            _automationRuleStorageFilePathProvider = automationRuleStorageFilePathProvider;
        }

        private Contract.Model.User.IUser TargetProjectUser => _projectContext.User;
        private Contract.Model.Project.IProject TargetProject => _projectContext.Project;

        public void RestoreFromBackup()
        {
            // The archive and its stream are closed when the block ends, even if an extraction
            // throws; files already extracted by then stay replaced.
            using (ZipArchive dataArchive = OpenDataArchive())
            {
                RestoreDatabaseFileFromDataArchive(dataArchive);
                RestoreRulesFromDataArchive(dataArchive);
            }
        }

        private ZipArchive OpenDataArchive()
        {
            string dataArchivePath = _projectBackupComponentPathProvider.GetDataArchiveFilePath(TargetProject);

            return new ZipArchive(File.OpenRead(dataArchivePath), ZipArchiveMode.Read);
        }

        private void RestoreDatabaseFileFromDataArchive(ZipArchive dataArchive)
        {
            string dbFilePath = _projectContextDatabaseFilePathProvider.GetProjectDatabaseFilePath(TargetProjectUser, TargetProject);
            string dbDirectory = Path.GetDirectoryName(dbFilePath);
            string dbFileName = Path.GetFileName(dbFilePath);
            // Every file in the database directory whose name starts with the database file name
            // is deleted, except the database file itself. For "p.db", a file named "p.db.lock"
            // would be removed and "p.db" kept.
            IEnumerable<string> otherDbFiles = Directory.GetFiles(dbDirectory, dbFileName + "*")
                .Where(f => f != dbFilePath);
            // Directories matching the same prefix are removed recursively, so no leftover
            // companion data of the old database stays next to the restored file.
            string[] otherDbDirs = Directory.GetDirectories(dbDirectory, dbFileName + "*");
            foreach (string otherDbFile in otherDbFiles)
            {
                File.Delete(otherDbFile);
            }
            foreach (string otherDbDir in otherDbDirs)
            {
                Directory.Delete(otherDbDir, true);
            }

            string databaseEntryName = _projectBackupComponentPathProvider.DataArchiveDatabaseEntryName;
            // ExtractToFile with overwrite set to true replaces the current database file in
            // place.
            dataArchive.GetEntry(databaseEntryName)
                .ExtractToFile(dbFilePath, true);



            string projectionDBEntryName = _projectBackupComponentPathProvider.DataArchiveProjectionDatabaseEntryName;
            // The projection database is optional in the archive. When its entry is missing, any
            // projection file already on disk is left unchanged.
            if (dataArchive.Entries.Where(e => e.Name == projectionDBEntryName).Any())
            {
                string projectionDBFilePath = _projectContextDatabaseFilePathProvider.GetProjectProjectionDatabaseFilePath(TargetProjectUser, TargetProject);

                dataArchive.GetEntry(projectionDBEntryName)
                            .ExtractToFile(projectionDBFilePath, true);
            }
        }

        private void RestoreRulesFromDataArchive(ZipArchive dataArchive)
        {
            string permissionRulesFilePath = _permissionRuleStorageFilePathProvider.GetFilePath(TargetProjectUser, TargetProject);
            string automationRulesFilePath = _automationRuleStorageFilePathProvider.GetFilePath(TargetProjectUser, TargetProject);

            string permissionRulesEntryName = _projectBackupComponentPathProvider.DataArchivePermissionRulesEntryName;
            string automationRulesEntryName = _projectBackupComponentPathProvider.DataArchiveAutomationRulesEntryName;

            // Both rule entries are always read, matching the creator, which always archives both
            // files.
            dataArchive.GetEntry(permissionRulesEntryName)
                .ExtractToFile(permissionRulesFilePath, true);

            dataArchive.GetEntry(automationRulesEntryName)
                .ExtractToFile(automationRulesFilePath, true);
        }
    }
}

/*
 * Declares the backup and restore contracts for projects. The path provider names the entries
 * inside a project's data archive for the database, projection database, automation rules and
 * permission rules. It also gives the backup directory, archive file and valid-backup marker
 * paths. The creator and restorer take no arguments, while the recovery service works per project:
 * it creates, deletes or restores a backup and checks for a valid backup or a healthy project.
 */
using System.IO.Compression;
using Business.Contract.Model.Project;
using Business.Contract.Service.Project;
using Business.Delegate;
using Business.Helper;
using ZipFile = ICSharpCode.SharpZipLib.Zip.ZipFile;

namespace Business.Service.Project.Recovery
{
    internal interface IProjectBackupComponentPathProvider
    {
        string DataArchiveDatabaseEntryName { get; }
        string DataArchiveProjectionDatabaseEntryName { get; }
        string DataArchiveAutomationRulesEntryName { get; }
        string DataArchivePermissionRulesEntryName { get; }

        string GetBackupDirectoryPath(IProject project);

        string GetDataArchiveFilePath(IProject project);

        string GetValidBackupMarkerFilePath(IProject project);
    }

    internal interface IProjectBackupCreator
    {
        void CreateBackup();
    }

    internal interface IProjectRestorer
    {
        void RestoreFromBackup();
    }

    internal interface IProjectRecoveryService
    {
        void             CreateBackupOfProject(IProject project);

        void             DeleteBackupOfProject(IProject project);

        void             RestoreProjectFromBackup(IProject project);

        bool             HasValidBackup(IProject project);

        bool             IsProjectHealthy(IProject project);
    }
}

/*
 * Upgrades on-disk data from storage version 0 to version 20 in one pass. It moves the app
 * directory into a new Data tree and moves company directories under Data/Companies. It renames
 * company, user and project directories to encrypted names, then rewrites each Realm database to a
 * new file name through a copy made with the new configuration. Last, it encrypts resource and
 * cache files. MigrateDataAsync fixes this order, and each later stage walks the directory lists
 * returned by the renaming stages, so Realm and file work happens under the new encrypted paths.
 * The two nested storage-model classes share static root paths that the constructor sets. Old
 * Realm schemas are brought forward inside the Realm migration callbacks, which also copy stored
 * string preferences into the app and project databases.
 */
using Business.Contract.Service.ContentEncryption;
using Business.Context.Application;
using Business.Context.Project;
using Business.Context.User;
using Business.Delegate;
using Business.Service.ContentEncryption;
using Business.Service.DataMigration;
using Business.Service.Storage;
using Common.Contract.Logger;
using Data.RealmDatabase.Model.Document;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Storage;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Newtonsoft.Json;
using Realms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using ProcessRealmQuery = System.Linq.IQueryable<Data.RealmDatabase.Model.Process.RealmProcess>;
using FormRealmQuery = System.Linq.IQueryable<Data.RealmDatabase.Model.Form.RealmForm>;
using IssueProfileRealmQuery = System.Linq.IQueryable<Data.RealmDatabase.Model.Issue.RealmIssueProfile>;

namespace Business.Implementation.Service.DataMigration.DataMigrator
{
    /// <summary>
    /// Takes storage version 0 straight to 20. The DataMigratorFromNTo20 classes are reached from
    /// here only through their static schema-step methods, which LegacyRealmMigration calls.
    /// </summary>
    internal class DataMigratorFrom0To20 : IDataMigrator
    {
        #region Dependencies

        private readonly ILogger _logger;
        /// <summary>
        /// Supplies the private root directory. The constructor uses it to seed both storage
        /// models, and MoveCompanyDirectoriesAndEncryptNames scans its top-level subdirectories.
        /// </summary>
        private readonly IBusinessAppPrivateDirectoryPathProviderDelegate _businessAppPrivateDirectoryPathProviderDelegate;
        /// <summary>
        /// Source of the old key/value string preferences, which the app and project Realm
        /// migration callbacks copy into the new databases.
        /// </summary>
        private readonly IBusinessAppPreferencesServiceDelegate _businessAppPreferencesServiceDelegate;
        /// <summary>
        /// Produces the encrypted directory and file names and wraps output streams for content
        /// encryption. It is also handed to two schema steps in LegacyRealmMigration.
        /// </summary>
        private readonly IContentEncryptionService _contentEncryptionService;
        private readonly IRealmEncryptionKeyProvider _realmEncryptionKeyProvider;
        /// <summary>
        /// Each of these three providers maps a database file path to a RealmConfiguration.
        /// MigrateAndEncryptRealm calls the provider once for the old path and once for the new
        /// path.
        /// </summary>
        private readonly IApplicationContextRealmConfigurationProvider _applicationContextRealmConfigurationProvider;
        private readonly IUserContextRealmConfigurationProvider _userContextRealmConfigurationProvider;
        /// <summary>
        /// Also passed into the project metadata schema step in LegacyRealmMigration.
        /// </summary>
        private readonly IProjectContextRealmConfigurationProvider _projectContextRealmConfigurationProvider;

        #endregion
        #region Constructors and Finalizer

        public DataMigratorFrom0To20(ILogger logger, IBusinessAppPrivateDirectoryPathProviderDelegate businessAppPrivateDirectoryPathProviderDelegate, IBusinessAppPreferencesServiceDelegate businessAppPreferencesServiceDelegate, IContentEncryptionService contentEncryptionService, IRealmEncryptionKeyProvider realmEncryptionKeyProvider, IApplicationContextRealmConfigurationProvider applicationContextRealmConfigurationProvider, IUserContextRealmConfigurationProvider userContextRealmConfigurationProvider, IProjectContextRealmConfigurationProvider projectContextRealmConfigurationProvider)
        {
            _logger = logger;
            _businessAppPrivateDirectoryPathProviderDelegate = businessAppPrivateDirectoryPathProviderDelegate;
            _businessAppPreferencesServiceDelegate = businessAppPreferencesServiceDelegate;
            _contentEncryptionService = contentEncryptionService;
            _realmEncryptionKeyProvider = realmEncryptionKeyProvider;
            _applicationContextRealmConfigurationProvider = applicationContextRealmConfigurationProvider;
            _userContextRealmConfigurationProvider = userContextRealmConfigurationProvider;
            _projectContextRealmConfigurationProvider = projectContextRealmConfigurationProvider;

            // Both nested models are static, so these assignments set process-wide state. Every
            // path they compute depends on this root, so it must be set before any migration
            // method runs.
            string appPrivateDirectoryPath = _businessAppPrivateDirectoryPathProviderDelegate.AppPrivateDirectoryPath;
            OldDataStorageModel.AppPrivateDirectoryPath = appPrivateDirectoryPath;
            NewDataStorageModel.AppPrivateDirectoryPath = appPrivateDirectoryPath;
        }

        #endregion
        #region IDataMigrator

        /// <summary>
        /// A fresh install with no AppGlobal directory is also treated as version 0;
        /// MigrateDataAsync then does nothing beyond creating the Data directory.
        /// </summary>
        public int FromDataStorageModelVersion => 0;

        public int ToDataStorageModelVersion => 20;

        /// <summary>
        /// The order is required. Directories are renamed first so the Realm and resource steps
        /// receive the final encrypted paths. Each Realm is migrated before the resource files in
        /// the same directory are encrypted, and all renaming finishes before any database is
        /// opened.
        /// </summary>
        public async Task MigrateDataAsync()
        {
            // A null result means no version-0 data exists. Returning here skips every later step,
            // because all of them assume the moved app directory.
            string appContextDirectory = MoveAppGlobalDirectory();
            if (appContextDirectory == null)
            {
                return;
            }

            // The list of moved company directories is not kept. The next step finds user
            // directories again by searching under Data/Companies.
            await MoveCompanyDirectoriesAndEncryptNames();
            IList <string> userContextDirectories = await EncryptUserDirectoriesNames();
            // Project directories are found inside the already renamed user directories, so this
            // call must follow EncryptUserDirectoriesNames.
            IList<string> projectContextDirectories = await EncryptProjectDirectoriesNames(userContextDirectories);

            // The app database is migrated first. Its callback writes every non-document
            // preference, while the project callbacks later write only the document entries.
            MigrateAndEncryptAppContextRealm(appContextDirectory);
            MigrateAndEncryptUserContextRealms(userContextDirectories);
            MigrateAndEncryptProjectContextRealms(projectContextDirectories);

            await EncryptAppContextResource(appContextDirectory);
            await EncryptUserContextResource(userContextDirectories);
            await EncryptProjectContextResource(projectContextDirectories);
        }

        #endregion
        #region Migration

        /// <summary>
        /// Returns the new app directory path, or null when the old AppGlobal directory is absent.
        /// Data is created before the check, so it exists even on that null path.
        /// </summary>
        private string MoveAppGlobalDirectory()
        {
            string oldAppContextDir = OldDataStorageModel.AppContextDirectoryPath;
            string newAppContextDir = NewDataStorageModel.AppContextDirectoryPath;

            Directory.CreateDirectory(NewDataStorageModel.DataDirectoryPath);
            if (!Directory.Exists(oldAppContextDir))
            {
                // Storage version 0 was not used.
                return null;
            }

            _logger.Debug($"Moving App data directory.");
            // Directory.Move fails if Data/AppData already exists, so a rerun after a partial
            // migration stops here with an exception instead of merging directories.
            Directory.Move(oldAppContextDir, newAppContextDir);

            return newAppContextDir;
        }

        private async Task<IList<string>> MoveCompanyDirectoriesAndEncryptNames()
        {
            _logger.Debug($"Moving companies directories.");

            // This runs after AppGlobal has been moved into Data. Only the remaining top-level
            // directories are candidates, and Data itself has no User_ subdirectory, so it is
            // never picked up.
            string[] appDirs = Directory.GetDirectories(_businessAppPrivateDirectoryPathProviderDelegate.AppPrivateDirectoryPath);
            var newCompanyDirectories = new List<string>();

            string companiesDirectoryPath = NewDataStorageModel.CompaniesDirectoryPath;
            Directory.CreateDirectory(companiesDirectoryPath);

            foreach (string appDir in appDirs)
            {
                // Only Company directories have user directories in it.
                if (Directory.GetDirectories(appDir).Where(sd => new DirectoryInfo(sd).Name.StartsWith(OldDataStorageModel.UserContextDirectoryNamePrefix)).Count() != 0)
                {
                    var oldCompanyDirectoryName = new DirectoryInfo(appDir).Name;
                    // Only the last path segment is encrypted. For example, PrivateDir/Acme
                    // becomes Data/Companies/<encrypted "Acme">, and its contents move with it
                    // unchanged.
                    string encryptedCompanyDirectoryName = await _contentEncryptionService.EncryptStringAsync(oldCompanyDirectoryName);

                    var newCompanyDirectory = Path.Combine(companiesDirectoryPath, encryptedCompanyDirectoryName);

                    _logger.Debug($"Moving {appDir} to {newCompanyDirectory}");
                    Directory.Move(appDir, newCompanyDirectory);
                    newCompanyDirectories.Add(newCompanyDirectory);
                }
            }

            return newCompanyDirectories;
        }

        /// <summary>
        /// Renames each user directory in place, keeping its parent company directory. Returns the
        /// new full paths in the order GetDirectories listed them.
        /// </summary>
        private async Task<IList<string>> EncryptUserDirectoriesNames()
        {
            _logger.Debug($"Moving user directories.");

            // The recursive search matches a "User_"-prefixed directory at any depth under
            // Companies, not only those directly inside a company directory.
            string[] oldUserDirectories = Directory.GetDirectories(NewDataStorageModel.CompaniesDirectoryPath, OldDataStorageModel.UserContextDirectoryNamePrefix + "*", SearchOption.AllDirectories);
            var newUserDirectories = new List<string>();

            foreach (string oldUserDirectory in oldUserDirectories)
            {
                // The prefix is stripped before encryption. For example, "User_42" becomes "42",
                // and the final directory name is the encrypted form of "42". Replace removes
                // every occurrence of the prefix in the name, not just the leading one.
                string oldUserDirName = new DirectoryInfo(oldUserDirectory).Name.Replace(OldDataStorageModel.UserContextDirectoryNamePrefix, string.Empty);
                string encryptedUserContextDirectoryName = await _contentEncryptionService.EncryptStringAsync(oldUserDirName);

                var newUserDirectory = Path.Combine(new DirectoryInfo(oldUserDirectory).Parent.FullName, encryptedUserContextDirectoryName);

                _logger.Debug($"Moving {oldUserDirectory} to {newUserDirectory}");
                Directory.Move(oldUserDirectory, newUserDirectory);
                newUserDirectories.Add(newUserDirectory);
            }

            return newUserDirectories;
        }

        /// <summary>
        /// Within each renamed user directory, every subdirectory whose path does not end in
        /// ".realm.management" is treated as a project directory and renamed in place to its
        /// encrypted name.
        /// </summary>
        private async Task<IList<string>> EncryptProjectDirectoriesNames(IList<string> newUserDirectories)
        {
            _logger.Debug($"Moving project directories.");

            var newProjectDirectories = new List<string>();
            foreach (string newUserDirectory in newUserDirectories)
            {
                // The user Realm has not been migrated yet at this point, so its
                // ".realm.management" folder can still sit beside the project directories. It is
                // excluded here and deleted later by MigrateAndEncryptRealm.
                string[] oldProjectDirectories = Directory.GetDirectories(newUserDirectory).Where(p => !p.EndsWith(OldDataStorageModel.RealmManagementDirectoryNameEnding)).ToArray();

                foreach (string oldProjectDirectory in oldProjectDirectories)
                {
                    string oldProjectDirName = new DirectoryInfo(oldProjectDirectory).Name;
                    string encryptedDirectoryName = await _contentEncryptionService.EncryptStringAsync(oldProjectDirName);

                    var newProjectDirectory = Path.Combine(new DirectoryInfo(oldProjectDirectory).Parent.FullName, encryptedDirectoryName);

                    _logger.Debug($"Moving {oldProjectDirectory} to {newProjectDirectory}");
                    Directory.Move(oldProjectDirectory, newProjectDirectory);
                    newProjectDirectories.Add(newProjectDirectory);
                }
            }

            return newProjectDirectories;
        }

        #region Realm

        /// <summary>
        /// Opens the old database without an encryption key, runs the given schema callback while
        /// opening, and writes a copy to newDbName using the provider's configuration for that
        /// path. It then removes the old file and its companions. If the old file is missing, it
        /// only logs a warning, and no new database is created.
        /// </summary>
        private void MigrateAndEncryptRealm(string basePath, string oldDbName, string newDbName, System.Func<string, RealmConfiguration> realmConfigProvider, RealmConfiguration.MigrationCallbackDelegate migrationCallbackDelegate)
        {
            string oldDbPath = Path.Combine(basePath, oldDbName);
            if (!File.Exists(oldDbPath))
            {
                _logger.Warn($"Trying to migrate non-exisiting database {oldDbPath}");
                return;
            }            

            _logger.Debug($"Migrating Realm of {oldDbPath}");
            RealmConfiguration oldConfig = realmConfigProvider(oldDbPath);
            // Clearing the key makes the old file open as plain data; the configuration the
            // provider builds for the new path keeps whatever key the provider sets. The callback
            // runs during GetInstance if Realm needs a schema migration.
            oldConfig.EncryptionKey = null;
            oldConfig.MigrationCallback = migrationCallbackDelegate;
            var oldRealm = Realm.GetInstance(oldConfig);

            string newDbPath = Path.Combine(basePath, newDbName);
            RealmConfiguration newConfig = realmConfigProvider(newDbPath);
            _logger.Debug($"Copying and encrypting to {newDbPath}");
            oldRealm.WriteCopy(newConfig);
            // The instance is disposed before the delete, so the file is no longer held open by
            // this Realm when File.Delete removes it.
            oldRealm.Dispose();

            _logger.Debug($"Deleting Realm of {oldDbPath}");
            File.Delete(oldDbPath);
            // The lock file and management folder are Realm companions of the old file. They are
            // removed only when present, so their absence is not an error.
            string realmLockPath = oldDbPath + ".lock";
            if (File.Exists(realmLockPath))
            {
                File.Delete(realmLockPath);
            }
            if (Directory.Exists(oldDbPath + ".management"))
            {
                Directory.Delete(oldDbPath + ".management", true);
            }
        }

        private void MigrateAndEncryptAppContextRealm(string appContextDirPath)
        {
            MigrateAndEncryptRealm(appContextDirPath,
                                   OldDataStorageModel.AppContextRealmFileName,
                                   NewDataStorageModel.AppContextRealmFileName,
                                   _applicationContextRealmConfigurationProvider.GetRealmConfiguration,
                                   AppContextRealmMigrationCallback);
        }

        private void MigrateAndEncryptUserContextRealms(IEnumerable<string> userContextDirPaths)
        {
            foreach (string userContextDirPath in userContextDirPaths)
            {
                MigrateAndEncryptRealm(userContextDirPath,
                                       OldDataStorageModel.UserContextRealmFileName,
                                       NewDataStorageModel.UserContextRealmFileName,
                                       _userContextRealmConfigurationProvider.GetRealmConfiguration,
                                       UserContextRealmMigrationCallback);
            }
        }

        private void MigrateAndEncryptProjectContextRealms(IEnumerable<string> projectContextDirPaths)
        {
            foreach (string projectContextDirPath in projectContextDirPaths)
            {
                MigrateAndEncryptRealm(projectContextDirPath,
                                       OldDataStorageModel.ProjectContextRealmFileName,
                                       NewDataStorageModel.ProjectContextRealmFileName,
                                       _projectContextRealmConfigurationProvider.GetRealmConfiguration,
                                       ProjectContextRealmMigrationCallback);
            }
        }

        private void AppContextRealmMigrationCallback(Migration migration, ulong oldSchemaVersion)
        {
            // Besides the shared schema steps, the app database receives the copied string
            // preferences as RealmStorageValue rows.
            LegacyRealmMigration(migration, oldSchemaVersion);

            foreach (KeyValuePair<string, string> kvp in GetOldStringStorageKeyValuePairs())
            {
                // Skip Document info, which will be migrated in ProjectContextRealm
                if (kvp.Key.StartsWith(OldDataStorageModel.PersistedDocumentInfoKeyPrefix))
                    continue;

                var newStorageValue = new RealmStorageValue
                {
                    Key = kvp.Key,
                    Value = kvp.Value,
                    DataType = StorageValueDataType.String.ToString()
                };

                // The second argument false means Add inserts a new object rather than updating
                // one that already exists.
                migration.NewRealm.Add(newStorageValue, false);
            }
        }

        private void UserContextRealmMigrationCallback(Migration migration, ulong oldSchemaVersion)
        {
            LegacyRealmMigration(migration, oldSchemaVersion);
        }

        private void ProjectContextRealmMigrationCallback(Migration migration, ulong oldSchemaVersion)
        {
            // The preferences are global, so the same full set of document entries is read again
            // and added for every project database that is migrated.
            LegacyRealmMigration(migration, oldSchemaVersion);

            foreach (KeyValuePair<string, string> kvp in GetOldStringStorageKeyValuePairs())
            {
                // Add Document info only, which were not migrated in AppContextRealm
                if (!kvp.Key.StartsWith(OldDataStorageModel.PersistedDocumentInfoKeyPrefix))
                    continue;

                // The document id comes from the key suffix. For example,
                // "DocumentPersister_Document_abc" gives the id "abc", and the JSON value is
                // parsed into DocumentInfo for the dates and format.
                string documentId = kvp.Key.Replace(OldDataStorageModel.PersistedDocumentInfoKeyPrefix, string.Empty);
                DocumentInfo oldDocInfo = JsonConvert.DeserializeObject<DocumentInfo>(kvp.Value);
                var newDoc = new RealmPersistedDocument
                {
                    Id = documentId,
                    DownloadedDate = oldDocInfo.DocumentDownloadedDate,
                    SyncedDate = oldDocInfo.DocumentSyncedDate,
                    FileFormatType = oldDocInfo.FileFormatTypeString
                };
                migration.NewRealm.Add(newDoc, false);
            }
        }

        /// <summary>
        /// Snapshots every preference that returns a non-null string; keys whose GetString result
        /// is null are left out. Dictionary.Add throws if GetKeys yields the same key twice.
        /// </summary>
        private IDictionary<string, string> GetOldStringStorageKeyValuePairs()
        {
            var oldKvp = new Dictionary<string, string>();
            foreach (string key in _businessAppPreferencesServiceDelegate.GetKeys())
            {
                string value = _businessAppPreferencesServiceDelegate.GetString(key);
                if (value != null)
                {
                    oldKvp.Add(key, value);
                }
            }
            return oldKvp;
        }

        #endregion
        #region Realm Migrations

        /// <summary>
        /// Writes the encrypted content to a ".encrypted" sibling file first. Only after the
        /// streams close is the plain file deleted and the temporary file moved to its final name,
        /// so the original is removed only after the encrypted copy is written. When encryptName is
        /// false, the file keeps its name.
        /// </summary>
        private async Task EncryptFile(string filePath, bool encryptName = true)
        {
            if (!File.Exists(filePath))
            {
                // After the warning, execution still reaches File.OpenRead below.
                _logger.Warn($"Trying to encrypt non-existing file {filePath}");
            }

            string tempFilePath = filePath + ".encrypted";

            string oldFileName = Path.GetFileName(filePath);
            string newFileName = encryptName ? (await _contentEncryptionService.EncryptStringAsync(oldFileName)) : oldFileName;
            string oldFileDirectory = Path.GetDirectoryName(filePath);
            string newFilePath = Path.Combine(oldFileDirectory, newFileName);

            _logger.Debug($"Encrypting {filePath} to {newFilePath}");
            // Plain bytes read from the input pass through the encryption stream into the
            // temporary file. The using block must end before the delete and move, so all three
            // streams are closed first.
            using (var tempFileStream = File.Create(tempFilePath))
            using (var encryptedContentStream = await _contentEncryptionService.CreateEncryptionInputStreamAsync(tempFileStream, false))
            using (var inputFileStream = File.OpenRead(filePath))
            {
                inputFileStream.CopyTo(encryptedContentStream);
            }

            File.Delete(filePath);
            File.Move(tempFilePath, newFilePath);
        }

        /// <summary>
        /// Encrypts every file under the context's Resource directory, including nested
        /// subdirectories. Each file gets an encrypted name in its own folder, while the folder
        /// names stay as they are.
        /// </summary>
        private async Task EncryptResourceFolder(string dirPath)
        {
            string oldResourceDirectory = Path.Combine(dirPath, OldDataStorageModel.ResourceDirectoryName);
            if (!Directory.Exists(oldResourceDirectory))
            {
                _logger.Warn($"Trying to encrypt non-existing resource folder {oldResourceDirectory}");
                return;
            }

            _logger.Debug($"Encrypting resource folder {oldResourceDirectory}");
            // The file list is captured before any renaming, so the new encrypted files are not
            // picked up and encrypted again during this loop.
            string[] oldFilePaths = Directory.GetFiles(oldResourceDirectory, "*", SearchOption.AllDirectories);
            foreach (string oldFilePath in oldFilePaths)
            {
                await EncryptFile(oldFilePath, true);                
            }            
        }

        private Task EncryptAppContextResource(string appContextDirPath)
        {
            return EncryptResourceFolder(appContextDirPath);
        }

        private async Task EncryptUserContextResource(IEnumerable<string> userContextDirPaths)
        {
            foreach (string userContextDirPath in userContextDirPaths)
            {
                await EncryptResourceFolder(userContextDirPath);
            }
        }

        /// <summary>
        /// Project directories hold the resource folder plus two JSON cache files. The cache files
        /// are encrypted but keep their plain names, and a missing one is skipped without a
        /// warning.
        /// </summary>
        private async Task EncryptProjectContextResource(IEnumerable<string> projectContextDirPaths)
        {
            foreach (string projectContextDirPath in projectContextDirPaths)
            {
                await EncryptResourceFolder(projectContextDirPath);

                string oldAutomationRuleCachePath = Path.Combine(projectContextDirPath, OldDataStorageModel.AutomationRuleCacheFileName);
                string oldPermissionRuleCachePath = Path.Combine(projectContextDirPath, OldDataStorageModel.PermissionRuleCacheFileName);
                string[] oldProjectFilePaths = new[] { oldAutomationRuleCachePath, oldPermissionRuleCachePath };
                foreach (string oldProjectFilePath in oldProjectFilePaths)
                {
                    if (File.Exists(oldProjectFilePath))
                    {
                        await EncryptFile(oldProjectFilePath, false);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Runs cumulative schema steps keyed on the old schema version. Each step runs when the
        /// old version is at or below its threshold, so older files run every later step in
        /// sequence. For example, version 22 runs the steps guarded by 22 through 30, version 24
        /// starts at the step guarded by 25, and version 31 or higher runs none. The steps must
        /// stay in ascending order because later ones may read properties set by earlier ones.
        /// </summary>
        private void LegacyRealmMigration(Migration migration, ulong oldSchemaVersion)
        {
            /*
             * We have to deal with three realms. This realm migration change might use the realm which is not migrated. It may cause index out of bounds error.
             * */
            if (oldSchemaVersion <= 5)
            {
                // Versions 5 and below run this step and then the two below it. Both of those also
                // match at version 5.
                LegacyRealmMigrationFrom5To6(migration);
            }
            if (oldSchemaVersion <= 6)
            {
                LegacyRealmMigrationFrom6To12(migration);
            }
            if (oldSchemaVersion <= 7)
            {
                LegacyRealmMigrationFrom7To12(migration);
            }

            if (oldSchemaVersion <= 12)
            {
                // From here on, each step is a static method of another migrator class and
                // receives the old version so it can make its own finer checks.
                DataMigratorFrom1To20.DoMigrationTowardCategory(migration, oldSchemaVersion);
            }
            if (oldSchemaVersion <= 13)
            {
                DataMigratorFrom2To20.DoMigrationTowardController(migration, oldSchemaVersion);
            }
            if (oldSchemaVersion <= 14)
            {
                DataMigratorFrom3To20.DoMigrationTowardResourceEntity(migration, oldSchemaVersion, _contentEncryptionService);
            }
            if (oldSchemaVersion <= 15)
            {
                DataMigratorFrom4To20.DoMigrationTowardFormFieldTemplateFieldBoxSortProperty(migration, oldSchemaVersion);
            }
            if (oldSchemaVersion <= 16)
            {
                DataMigratorFrom5To20.DoMigrationTowardTeamTags(migration, oldSchemaVersion);
            }
            if (oldSchemaVersion <= 17)
            {
                DataMigratorFrom6To20.DoMigrationTowardItemClientIdFormat(migration, oldSchemaVersion);
            }
            if (oldSchemaVersion <= 18)
            {
                DataMigratorFrom7To20.DoMigrationTowardLinkedDocument(migration, oldSchemaVersion);
            }
            if (oldSchemaVersion <= 19)
            {
                DataMigratorFrom8To20.DoMigrationTowardComputedField(migration, oldSchemaVersion);
            }
            if (oldSchemaVersion <= 20)
            {
                DataMigratorFrom9To20.DoMigrationTowardItemDisplaySettings(migration, oldSchemaVersion);
            }
            if (oldSchemaVersion <= 21)
            {
                DataMigratorFrom10To20.DoMigrationTowardTemplateCurrentProperty(migration, oldSchemaVersion);
            }
            if (oldSchemaVersion <= 22)
            {
                DataMigratorFrom11To20.DoMigrationTowardGenericExternalDataCapture(migration, oldSchemaVersion);
            }
            if (oldSchemaVersion <= 23)
            {
                DataMigratorFrom12To20.DoMigrationTowardProjectMetaDataDB(migration, oldSchemaVersion, _projectContextRealmConfigurationProvider, _contentEncryptionService);
            }
            // 24 was for development, following 25 was in 2020/2/28 version and released into production app.
            if (oldSchemaVersion <= 25)
            {
                DataMigratorFrom14To20.DoMigrationTowardInaccessibleFormPercentageComplete(migration, oldSchemaVersion);
            }
            if (oldSchemaVersion <= 26)
            {
                DataMigratorFrom15To20.DoMigrationTowardCustomPositioning(migration, oldSchemaVersion);
            }
            if (oldSchemaVersion <= 27)
            {
                DataMigratorFrom16To20.DoMigrationTowardFormRank(migration, oldSchemaVersion);
            }
            if (oldSchemaVersion <= 28)
            {
                DataMigratorFrom17To20.DoMigrationTowardFixingIssueFieldHistoryBadData(migration, oldSchemaVersion);
            }
            if (oldSchemaVersion <= 29)
            {
                DataMigratorFrom18To20.DoMigrationTowardDashboard(migration, oldSchemaVersion);
            }
            if (oldSchemaVersion <= 30)
            {
                DataMigratorFrom19To20.DoMigrationTowardReceivedDate(migration, oldSchemaVersion);
            }
        }

        /// <summary>
        /// Copies codes from the old objects into the new template-code properties. Old and new
        /// objects are paired by position, which assumes both queries list the same objects in the
        /// same order. Each type is processed only when the old schema contains it.
        /// </summary>
        private void LegacyRealmMigrationFrom5To6(Migration migration)
        {
            if (migration.OldRealm.Schema.TryFindObjectSchema("RealmForm", out _))
            {
                FormRealmQuery newForms = migration.NewRealm.All<RealmForm>();
                IQueryable<IRealmObject> oldForms = migration.OldRealm.DynamicApi.All("RealmForm");

                for (int i = 0; i < newForms.Count(); i++)
                {
                    dynamic oldForm = oldForms.ElementAt(i);
                    RealmForm newForm = newForms.ElementAt(i);
                    // The form's template code is read through the old FormTemplate link, because
                    // the new RealmForm stores the code directly.
                    newForm.FormTemplateCode = (string)oldForm.FormTemplate.Code;
                }
            }

            if (migration.OldRealm.Schema.TryFindObjectSchema("RealmProcess", out _))
            {
                ProcessRealmQuery newProcesses = migration.NewRealm.All<RealmProcess>();
                IQueryable<IRealmObject> oldProcesses = migration.OldRealm.DynamicApi.All("RealmProcess");

                for (int i = 0; i < newProcesses.Count(); i++)
                {
                    dynamic oldProcess = oldProcesses.ElementAt(i);
                    RealmProcess newProcess = newProcesses.ElementAt(i);
                    newProcess.ProcessTemplateCode = (string)oldProcess.Code;
                }
            }

            if (migration.OldRealm.Schema.TryFindObjectSchema("RealmProcessProfile", out _))
            {
                IQueryable<RealmProcessProfile> newProcessProfiles = migration.NewRealm.All<RealmProcessProfile>();
                IQueryable<IRealmObject> oldProcessProfiles = migration.OldRealm.DynamicApi.All("RealmProcessProfile");

                for (int i = 0; i < newProcessProfiles.Count(); i++)
                {
                    dynamic oldProcessProfile = oldProcessProfiles.ElementAt(i);
                    RealmProcessProfile newProcessProfile = newProcessProfiles.ElementAt(i);

                    newProcessProfile.Code = (string)oldProcessProfile.Code;
                    // For profiles, the old Code fills both the new Code and the template-code
                    // property with the same value.
                    newProcessProfile.ProcessTemplateCode = (string)oldProcessProfile.Code;
                }
            }

            if (migration.OldRealm.Schema.TryFindObjectSchema("RealmIssueProfile", out _))
            {
                IssueProfileRealmQuery newIssueProfiles = migration.NewRealm.All<RealmIssueProfile>();
                IQueryable<IRealmObject> oldIssueProfiles = migration.OldRealm.DynamicApi.All("RealmIssueProfile");

                for (int i = 0; i < newIssueProfiles.Count(); i++)
                {
                    dynamic oldIssueProfile = oldIssueProfiles.ElementAt(i);
                    RealmIssueProfile newIssueProfile = newIssueProfiles.ElementAt(i);

                    newIssueProfile.Code = (string)oldIssueProfile.Code;
                    newIssueProfile.IssueTemplateCode = (string)oldIssueProfile.Code;
                }
            }
        }

        /// <summary>
        /// Builds each process ClientId as "&lt;template code&gt;-&lt;old number&gt;", for example
        /// "ABC" and 7 give "ABC-7". It reads ProcessTemplateCode from the new object, so for files
        /// at version 5 or below it depends on LegacyRealmMigrationFrom5To6 having set that code
        /// earlier in the same migration.
        /// </summary>
        private void LegacyRealmMigrationFrom6To12(Migration migration)
        {
            if (migration.OldRealm.Schema.TryFindObjectSchema("RealmProcess", out _))
            {
                ProcessRealmQuery newProcesses = migration.NewRealm.All<RealmProcess>();
                IQueryable<IRealmObject> oldProcesses = migration.OldRealm.DynamicApi.All("RealmProcess");

                for (int i = 0; i < newProcesses.Count(); i++)
                {
                    dynamic oldProcess = oldProcesses.ElementAt(i);
                    RealmProcess newProcess = newProcesses.ElementAt(i);

                    string clientIdFormat = "{0}-{1}";
                    newProcess.ClientId = string.Format(clientIdFormat, newProcess.ProcessTemplateCode, oldProcess.Number);
                }
            }
        }

        /// <summary>
        /// Reads only the new realm. Each user's DefaultTeamId becomes the team of the first
        /// team-user row with that user's id, or null when no row matches or that row has no team.
        /// </summary>
        private void LegacyRealmMigrationFrom7To12(Migration migration)
        {
            if (migration.OldRealm.Schema.TryFindObjectSchema("RealmUser", out _) && migration.OldRealm.Schema.TryFindObjectSchema("RealmTeamUser", out _))
            {
                IQueryable<RealmUser> newUsers = migration.NewRealm.All<RealmUser>();
                IQueryable<RealmTeamUser> newTeamUsers = migration.NewRealm.All<RealmTeamUser>();

                for (int i = 0; i < newUsers.Count(); i++)
                {
                    RealmUser newUser = newUsers.ElementAt(i);
                    RealmTeam newTeam = newTeamUsers.Where(tu => tu.UserId == newUser.Id).FirstOrDefault()?.Team;
                    newUser.DefaultTeamId = newTeam?.Id;
                }
            }
        }

        #endregion
        #region Data Storage

        /// <summary>
        /// Names and paths of the version-0 layout. They are used only to locate the old files and
        /// directories before they are moved or renamed.
        /// </summary>
        private static class OldDataStorageModel
        {
            /// <summary>
            /// Static and shared with every instance. The constructor assigns it, and each computed
            /// path below returns a path under this root.
            /// </summary>
            public static string AppPrivateDirectoryPath { get; set; }

            public static string AppContextDirectoryPath => Path.Combine(AppPrivateDirectoryPath, "AppGlobal");

            public static string UserContextDirectoryNamePrefix => "User_";

            /// <summary>
            /// Compared with EndsWith against full paths, so it matches the management folder
            /// created beside any ".realm" file.
            /// </summary>
            public static string RealmManagementDirectoryNameEnding => ".realm.management";

            public static string AppContextRealmFileName => "app-context.realm";

            public static string UserContextRealmFileName => "user-context-entities.realm";

            public static string ProjectContextRealmFileName => "project-context-entities.realm";

            /// <summary>
            /// Preference keys with this prefix hold JSON document records. The text after the
            /// prefix is the document id.
            /// </summary>
            public static string PersistedDocumentInfoKeyPrefix => "DocumentPersister_Document_";
            
            public static string ResourceDirectoryName => "Resource";

            public static string AutomationRuleCacheFileName => "automationRule.cache.json";

            public static string PermissionRuleCacheFileName => "permissionRule.cache.json";
        }

        /// <summary>
        /// Target layout. App data lives in Data/AppData, company trees in Data/Companies, and each
        /// context's database file uses a new name within its directory.
        /// </summary>
        private static class NewDataStorageModel
        {
            public static string AppPrivateDirectoryPath { get; set; }

            public static string DataDirectoryPath => Path.Combine(AppPrivateDirectoryPath, "Data");

            public static string CompaniesDirectoryPath => Path.Combine(AppPrivateDirectoryPath, "Data", "Companies");

            public static string AppContextDirectoryPath => Path.Combine(AppPrivateDirectoryPath, "Data", "AppData");

            public static string AppContextRealmFileName => "ApplicationContextDatabase.realm";

            public static string UserContextRealmFileName => "UserContextDatabase.realm";

            public static string ProjectContextRealmFileName => "ProjectContextDatabase.realm";
        }

        #endregion
        #region Old Model

        /// <summary>
        /// Shape of the JSON stored in the old document preferences. Newtonsoft maps the
        /// lower-camel-case property names onto these members.
        /// </summary>
        private class DocumentInfo
        {
            [JsonProperty("id")] public string DocumentId { get; set; }
            [JsonProperty("syncedDate")] public DateTimeOffset DocumentSyncedDate { get; set; }
            [JsonProperty("downloadedDate")] public DateTimeOffset DocumentDownloadedDate { get; set; }
            [JsonProperty("fileFormatType")] public string FileFormatTypeString { get; set; }
        }

        #endregion
    }
}

/*
 * Migrates project databases from data storage model 9 to 20, then runs the later per-schema
 * steps, so an old project reaches the current schema in one pass. Directory and file names come
 * from a private DataStorageModel whose base directory the constructor sets. DoProjectMigration
 * applies the steps oldest first, each gated by the old schema version. The metadata database
 * needs no change in this migrator.
 */
using Business.Implementation.Service.DataMigration.DataMigrator;
using Business.Context.Project;
using Business.Contract.Service.ContentEncryption;
using Common.Contract.Logger;
using Realms;
using Business.Delegate;
using Common.Extension;
using Business.Extension.UserInterface;
using Business.Model;
using Business.Helper;
using Data.RealmDatabase.Model.UserInterface;
using Newtonsoft.Json;
using System.IO;

namespace Business.Implementation.Service.DataMigration.DataMigrator
{
    internal class DataMigratorFrom9To20 : BaseProjectDataMigrator
    {
        private readonly IContentEncryptionService _contentEncryptionService;

        public DataMigratorFrom9To20(
            ILogger logger,
            IBusinessAppPrivateDirectoryPathProviderDelegate businessAppPrivateDirectoryPathProviderDelegate,
            IProjectContextRealmConfigurationProvider projectContextRealmConfigurationProvider,
            IContentEncryptionService contentEncryptionService) : base(
            logger,
            businessAppPrivateDirectoryPathProviderDelegate,
            projectContextRealmConfigurationProvider
        )
        {
            contentEncryptionService.AssertNotNull(nameof(contentEncryptionService));
            _contentEncryptionService = contentEncryptionService;

            // Sets shared static state: DataStorageModel builds its paths from this value, and
            // Path.Combine throws on a null base path, so the path properties only work once a
            // migrator has been constructed. Each new instance overwrites the value.
            DataStorageModel.AppPrivateDirectoryPath = businessAppPrivateDirectoryPathProviderDelegate.AppPrivateDirectoryPath;
        }

        public override int FromDataStorageModelVersion => 9;

        public override int ToDataStorageModelVersion => 20;

        protected override string CompaniesDirectoryPath => DataStorageModel.CompaniesDirectoryPath;
        protected override string ProjectContextRealmFileName => DataStorageModel.ProjectContextRealmFileName;
        protected override string ProjectContextProjectionRealmFileName => DataStorageModel.ProjectContextProjectiontRealmFileName;
        protected override string ProjectContextMetaDataRealmFileName => null;

        protected override void DoProjectMigration(
            Migration migration,
            ulong oldSchemaVersion
        )
        {
            // This step runs first and returns at once when the old schema is 20 or later.
            DoMigrationTowardItemDisplaySettings(migration, oldSchemaVersion);

            // The steps run oldest first. For example, a database at schema 25 skips the steps
            // gated at 21 to 24 and runs the six from DataMigratorFrom14To20 through
            // DataMigratorFrom19To20, while one at 19 or below runs every step.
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
                // Unlike the other steps, this one also needs the realm configuration provider and
                // the encryption service that this migrator holds.
                DataMigratorFrom12To20.DoMigrationTowardProjectMetaDataDB(migration, oldSchemaVersion, ProjectContextRealmConfigurationProvider, _contentEncryptionService);
            }

            if (oldSchemaVersion <= 24)
            {
                DataMigratorFrom13To20.DoMigrationTowardSynchronizableLocationTag(migration, oldSchemaVersion);
            }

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

        protected override void DoProjectMetaDataMigration(
            Migration migration,
            ulong oldSchemaVersion
        )
        {
            // not a breaking change
        }

        /// <summary>
        /// Because this step is internal static, it can be called without a migrator instance.
        /// </summary>
        internal static void DoMigrationTowardItemDisplaySettings(
            Migration migration,
            ulong oldSchemaVersion
        )
        {
            // move filter/sort functions to the item display settings
            if (oldSchemaVersion >= 20ul)
            {
                return;
            }

            // Adds one default issue display settings object and one default process display
            // settings object to the migrated realm; passing false to Add inserts them rather than
            // updating existing objects.
            var defaultRealmIssueDisplaySettings = new RealmIssueDisplaySettings().InitializeToDefault();
            var defaultRealmProcessDisplaySettings = new RealmProcessDisplaySettings().InitializeToDefault();

            var newRealm = migration.NewRealm;
            newRealm.Add(defaultRealmIssueDisplaySettings, false);
            newRealm.Add(defaultRealmProcessDisplaySettings, false);
        }

        /// <summary>
        /// Builds paths under the app private directory: Data for data, Data/Companies for company
        /// data and Data/AppData for app context data, along with the fixed realm file names.
        /// </summary>
        private static class DataStorageModel
        {
            public static string AppPrivateDirectoryPath { get; set; }

            public static string DataDirectoryPath => Path.Combine(AppPrivateDirectoryPath, "Data");

            public static string CompaniesDirectoryPath => Path.Combine(AppPrivateDirectoryPath, "Data", "Companies");

            public static string AppContextDirectoryPath => Path.Combine(AppPrivateDirectoryPath, "Data", "AppData");

            public static string AppContextRealmFileName => "ApplicationContextDatabase.realm";

            public static string UserContextRealmFileName => "UserContextDatabase.realm";

            public static string ProjectContextRealmFileName => "ProjectContextDatabase.realm";

            public static string ProjectContextProjectiontRealmFileName => "ProjectContextProjectionDatabase.realm";
        }
    }
}

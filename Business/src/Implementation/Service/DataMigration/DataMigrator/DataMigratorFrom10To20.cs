/*
 * Upgrades a project's realm data from storage model version 10 to 20. It does this inside one
 * realm migration callback by running a chain of static steps that mostly live in the later
 * per-version migrator classes. DoProjectMigration runs the template step first and then each
 * later step in ascending schema order. Each later step is gated by an upper bound on the old
 * schema version, so older files pass through more steps. The constructor stores the app directory
 * in the static DataStorageModel, and the directory-path overrides read that value, so an instance
 * must be constructed before those paths are used.
 */
using System.IO;
using Business.Context.Project;
using Business.Contract.Service.ContentEncryption;
using Business.Delegate;
using Common.Extension;
using Common.Query;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Process;
using Realms;
using Common.Contract.Logger;

namespace Business.Implementation.Service.DataMigration.DataMigrator
{
    internal class DataMigratorFrom10To20 : BaseProjectDataMigrator
    {
        #region Fields
        private readonly IContentEncryptionService _contentEncryptionService;
        #endregion
        
        #region Constructors
        public DataMigratorFrom10To20(ILogger logger, IBusinessAppPrivateDirectoryPathProviderDelegate businessAppPrivateDirectoryPathProviderDelegate, IProjectContextRealmConfigurationProvider projectContextRealmConfigurationProvider, IContentEncryptionService contentEncryptionService) : base(logger, businessAppPrivateDirectoryPathProviderDelegate, projectContextRealmConfigurationProvider)
        {
            contentEncryptionService.AssertNotNull(nameof(contentEncryptionService));
            this._contentEncryptionService = contentEncryptionService;

            // The setter is static, so every instance of this migrator shares one path, and the
            // most recently constructed instance decides it.
            DataStorageModel.AppPrivateDirectoryPath = businessAppPrivateDirectoryPathProviderDelegate.AppPrivateDirectoryPath;
        }
        #endregion

        #region Properties
        public override int FromDataStorageModelVersion => 10;
        public override int ToDataStorageModelVersion => 20;
        protected override string CompaniesDirectoryPath => DataStorageModel.CompaniesDirectoryPath;
        protected override string ProjectContextRealmFileName => DataStorageModel.ProjectContextRealmFileName;
        protected override string ProjectContextProjectionRealmFileName => DataStorageModel.ProjectContextProjectiontRealmFileName;
        protected override string ProjectContextMetaDataRealmFileName => null;
        #endregion

        #region BaseProjectDataMigrator
        /// <summary>
        /// The template step runs unconditionally but returns early on its own from schema 21. For
        /// example, with oldSchemaVersion 25 the template step returns at once and the checks at
        /// 22, 23 and 24 fail. The steps gated at 25 through 30 then run in order.
        /// </summary>
        protected override void DoProjectMigration(Migration migration, ulong oldSchemaVersion)
        {
            DoMigrationTowardTemplateCurrentProperty(migration, oldSchemaVersion);

            if (oldSchemaVersion <= 22)
            {
                DataMigratorFrom11To20.DoMigrationTowardGenericExternalDataCapture(migration, oldSchemaVersion);
            }

            if (oldSchemaVersion <= 23)
            {
                // Only this step also receives the realm configuration provider and the content
                // encryption service, since it is the one that moves data toward the project
                // metadata database.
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

        /// <summary>
        /// At this version the project has no metadata realm, which is why
        /// ProjectContextMetaDataRealmFileName returns null, so there is nothing to migrate here.
        /// </summary>
        protected override void DoProjectMetaDataMigration(Migration migration, ulong oldSchemaVersion)
        {
            // NoOp
        }
        #endregion

        #region Methods
        /// <summary>
        /// This method is internal static so that other migrators can call it with their own
        /// Migration. It marks every issue template and process template in the new realm as
        /// current, but only for schema versions below 21.
        /// </summary>
        internal static void DoMigrationTowardTemplateCurrentProperty(Migration migration, ulong oldSchemaVersion)
        {
            if (oldSchemaVersion >= 21)
            {
                return;
            }

            foreach (var newIssueTemplate in migration.NewRealm.All<RealmIssueTemplate>())
            {
                newIssueTemplate.Current = true;
            }
            foreach (var newProcessTemplate in migration.NewRealm.All<RealmProcessTemplate>())
            {
                newProcessTemplate.Current = true;
            }
        }
        #endregion

        /// <summary>
        /// Pins the version 10 on-disk layout under the app private directory: Data, Data/Companies
        /// and Data/AppData, plus the realm file names. AppPrivateDirectoryPath must be set before
        /// any of the combined paths are read.
        /// </summary>
        private static class DataStorageModel
        {
            public static string AppPrivateDirectoryPath { get; set; }

            // Data
            public static string DataDirectoryPath => Path.Combine(AppPrivateDirectoryPath, "Data");

            // Data/Companies
            public static string CompaniesDirectoryPath => Path.Combine(AppPrivateDirectoryPath, "Data", "Companies");
            // Data/AppData
            public static string AppContextDirectoryPath => Path.Combine(AppPrivateDirectoryPath, "Data", "AppData");

            public static string AppContextRealmFileName => "ApplicationContextDatabase.realm";
            public static string UserContextRealmFileName => "UserContextDatabase.realm";
            public static string ProjectContextRealmFileName => "ProjectContextDatabase.realm";
            public static string ProjectContextProjectiontRealmFileName => "ProjectContextProjectionDatabase.realm";
        }
    }
}

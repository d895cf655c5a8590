/*
 * Upgrades a project Realm database from data-storage model version 7 to version 20. It follows
 * the same pattern as the version 6 migrator but starts one step later. DoProjectMigration runs
 * this class's linked-document step, which gives every resource a Meta value of "{}". It then
 * calls the static steps of the From8 to From19 migrators in ascending order, each gated on the
 * old schema version. The version 6 migrator also calls the static step here, so its
 * schema-version guard has to work on its own. The constructor stores the app private directory in
 * the nested DataStorageModel, which the path overrides read.
 */
using System.IO;
using Business.Contract.Service.ContentEncryption;
using Business.Context.Project;
using Business.Delegate;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Model.Resource;
using Realms;

// ReSharper disable StringLiteralTypo

namespace Business.Implementation.Service.DataMigration.DataMigrator
{
    internal class DataMigratorFrom7To20 : BaseProjectDataMigrator
    {
        #region Properties

        public override int FromDataStorageModelVersion => 7;

        public override int ToDataStorageModelVersion => 20;

        protected override string CompaniesDirectoryPath => DataStorageModel.CompaniesDirectoryPath;

        protected override string ProjectContextRealmFileName => DataStorageModel.ProjectContextRealmFileName;

        protected override string ProjectContextProjectionRealmFileName => DataStorageModel.ProjectContextProjectiontRealmFileName;

        /// <summary>
        /// No metadata realm file name is given at this model version, matching the empty
        /// DoProjectMetaDataMigration below.
        /// </summary>
        protected override string ProjectContextMetaDataRealmFileName => null;

        #endregion

        #region Fields
        /// <summary>
        /// Used only to pass to the From12 step, together with the base class's realm configuration
        /// provider.
        /// </summary>
        private readonly IContentEncryptionService _contentEncryptionService;
        #endregion

        #region Constructors

        public DataMigratorFrom7To20(
            ILogger logger,
            IBusinessAppPrivateDirectoryPathProviderDelegate businessAppPrivateDirectoryPathProviderDelegate,
            IProjectContextRealmConfigurationProvider projectContextRealmConfigurationProvider,
            IContentEncryptionService contentEncryptionService
        ) : base(logger, businessAppPrivateDirectoryPathProviderDelegate, projectContextRealmConfigurationProvider)
        {
            contentEncryptionService.AssertNotNull(nameof(contentEncryptionService));
            _contentEncryptionService = contentEncryptionService;
            
            // This assigns a static property shared by all instances. The CompaniesDirectoryPath
            // override reads it, so the assignment must come before that property is used.
            DataStorageModel.AppPrivateDirectoryPath = businessAppPrivateDirectoryPathProviderDelegate.AppPrivateDirectoryPath;
        }

        #endregion

        #region DataMigrator Methods

        /// <summary>
        /// Each step writes to the same migration.NewRealm in ascending order, so a later step sees
        /// earlier writes. Each step's own guard can still return early even after the outer check
        /// passes.
        /// </summary>
        protected override void DoProjectMigration(Migration migration, ulong oldSchemaVersion)
        {
            // Called without an outer check; its own guard returns for schema 18 or later.
            DoMigrationTowardLinkedDocument(migration, oldSchemaVersion);
            if (oldSchemaVersion <= 19)
                DataMigratorFrom8To20.DoMigrationTowardComputedField(migration, oldSchemaVersion);
            if (oldSchemaVersion <= 20)
                DataMigratorFrom9To20.DoMigrationTowardItemDisplaySettings(migration, oldSchemaVersion);
            if (oldSchemaVersion <= 21)
                DataMigratorFrom10To20.DoMigrationTowardTemplateCurrentProperty(migration, oldSchemaVersion);
            if (oldSchemaVersion <= 22)
                DataMigratorFrom11To20.DoMigrationTowardGenericExternalDataCapture(migration, oldSchemaVersion);
            if (oldSchemaVersion <= 23)
                DataMigratorFrom12To20.DoMigrationTowardProjectMetaDataDB(migration, oldSchemaVersion, ProjectContextRealmConfigurationProvider, _contentEncryptionService);
            if (oldSchemaVersion <= 24)
                DataMigratorFrom13To20.DoMigrationTowardSynchronizableLocationTag(migration, oldSchemaVersion);
            if (oldSchemaVersion <= 25)
                DataMigratorFrom14To20.DoMigrationTowardInaccessibleFormPercentageComplete(migration, oldSchemaVersion);
            if (oldSchemaVersion <= 26)
                DataMigratorFrom15To20.DoMigrationTowardCustomPositioning(migration, oldSchemaVersion);
            if (oldSchemaVersion <= 27)
                DataMigratorFrom16To20.DoMigrationTowardFormRank(migration, oldSchemaVersion);
            if (oldSchemaVersion <= 28)
                DataMigratorFrom17To20.DoMigrationTowardFixingIssueFieldHistoryBadData(migration, oldSchemaVersion);
            if (oldSchemaVersion <= 29)
                DataMigratorFrom18To20.DoMigrationTowardDashboard(migration, oldSchemaVersion);
            if (oldSchemaVersion <= 30)
                DataMigratorFrom19To20.DoMigrationTowardReceivedDate(migration, oldSchemaVersion);
        }

        #pragma warning disable CA1801, RCS1163, IDE0060
        protected override void DoProjectMetaDataMigration(Migration migration, ulong oldSchemaVersion)
        { }
        #pragma warning restore CA1801, RCS1163, IDE0060


        #endregion

        #region Class Methods

        /// <summary>
        /// Reads nothing from the old realm. It overwrites Meta with "{}" on every RealmResource in
        /// the new realm, replacing whatever value the schema migration gave it. If the new realm
        /// holds no resources, the loop does nothing.
        /// </summary>
        internal static void DoMigrationTowardLinkedDocument(Migration migration, ulong oldSchemaVersion)
        {
            if(oldSchemaVersion >= 18) return;
            foreach(RealmResource realmResource in migration.NewRealm.All<RealmResource>())
            {
                realmResource.Meta = "{}";
            }
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Static storage layout for model version 7. AppPrivateDirectoryPath has to be assigned
        /// before the Path.Combine properties are read, since Path.Combine throws on a null part.
        /// </summary>
        private static class DataStorageModel
        {
            public static string AppPrivateDirectoryPath { get; set; }

            public static string DataDirectoryPath => Path.Combine(AppPrivateDirectoryPath, "Data");

            /// <summary>
            /// For example, a private directory P yields P/Data/Companies, using the platform's
            /// separator.
            /// </summary>
            public static string CompaniesDirectoryPath => Path.Combine(AppPrivateDirectoryPath, "Data", "Companies");

            public static string AppContextDirectoryPath => Path.Combine(AppPrivateDirectoryPath, "Data", "AppData");

            public static string AppContextRealmFileName => "ApplicationContextDatabase.realm";

            public static string UserContextRealmFileName => "UserContextDatabase.realm";

            public static string ProjectContextRealmFileName => "ProjectContextDatabase.realm";

            public static string ProjectContextProjectiontRealmFileName => "ProjectContextProjectionDatabase.realm";
        }

        #endregion
    }
}

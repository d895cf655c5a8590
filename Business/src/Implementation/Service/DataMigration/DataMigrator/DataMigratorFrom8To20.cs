/*
 * Upgrades a project Realm database from data-storage model version 8 to version 20.
 * DoProjectMigration runs this class's computed-field step, which copies each old preset's image
 * resource id into the new preset's resource id and resource link. It then calls the static steps
 * of the From9 to From19 migrators in ascending order, each gated on the old schema version. The
 * computed-field step is static and internal, and the version 6 and 7 migrators call it too, so
 * its guard must decide alone whether it runs. The constructor stores the app private directory in
 * the nested static DataStorageModel used by the path overrides.
 */
using System.IO;
using Business.Contract.Service.ContentEncryption;
using Business.Context.Project;
using Business.Delegate;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Model.Preset;
using Data.RealmDatabase.Model.Resource;
using Realms;
using Realms.Schema;

// ReSharper disable StringLiteralTypo

namespace Business.Implementation.Service.DataMigration.DataMigrator
{
    internal class DataMigratorFrom8To20 : BaseProjectDataMigrator
    {
        #region Properties

        public override int FromDataStorageModelVersion => 8;

        public override int ToDataStorageModelVersion => 20;

        protected override string CompaniesDirectoryPath => DataStorageModel.CompaniesDirectoryPath;

        protected override string ProjectContextRealmFileName => DataStorageModel.ProjectContextRealmFileName;

        protected override string ProjectContextProjectionRealmFileName => DataStorageModel.ProjectContextProjectiontRealmFileName;

        /// <summary>
        /// No metadata realm file name is given at this model version, and
        /// DoProjectMetaDataMigration below is empty.
        /// </summary>
        protected override string ProjectContextMetaDataRealmFileName => null;

        #endregion

        #region Fields
        /// <summary>
        /// Used only to pass to the From12 step.
        /// </summary>
        private readonly IContentEncryptionService _contentEncryptionService;
        #endregion

        #region Constructors

        public DataMigratorFrom8To20(
            ILogger logger,
            IBusinessAppPrivateDirectoryPathProviderDelegate businessAppPrivateDirectoryPathProviderDelegate,
            IProjectContextRealmConfigurationProvider projectContextRealmConfigurationProvider,
            IContentEncryptionService contentEncryptionService
        ) : base(logger, businessAppPrivateDirectoryPathProviderDelegate, projectContextRealmConfigurationProvider)
        {
            contentEncryptionService.AssertNotNull(nameof(contentEncryptionService));
            _contentEncryptionService = contentEncryptionService;

            // Static assignment shared by all instances; it must happen before
            // CompaniesDirectoryPath is read.
            DataStorageModel.AppPrivateDirectoryPath = businessAppPrivateDirectoryPathProviderDelegate.AppPrivateDirectoryPath;
        }

        #endregion

        #region DataMigrator Methods

        /// <summary>
        /// Steps run in ascending order on the same migration.NewRealm, so later steps see earlier
        /// writes.
        /// </summary>
        protected override void DoProjectMigration(Migration migration, ulong oldSchemaVersion)
        {
            // Called without an outer check; its own guard returns for schema 19 or later.
            DoMigrationTowardComputedField(migration, oldSchemaVersion);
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
        /// Returns for schema 19 or later. It also does nothing if the old realm had no RealmPreset
        /// type.
        /// </summary>
        internal static void DoMigrationTowardComputedField(Migration migration, ulong oldSchemaVersion)
        {
            if(oldSchemaVersion >= 19) return;

            if(migration.OldRealm.Schema.TryFindObjectSchema("RealmPreset", out ObjectSchema _))
            {
                // Old presets are read through the dynamic API, so their old-schema properties
                // such as PresetImageResourceId can be read by name.
                var oldPresetsDynamicObject = migration.OldRealm.DynamicApi.All("RealmPreset");
                foreach(dynamic oldPreset in oldPresetsDynamicObject)
                {
                    // Entries that MigrationHelper reports as null are skipped before any property
                    // is read.
                    if(MigrationHelper.DynamicObjectIsNull(oldPreset)) continue;
                    // A null or non-string value becomes null under the as cast. Such a preset is
                    // skipped and keeps whatever the schema migration gave it.
                    var imageId = (dynamic)oldPreset.PresetImageResourceId as string;
                    if(string.IsNullOrEmpty(imageId)) continue;
                    // The new preset is located by primary key, using the old object's Id.
                    var newPreset = migration.NewRealm.Find<RealmPreset>(oldPreset.Id);
                    newPreset.PresetResourceId = imageId;
                    // Realm's Find returns null when no resource has that id. In that case the
                    // link stays empty while PresetResourceId still holds the id.
                    newPreset.PresetResource = migration.NewRealm.Find<RealmResource>(imageId);
                }
            }
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Static storage layout for model version 8. AppPrivateDirectoryPath must be assigned
        /// before the Path.Combine properties are read, because a null part makes Path.Combine
        /// throw.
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

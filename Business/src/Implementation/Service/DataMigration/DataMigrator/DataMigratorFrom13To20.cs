/*
 * Migrates project realm data from storage model 13 to 20 by running realm migration steps in
 * order: its own location-tag step first, then the static steps of the 14-to-20 through 19-to-20
 * migrators, each gated on the old realm schema version. The constructor stores the app private
 * directory in the nested DataStorageModel. The directory path and file name overrides that the
 * base class reads are computed from DataStorageModel. That stored path is static, so every
 * instance of this class shares it, and the latest constructor to run sets it.
 */
using System;
using System.IO;
using System.Linq;
using Business.Context.Project;
using Business.Delegate;
using Common.Contract.Logger;
using Data.RealmDatabase.Model.Location;
using Newtonsoft.Json;
using Realms;

namespace Business.Implementation.Service.DataMigration.DataMigrator
{
    internal class DataMigratorFrom13To20 : BaseProjectDataMigrator
    {
        public DataMigratorFrom13To20(ILogger logger,
                                           IBusinessAppPrivateDirectoryPathProviderDelegate businessAppPrivateDirectoryPathProviderDelegate,
                                           IProjectContextRealmConfigurationProvider projectContextRealmConfigurationProvider) : base(
            logger,
            businessAppPrivateDirectoryPathProviderDelegate,
            projectContextRealmConfigurationProvider)
        {
            // This must run before any path property is read, because while the path is still
            // null, Path.Combine in the computed paths would throw ArgumentNullException.
            DataStorageModel.AppPrivateDirectoryPath = businessAppPrivateDirectoryPathProviderDelegate.AppPrivateDirectoryPath;
        }

        /// <summary>
        /// These are storage model numbers, separate from the realm schema version that the gates
        /// in DoProjectMigration test.
        /// </summary>
        public override int FromDataStorageModelVersion => 13;
        public override int ToDataStorageModelVersion => 20;

        protected override string CompaniesDirectoryPath => DataStorageModel.CompaniesDirectoryPath;
        protected override string ProjectContextRealmFileName => DataStorageModel.ProjectContextRealmFileName;
        protected override string ProjectContextProjectionRealmFileName => DataStorageModel.ProjectContextProjectiontRealmFileName;
        protected override string ProjectContextMetaDataRealmFileName => DataStorageModel.ProjectContextMetaDataRealmFileName;

        /// <summary>
        /// Steps run oldest first, so each sees the data the earlier ones left. Example: with
        /// oldSchemaVersion 27, the location-tag step returns at once (it stops at 25 or more), the
        /// gates at 25 and 26 are skipped, and the steps gated at 27, 28, 29 and 30 all run.
        /// </summary>
        protected override void DoProjectMigration(Migration migration, ulong oldSchemaVersion)
        {
            DoMigrationTowardSynchronizableLocationTag(migration, oldSchemaVersion);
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

        /// <summary>
        /// The metadata realm gets no data changes in this migration.
        /// </summary>
        protected override void DoProjectMetaDataMigration(Migration migration, ulong oldSchemaVersion)
        {
        }

        /// <summary>
        /// Runs only for schemas below 25 that still hold RealmLocationTag. It pairs old and new
        /// tags by position, so it relies on both collections listing the same tags in the same
        /// order. For each new tag it sets NeedSync to false and copies SyncedDate from the
        /// matching old dynamic object.
        /// </summary>
        internal static void DoMigrationTowardSynchronizableLocationTag(Migration migration, ulong oldSchemaVersion)
        {
            if (oldSchemaVersion >= 25)
            {
                return;
            }

            if (migration.OldRealm.Schema.TryFindObjectSchema("RealmLocationTag", out var locationTagObjectSchema))
            {
                var oldLocationTags = migration.OldRealm.DynamicApi.All("RealmLocationTag");
                var newLocationTags = migration.NewRealm.All<RealmLocationTag>();
                for (var i = 0; i < newLocationTags.Count(); i++)
                {
                    dynamic oldLocationTag = oldLocationTags.ElementAt(i);
                    var newLocationTag = newLocationTags.ElementAt(i);
                    newLocationTag.NeedSync = false;
                    newLocationTag.SyncedDate = oldLocationTag.SyncedDate;
                }
            }
        }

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
            public static string ProjectContextMetaDataRealmFileName => "ProjectContextMetaDataDatabase.realm";
        }
    }
}

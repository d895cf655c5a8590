/*
 * Migrates project realm data from storage model 14 to 20 by running the same ordered,
 * schema-gated chain as the 13-to-20 migrator, minus its location-tag step, starting with this
 * class's own percentage-complete step. The constructor writes the app private directory into the
 * nested static DataStorageModel, and the directory and realm file name overrides are computed
 * from it on each read. The 13-to-20 migrator also calls this class's static step for schemas at
 * 25 or below.
 */
using System.IO;
using Business.Context.Project;
using Business.Delegate;
using Common.Contract.Logger;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using Realms;

namespace Business.Implementation.Service.DataMigration.DataMigrator
{
    internal class DataMigratorFrom14To20 : BaseProjectDataMigrator
    {
        public DataMigratorFrom14To20(ILogger logger,
                                           IBusinessAppPrivateDirectoryPathProviderDelegate businessAppPrivateDirectoryPathProviderDelegate,
                                           IProjectContextRealmConfigurationProvider projectContextRealmConfigurationProvider) : base(
            logger,
            businessAppPrivateDirectoryPathProviderDelegate,
            projectContextRealmConfigurationProvider)
        {
            // This value is static and shared by all instances of this class. Each construction
            // overwrites it, and the path properties read it lazily.
            DataStorageModel.AppPrivateDirectoryPath = businessAppPrivateDirectoryPathProviderDelegate.AppPrivateDirectoryPath;
        }

        public override int FromDataStorageModelVersion => 14;
        public override int ToDataStorageModelVersion => 20;

        protected override string CompaniesDirectoryPath => DataStorageModel.CompaniesDirectoryPath;
        protected override string ProjectContextRealmFileName => DataStorageModel.ProjectContextRealmFileName;
        protected override string ProjectContextProjectionRealmFileName => DataStorageModel.ProjectContextProjectiontRealmFileName;
        protected override string ProjectContextMetaDataRealmFileName => DataStorageModel.ProjectContextMetaDataRealmFileName;

        /// <summary>
        /// This first step is called unconditionally, while every later step is gated on
        /// oldSchemaVersion. A schema at 30 runs only the received-date step, while one at 26 or
        /// lower runs all of them.
        /// </summary>
        protected override void DoProjectMigration(Migration migration, ulong oldSchemaVersion)
        {
            DoMigrationTowardInaccessibleFormPercentageComplete(migration, oldSchemaVersion);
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
        /// No changes are made to the metadata realm.
        /// </summary>
        protected override void DoProjectMetaDataMigration(Migration migration, ulong oldSchemaVersion)
        {
        }

        /// <summary>
        /// Makes no data changes whatever the schema version, so calling it from either chain
        /// leaves the realm as it was.
        /// </summary>
        internal static void DoMigrationTowardInaccessibleFormPercentageComplete(Migration migration, ulong oldSchemaVersion)
        {
        }

        /// <summary>
        /// Holds the directory layout under the app private path and the realm file names that this
        /// migrator passes to the base class overrides.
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
            public static string ProjectContextMetaDataRealmFileName => "ProjectContextMetaDataDatabase.realm";
        }
    }
}

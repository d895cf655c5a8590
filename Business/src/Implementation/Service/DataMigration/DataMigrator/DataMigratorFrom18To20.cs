/*
 * Moves a project realm from data storage model 18 to 20 by running the dashboard step and then,
 * for old schemas up to 30, the received date step owned by the 19 migrator. The dashboard step is
 * static and internal so the 16 and 17 migrators can call it in their chains with the same
 * arguments. The constructor stores the app private directory in the nested static
 * DataStorageModel. That model builds the companies path and realm file names handed to the base
 * class.
 */
using Business.Delegate;
using Business.Context.Project;
using Common.Contract.Logger;
using Realms;
using System.IO;

namespace Business.Implementation.Service.DataMigration.DataMigrator
{
    internal class DataMigratorFrom18To20 : BaseProjectDataMigrator
    {
        public DataMigratorFrom18To20(ILogger logger,
                                        IBusinessAppPrivateDirectoryPathProviderDelegate
                                            businessAppPrivateDirectoryPathProviderDelegate,
                                        IProjectContextRealmConfigurationProvider
                                            projectContextRealmConfigurationProvider) : base(logger,
                                                                                                businessAppPrivateDirectoryPathProviderDelegate,
                                                                                                projectContextRealmConfigurationProvider)
        {
            // The nested DataStorageModel has no other source for its root, so reading any of its
            // paths before this assignment passes null to Path.Combine, which throws.
            DataStorageModel.AppPrivateDirectoryPath =
                businessAppPrivateDirectoryPathProviderDelegate.AppPrivateDirectoryPath;
        }

        public override int FromDataStorageModelVersion => 18;

        public override int ToDataStorageModelVersion => 20;

        protected override string CompaniesDirectoryPath => DataStorageModel.CompaniesDirectoryPath;

        protected override string ProjectContextRealmFileName => DataStorageModel.ProjectContextRealmFileName;

        protected override string ProjectContextProjectionRealmFileName
            => DataStorageModel.ProjectContextProjectiontRealmFileName;

        protected override string ProjectContextMetaDataRealmFileName => DataStorageModel.ProjectContextMetaDataRealmFileName;

        protected override void DoProjectMigration(Migration migration,
                                                    ulong oldSchemaVersion)
        {
            // The dashboard call runs for every old schema here, while the received date step
            // needs 30 or below: an old schema of 30 runs both calls, and 31 runs only the
            // dashboard call.
            DoMigrationTowardDashboard(migration,
                                        oldSchemaVersion);

            if (oldSchemaVersion <= 30)
                DataMigratorFrom19To20.DoMigrationTowardReceivedDate(migration,
                                                                        oldSchemaVersion);
        }

        protected override void DoProjectMetaDataMigration(Migration migration,
                                                            ulong oldSchemaVersion)
        {
        }

        /// <summary>
        /// Takes the migration and old schema version like the other steps, so the 16 and 17
        /// migrators call it in the same place in their chains.
        /// </summary>
        internal static void DoMigrationTowardDashboard(Migration migration,
                                                        ulong oldSchemaVersion)
        {
        }

        /// <summary>
        /// Each read recomputes its path from AppPrivateDirectoryPath, so a later constructor call
        /// that changes the root changes every path returned after it.
        /// </summary>
        static class DataStorageModel
        {
            public static string AppPrivateDirectoryPath { get; set; }

            public static string DataDirectoryPath => Path.Combine(AppPrivateDirectoryPath,
                                                                    "Data");

            public static string CompaniesDirectoryPath => Path.Combine(AppPrivateDirectoryPath,
                                                                        "Data",
                                                                        "Companies");

            public static string AppContextDirectoryPath => Path.Combine(AppPrivateDirectoryPath,
                                                                            "Data",
                                                                            "AppData");

            public static string AppContextRealmFileName => "ApplicationContextDatabase.realm";

            public static string UserContextRealmFileName => "UserContextDatabase.realm";

            public static string ProjectContextRealmFileName => "ProjectContextDatabase.realm";

            public static string ProjectContextProjectiontRealmFileName => "ProjectContextProjectionDatabase.realm";
            public static string ProjectContextMetaDataRealmFileName => "ProjectContextMetaDataDatabase.realm";
        }
    }
}

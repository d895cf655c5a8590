/*
 * Upgrades a project's Realm data from data storage model 5 to model 20. It gives the base project
 * migrator this span's folder and file names and runs a chain of schema steps in its migration
 * callback. DoProjectMigration starts with this class's own team-tag step, whose body is empty,
 * then calls the shared static steps of the later migrators in order, each gated on the old schema
 * version. The constructor must run first, since it sets the private directory that every
 * DataStorageModel path is built from.
 */
using System.IO;
using Business.Context.Project;
using Business.Contract.Service.ContentEncryption;
using Business.Delegate;
using Newtonsoft.Json;
using Realms;
using Realms.Dynamic;
using Realms.Exceptions;
using Realms.Schema;
using Common.Contract.Logger;
using Common.Extension;

namespace Business.Implementation.Service.DataMigration.DataMigrator
{
    internal class DataMigratorFrom5To20 : BaseProjectDataMigrator
    {
        /// <summary>
        /// Held only to hand to the metadata database step for schema version 23 or below.
        /// </summary>
        private readonly IContentEncryptionService _contentEncryptionService;

        public DataMigratorFrom5To20(ILogger logger, IBusinessAppPrivateDirectoryPathProviderDelegate businessAppPrivateDirectoryPathProviderDelegate,
            IProjectContextRealmConfigurationProvider projectContextRealmConfigurationProvider, IContentEncryptionService contentEncryptionService) :
            base(logger, businessAppPrivateDirectoryPathProviderDelegate, projectContextRealmConfigurationProvider)
        {
            // Rejects a null service at construction rather than when that step runs.
            contentEncryptionService.AssertNotNull(nameof(contentEncryptionService));

            _contentEncryptionService = contentEncryptionService;

            // Shared static state: each new instance overwrites the directory that the path
            // properties below read.
            DataStorageModel.AppPrivateDirectoryPath = businessAppPrivateDirectoryPathProviderDelegate.AppPrivateDirectoryPath;
        }

        /// <summary>
        /// This migrator takes data at model 5 straight to model 20.
        /// </summary>
        public override int FromDataStorageModelVersion => 5;
        public override int ToDataStorageModelVersion => 20;
        protected override string CompaniesDirectoryPath => DataStorageModel.CompaniesDirectoryPath;
        protected override string ProjectContextRealmFileName => DataStorageModel.ProjectContextRealmFileName;
        protected override string ProjectContextProjectionRealmFileName => DataStorageModel.ProjectContextProjectiontRealmFileName;
        /// <summary>
        /// Returns null: this migrator names no metadata Realm file, and its metadata step below
        /// does nothing.
        /// </summary>
        protected override string ProjectContextMetaDataRealmFileName => null;

        /// <summary>
        /// Runs the steps oldest first, so later steps see what earlier ones wrote to the new
        /// Realm. A file at schema 25, for example, skips the steps guarded by 17 to 24 and runs
        /// those guarded by 25 to 30.
        /// </summary>
        protected override void DoProjectMigration(Migration migration, ulong oldSchemaVersion)
        {
            // Called with no guard; DataMigratorFrom4To20 also calls this step, at schema 16 or
            // below.
            DoMigrationTowardTeamTags(migration, oldSchemaVersion);

            // Migration to data model version 17.
            if (oldSchemaVersion <= 17)
            {
                DataMigratorFrom6To20.DoMigrationTowardItemClientIdFormat(migration, oldSchemaVersion);
            }

            // Migration to data model version 18.
            if (oldSchemaVersion <= 18)
            {
                DataMigratorFrom7To20.DoMigrationTowardLinkedDocument(migration, oldSchemaVersion);
            }

            // Migration to data model version 19.
            if (oldSchemaVersion <= 19)
            {
                DataMigratorFrom8To20.DoMigrationTowardComputedField(migration, oldSchemaVersion);
            }

            // Migration to data model version 20.
            if (oldSchemaVersion <= 20)
            {
                DataMigratorFrom9To20.DoMigrationTowardItemDisplaySettings(migration, oldSchemaVersion);
            }

            // Migration to data model version 21.
            if (oldSchemaVersion <= 21)
            {
                DataMigratorFrom10To20.DoMigrationTowardTemplateCurrentProperty(migration, oldSchemaVersion);
            }

            // Migration to data model version 22.
            if (oldSchemaVersion <= 22)
            {
                DataMigratorFrom11To20.DoMigrationTowardGenericExternalDataCapture(migration, oldSchemaVersion);
            }

            // Migration to data model version 23.
            if (oldSchemaVersion <= 23)
            {
                // This step also needs the realm configuration provider and the stored encryption
                // service.
                DataMigratorFrom12To20.DoMigrationTowardProjectMetaDataDB(migration, oldSchemaVersion, ProjectContextRealmConfigurationProvider, _contentEncryptionService);
            }
            //Migration to data model version 24.
            if (oldSchemaVersion <= 24)
            {
                DataMigratorFrom13To20.DoMigrationTowardSynchronizableLocationTag(migration, oldSchemaVersion);
            }

            // Migration to data model version 25.
            if (oldSchemaVersion <= 25)
            {
                DataMigratorFrom14To20.DoMigrationTowardInaccessibleFormPercentageComplete(migration, oldSchemaVersion);
            }

            // Migration to data model version 26.
            if (oldSchemaVersion <= 26)
            {
                DataMigratorFrom15To20.DoMigrationTowardCustomPositioning(migration, oldSchemaVersion);
            }

            // Migration to data model version 27.
            if (oldSchemaVersion <= 27)
            {
                DataMigratorFrom16To20.DoMigrationTowardFormRank(migration, oldSchemaVersion);
            }
            // The last three steps carry no version comment, but their guards keep rising by one
            // per step.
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

        protected override void DoProjectMetaDataMigration(Migration migration, ulong oldSchemaVersion)
        {
            // There is no Project Metadata migration for 5.0 .
        }

        /// <summary>
        /// The body is empty, so every caller, DataMigratorFrom4To20 included, leaves the data as
        /// it is at this step.
        /// </summary>
        internal static void DoMigrationTowardTeamTags(Migration migration, ulong oldSchemaVersion)
        {

        }
        /// <summary>
        /// Holds the same folder and file names as in DataMigratorFrom4To20, kept separately in
        /// this class. Each path is built on every read from AppPrivateDirectoryPath, so
        /// Path.Combine throws while that value is null.
        /// </summary>
        private static class DataStorageModel
        {
            #region 13.0

            public static string AppPrivateDirectoryPath { get; set; }

            #endregion

            #region 3.1

            public static string DataDirectoryPath => Path.Combine(AppPrivateDirectoryPath, "Data");
            /// <summary>
            /// Root folder for company data, passed to the base class as CompaniesDirectoryPath.
            /// </summary>
            public static string CompaniesDirectoryPath => Path.Combine(AppPrivateDirectoryPath, "Data", "Companies");
            public static string AppContextDirectoryPath => Path.Combine(AppPrivateDirectoryPath, "Data", "AppData");
            public static string AppContextRealmFileName
            {
                get
                {
                    return "ApplicationContextDatabase.realm";
                }
            }

            public static string UserContextRealmFileName
            {
                get
                {
                    return "UserContextDatabase.realm";
                }
            }

            /// <summary>
            /// Main project database file name, given to the base class.
            /// </summary>
            public static string ProjectContextRealmFileName
            {
                get
                {
                    return "ProjectContextDatabase.realm";
                }
            }

            /// <summary>
            /// Projection database file name, given to the base class.
            /// </summary>
            public static string ProjectContextProjectiontRealmFileName
            {
                get
                {
                    return "ProjectContextProjectionDatabase.realm";
                }
            }

            #endregion
        }
    }
}

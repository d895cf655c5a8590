/*
 * Moves a project realm from data storage model 17 to 20. It first repairs issue field histories
 * that lack a template, then runs the dashboard and received date steps owned by the 18 and 19
 * migrators when the old schema version is low enough. The repair step is static and internal,
 * which lets the 16 migrator call it in its own chain. Paths and realm file names come from a
 * nested static DataStorageModel that the constructor primes with the app private directory.
 */
using Business.Delegate;
using Business.Context.Project;
using Common.Contract.Logger;
using Data.RealmDatabase.Model.Issue;
using Realms;
using System.IO;
using System.Linq;

namespace Business.Implementation.Service.DataMigration.DataMigrator
{
    internal class DataMigratorFrom17To20 : BaseProjectDataMigrator
    {
        public DataMigratorFrom17To20(ILogger logger,
                                        IBusinessAppPrivateDirectoryPathProviderDelegate
                                            businessAppPrivateDirectoryPathProviderDelegate,
                                        IProjectContextRealmConfigurationProvider
                                            projectContextRealmConfigurationProvider) : base(logger,
                                                                                                businessAppPrivateDirectoryPathProviderDelegate,
                                                                                                projectContextRealmConfigurationProvider)
        {
            // Sets the static root behind every DataStorageModel path; it has to be in place
            // before CompaniesDirectoryPath is read, since a null root makes Path.Combine throw.
            DataStorageModel.AppPrivateDirectoryPath =
                businessAppPrivateDirectoryPathProviderDelegate.AppPrivateDirectoryPath;
        }

        /// <summary>
        /// Unlike the 16 migrator, this one does not run the form rank step.
        /// </summary>
        public override int FromDataStorageModelVersion => 17;

        public override int ToDataStorageModelVersion => 20;

        protected override string CompaniesDirectoryPath => DataStorageModel.CompaniesDirectoryPath;

        protected override string ProjectContextRealmFileName => DataStorageModel.ProjectContextRealmFileName;

        protected override string ProjectContextProjectionRealmFileName
            => DataStorageModel.ProjectContextProjectiontRealmFileName;

        protected override string ProjectContextMetaDataRealmFileName => DataStorageModel.ProjectContextMetaDataRealmFileName;

        protected override void DoProjectMigration(Migration migration,
                                                    ulong oldSchemaVersion)
        {
            // The repair call is unguarded because it checks the schema version itself. The two
            // later calls carry their own thresholds, so an old schema of 30 runs only the
            // received date step, and 31 or above changes nothing.
            DoMigrationTowardFixingIssueFieldHistoryBadData(migration,
                                                            oldSchemaVersion);

            if (oldSchemaVersion <= 29)
                DataMigratorFrom18To20.DoMigrationTowardDashboard(migration,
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
        /// For old schemas up to 28 that contain RealmIssueFieldHistory, fills in missing template
        /// links in the new realm from each history's issue. A history whose issue is null, or
        /// whose issue has no template, keeps a null IssueTemplate and gets a null IssueTemplateId.
        /// </summary>
        internal static void DoMigrationTowardFixingIssueFieldHistoryBadData(Migration migration,
                                                                             ulong oldSchemaVersion)
        {
            if (oldSchemaVersion >= 29)
                return;
            if (!migration.OldRealm.Schema.TryFindObjectSchema(nameof(RealmIssueFieldHistory),
                                                                out _)) return;

            // The query uses the new realm's typed objects and selects only histories still
            // lacking a template, so histories that already have one keep their values.
            var incomplete = migration.NewRealm
                                        .All<RealmIssueFieldHistory>()
                                        .Where(h => h.IssueTemplate == null);
            foreach (var iFH in incomplete)
            {
                iFH.IssueTemplate = iFH.Issue?.IssueTemplate;
                // The id comes from the same issue template as the link set above, which keeps the
                // two fields consistent.
                iFH.IssueTemplateId = iFH.Issue?.IssueTemplate?.Id;
            }
        }

        /// <summary>
        /// This is the path model for this migrator; its static root is separate from the copies
        /// nested in the other migrators.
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

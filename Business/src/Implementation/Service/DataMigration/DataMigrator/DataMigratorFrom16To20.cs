/*
 * Moves a project realm from data storage model 16 to 20 by running the form rank conversion
 * defined here, then the later steps owned by the 17, 18 and 19 migrators, each gated on the old
 * realm schema version. The constructor copies the app private directory into the nested static
 * DataStorageModel. That model's computed paths and realm file names feed the base class
 * overrides. The step methods are static and internal so the other migrators can reuse them, and
 * only the project realm hook makes changes.
 */
using Business.Delegate;
using Business.Context.Project;
using Common.Contract.Logger;
using Data.RealmDatabase.Model.Form;
using Realms;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Business.Implementation.Service.DataMigration.DataMigrator
{
    internal class DataMigratorFrom16To20 : BaseProjectDataMigrator
    {
        public DataMigratorFrom16To20(ILogger logger,
                                        IBusinessAppPrivateDirectoryPathProviderDelegate
                                            businessAppPrivateDirectoryPathProviderDelegate,
                                        IProjectContextRealmConfigurationProvider
                                            projectContextRealmConfigurationProvider) : base(logger,
                                                                                                businessAppPrivateDirectoryPathProviderDelegate,
                                                                                                projectContextRealmConfigurationProvider)
        {
            // Must run before any path property is read: DataStorageModel is static, every path it
            // builds starts from this value, and Path.Combine throws when the value is null. A
            // later instance of this class overwrites the value for all readers.
            DataStorageModel.AppPrivateDirectoryPath =
                businessAppPrivateDirectoryPathProviderDelegate.AppPrivateDirectoryPath;
        }

        /// <summary>
        /// These are data storage model versions, a numbering separate from the realm schema
        /// thresholds (28, 29, 30) tested in DoProjectMigration.
        /// </summary>
        public override int FromDataStorageModelVersion => 16;

        public override int ToDataStorageModelVersion => 20;

        /// <summary>
        /// Each override reads DataStorageModel on every call, so it reflects the directory set in
        /// the constructor.
        /// </summary>
        protected override string CompaniesDirectoryPath => DataStorageModel.CompaniesDirectoryPath;

        protected override string ProjectContextRealmFileName => DataStorageModel.ProjectContextRealmFileName;

        protected override string ProjectContextProjectionRealmFileName
            => DataStorageModel.ProjectContextProjectiontRealmFileName;

        protected override string ProjectContextMetaDataRealmFileName => DataStorageModel.ProjectContextMetaDataRealmFileName;

        protected override void DoProjectMigration(Migration migration,
                                                    ulong oldSchemaVersion)
        {
            // Steps run oldest first, and each outer guard matches the early return inside the
            // step it calls. For an old schema of 29, the rank step returns at once, the history
            // fix is skipped because 29 > 28, and the dashboard and received date steps both run;
            // for 27, all four run.
            DoMigrationTowardFormRank(migration,
                                        oldSchemaVersion);

            if (oldSchemaVersion <= 28)
                DataMigratorFrom17To20.DoMigrationTowardFixingIssueFieldHistoryBadData(migration,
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
        /// For old schemas below 28 that contain a RealmForm schema, turns each form's Rank from
        /// the string read through the old realm's dynamic API into the decimal that the typed
        /// RealmForm in the new realm takes.
        /// </summary>
        internal static void DoMigrationTowardFormRank(Migration migration,
                                                       ulong oldSchemaVersion)
        {
            if (oldSchemaVersion >= 28)
                return;
            if (!migration.OldRealm.Schema.TryFindObjectSchema(nameof(RealmForm),
                                                                out _)) return;

            var oldForms = migration.OldRealm.DynamicApi.All(nameof(RealmForm));
            var newForms = migration.NewRealm.All<RealmForm>();
            var frenchCulture = new CultureInfo("fr");
            // The i-th old form is paired with the i-th new form, so both collections must list
            // the same objects in the same order.
            for (int index = 0; index < oldForms.Count(); index++)
            {
                dynamic oldForm = oldForms.ElementAt(index);
                // A comma selects French, where it is the decimal separator: "1,5" gives 1.5,
                // while "2.75" goes through the invariant culture and gives 2.75.
                // NumberStyles.Float allows no thousands separators, so a comma under the
                // invariant culture would not parse.
                string oldRank = oldForm.Rank;
                // Ranks that fail to parse keep whatever value the new realm already holds for them.
                if (decimal.TryParse(oldRank,
                                        NumberStyles.Float,
                                        oldRank.Contains(",") ? frenchCulture : CultureInfo.InvariantCulture,
                                        out decimal rank))
                    newForms.ElementAt(index).Rank = rank;
            }
        }

        /// <summary>
        /// This is the path source for this migrator alone; each migrator nests its own copy, so
        /// setting one root leaves the others unchanged.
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

            /// <summary>
            /// Of these names, only the project, projection and metadata realm files are passed on
            /// through the overrides above.
            /// </summary>
            public static string ProjectContextRealmFileName => "ProjectContextDatabase.realm";

            public static string ProjectContextProjectiontRealmFileName => "ProjectContextProjectionDatabase.realm";
            public static string ProjectContextMetaDataRealmFileName => "ProjectContextMetaDataDatabase.realm";
        }
    }
}

/*
 * Upgrades a project Realm database stored under data-storage model version 6 to version 20.
 * DoProjectMigration first runs this class's own step, which renumbers issues from their old
 * client ids and sets profile Digits. It then calls the static steps of the From7 to From19
 * migrators in ascending order, each gated on the old schema version. Each of those static steps
 * also carries its own early-return guard, so other migrators can reuse them without an instance.
 * The constructor writes the app private directory into the nested DataStorageModel, whose static
 * members supply the companies directory and the realm file names used by the overrides.
 */
using System;
using System.IO;
using System.Linq;
using Business.Contract.Service.ContentEncryption;
using Business.Context.Project;
using Business.Delegate;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Process;
using Realms;
using Realms.Schema;
// ReSharper disable StringLiteralTypo

namespace Business.Implementation.Service.DataMigration.DataMigrator
{
    internal class DataMigratorFrom6To20 : BaseProjectDataMigrator
    {
        #region Properties

        public override int FromDataStorageModelVersion => 6;

        public override int ToDataStorageModelVersion => 20;

        protected override string CompaniesDirectoryPath => DataStorageModel.CompaniesDirectoryPath;

        protected override string ProjectContextRealmFileName => DataStorageModel.ProjectContextRealmFileName;

        protected override string ProjectContextProjectionRealmFileName => DataStorageModel.ProjectContextProjectiontRealmFileName;

        /// <summary>
        /// No metadata realm file name is given at this model version, and
        /// DoProjectMetaDataMigration below does nothing.
        /// </summary>
        protected override string ProjectContextMetaDataRealmFileName => null;
        #endregion

        #region Fields
        /// <summary>
        /// Used only to pass to the From12 step, together with the realm configuration provider
        /// from the base class.
        /// </summary>
        private readonly IContentEncryptionService _contentEncryptionService;
        #endregion

        #region Constructors

        public DataMigratorFrom6To20(
            ILogger logger,
            IBusinessAppPrivateDirectoryPathProviderDelegate businessAppPrivateDirectoryPathProviderDelegate,
            IProjectContextRealmConfigurationProvider projectContextRealmConfigurationProvider,
            IContentEncryptionService contentEncryptionService
        ) : base(logger, businessAppPrivateDirectoryPathProviderDelegate, projectContextRealmConfigurationProvider)
        {
            contentEncryptionService.AssertNotNull(nameof(contentEncryptionService));
            _contentEncryptionService = contentEncryptionService;

            // This writes a static property, so every instance shares the last value assigned. The
            // path overrides above read it, so it must be set before they are used.
            DataStorageModel.AppPrivateDirectoryPath = businessAppPrivateDirectoryPathProviderDelegate.AppPrivateDirectoryPath;
        }

        #endregion

        #region DataMigrator Methods

        /// <summary>
        /// Every step writes to the same migration.NewRealm in ascending order, so a later step
        /// sees what earlier steps wrote. The outer check skips a whole step, but the step's own
        /// guard still applies. For example, with oldSchemaVersion 18 the linked-document call is
        /// made but returns at once, because its guard is &gt;= 18.
        /// </summary>
        protected override void DoProjectMigration(Migration migration, ulong oldSchemaVersion)
        {
            // Called without an outer check; its own guard skips it from schema version 17 onward.
            DoMigrationTowardItemClientIdFormat(migration, oldSchemaVersion);
            if (oldSchemaVersion <= 18)
                DataMigratorFrom7To20.DoMigrationTowardLinkedDocument(migration, oldSchemaVersion);
            if (oldSchemaVersion <= 19)
                DataMigratorFrom8To20.DoMigrationTowardComputedField(migration, oldSchemaVersion);
            if (oldSchemaVersion <= 20)
                DataMigratorFrom9To20.DoMigrationTowardItemDisplaySettings(migration, oldSchemaVersion);
            if (oldSchemaVersion <= 21)
                DataMigratorFrom10To20.DoMigrationTowardTemplateCurrentProperty(migration, oldSchemaVersion);
            if (oldSchemaVersion <= 22)
                DataMigratorFrom11To20.DoMigrationTowardGenericExternalDataCapture(migration, oldSchemaVersion);
            if (oldSchemaVersion <= 23)
                DataMigratorFrom12To20.DoMigrationTowardProjectMetaDataDB(migration, oldSchemaVersion,  ProjectContextRealmConfigurationProvider, _contentEncryptionService);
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
        /// Static and internal, so it can be called without an instance. It returns at once for
        /// schema 17 or later. Each of its three blocks runs only if the old schema had that object
        /// type, so a realm without issues or profiles is left as it is.
        /// </summary>
        internal static void DoMigrationTowardItemClientIdFormat(Migration migration, ulong oldSchemaVersion)
        {
            if(oldSchemaVersion >= 17) return;
            if(migration.OldRealm.Schema.TryFindObjectSchema("RealmIssueProfile", out ObjectSchema _))
            {
                foreach(
                    RealmIssueProfile realmIssueProfile in 
                    migration.NewRealm.All<RealmIssueProfile>())
                {
                    // Every issue profile in the new realm gets Digits "1", whatever value it held
                    // before.
                    realmIssueProfile.Digits = "1";
                }
            }

            if(migration.OldRealm.Schema.TryFindObjectSchema("RealmIssue", out ObjectSchema _))
            {
                // Client ids are read from the old realm through the dynamic API, and numbers are
                // written to the typed objects of the new realm.
                var realmIssueQueryable = migration.NewRealm.All<RealmIssue>();
                var realmIssueDynamicObjectQueryable = migration.OldRealm.DynamicApi.All("RealmIssue");
                // Matches the run of digits at the very end of the string; that run may be empty.
                var regexLastNumber = new System.Text.RegularExpressions.Regex(@"[0-9]*$");

                // Old and new issues are paired by position, and the count comes from the new
                // realm. This relies on both queries yielding the same issues in the same order.
                for(int loopCounter = 0, loopMax = realmIssueQueryable.Count(); loopCounter < loopMax; loopCounter++)
                {
                    var realmIssueDynamicObject = realmIssueDynamicObjectQueryable.ElementAt(loopCounter);
                    var realmIssue = realmIssueQueryable.ElementAt(loopCounter);
                    var clientId = ((dynamic)realmIssueDynamicObject).ClientId as string;

                    if (!string.IsNullOrEmpty(clientId))
                    {
                        var matches = regexLastNumber.Match(clientId);
                        // Group 0 holds the whole trailing-digit match. For example, "ABC-0042"
                        // gives "0042", so Number becomes 42. "ABC" gives an empty match that
                        // fails to parse, so Number becomes -1. A digit run beyond the Int32 range
                        // also fails to parse and gives -1.
                        if (matches.Groups.Count > 0 && Int32.TryParse(matches.Groups[0].Value, out int result))
                        {
                            realmIssue.Number = result;
                        }
                        else
                        {
                            realmIssue.Number = -1;
                        }
                    }
                    else
                    {
                        // A null or empty client id also gives -1.
                        realmIssue.Number = -1;
                    }
                }
            }

            if(migration.OldRealm.Schema.TryFindObjectSchema("RealmProcessProfile", out ObjectSchema _))
            {
                foreach(
                    RealmProcessProfile realmProcessProfile in 
                    migration.NewRealm.All<RealmProcessProfile>())
                {
                    // Same reset as for issue profiles, applied to every process profile.
                    realmProcessProfile.Digits = "1";
                }
            }
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Static storage layout for model version 6. AppPrivateDirectoryPath must be assigned
        /// before any Path.Combine property is read, because Path.Combine throws on a null part;
        /// the constructor does that assignment.
        /// </summary>
        private static class DataStorageModel
        {
            public static string AppPrivateDirectoryPath { get; set; }

            public static string DataDirectoryPath => Path.Combine(AppPrivateDirectoryPath, "Data");

            /// <summary>
            /// For example, a private directory P yields P/Data/Companies, using the platform's
            /// path separator.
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

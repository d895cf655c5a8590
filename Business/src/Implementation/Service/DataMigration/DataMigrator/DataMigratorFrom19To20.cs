/*
 * Moves a project realm from data storage model 19 to 20 by filling ReceivedDate on the stored
 * objects of each matching model type. It finds candidate types by reflection over the assembly
 * that defines ISynchronizable, then edits their rows in the new realm through the dynamic API.
 * Template classes take the date from CreatedDate and the rest take it from SyncedDate. The step
 * is static and internal, so the 16, 17 and 18 migrators end their chains with it.
 */
using Business.Delegate;
using Business.Context.Project;
using Common.Contract.Logger;
using Data.RealmDatabase.Model;
using Realms;
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Business.Implementation.Service.DataMigration.DataMigrator
{
    internal class DataMigratorFrom19To20 : BaseProjectDataMigrator
    {
        public DataMigratorFrom19To20(ILogger logger,
                                        IBusinessAppPrivateDirectoryPathProviderDelegate
                                            businessAppPrivateDirectoryPathProviderDelegate,
                                        IProjectContextRealmConfigurationProvider
                                            projectContextRealmConfigurationProvider) : base(logger,
                                                                                                businessAppPrivateDirectoryPathProviderDelegate,
                                                                                                projectContextRealmConfigurationProvider)
        {
            // This is the root for the nested DataStorageModel paths; it must be set before they
            // are read, as Path.Combine throws on a null root.
            DataStorageModel.AppPrivateDirectoryPath =
                businessAppPrivateDirectoryPathProviderDelegate.AppPrivateDirectoryPath;
        }

        public override int FromDataStorageModelVersion => 19;

        public override int ToDataStorageModelVersion => 20;

        protected override string CompaniesDirectoryPath => DataStorageModel.CompaniesDirectoryPath;

        protected override string ProjectContextRealmFileName => DataStorageModel.ProjectContextRealmFileName;

        protected override string ProjectContextProjectionRealmFileName
            => DataStorageModel.ProjectContextProjectiontRealmFileName;

        protected override string ProjectContextMetaDataRealmFileName => DataStorageModel.ProjectContextMetaDataRealmFileName;

        protected override void DoProjectMigration(Migration migration,
                                                    ulong oldSchemaVersion)
        {
            // This is the only project step for this migrator; its own schema check lets an old
            // schema of 31 or above pass through with no change.
            DoMigrationTowardReceivedDate(migration,
                                            oldSchemaVersion);
        }

        protected override void DoProjectMetaDataMigration(Migration migration,
                                                            ulong oldSchemaVersion)
        {
        }

        internal static void DoMigrationTowardReceivedDate(Migration migration,
                                                           ulong oldSchemaVersion)
        {
            // Only realms whose old schema is 30 or below are filled; 31 and above return here.
            if (oldSchemaVersion >= 31)
                return;

            // Selects concrete types with public properties named SyncedDate and ReceivedDate; the
            // scan covers every type in that assembly, not only those implementing
            // ISynchronizable.
            var syncableTypes = typeof(ISynchronizable).Assembly.GetTypes()
                                                        .Where(t =>
                                                                {
                                                                    if (t.IsAbstract || t.IsInterface)
                                                                        return false;
                                                                    PropertyInfo syncedDateProperty = t.GetProperty("SyncedDate");
                                                                    if (syncedDateProperty == null)
                                                                        return false;
                                                                    PropertyInfo receivedDateProperty = t.GetProperty("ReceivedDate");
                                                                    if (receivedDateProperty == null)
                                                                        return false;
                                                                    // Equal property types let the SyncedDate copy below
                                                                    // assign one value to the other directly.
                                                                    return syncedDateProperty.PropertyType == receivedDateProperty.PropertyType;
                                                                });
            foreach (Type type in syncableTypes)
            {
                // The CLR type name serves as the realm schema name, so a matching type is filled
                // only when the new realm has a class of exactly that name.
                string className = type.Name;

                // The check is made against the new realm because the rows are edited there; types
                // with no schema in it are skipped.
                if (!migration.NewRealm.Schema.TryFindObjectSchema(className,
                                                                    out _))
                    continue;

                var realmObjects = migration.NewRealm.DynamicApi.All(className);
                // The Template test is an ordinal, case-sensitive substring match on the class
                // name, so any class it matches needs a CreatedDate property for the dynamic read.
                foreach (dynamic obj in realmObjects)
                    if (className.Contains("Template"))
                        obj.ReceivedDate = obj.CreatedDate;
                    else
                        obj.ReceivedDate = obj.SyncedDate;
            }
        }

        /// <summary>
        /// The file names are fixed strings, while every directory path hangs off
        /// AppPrivateDirectoryPath under Data.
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

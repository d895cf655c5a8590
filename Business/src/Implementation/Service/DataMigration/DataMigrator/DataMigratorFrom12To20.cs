/*
 * Upgrades a project's Realm data from storage model version 12 to 20. DoProjectMigration first
 * moves storage values, installation info and a decrypted synchronization session file out of the
 * old project realm into a separate metadata realm placed beside it. It then runs the per-step
 * migrations from the 13 through 19 migrators, each chosen by the old schema version. File names
 * and directories come from the nested DataStorageModel, whose root path is static state set by
 * the constructor.
 */
namespace Business.Implementation.Service.DataMigration.DataMigrator
{
    using Business.Context.Project;
    using Business.Contract.Service.ContentEncryption;
    using Business.Delegate;
    using Common.Contract.Logger;
    using Common.Extension;
    using global::Data.RealmDatabase.Model.Synchronization;
    using global::Data.RealmDatabase.Model.Storage;
    using global::Data.RealmDatabase.Model.Installation;
    using Newtonsoft.Json;
    using Realms;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    internal class DataMigratorFrom12To20 : BaseProjectDataMigrator
    {
        /// <summary>
        /// Decrypts the on-disk synchronization session file during the metadata copy.
        /// </summary>
        private readonly IContentEncryptionService _contentEncryptionService;

        public DataMigratorFrom12To20(
            ILogger logger,
            IBusinessAppPrivateDirectoryPathProviderDelegate businessAppPrivateDirectoryPathProviderDelegate,
            IProjectContextRealmConfigurationProvider projectContextRealmConfigurationProvider,
            IContentEncryptionService contentEncryptionService) : base(logger, businessAppPrivateDirectoryPathProviderDelegate, projectContextRealmConfigurationProvider)
        {
            // Rejects a null encryption service up front so the migration cannot fail partway
            // through at the decryption step.
            contentEncryptionService.AssertNotNull(nameof(contentEncryptionService));

            _contentEncryptionService = contentEncryptionService;

            // Sets static state shared by every instance: each DataStorageModel directory path is
            // built from this value, and constructing another migrator overwrites it.
            DataStorageModel.AppPrivateDirectoryPath = businessAppPrivateDirectoryPathProviderDelegate.AppPrivateDirectoryPath;
        }

        public override Int32 FromDataStorageModelVersion => 12;

        public override Int32 ToDataStorageModelVersion => 20;

        protected override String CompaniesDirectoryPath => DataStorageModel.CompaniesDirectoryPath;

        protected override String ProjectContextRealmFileName => DataStorageModel.ProjectContextRealmFileName;

        protected override String ProjectContextProjectionRealmFileName => DataStorageModel.ProjectContextProjectiontRealmFileName;

        /// <summary>
        /// Returns null instead of a metadata realm file name.
        /// </summary>
        protected override String ProjectContextMetaDataRealmFileName => null;

        protected override void DoProjectMigration(Migration migration, UInt64 oldSchemaVersion)
        {
            // Runs first and returns at once when oldSchemaVersion is 24 or higher, so only older
            // schemas copy data into the metadata realm.
            DoMigrationTowardProjectMetaDataDB(migration, oldSchemaVersion,
                                               ProjectContextRealmConfigurationProvider,
                                               _contentEncryptionService);

            // The thresholds rise in step and are checked independently, so an old schema runs
            // every later step in order. For example, oldSchemaVersion 27 runs FormRank, then the
            // issue field history step, then Dashboard, then ReceivedDate.
            if (oldSchemaVersion <= 24)
            {
                DataMigratorFrom13To20.DoMigrationTowardSynchronizableLocationTag(migration, oldSchemaVersion);
            }

            if (oldSchemaVersion <= 25)
            {
                DataMigratorFrom14To20.DoMigrationTowardInaccessibleFormPercentageComplete(migration, oldSchemaVersion);
            }

            if (oldSchemaVersion <= 26)
            {
                DataMigratorFrom15To20.DoMigrationTowardCustomPositioning(migration, oldSchemaVersion);
            }

            if (oldSchemaVersion <= 27)
            {
                DataMigratorFrom16To20.DoMigrationTowardFormRank(migration, oldSchemaVersion);
            }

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

        /// <summary>
        /// Left empty because the metadata realm holds nothing that needs migrating here.
        /// </summary>
        protected override void DoProjectMetaDataMigration(Migration migration, UInt64 oldSchemaVersion)
        {
            /* No more classes within project metadata realm database */
        }

        #region Static Methods 

        /// <summary>
        /// Copies records into the metadata realm. Callable statically so other migrators can run
        /// the same step with their own provider and encryption service.
        /// </summary>
        internal static void DoMigrationTowardProjectMetaDataDB(
            Migration migration,
            UInt64 oldSchemaVersion,
            IProjectContextRealmConfigurationProvider projectContextRealmConfigurationProvider,
            IContentEncryptionService contentEncryptionService)
        {
            // With oldSchemaVersion 23 the copy runs; with 24 or higher nothing is read or
            // written.
            if (oldSchemaVersion >= 24)
            {
                return;
            }

            // The metadata database is placed in the same directory as the new project realm's
            // file.
            var projectContextDirectoryPath = new FileInfo((migration.NewRealm.Config as RealmConfiguration)?.DatabasePath).DirectoryName;

            var projectContextMetaDataDatabasePath = Path.Combine(projectContextDirectoryPath,
                                                                  DataStorageModel.ProjectContextMetaDataRealmFileName);

            var projectMetaDataRealmConfiguration = projectContextRealmConfigurationProvider.GetProjectMetaDataRealmConfiguration(projectContextMetaDataDatabasePath);

            // Both realms are disposed when the block ends, including the old realm taken from the
            // migration.
            using (var oldRealm = migration.OldRealm)
            using (var projectMetaDataRealm = Realm.GetInstance(projectMetaDataRealmConfiguration))
            {
                // Gathers every record first so all of them are added in one write transaction at
                // the end.
                var records = new List<IRealmObject>();

                // Reads through the dynamic API by class name, and only if the old schema has that
                // class, so a project without these records is skipped rather than throwing.
                if (oldRealm.Schema.TryFindObjectSchema("RealmStorageValue", out _))
                {
                    foreach (dynamic oldRealmStorageRecord in oldRealm.DynamicApi.All("RealmStorageValue"))
                    {
                        var record = new RealmStorageValue
                        {
                            DataType = (String)oldRealmStorageRecord.DataType,
                            Key = (String)oldRealmStorageRecord.Key,
                            Value = (String)oldRealmStorageRecord.Value
                        };

                        records.Add(record);
                    }
                }

                if (oldRealm.Schema.TryFindObjectSchema("RealmInstallationInfo", out _))
                {
                    foreach (dynamic oldRealmInstallationInfoRecord in oldRealm.DynamicApi.All("RealmInstallationInfo"))
                    {
                        var record = new RealmInstallationInfo
                        {
                            Device = (String)oldRealmInstallationInfoRecord.Device,
                            DeviceName = (String)oldRealmInstallationInfoRecord.DeviceName,
                            DeviceType = (String)oldRealmInstallationInfoRecord.DeviceType,
                            Id = (String)oldRealmInstallationInfoRecord.Id,
                            Idiom = (String)oldRealmInstallationInfoRecord.Idiom,
                            Manufacturer = (String)oldRealmInstallationInfoRecord.Manufacturer,
                            Platform = (String)oldRealmInstallationInfoRecord.Platform,
                            Version = (String)oldRealmInstallationInfoRecord.Version
                        };

                        records.Add(record);
                    }
                }

                // The session file sits next to the realm; if it does not exist, no session or
                // attempt record is created.
                var synchronizationSessionFilePath = Path.Combine(projectContextDirectoryPath, DataStorageModel.SynchronizationSessionFileName);

                if (File.Exists(synchronizationSessionFilePath))
                {
                    // Blocks on the async decryption call with Result, because a Realm migration
                    // callback runs synchronously.
                    using (var synchronizationSessionJsonDecryptedStream = contentEncryptionService.CreateDecryptionOutputStreamAsync(File.OpenRead(synchronizationSessionFilePath)).Result)
                    using (var streamReader = new StreamReader(synchronizationSessionJsonDecryptedStream))
                    {
                        // The mapper accepts either JSON key spelling for the id and installation
                        // id.
                        var synchronizationSessionJsonRecord = JsonConvert.DeserializeObject<SynchronizationSessionJsonMapper>(streamReader.ReadToEnd());

                        // The file's creation time serves as the session's creation date, and the
                        // metadata marks the session as certified.
                        var record = new RealmSynchronizationSession
                        {
                            Id = synchronizationSessionJsonRecord.Id,
                            CreatedDate = new FileInfo(synchronizationSessionFilePath).CreationTime,
                            InstallationId = synchronizationSessionJsonRecord.InstallationId,
                            MetaData = JsonConvert.SerializeObject(new { certified = true })
                        };

                        // Adds an attempt with id 0 that starts at the session's creation date,
                        // has no end date and is not marked as succeeded, linked to the session
                        // both by id and by reference.
                        var synchronizationSessionAttempt = new RealmSynchronizationSessionAttempt
                        {
                            Id = 0,
                            SessionId = record.Id,
                            Session = record,
                            SynchronizationStartDate = record.CreatedDate,
                            SynchronizationEndDate = null,
                            Succeeded = false,
                            MetaData = JsonConvert.SerializeObject(new { certified = true })
                        };

                        records.Add(record);
                        records.Add(synchronizationSessionAttempt);
                    }
                }

                // With update set to true, Realm updates any object whose primary key already
                // exists in the metadata realm instead of failing on a duplicate.
                projectMetaDataRealm.Write(() => projectMetaDataRealm.Add(records, update: true));
            }
        }

        #endregion

        #region Nested types

        /// <summary>
        /// Hard-coded directory and file names. Path.Combine throws if AppPrivateDirectoryPath is
        /// still null, so the path properties need the constructor to have run first.
        /// </summary>
        private static class DataStorageModel
        {
            public static String AppPrivateDirectoryPath { get; set; }

            public static String DataDirectoryPath => Path.Combine(AppPrivateDirectoryPath, "Data");

            public static String CompaniesDirectoryPath => Path.Combine(AppPrivateDirectoryPath, "Data", "Companies");

            public static String AppContextDirectoryPath => Path.Combine(AppPrivateDirectoryPath, "Data", "AppData");

            public static String AppContextRealmFileName => "ApplicationContextDatabase.realm";

            public static String UserContextRealmFileName => "UserContextDatabase.realm";

            public static String ProjectContextRealmFileName => "ProjectContextDatabase.realm";

            public static String ProjectContextProjectiontRealmFileName => "ProjectContextProjectionDatabase.realm";

            public static String ProjectContextMetaDataRealmFileName => "ProjectContextMetaDataDatabase.realm";

            public static String SynchronizationSessionFileName => "SynchronizationSession";
        }

        /// <summary>
        /// Deserialization target for the decrypted session JSON.
        /// </summary>
        private class SynchronizationSessionJsonMapper
        {
            [JsonProperty("id")]
            public String Id { get; set; }

            [JsonProperty("installationId")]
            public String InstallationId { get; set; }

            /// <summary>
            /// Aliases Id under the key "SessionId". Because of NullValueHandling.Ignore, a null
            /// value under this key does not clear an id read from "id"; if both keys hold values,
            /// the one read last wins.
            /// </summary>
            [JsonProperty("SessionId", NullValueHandling = NullValueHandling.Ignore)]
            public String LegacySessionId
            {
                get => Id;
                set => Id = value;
            }

            /// <summary>
            /// Aliases InstallationId under the key "InstallationId", with the same null handling
            /// as the session id alias.
            /// </summary>
            [JsonProperty("InstallationId", NullValueHandling = NullValueHandling.Ignore)]
            public String LegacyInstallationId
            {
                get => InstallationId;
                set => InstallationId = value;
            }
        }

        #endregion
    }
}

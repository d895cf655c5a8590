/*
 * Migrates a project's Realm data from storage model version 11 to 20 by running a chain of schema
 * steps, each guarded by the old Realm schema version it applies to. The first step rebuilds
 * issue-template and form-template QR code mapping definitions from the old Realm as generic
 * external data capture templates in the new Realm. The later steps are static methods borrowed
 * from the 12-to-20 through 19-to-20 migrators. File locations come from the nested
 * DataStorageModel. Its static AppPrivateDirectoryPath is set in the constructor, so every path
 * getter depends on a migrator having been constructed first.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Business.Contract.Service.ContentEncryption;
using Business.Context.Project;
using Business.Delegate;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Model.ExternalDataCapture;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Issue;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Realms;
using Realms.Schema;

namespace Business.Implementation.Service.DataMigration.DataMigrator
{
    // This migrator is needed to handle different paths of data migration if data schema is at version 11 initially
    internal class DataMigratorFrom11To20 : BaseProjectDataMigrator
    {
        #region Constructors

        /// <summary>
        /// Validates and keeps the encryption service, which only the project meta-data step needs.
        /// It also points the static DataStorageModel at this app's private directory; because that
        /// property is static, every instance writes the same value and the latest constructor call
        /// determines all paths.
        /// </summary>
        public DataMigratorFrom11To20
        (
            ILogger logger,
            IBusinessAppPrivateDirectoryPathProviderDelegate businessAppPrivateDirectoryPathProviderDelegate,
            IProjectContextRealmConfigurationProvider projectContextRealmConfigurationProvider,
            IContentEncryptionService contentEncryptionService
        ) : base(logger,
            businessAppPrivateDirectoryPathProviderDelegate, projectContextRealmConfigurationProvider)
        {
            contentEncryptionService
                .AssertNotNull(nameof(contentEncryptionService));

            _contentEncryptionService = contentEncryptionService;

            // This has to be set before any override below reads a path, because those paths are
            // built with Path.Combine from this value.
            DataStorageModel.AppPrivateDirectoryPath = businessAppPrivateDirectoryPathProviderDelegate.AppPrivateDirectoryPath;
        }

        #endregion
        
        #region Overridden Properties

        /// <summary>
        /// This is the storage model version, not the Realm schema version. DoProjectMigration
        /// compares against the schema numbers 23 to 30 instead.
        /// </summary>
        public override int FromDataStorageModelVersion
        {
            get
            {
                return 11;
            }
        }

        public override int ToDataStorageModelVersion
        {
            get
            {
                return 20;
            }
        }

        /// <summary>
        /// Resolves to AppPrivateDirectoryPath/Data/Companies, for example "/app/Data/Companies"
        /// when the private directory is "/app" on a "/" separator platform.
        /// </summary>
        protected override string CompaniesDirectoryPath
        {
            get
            {
                return DataStorageModel.CompaniesDirectoryPath;
            }
        }

        protected override string ProjectContextRealmFileName
        {
            get
            {
                return DataStorageModel.ProjectContextRealmFileName;
            }
        }

        protected override string ProjectContextProjectionRealmFileName
        {
            get
            {
                return DataStorageModel.ProjectContextProjectiontRealmFileName;
            }
        }

        /// <summary>
        /// No meta-data Realm file name is given for this storage model version, and
        /// DoProjectMetaDataMigration below does nothing to match.
        /// </summary>
        protected override string ProjectContextMetaDataRealmFileName
        {
            get
            {
                return null;
            }
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Steps run in ascending schema order, and each runs when the old schema is at or below
        /// its threshold. For example, with old schema 25 the meta-data and location-tag steps are
        /// skipped because 25 is above 23 and 24, while the percentage-complete step through the
        /// received-date step all run. With old schema 22 every step runs, including the QR
        /// conversion.
        /// </summary>
        protected override void DoProjectMigration(Migration migration, ulong oldSchemaVersion)
        {
            // This call has no guard because the method itself returns immediately when the old
            // schema is 23 or higher.
            DoMigrationTowardGenericExternalDataCapture(migration, oldSchemaVersion);

            if (oldSchemaVersion <= 23)
            {
                // This is the only step that needs the Realm configuration provider and the
                // encryption service passed in.
                DataMigratorFrom12To20.DoMigrationTowardProjectMetaDataDB(migration, oldSchemaVersion, ProjectContextRealmConfigurationProvider, _contentEncryptionService);
            }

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
        /// There is nothing to migrate in a separate meta-data Realm for this path.
        /// </summary>
        protected override void DoProjectMetaDataMigration(Migration migration, ulong oldSchemaVersion)
        {
            
        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// Applies only to schemas below 23. It reads the old QR definitions by type name through
        /// the dynamic API, converts each one's key/value JSON into the new
        /// extraction-configuration JSON, and adds one external data capture template per readable
        /// definition to the new Realm. The new template keeps the old Id, title, dates and
        /// template id.
        /// </summary>
        internal static void DoMigrationTowardGenericExternalDataCapture(Migration migration, ulong oldSchemaVersion)
        {
            if (oldSchemaVersion >= 23)
            {
                return;
            }

            var oldRealm = migration.OldRealm;

            var newRealm = migration.NewRealm;
            
            // The anonymous object's property names and the JsonProperty names are already
            // camelCase, so the output keys stay "type", "content", "extractedModules", "key" and
            // "fieldTemplateVersionReference".
            var jsonSerializerSettings = new JsonSerializerSettings
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver()
            };
            
            #region QR
            
            // The whole issue-template section is skipped when the old schema has no such object
            // type.
            if (oldRealm.Schema.TryFindObjectSchema(nameof(RealmIssueTemplateQRCodeMappingDefinition), out _))
            {
                
                var oldIssueTemplateQrDefinitionList =
                    oldRealm.DynamicApi.All(nameof(RealmIssueTemplateQRCodeMappingDefinition));
                
                foreach (var oldIssueTemplateQrDefinition in oldIssueTemplateQrDefinitionList)
                {
                    var externalDataCaptureId = oldIssueTemplateQrDefinition.Id as string;

                    var externalDataCaptureCreatedDate = (System.DateTimeOffset)oldIssueTemplateQrDefinition.CreatedDate;
                    
                    var externalDataCaptureSyncedDate = (System.DateTimeOffset)oldIssueTemplateQrDefinition.SyncedDate;

                    var externalDataCaptureTitle = oldIssueTemplateQrDefinition.Title as string;

                    var externalDataCaptureType = oldIssueTemplateQrDefinition.Type as string;

                    var externalDataCaptureAttributes = oldIssueTemplateQrDefinition.Attributes as string;

                    var externalDataCaptureValue = oldIssueTemplateQrDefinition.Value as string;

                    List<OldOutputModel> oldExtractionConfigurations = null;

                    // A Value that fails to parse skips this definition entirely, so no new
                    // template is created for it. That includes a null Value, which Json.NET
                    // rejects as an argument.
                    try
                    {
                        oldExtractionConfigurations =
                            JsonConvert.DeserializeObject<List<OldOutputModel>>(externalDataCaptureValue);
                    }
                    catch // When it happens, it happens
                    {
                        continue;
                    }

                    // A Value of JSON null yields no modules. Each pair is renamed:
                    // {"key":"a","value":"v1"} becomes
                    // {"key":"a","fieldTemplateVersionReference":"v1"}. The Select is lazy and is
                    // evaluated only during serialization below.
                    var newExtractionConfigurations = (oldExtractionConfigurations ?? Enumerable.Empty<OldOutputModel>())
                        .Select(m => m.ToNew());

                    var issueTemplateId = oldIssueTemplateQrDefinition.IssueTemplateId as string;

                    // The lookup is by primary key in the new Realm. Realm's Find returns null
                    // when no template has that id, so the link can be empty while IssueTemplateId
                    // is still set.
                    var realmIssueTemplate = (RealmIssueTemplate)newRealm
                        .Find<RealmIssueTemplate>(issueTemplateId);

                    var externalDataCaptureDictionary = new Dictionary<string, string>
                    {
                        {"extractionMethod", externalDataCaptureType}
                    };

                    // Only the "array" extraction method carries a separator, copied from the
                    // Attributes JSON when that JSON has a "separator" key. Any other type gets
                    // only extractionMethod.
                    if (externalDataCaptureType == "array")
                    {
                        var externalDataCaptureAttributesDictionary =
                            JsonConvert.DeserializeObject<IDictionary<string, string>>(externalDataCaptureAttributes);

                        if (externalDataCaptureAttributesDictionary.TryGetValue("separator",
                            out var externalDataCaptureSeparator))
                        {
                            externalDataCaptureDictionary
                                .Add("separator", externalDataCaptureSeparator);
                        }
                    }

                    // The result is a one-element array, for example
                    // [{"type":"content","content":{"extractionMethod":"array","separator":","},"extractedModules":[...]}].
                    var newExtractionConfigurationsJsonString =
                        JsonConvert.SerializeObject(
                            new object[]
                            {
                                new
                                {
                                    type = "content",
                                    content = externalDataCaptureDictionary,
                                    extractedModules = newExtractionConfigurations
                                }
                            },
                            jsonSerializerSettings);

                    var newExternalDataCapture = new RealmIssueTemplateExternalDataCaptureTemplate
                    {
                        Id = externalDataCaptureId,
                        Title = externalDataCaptureTitle,
                        CreatedDate = externalDataCaptureCreatedDate,
                        SyncedDate = externalDataCaptureSyncedDate,
                        IssueTemplateId = issueTemplateId,
                        IssueTemplate = realmIssueTemplate,
                        SourceType = "qrCode",
                        ExtractionConfigurations = newExtractionConfigurationsJsonString
                    };

                    // The object is added without update mode, so an existing object with the same
                    // primary key is not merged or overwritten.
                    newRealm.Add(newExternalDataCapture, false);
                }
            }
            
            #endregion
            
            #region Form QR
            
            // This section mirrors the issue-template one above. Only the old type, the new
            // template type, the template id field and the linked template class differ.
            if (oldRealm.Schema.TryFindObjectSchema(nameof(RealmFormTemplateQRCodeMappingDefinition), out _))
            {
                
                var oldFormTemplateQrDefinitionList =
                    oldRealm.DynamicApi.All(nameof(RealmFormTemplateQRCodeMappingDefinition));
                
                foreach (var oldFormTemplateQrDefinition in oldFormTemplateQrDefinitionList)
                {
                    var externalDataCaptureId = oldFormTemplateQrDefinition.Id as string;

                    var externalDataCaptureCreatedDate = (System.DateTimeOffset)oldFormTemplateQrDefinition.CreatedDate;
                    
                    var externalDataCaptureSyncedDate = (System.DateTimeOffset)oldFormTemplateQrDefinition.SyncedDate;

                    var externalDataCaptureTitle = oldFormTemplateQrDefinition.Title as string;

                    var externalDataCaptureType = oldFormTemplateQrDefinition.Type as string;

                    var externalDataCaptureAttributes = oldFormTemplateQrDefinition.Attributes as string;

                    var externalDataCaptureValue = oldFormTemplateQrDefinition.Value as string;

                    List<OldOutputModel> oldExtractionConfigurations = null;

                    try
                    {
                        oldExtractionConfigurations =
                            JsonConvert.DeserializeObject<List<OldOutputModel>>(externalDataCaptureValue);
                    }
                    catch // When it happens, it happens
                    {
                        continue;
                    }

                    var newExtractionConfigurations = (oldExtractionConfigurations ?? Enumerable.Empty<OldOutputModel>())
                        .Select(m => m.ToNew());

                    var formTemplateId = oldFormTemplateQrDefinition.FormTemplateId as string;

                    // The lookup is by primary key in the new Realm, and the result is null when
                    // no form template has this id.
                    var realmFormTemplate = (RealmFormTemplate)newRealm
                        .Find<RealmFormTemplate>(formTemplateId);

                    var externalDataCaptureDictionary = new Dictionary<string, string>
                    {
                        {"extractionMethod", externalDataCaptureType}
                    };

                    if (externalDataCaptureType == "array")
                    {
                        var externalDataCaptureAttributesDictionary =
                            JsonConvert.DeserializeObject<IDictionary<string, string>>(externalDataCaptureAttributes);

                        if (externalDataCaptureAttributesDictionary.TryGetValue("separator",
                            out var externalDataCaptureSeparator))
                        {
                            externalDataCaptureDictionary
                                .Add("separator", externalDataCaptureSeparator);
                        }
                    }

                    var newExtractionConfigurationsJsonString =
                        JsonConvert.SerializeObject(
                            new object[]
                            {
                                new
                                {
                                    type = "content",
                                    content = externalDataCaptureDictionary,
                                    extractedModules = newExtractionConfigurations
                                }
                            },
                            jsonSerializerSettings);

                    // The new template reuses the old definition's Id and marks the source as
                    // "qrCode", the same as the issue-template conversion.
                    var newExternalDataCapture = new RealmFormTemplateExternalDataCaptureTemplate
                    {
                        Id = externalDataCaptureId,
                        Title = externalDataCaptureTitle,
                        CreatedDate = externalDataCaptureCreatedDate,
                        SyncedDate = externalDataCaptureSyncedDate,
                        FormTemplateId = formTemplateId,
                        FormTemplate = realmFormTemplate,
                        SourceType = "qrCode",
                        ExtractionConfigurations = newExtractionConfigurationsJsonString
                    };

                    newRealm.Add(newExternalDataCapture, false);
                }
            }
            
            #endregion
        }

        #endregion

        #region Private Non-static Fields

        /// <summary>
        /// Kept only so DoProjectMigration can hand it to the project meta-data step.
        /// </summary>
        private readonly IContentEncryptionService _contentEncryptionService;

        #endregion

        #region Child Models (used above)

        /// <summary>
        /// This is the shape of each entry in an old QR definition's Value JSON: a key and a value
        /// string.
        /// </summary>
        private struct OldOutputModel
        {
            [JsonProperty("key")]
            public string Key { get; set; }

            [JsonProperty("value")]
            public string Value { get; set; }

            /// <summary>
            /// The key is carried over unchanged, and the old value string becomes the field
            /// template version reference.
            /// </summary>
            public NewOutputModel ToNew()
            {
                return new NewOutputModel
                {
                    Key = Key,
                    FieldTemplateVersionReference = Value
                };
            }
        }

        /// <summary>
        /// This is the per-module entry written into extractedModules in the new
        /// extraction-configuration JSON.
        /// </summary>
        private struct NewOutputModel
        {
            [JsonProperty("key")]
            public string Key { get; set; }

            [JsonProperty("fieldTemplateVersionReference")]
            public string FieldTemplateVersionReference { get; set; }
        }

        #endregion

        #region Child Static Static Private Struct

        /// <summary>
        /// Holds fixed directory and file names for this storage layout. AppPrivateDirectoryPath is
        /// shared static state set by the migrator's constructor, and every path getter combines it
        /// with fixed segments.
        /// </summary>
        private static class DataStorageModel
        {
            #region App-specific

            public static string AppPrivateDirectoryPath { get; set; }

            // This ends without a path divider
            public static string DataDirectoryPath
            {
                get
                {
                    return Path.Combine(AppPrivateDirectoryPath, "Data");
                }
            }

            public static string CompaniesDirectoryPath
            {
                get
                {
                    return Path.Combine(AppPrivateDirectoryPath, "Data", "Companies");
                }
            }

            #endregion

            #region Container-specific

            // Note that this no longer contains the database version id.
            public static string AppContextDirectoryPath
            {
                get
                {
                    // Resolves to AppPrivateDirectoryPath/Data/AppData.
                    return Path.Combine(AppPrivateDirectoryPath, "Data", "AppData");
                }
            }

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

            #endregion

            #region New (note that we're no longer continuing the old nomenclature on using `ToDataStorageModelVersion` in any of these database file names as we did before)

            /// <summary>
            /// Returned by the ProjectContextRealmFileName override above.
            /// </summary>
            public static string ProjectContextRealmFileName
            {
                get
                {
                    return "ProjectContextDatabase.realm";
                }
            }

            /// <summary>
            /// Returned by the ProjectContextProjectionRealmFileName override above.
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

        #endregion
    }
}

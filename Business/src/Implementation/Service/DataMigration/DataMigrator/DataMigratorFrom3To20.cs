/*
 * Upgrades a project's Realm database from data storage model version 3 to version 20 inside a
 * Realm migration callback. DoProjectMigration first runs step 3 locally: it turns file references
 * held on drawings, form and issue field histories, form page templates, presets and documents
 * into separate RealmResource records. It then calls the later step methods of the other migrators
 * in order, each guarded by an old schema version threshold. Resource file sizes are read from
 * disk at paths built from the project folder, a per-type subfolder and the encrypted file name.
 * Storage paths come from a static nested class whose root the constructor sets.
 */
using Business.Contract.Service.ContentEncryption;
using Business.Contract.Service.Project.Synchronization;
using Business.Context.Project;
using Business.Delegate;
using Business.Model.Converter.EnumConverter.Storage;
using Business.Service.Project;
using Business.Service.Project.Synchronization;
using Common.Contract.Logger;
using Common.EnumConverter;
using Common.Extension;
using Data.RealmDatabase.Model.Document;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Preset;
using Data.RealmDatabase.Model.Resource;
using Data.RealmDatabase.Model.Storage;
using System;
using System.Dynamic;
using System.IO;
using System.Linq;

namespace Business.Implementation.Service.DataMigration.DataMigrator
{
    /// <summary>
    /// Migrator for storage model 3; the base class receives the logger, path provider and realm
    /// configuration provider, and this class adds the encryption service needed to locate
    /// encrypted resource files and to run step 12.
    /// </summary>
    internal class DataMigratorFrom3To20 : BaseProjectDataMigrator
    {
        /// <summary>
        /// Passed into step 3 for on-disk file names and into step 12 together with the realm
        /// configuration provider.
        /// </summary>
        private readonly IContentEncryptionService _contentEncryptionService;

        /// <summary>
        /// Path layout for this storage model. AppPrivateDirectoryPath is static, so every instance
        /// shares it and the last constructor to run decides it; while it is still null, the
        /// Path.Combine-based properties throw ArgumentNullException.
        /// </summary>
        private static class DataStorageModel
        {
            public static string AppPrivateDirectoryPath { get; set; }
            public static string DataDirectoryPath { get => Path.Combine(AppPrivateDirectoryPath, "Data"); }
            public static string CompaniesDirectoryPath { get => Path.Combine(AppPrivateDirectoryPath, "Data", "Companies"); }
            public static string AppContextDirectoryPath { get => Path.Combine(AppPrivateDirectoryPath, "Data", "AppData"); }
            public static string AppContextRealmFileName => "ApplicationContextDatabase.realm";
            public static string UserContextRealmFileName => "UserContextDatabase.realm";
            public static string ProjectContextRealmFileName => "ProjectContextDatabase.realm";
        }

        /// <summary>
        /// Stores the encryption service and points the shared DataStorageModel root at the app
        /// private directory, so the path properties resolve once an instance exists.
        /// </summary>
        public DataMigratorFrom3To20
        (
            ILogger logger,
            IContentEncryptionService contentEncryptionService,
            IBusinessAppPrivateDirectoryPathProviderDelegate businessAppPrivateDirectoryPathProviderDelegate,
            IProjectContextRealmConfigurationProvider projectContextRealmConfigurationProvider
        )
        : base
        (
            logger,
            businessAppPrivateDirectoryPathProviderDelegate,
            projectContextRealmConfigurationProvider
        )
        {
            contentEncryptionService.AssertNotNull(nameof(contentEncryptionService));

            _contentEncryptionService = contentEncryptionService;

            // Must run before CompaniesDirectoryPath is read, because that property combines this
            // root with Data and Companies.
            DataStorageModel.AppPrivateDirectoryPath = businessAppPrivateDirectoryPathProviderDelegate.AppPrivateDirectoryPath;
        }

        /// <summary>
        /// The thresholds in DoProjectMigration compare Realm schema versions, which are numbered
        /// differently from these model versions.
        /// </summary>
        public override int FromDataStorageModelVersion => 3;

        public override int ToDataStorageModelVersion => 20;

        protected override string CompaniesDirectoryPath => DataStorageModel.CompaniesDirectoryPath;

        protected override string ProjectContextRealmFileName => DataStorageModel.ProjectContextRealmFileName;

        /// <summary>
        /// This storage model has no separate projection or metadata realm file, so both names are
        /// null.
        /// </summary>
        protected override string ProjectContextProjectionRealmFileName => null;

        protected override string ProjectContextMetaDataRealmFileName => null;

        /// <summary>
        /// Applies every change from step 3 onward to one migration, oldest first, so each step
        /// works on data the earlier steps have already reshaped. Step 3 checks its own version and
        /// returns at schema 14 or above; each later step k runs only while oldSchemaVersion &lt;=
        /// k + 11. For example, with oldSchemaVersion 20, step 3 returns at once, steps 4 to 8
        /// (thresholds 15 to 19) are skipped, and steps 9 to 19 run.
        /// </summary>
        protected override void DoProjectMigration(Realms.Migration migration, ulong oldSchemaVersion)
        {
            // Migration Step 3 (Entity : RealmResource)
            DoMigrationTowardResourceEntity(migration, oldSchemaVersion, _contentEncryptionService);

            // Migration Step 4 (Entity : RealmFormFieldTemplateFieldBox Property : Sort)
            if (oldSchemaVersion <= 15)
                DataMigratorFrom4To20.DoMigrationTowardFormFieldTemplateFieldBoxSortProperty(migration, oldSchemaVersion);

            // Migration Step 5 (Entity : RealmSynchronizableTeam Property : Tags)
            if (oldSchemaVersion <= 16)
                DataMigratorFrom5To20.DoMigrationTowardTeamTags(migration, oldSchemaVersion);

            // Migration Step 6 (Entity : RealmSynchronizableItem Property : ClientId)
            if (oldSchemaVersion <= 17)
                DataMigratorFrom6To20.DoMigrationTowardItemClientIdFormat(migration, oldSchemaVersion);

            // Migration Step 7 (Entity : RealmLinkedDocument)
            if (oldSchemaVersion <= 18)
                DataMigratorFrom7To20.DoMigrationTowardLinkedDocument(migration, oldSchemaVersion);

            // Migration Step 8 (Entity : RealmComputedField)
            if (oldSchemaVersion <= 19)
                DataMigratorFrom8To20.DoMigrationTowardComputedField(migration, oldSchemaVersion);

            // Migration Step 9 (Entity : RealmItemDisplaySettings)
            if (oldSchemaVersion <= 20)
                DataMigratorFrom9To20.DoMigrationTowardItemDisplaySettings(migration, oldSchemaVersion);

            // Migration Step 10
            if (oldSchemaVersion <= 21)
                DataMigratorFrom10To20.DoMigrationTowardTemplateCurrentProperty(migration, oldSchemaVersion);

            // Migration Step 11 (Entity : RealmGenericExternalDataCapture Property : Project Schema Migration)
            if (oldSchemaVersion <= 22)
                DataMigratorFrom11To20.DoMigrationTowardGenericExternalDataCapture(migration, oldSchemaVersion);

            // Migration Step 12
            if (oldSchemaVersion <= 23)
                DataMigratorFrom12To20.DoMigrationTowardProjectMetaDataDB(migration, oldSchemaVersion, ProjectContextRealmConfigurationProvider, _contentEncryptionService);

            // Migration Step 13
            if (oldSchemaVersion <= 24)
                DataMigratorFrom13To20.DoMigrationTowardSynchronizableLocationTag(migration, oldSchemaVersion);

            // Migration Step 14
            if (oldSchemaVersion <= 25)
                DataMigratorFrom14To20.DoMigrationTowardInaccessibleFormPercentageComplete(migration, oldSchemaVersion);

            // Migration Step 15
            if (oldSchemaVersion <= 26)
                DataMigratorFrom15To20.DoMigrationTowardCustomPositioning(migration, oldSchemaVersion);

            // Migration Step 16
            if (oldSchemaVersion <= 27)
                DataMigratorFrom16To20.DoMigrationTowardFormRank(migration, oldSchemaVersion);

            // Migration Step 17
            if (oldSchemaVersion <= 28)
                DataMigratorFrom17To20.DoMigrationTowardFixingIssueFieldHistoryBadData(migration, oldSchemaVersion);

            // Migration Step 18
            if (oldSchemaVersion <= 29)
                DataMigratorFrom18To20.DoMigrationTowardDashboard(migration, oldSchemaVersion);

            // Migration Step 19
            if (oldSchemaVersion <= 30)
                DataMigratorFrom19To20.DoMigrationTowardReceivedDate(migration, oldSchemaVersion);
        }

        /// <summary>
        /// Leaves the metadata realm untouched for this version range.
        /// </summary>
        protected override void DoProjectMetaDataMigration(Realms.Migration migration, ulong oldSchemaVersion)
        {
        }

        #region DataMigration

        #region Step-3 Database Structure Changes

        #region Entity : RealmResource

        /// <summary>
        /// Builds the expected path of an encrypted resource file as
        /// projectDirPath/Resource/resourceType/E, where E is the encryption service's output for
        /// resourceRelativePath. Returns null when any argument is null or empty, and in that case
        /// never calls the service.
        /// </summary>
        private static string FindResourceFileOnDisk(string projectDirPath, string resourceType, string resourceRelativePath, IContentEncryptionService contentEncryptionService)
        {
            if (new[] { projectDirPath, resourceType, resourceRelativePath }.Any(string.IsNullOrEmpty))
                return null;

            // Blocks on the asynchronous encryption because this helper, like the Realm migration
            // callback that reaches it, returns synchronously.
            var encryptedFileName = contentEncryptionService.EncryptStringAsync(resourceRelativePath).Result;
            return Path.Combine(projectDirPath, "Resource", resourceType, encryptedFileName);
        }

        /// <summary>
        /// Returns the file length in bytes, or -1 when the path is null or no file exists there;
        /// File.Exists returns false for null, so missing inputs and missing files both yield -1
        /// rather than an exception.
        /// </summary>
        private static long FindResourceFileSizeOnDisk(string projectDirPath, string resourceType, string resourceRelativePath, IContentEncryptionService contentEncryptionService)
        {
            var fileOnDiskPath = FindResourceFileOnDisk(projectDirPath, resourceType, resourceRelativePath, contentEncryptionService);
            return File.Exists(fileOnDiskPath) ? new FileInfo(fileOnDiskPath).Length : -1;
        }

        /// <summary>
        /// Step 3 for databases below schema 14. It reads six old types through the dynamic API and
        /// creates one RealmResource per referenced file. It then links the matching typed object
        /// in the new realm to that resource by both id and reference, handling each type only if
        /// the old schema contains it. Finally it adds one storage value built from default
        /// synchronization options: a retention threshold of 30 for resources of closed items and
        /// the basic online mode.
        /// </summary>
        internal static void DoMigrationTowardResourceEntity(Realms.Migration migration, ulong oldSchemaVersion, IContentEncryptionService contentEncryptionService)
        {
            // At schema 14 or later this step does nothing, so re-running the chain never
            // duplicates resource records.
            if (oldSchemaVersion >= 14)
                return;

            // Resource files are looked up under the folder that holds the new realm file, so that
            // folder is the root for every on-disk size probe below.
            var projectDirPath = new FileInfo(((Realms.RealmConfigurationBase)(migration.NewRealm.Config as Realms.RealmConfiguration))?.DatabasePath).DirectoryName;

            // Migrate RealmDrawing to Resource
            if (migration.OldRealm.Schema.TryFindObjectSchema("RealmDrawing", out var drawingSchema))
            {
                // Old rows are enumerated dynamically because the typed model classes describe the
                // new schema, not the old one.
                var oldDrawings = migration.OldRealm.DynamicApi.All("RealmDrawing");
                foreach (var drawing in oldDrawings)
                    if (!MigrationHelper.DynamicObjectIsNull(drawing))
                    {
                        // Both the resource id and the MIME type come from this file name: a name
                        // such as abc.png gives Id abc and the MIME type mapped from .png. Rows
                        // whose URL yields no file name get no resource.
                        var tempResourceFileName = (drawing.Url as string).ExtractFileNameFromUri();
                        if (!string.IsNullOrEmpty(tempResourceFileName))
                        {
                            // Drawing resources start with NeedSync false. FileSize is -1 if no
                            // encrypted file exists under Resource/DrawingImages.
                            var newResource = new RealmResource
                            {
                                Id = Path.GetFileNameWithoutExtension(tempResourceFileName),
                                ReferenceEntityId = drawing.Id,
                                MimeType = Path.GetExtension(tempResourceFileName).FromExtension().ToMimeType(),
                                NeedSync = false,
                                ResourceType = "DrawingImage",
                                FileSize = FindResourceFileSizeOnDisk(projectDirPath, "DrawingImages", tempResourceFileName, contentEncryptionService)
                            };
                            // With update: true, Realm overwrites an existing object that has the
                            // same primary key instead of throwing. This matters when two rows
                            // reference the same file name and so produce the same Id.
                            migration.NewRealm.Add(newResource, update: true);

                            // The new realm already holds this drawing under the old Id; setting
                            // both the id field and the object link keeps the two consistent.
                            var existingDrawing = migration.NewRealm.Find<RealmDrawing>(drawing.Id as string);
                            existingDrawing.DrawingImageResourceId = newResource.Id;
                            existingDrawing.DrawingImage = newResource;
                        }
                    }
            }

            // Migrate RealmFormFieldHistory to Resource
            if (migration.OldRealm.Schema.TryFindObjectSchema("RealmFormFieldHistory", out var formFieldHistorySchema))
            {
                var oldFormFieldHistories = migration.OldRealm.DynamicApi.All("RealmFormFieldHistory");
                foreach (var formFieldHistory in oldFormFieldHistories)
                    if (!MigrationHelper.DynamicObjectIsNull(formFieldHistory))
                    {
                        // Null-conditional access gives null when the history has no template,
                        // which matches none of the three image types, so the row is skipped.
                        var formFieldHistoryFieldType = (formFieldHistory)?.FormFieldTemplate?.FieldType as string;
                        if (formFieldHistoryFieldType == "ReadOnlyImage" ||
                            formFieldHistoryFieldType == "Image" ||
                            formFieldHistoryFieldType == "Signature")
                        {
                            var extractedFormFieldHistoryFileName = (formFieldHistory.Value as string).ExtractFileNameFromUri();
                            if (!string.IsNullOrEmpty(extractedFormFieldHistoryFileName))
                            {
                                // Unlike drawings, page templates and presets, field-history
                                // resources copy NeedSync from the old row, so the resource keeps
                                // that row's sync flag.
                                var formFieldHistoryResource = new RealmResource
                                {
                                    Id = Path.GetFileNameWithoutExtension(extractedFormFieldHistoryFileName),
                                    ReferenceEntityId = formFieldHistory.Id,
                                    MimeType = Path.GetExtension(extractedFormFieldHistoryFileName).FromExtension().ToMimeType(),
                                    NeedSync = (bool)formFieldHistory.NeedSync,
                                    ResourceType = "FormFieldHistoryImage",
                                    FileSize = FindResourceFileSizeOnDisk(projectDirPath, "FormFieldHistoryImages", extractedFormFieldHistoryFileName, contentEncryptionService)
                                };
                                // Same upsert behaviour as for drawings; history rows pointing at
                                // one file end up sharing a single resource.
                                migration.NewRealm.Add(formFieldHistoryResource, update: true);

                                var existingFormFieldHistory = migration.NewRealm.Find<RealmFormFieldHistory>(formFieldHistory.Id as string);
                                existingFormFieldHistory.FieldHistoryImageResourceId = formFieldHistoryResource.Id;
                                existingFormFieldHistory.FieldHistoryImage = formFieldHistoryResource;
                            }
                        }
                    }
            }

            // Migrate RealmFormPageTemplate to Resource
            if (migration.OldRealm.Schema.TryFindObjectSchema("RealmFormPageTemplate", out var formPageTemplateSchema))
            {
                var oldFormPageTemplates = migration.OldRealm.DynamicApi.All("RealmFormPageTemplate");
                foreach (var formPageTemplate in oldFormPageTemplates)
                    if (!MigrationHelper.DynamicObjectIsNull(formPageTemplate))
                    {
                        var formPageTemplateResourceFileName = (formPageTemplate.Url as string).ExtractFileNameFromUri();
                        if (!string.IsNullOrEmpty(formPageTemplateResourceFileName))
                        {
                            // Page template files are probed under
                            // Resource/FormPageTemplateImages, and their resources start unsynced.
                            var formPageTemplateResource = new RealmResource
                            {
                                Id = Path.GetFileNameWithoutExtension(formPageTemplateResourceFileName),
                                ReferenceEntityId = formPageTemplate.Id,
                                MimeType = Path.GetExtension(formPageTemplateResourceFileName).FromExtension().ToMimeType(),
                                NeedSync = false,
                                ResourceType = "FormPageTemplateImage",
                                FileSize = FindResourceFileSizeOnDisk(projectDirPath, "FormPageTemplateImages", formPageTemplateResourceFileName, contentEncryptionService)
                            };
                            migration.NewRealm.Add(formPageTemplateResource, update: true);

                            var existingFormPageTemplate = migration.NewRealm.Find<RealmFormPageTemplate>(formPageTemplate.Id as string);
                            existingFormPageTemplate.FormPageTemplateImageResourceId = formPageTemplateResource.Id;
                            existingFormPageTemplate.FormPageTemplateImage = formPageTemplateResource;
                        }
                    }
            }

            // Migrate RealmIssueFieldHistory to Resource
            if (migration.OldRealm.Schema.TryFindObjectSchema("RealmIssueFieldHistory", out var issueFieldHistorySchema))
            {
                var oldIssueFieldHistories = migration.OldRealm.DynamicApi.All("RealmIssueFieldHistory");
                foreach (var issueFieldHistory in oldIssueFieldHistories)
                    if (!MigrationHelper.DynamicObjectIsNull(issueFieldHistory))
                    {
                        // Same image-type filter as form field histories, applied through the
                        // issue field template instead.
                        var issueFieldHistoryFieldType = (issueFieldHistory)?.IssueFieldTemplate?.FieldType as string;
                        if (issueFieldHistoryFieldType == "ReadOnlyImage" ||
                            issueFieldHistoryFieldType == "Image" ||
                            issueFieldHistoryFieldType == "Signature")
                        {
                            var extractedIssueFieldHistoryFileName = (issueFieldHistory.Value as string).ExtractFileNameFromUri();
                            if (!string.IsNullOrEmpty(extractedIssueFieldHistoryFileName))
                            {
                                var issueFieldHistoryResource = new RealmResource
                                {
                                    Id = Path.GetFileNameWithoutExtension(extractedIssueFieldHistoryFileName),
                                    ReferenceEntityId = issueFieldHistory.Id,
                                    MimeType = Path.GetExtension(extractedIssueFieldHistoryFileName).FromExtension().ToMimeType(),
                                    NeedSync = (bool)issueFieldHistory.NeedSync,
                                    ResourceType = "IssueFieldHistoryImage",
                                    FileSize = FindResourceFileSizeOnDisk(projectDirPath, "IssueFieldHistoryImages", extractedIssueFieldHistoryFileName, contentEncryptionService)
                                };
                                // Upserted like the other resources, then linked back to the typed
                                // issue field history found by the same Id.
                                migration.NewRealm.Add(issueFieldHistoryResource, update: true);

                                var existingIssueFieldHistory = migration.NewRealm.Find<RealmIssueFieldHistory>(issueFieldHistory.Id as string);
                                existingIssueFieldHistory.FieldHistoryImageResourceId = issueFieldHistoryResource.Id;
                                existingIssueFieldHistory.FieldHistoryImage = issueFieldHistoryResource;
                            }
                        }
                    }
            }

            // Migrate RealmPreset to Resource
            if (migration.OldRealm.Schema.TryFindObjectSchema("RealmPreset", out var presetSchema))
            {
                var oldPresets = migration.OldRealm.DynamicApi.All("RealmPreset");
                foreach (var preset in oldPresets)
                    if (!MigrationHelper.DynamicObjectIsNull(preset))
                    {
                        // Only presets whose Type is exactly image, compared case-sensitively, are
                        // treated as carrying a file reference in Value.
                        if ((preset.Type as string) == "image")
                        {
                            var extractedPresetResourceFileName = (preset.Value as string).ExtractFileNameFromUri();
                            if (!string.IsNullOrEmpty(extractedPresetResourceFileName))
                            {
                                var presetResource = new RealmResource
                                {
                                    Id = Path.GetFileNameWithoutExtension(extractedPresetResourceFileName),
                                    ReferenceEntityId = preset.Id,
                                    MimeType = Path.GetExtension(extractedPresetResourceFileName).FromExtension().ToMimeType(),
                                    NeedSync = false,
                                    ResourceType = "PresetImage",
                                    FileSize = FindResourceFileSizeOnDisk(projectDirPath, "PresetImages", extractedPresetResourceFileName, contentEncryptionService)
                                };
                                // Preset resources are upserted and linked through both
                                // PresetResourceId and PresetResource.
                                migration.NewRealm.Add(presetResource, update: true);

                                var existingPreset = migration.NewRealm.Find<RealmPreset>(preset.Id as string);
                                existingPreset.PresetResourceId = presetResource.Id;
                                existingPreset.PresetResource = presetResource;
                            }
                        }
                    }
            }

            // Migrate RealmDocument to Resource
            if (migration.OldRealm.Schema.TryFindObjectSchema("RealmDocument", out var documentSchema))
            {
                var oldDocuments = migration.OldRealm.DynamicApi.All("RealmDocument");
                foreach (var document in oldDocuments)
                    if (!MigrationHelper.DynamicObjectIsNull(document))
                    {
                        // Folders hold no file, so only non-folder documents get a resource.
                        if (!document.IsFolder)
                        {
                            var extractedDocumentResourceFileName = (document.FileDownloadLink as string).ExtractFileNameFromUri();
                            if (!string.IsNullOrEmpty(extractedDocumentResourceFileName))
                            {
                                // Document resources reuse the document's own Id rather than the
                                // file name, and take FileSize from the old record instead of
                                // probing the disk. Here the file name only supplies the MIME
                                // type.
                                var documentResource = new RealmResource
                                {
                                    Id = document.Id,
                                    ReferenceEntityId = document.Id,
                                    MimeType = Path.GetExtension(extractedDocumentResourceFileName).FromExtension().ToMimeType(),
                                    NeedSync = false,
                                    ResourceType = "Document",
                                    FileSize = (long)document.FileSize
                                };
                                migration.NewRealm.Add(documentResource, update: true);

                                // Found by the same Id the resource was given, since the two are
                                // equal for documents. After this block the step adds the default
                                // storage settings record.
                                var existingDocument = migration.NewRealm.Find<RealmDocument>(document.Id as string);
                                existingDocument.DocumentResourceId = documentResource.Id;
                                existingDocument.DocumentResource = documentResource;
                            }
                        }
                    }
            }

            // Migrate ProjectContextDatabase.Storage
            migration.NewRealm.Add(
                Business.Service.Project.Synchronization.ProjectSynchronizationService.ConvertSynchronizationOptionsToRealmStorageValue(
                    new SynchronizationOptions
                    {
                        ClosedItemRelatedResourcesRetentionThreshold = 30,
                        SynchronizationMode = ProjectSynchronizationMode.BasicOnlineMode
                    },
                    new StorageValueDataTypeEnumConverter()
                ),
                update: false);
        }

        #endregion

        #endregion

        #endregion
    }
}

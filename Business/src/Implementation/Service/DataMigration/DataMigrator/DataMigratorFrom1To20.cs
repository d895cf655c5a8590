/*
 * Migrates a project realm stored in the data storage model version 1 layout up to version 20. The
 * base class gets file locations from the overridden path properties, which return null for the
 * projection and metadata realm names, and metadata migration does nothing. DoProjectMigration
 * first runs the category migration and then calls static steps from the other migrators, each
 * gated by an old schema version threshold from 13 to 30. A realm at schema N therefore gets every
 * step whose threshold is at least N, in ascending order. The nested DataStorageModel builds
 * directory and file names from a static app private directory path that the constructor assigns.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Business.Context.Project;
using Business.Contract.Service.ContentEncryption;
using Business.Delegate;
using Common.Contract.Logger;
using Data.RealmDatabase.Model.Category;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Process;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Realms;
using static Common.Helper.ArgumentHelper;

namespace Business.Implementation.Service.DataMigration.DataMigrator
{
    internal class DataMigratorFrom1To20: BaseProjectDataMigrator
    {
        /// <summary>
        /// Used by the resource entity step and the project metadata DB step, both of which take
        /// the encryption service as an argument.
        /// </summary>
        private readonly IContentEncryptionService _contentEncryptionService;

        public DataMigratorFrom1To20(ILogger logger, IBusinessAppPrivateDirectoryPathProviderDelegate businessAppPrivateDirectoryPathProviderDelegate, 
            IProjectContextRealmConfigurationProvider projectContextRealmConfigurationProvider,
            IContentEncryptionService contentEncryptionService) 
            : base(logger, businessAppPrivateDirectoryPathProviderDelegate, projectContextRealmConfigurationProvider)
        {
            AssertNotNull(contentEncryptionService, nameof(contentEncryptionService));

            _contentEncryptionService = contentEncryptionService;

            // DataStorageModel is static, so this assignment is shared by every instance and must
            // run before any path property is read; Path.Combine throws ArgumentNullException
            // while the path is still null.
            DataStorageModel.AppPrivateDirectoryPath = businessAppPrivateDirectoryPathProviderDelegate.AppPrivateDirectoryPath;
        }

        public override int FromDataStorageModelVersion => 1;

        public override int ToDataStorageModelVersion => 20;

        /// <summary>
        /// Resolves to AppPrivateDirectoryPath/Data/Companies through the nested model.
        /// </summary>
        protected override string CompaniesDirectoryPath => DataStorageModel.CompaniesDirectoryPath;
        protected override string ProjectContextRealmFileName => DataStorageModel.ProjectContextRealmFileName;
        /// <summary>
        /// Both realm names are null for this layout, which matches the empty metadata migration
        /// below.
        /// </summary>
        protected override string ProjectContextProjectionRealmFileName => null;
        protected override string ProjectContextMetaDataRealmFileName => null;


        protected override void DoProjectMetaDataMigration(Migration migration, ulong oldSchemaVersion)
        {
            // NoOp: this storage format has no metadata realm.
        }

        protected override void DoProjectMigration(Migration migration, ulong oldSchemaVersion)
        {
            // Called on every run, but it returns at once when the old schema is already 12 or
            // higher.
            DoMigrationTowardCategory(migration, oldSchemaVersion);

            // The thresholds rise by one per step and are checked in ascending order. For example,
            // a realm at schema 20 skips the steps gated at 13 through 19 and runs the eleven
            // steps from DoMigrationTowardItemDisplaySettings through
            // DoMigrationTowardReceivedDate, in that order.
            if(oldSchemaVersion <= 13)
            {
                DataMigratorFrom2To20.DoMigrationTowardController(migration, oldSchemaVersion);
            }

            if (oldSchemaVersion <= 14)
            {
                DataMigratorFrom3To20.DoMigrationTowardResourceEntity(migration, oldSchemaVersion, _contentEncryptionService);
            }

            if (oldSchemaVersion <= 15)
            {
                DataMigratorFrom4To20.DoMigrationTowardFormFieldTemplateFieldBoxSortProperty(migration, oldSchemaVersion);
            }

            if (oldSchemaVersion <= 16)
            {
                DataMigratorFrom5To20.DoMigrationTowardTeamTags(migration, oldSchemaVersion);
            }

            if (oldSchemaVersion <= 17)
            {
                DataMigratorFrom6To20.DoMigrationTowardItemClientIdFormat(migration, oldSchemaVersion);
            }

            if (oldSchemaVersion <= 18)
            {
                DataMigratorFrom7To20.DoMigrationTowardLinkedDocument(migration, oldSchemaVersion);
            }

            if (oldSchemaVersion <= 19)
            {
                DataMigratorFrom8To20.DoMigrationTowardComputedField(migration, oldSchemaVersion);
            }

            if (oldSchemaVersion <= 20)
            {
                DataMigratorFrom9To20.DoMigrationTowardItemDisplaySettings(migration, oldSchemaVersion);
            }

            if (oldSchemaVersion <= 21)
            {
                DataMigratorFrom10To20.DoMigrationTowardTemplateCurrentProperty(migration, oldSchemaVersion);
            }

            if (oldSchemaVersion <= 22)
            {
                DataMigratorFrom11To20.DoMigrationTowardGenericExternalDataCapture(migration, oldSchemaVersion);
            }

            if (oldSchemaVersion <= 23)
            {
                // Besides the migration, this step receives the realm configuration provider
                // inherited from the base class and the encryption service.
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
        /// Internal and static so other code can call it with just a migration and a schema
        /// version; it acts only on schemas below 12.
        /// </summary>
        internal static void DoMigrationTowardCategory(Migration migration, ulong oldSchemaVersion)
        {
            if(oldSchemaVersion >= 12)
            {
                return;
            }

            // Create categories for process and issue templates.
            var processCategory = new RealmCategory
            {
                Id = "1",
                Title = "Processes",
                Sort = 1,
                Icon = "description"
            };
            // The categories and subcategories use fixed ids "1" and "2" and are added to the new
            // realm before any template is pointed at them.
            migration.NewRealm.Add(processCategory);
            var issueCategory = new RealmCategory
            {
                Id = "2",
                Title = "Issues",
                Sort = 2,
                Icon = "fas fa-map-pin"
            };
            migration.NewRealm.Add(issueCategory);

            // Create subcategories for process and issue templates.
            var processSubcategory = new RealmSubcategory
            {
                Id = "1",
                Title = "Processes",
                Sort = 1,
                Type = "process",
                Code = "Process",
                CategoryId = processCategory.Id,
                Category = processCategory
            };
            // Each subcategory stores both the category id and the category object, so both links
            // stay consistent.
            migration.NewRealm.Add(processSubcategory);
            var issueSubcategory = new RealmSubcategory
            {
                Id = "2",
                Title = "Issues",
                Sort = 2,
                Type = "issue",
                Code = "Issue",
                CategoryId = issueCategory.Id,
                Category = issueCategory
            };
            migration.NewRealm.Add(issueSubcategory);

            // Associate process templates with default subcategory.
            foreach (RealmProcessTemplate processTemplate in migration.NewRealm.All<RealmProcessTemplate>())
            {
                processTemplate.SubcategoryId = processSubcategory.Id;
                processTemplate.Subcategory = processSubcategory;
            }

            // Associate issue templates with default subcategory.
            foreach (RealmIssueTemplate issueTemplate in migration.NewRealm.All<RealmIssueTemplate>())
            {
                issueTemplate.SubcategoryId = issueSubcategory.Id;
                issueTemplate.Subcategory = issueSubcategory;
            }

            // Update all form link fields.
            foreach (RealmFormFieldTemplate linkField in migration.NewRealm.All<RealmFormFieldTemplate>().Where(t => t.FieldType == "Link"))
            {
                // The attributes JSON is parsed into a dynamic token so that keys can be read and
                // written by name.
                dynamic attributes = JsonConvert.DeserializeObject(linkField.Attributes); // Hydrate the attributes string.

                // Only fields that already have a hasItems key are rewritten; a missing key reads
                // as null, so such a field is skipped.
                if (attributes["hasItems"] != null) // Check if the field defines whether it relates to items.
                {
                    // A flag counts only if it is a JSON boolean; a missing key or any other value
                    // becomes false. For example, hasProcesses true and hasIssues absent gives
                    // true | false, which is true.
                    bool hasItems = ((attributes["hasProcesses"] as JValue)?.Value as bool?).GetValueOrDefault() | ((attributes["hasIssues"] as JValue)?.Value as bool?).GetValueOrDefault(); // If the field has processes or has issues, then it may possibly have items from them.
                    attributes["hasItems"] = hasItems;

                    // The updated token is serialized back into the string property, so the change
                    // is stored in the realm.
                    linkField.Attributes = JsonConvert.SerializeObject(attributes); // Update the attributes property as a string.
                }
            }

            // Update all issue link fields.
            foreach (RealmIssueFieldTemplate linkField in migration.NewRealm.All<RealmIssueFieldTemplate>().Where(t => t.FieldType == "Link"))
            {
                dynamic attributes = JsonConvert.DeserializeObject(linkField.Attributes); // Hydrate the attributes string.

                if (attributes["hasItems"] != null) // Check if the field defines whether it relates to items.
                {
                    bool hasItems = ((attributes["hasProcesses"] as JValue)?.Value as bool?).GetValueOrDefault() | ((attributes["hasIssues"] as JValue)?.Value as bool?).GetValueOrDefault(); // If the field has processes or has issues, then it may possibly have items from them.
                    attributes["hasItems"] = hasItems;

                    linkField.Attributes = JsonConvert.SerializeObject(attributes); // Update the attributes property as a string.
                }
            }
        }

        /// <summary>
        /// Fixed directory and file names for the version 1 layout, all rooted under the static app
        /// private directory path.
        /// </summary>
        private static class DataStorageModel
        {
            public static string AppPrivateDirectoryPath { get; set; }

            private const string DataDirectoryName = "Data";
            /// <summary>
            /// For example, an app private path of /app gives /app/Data on a system that uses
            /// forward slashes.
            /// </summary>
            public static string DataDirectoryPath => System.IO.Path.Combine(AppPrivateDirectoryPath, DataDirectoryName);

            private const string CompaniesDirectoryName = "Companies";
            /// <summary>
            /// Combines three segments, giving AppPrivateDirectoryPath/Data/Companies.
            /// </summary>
            public static string CompaniesDirectoryPath => System.IO.Path.Combine(AppPrivateDirectoryPath, DataDirectoryName, CompaniesDirectoryName);

            private const string AppDataDirectoryName = "AppData";
            /// <summary>
            /// Built the same way as the companies path, ending in Data/AppData instead.
            /// </summary>
            public static string AppContextDirectoryPath => System.IO.Path.Combine(AppPrivateDirectoryPath, DataDirectoryName, AppDataDirectoryName);

            public static string AppContextRealmFileName => "ApplicationContextDatabase" + ".realm";

            private const string UserContextRealmFileBaseName = "UserContextDatabase";
            private const string UserContextRealmFileExtension = ".realm";
            /// <summary>
            /// Joins the base name and extension into UserContextDatabase.realm.
            /// </summary>
            public static string UserContextRealmFileName => UserContextRealmFileBaseName + UserContextRealmFileExtension;

            private const string ProjectContextRealmFileBaseName = "ProjectContextDatabase";
            private const string ProjectContextRealmFileExtension = ".realm";
            /// <summary>
            /// Produces ProjectContextDatabase.realm, the file name the base class receives through
            /// ProjectContextRealmFileName.
            /// </summary>
            public static string ProjectContextRealmFileName => ProjectContextRealmFileBaseName + ProjectContextRealmFileExtension;
        }
    }
}

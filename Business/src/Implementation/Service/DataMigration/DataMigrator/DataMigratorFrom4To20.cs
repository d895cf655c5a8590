/*
 * Upgrades a project's Realm data from data storage model 4 to model 20. It gives the base project
 * migrator this span's folder and file names and runs a chain of schema steps inside its migration
 * callback. DoProjectMigration first runs the one step this class owns, which stamps a sort index
 * into each form field template's field boxes. It then calls the shared static steps of the later
 * migrators in order, each gated on the old schema version. The constructor must run before any
 * path is read, because it sets the private directory that every DataStorageModel path is built
 * from.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
using Data.RealmDatabase.Model.Form.Field;

namespace Business.Implementation.Service.DataMigration.DataMigrator
{
    internal class DataMigratorFrom4To20 : BaseProjectDataMigrator
    {
        /// <summary>
        /// Held only to pass on to the step that builds the project metadata database; nothing else
        /// in this class uses it.
        /// </summary>
        private readonly IContentEncryptionService _contentEncryptionService;

        public DataMigratorFrom4To20(ILogger logger, IBusinessAppPrivateDirectoryPathProviderDelegate businessAppPrivateDirectoryPathProviderDelegate,
            IProjectContextRealmConfigurationProvider projectContextRealmConfigurationProvider, IContentEncryptionService contentEncryptionService) :
            base(logger, businessAppPrivateDirectoryPathProviderDelegate, projectContextRealmConfigurationProvider)
        {
            // Fails at construction on a null service rather than later, when the metadata step
            // for schema version 23 or below would receive it.
            contentEncryptionService.AssertNotNull(nameof(contentEncryptionService));

            _contentEncryptionService = contentEncryptionService;

            // DataStorageModel is static, so this value is shared by every instance of this
            // migrator: the last one built sets it, and the path properties below read it on each
            // access.
            DataStorageModel.AppPrivateDirectoryPath = businessAppPrivateDirectoryPathProviderDelegate.AppPrivateDirectoryPath;
        }

        /// <summary>
        /// Marks the span this migrator covers: data stored at model 4 is brought straight to model
        /// 20.
        /// </summary>
        public override int FromDataStorageModelVersion => 4;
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
        /// Runs the steps in ascending order, so each later step sees what the earlier ones left in
        /// the new Realm. Each guard tests the old schema version, so a file skips steps it has
        /// already passed; a file at schema 20, for example, skips the steps guarded by 16 to 19
        /// and runs those guarded by 20 to 30.
        /// </summary>
        protected override void DoProjectMigration(Migration migration, ulong oldSchemaVersion)
        {
            // Not gated here because the step returns early on its own when the old schema version
            // is 15 or more.
            DoMigrationTowardFormFieldTemplateFieldBoxSortProperty(migration, oldSchemaVersion);

            // Migration to data model version 16.
            if (oldSchemaVersion <= 16)
            {
                DataMigratorFrom5To20.DoMigrationTowardTeamTags(migration, oldSchemaVersion);
            }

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
                // The only step that also needs the realm configuration provider and the
                // encryption service.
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

            //upgrade to 28
            if (oldSchemaVersion <= 28)
            {
                DataMigratorFrom17To20.DoMigrationTowardFixingIssueFieldHistoryBadData(migration, oldSchemaVersion);
            }
            // The steps from here on carry no version comment, but the guards still rise by one
            // per step.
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
            // There is no Project Metadata migration for 4.0 .
        }

        /// <summary>
        /// Gives field boxes a sort index that follows reading order on their page. Templates are
        /// grouped by form template and then by page, and within a page each template's place comes
        /// from its first field box, ordered by y and then x. Example: first boxes at (10,50),
        /// (5,20) and (30,20) give sort values 2, 0 and 1. All boxes of one template get the same
        /// index.
        /// </summary>
        internal static void DoMigrationTowardFormFieldTemplateFieldBoxSortProperty(Migration migration, ulong oldSchemaVersion)
        {
            // Files at schema 15 or later skip this step entirely.
            if (15 <= oldSchemaVersion)
            {
                return;
            }

            // If the old file has no RealmFormFieldTemplate schema there is nothing to order, and
            // the step ends without changes.
            var tryFindObjectSchemaResult = migration.OldRealm.Schema.TryFindObjectSchema("RealmFormFieldTemplate",
                out var formFieldTemplateObjectSchema);
            if (tryFindObjectSchemaResult)
            {
                var oldDynamicApi = migration.OldRealm.DynamicApi;
                // Reads the old rows through the dynamic API and pulls them all into memory with
                // ToList before grouping by FormTemplateId.
                var formFieldTemplateItems = oldDynamicApi.All("RealmFormFieldTemplate")
                    .Select(x => x as dynamic)
                    .ToList()
                    .GroupBy(t => t.FormTemplateId as string);
                foreach (var formFieldTemplateGroup in formFieldTemplateItems)
                {
                    // Sort indexes restart at 0 for each page of each form template.
                    foreach (var formFieldPageItems in formFieldTemplateGroup.GroupBy(t => t.Page))
                    {
                        var formFieldTemplateEditorObjectList = formFieldPageItems
                            .Select(t =>
                            {
                                // FieldBoxes holds JSON text for an array of boxes; a template
                                // whose array is empty maps to null here, is dropped by the Where
                                // below and so gets no sort value.
                                IEnumerable<dynamic> fieldBoxes = JsonConvert.DeserializeObject(t.FieldBoxes);
                                if (!fieldBoxes.Any())
                                {
                                    return null;
                                }

                                // Only the first box's x and y decide the template's place; any
                                // later boxes are ignored for ordering.
                                var b = fieldBoxes.First();
                                var id = t.Id as string;
                                var x = (double)b.x;
                                var y = (double)b.y;
                                return new { Id = id, X = x, Y = y };
                            }).Where(x => x != null)
                            .OrderBy(x => x.Y)
                            .ThenBy(x => x.X).ToList();
                        // insert sort field in migration.NewRealm
                        for (var i = 0; i < formFieldTemplateEditorObjectList.Count; i++)
                        {
                            var formFieldTemplateEditorObject = formFieldTemplateEditorObjectList[i];
                            // The order is worked out from the old Realm but written to the new
                            // one, found by the same Id. The new copy's FieldBoxes is parsed again
                            // so that the change lands on the object the migration keeps.
                            var formFieldTemplate = migration.NewRealm.Find<RealmFormFieldTemplate>(formFieldTemplateEditorObject.Id);
                            IEnumerable<dynamic> filedBoxes = JsonConvert.DeserializeObject((dynamic)formFieldTemplate.FieldBoxes);
                            foreach (var fieldBox in filedBoxes)
                            {
                                // Adds the sort key to each box, or overwrites it if present, so
                                // all boxes of this template share index i.
                                fieldBox["sort"] = i;
                            }

                            // Stores the updated array back on the new object as JSON text.
                            formFieldTemplate.FieldBoxes = JsonConvert.SerializeObject(filedBoxes);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Folder and file names as this span's storage model lays them out. The paths are built on
        /// each read from AppPrivateDirectoryPath, so they follow any change to it, and
        /// Path.Combine throws while it is still null.
        /// </summary>
        private static class DataStorageModel
        {
            #region 13.0

            public static string AppPrivateDirectoryPath { get; set; }

            #endregion

            #region 3.1

            /// <summary>
            /// These three paths all sit under the Data folder of the app's private directory;
            /// CompaniesDirectoryPath is the one handed to the base class.
            /// </summary>
            public static string DataDirectoryPath => Path.Combine(AppPrivateDirectoryPath, "Data");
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
            /// Main project database file name, handed to the base class.
            /// </summary>
            public static string ProjectContextRealmFileName
            {
                get
                {
                    return "ProjectContextDatabase.realm";
                }
            }

            /// <summary>
            /// Projection database file name, handed to the base class.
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

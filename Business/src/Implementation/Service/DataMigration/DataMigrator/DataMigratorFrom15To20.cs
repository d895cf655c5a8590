/*
 * Upgrades a project's Realm databases from data storage model version 15 to 20. The constructor
 * stores the app private directory in the nested static DataStorageModel, and the overridden base
 * properties read folder and file names from it. Project migration first runs the
 * custom-positioning step, then, depending on the old schema version, calls the static steps of
 * the 16, 17, 18 and 19 to 20 migrators in ascending order. Metadata migration does nothing. The
 * custom-positioning step is internal static, so it can be called without an instance.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Business.Context.Project;
using Business.Delegate;
using Business.Helper;
using Common.Contract.Logger;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.UserInterface;
using Newtonsoft.Json;
using Realms;
using Realms.Schema;

namespace Business.Implementation.Service.DataMigration.DataMigrator
{
	internal class DataMigratorFrom15To20 : BaseProjectDataMigrator
	{
		public DataMigratorFrom15To20(ILogger logger,
			IBusinessAppPrivateDirectoryPathProviderDelegate businessAppPrivateDirectoryPathProviderDelegate,
			IProjectContextRealmConfigurationProvider projectContextRealmConfigurationProvider) : base(logger,
			businessAppPrivateDirectoryPathProviderDelegate, projectContextRealmConfigurationProvider)
		{
			// DataStorageModel is static, so this path is shared by every instance and the most
			// recently constructed migrator sets it. It must be assigned before any path property
			// is read, because Path.Combine rejects a null first argument.
			DataStorageModel.AppPrivateDirectoryPath = businessAppPrivateDirectoryPathProviderDelegate.AppPrivateDirectoryPath;
		}

		/// <summary>
		/// These two versions bound the range of the data storage model that this migrator handles.
		/// They are separate from the Realm schema version thresholds used below.
		/// </summary>
		public override int FromDataStorageModelVersion => 15;
		public override int ToDataStorageModelVersion => 20;
		protected override string CompaniesDirectoryPath => DataStorageModel.CompaniesDirectoryPath;
		protected override string ProjectContextRealmFileName => DataStorageModel.ProjectContextRealmFileName;
		protected override string ProjectContextProjectionRealmFileName => DataStorageModel.ProjectContextProjectiontRealmFileName;
		protected override string ProjectContextMetaDataRealmFileName => DataStorageModel.ProjectContextMetaDataRealmFileName;

		/// <summary>
		/// Each step is chosen by the old Realm schema version and runs in ascending order. For
		/// example, an old version of 28 skips custom positioning (28 &gt;= 27) and form rank (28
		/// &gt; 27), then runs issue field history, dashboard and received date (28 &lt;= 28, 29
		/// and 30).
		/// </summary>
		protected override void DoProjectMigration(Migration migration, ulong oldSchemaVersion)
		{
			DoMigrationTowardCustomPositioning(migration, oldSchemaVersion);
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
		/// The metadata Realm needs no changes across this version range.
		/// </summary>
		protected override void DoProjectMetaDataMigration(Migration migration, ulong oldSchemaVersion) { }

		/// <summary>
		/// Returns at once for schema 27 or later. Otherwise it runs five blocks in a fixed order.
		/// The block that gives each issue template a default embedded display template must come
		/// first, because the next two blocks overwrite its header fields and append to its
		/// IssueDisplayFieldTemplates list.
		/// </summary>
		internal static void DoMigrationTowardCustomPositioning(Migration migration, ulong oldSchemaVersion)
		{
			if (oldSchemaVersion >= 27)
			{
				return;
			}
			// Unlike the later blocks, this one checks the new schema, so it runs only when
			// process display settings exist after migration.
			if (migration.NewRealm.Schema.TryFindObjectSchema(nameof(RealmProcessDisplaySettings), out _))
			{
				IQueryable<RealmProcessDisplaySettings> realmProcessDisplaySettings = migration.NewRealm.All<RealmProcessDisplaySettings>();
				// The loop walks the live query by index, calling Count() and ElementAt on each
				// pass.
				for (var i = 0; i < realmProcessDisplaySettings.Count(); i++)
				{
					RealmProcessDisplaySettings realmProcessDisplaySetting = realmProcessDisplaySettings.ElementAt(i);
					realmProcessDisplaySetting.ShowProcessTitle = true;
					realmProcessDisplaySetting.ShowProcessSubtitle = true;
					realmProcessDisplaySetting.ShowProcessThumbnail = true;
					// As a result, every existing display setting shows the title, subtitle and
					// thumbnail and hides the label.
					realmProcessDisplaySetting.ShowProcessLabel = false;
				}
			}
			if (migration.OldRealm.Schema.TryFindObjectSchema(nameof(RealmIssueTemplate), out _))
			{
				IQueryable<RealmIssueTemplate> realmIssueTemplates = migration.NewRealm.All<RealmIssueTemplate>();
				IQueryable<dynamic> oldRealmIssueTemplates = migration.OldRealm.DynamicApi.All(nameof(RealmIssueTemplate));
				// Every new issue template gets a default display template. Title and subtitle
				// point at profile and template attributes, while thumbnail and label are field
				// slots with an empty versionReference, which later blocks may fill in.
				for (var i = 0; i < realmIssueTemplates.Count(); i++)
				{
					dynamic oldRealmIssueTemplate = oldRealmIssueTemplates.ElementAt(i);
					RealmIssueTemplate newRealmIssueTemplate = realmIssueTemplates.ElementAt(i);
					var newRealmEmbeddedIssueDisplayTemplate = new RealmEmbeddedIssueDisplayTemplate
					{
						Id = IdHelper.GetNewId(),
						Icon = string.Empty,
						CustomPositioning = true,
						PlanViewerPreview = true,
						TitleIssueHeaderFieldTemplate = new RealmEmbeddedIssueHeaderDisplayFieldTemplate
						{
							Id = IdHelper.GetNewId(),
							FieldType = "Attribute",
							Attributes = "{\"attribute\": \"profileTitle\"}"
						},
						SubtitleIssueHeaderFieldTemplate = new RealmEmbeddedIssueHeaderDisplayFieldTemplate
						{
							Id = IdHelper.GetNewId(),
							FieldType = "Attribute",
							Attributes = "{\"attribute\": \"templateTitle\"}"
						},
						ThumbnailIssueHeaderFieldTemplate = new RealmEmbeddedIssueHeaderDisplayFieldTemplate
						{
							Id = IdHelper.GetNewId(),
							FieldType = "Field",
							Attributes = "{\"versionReference\": \"\"}"
						},
						LabelIssueHeaderFieldTemplate = new RealmEmbeddedIssueHeaderDisplayFieldTemplate
						{
							Id = IdHelper.GetNewId(),
							FieldType = "Field",
							Attributes = "{\"versionReference\": \"\"}"
						}
					};
					// Starts the list empty so that the display-field block further down is the
					// only source of its entries.
					newRealmEmbeddedIssueDisplayTemplate.IssueDisplayFieldTemplates.Clear();
					newRealmIssueTemplate.IssueDisplayTemplate = newRealmEmbeddedIssueDisplayTemplate;
				}
			}
			// Each old display template is matched to its issue template by primary key via
			// IssueTemplateId. Unmatched ones are skipped, and the generated Id and Icon are
			// replaced by the old values.
			if (migration.OldRealm.Schema.TryFindObjectSchema("RealmIssueDisplayTemplate", out _))
			{
				IQueryable<dynamic> oldRealmIssueDisplayTemplates = migration.OldRealm.DynamicApi.All("RealmIssueDisplayTemplate");
				for (var i = 0; i < oldRealmIssueDisplayTemplates.Count(); i++)
				{
					dynamic oldRealmIssueDisplayTemplate = oldRealmIssueDisplayTemplates.ElementAt(i);
					RealmIssueTemplate realmIssueTemplate = migration.NewRealm.Find<RealmIssueTemplate>(oldRealmIssueDisplayTemplate.IssueTemplateId);
					if (realmIssueTemplate != null)
					{
						RealmEmbeddedIssueDisplayTemplate issueDisplayTemplate = realmIssueTemplate.IssueDisplayTemplate;
						issueDisplayTemplate.Id = oldRealmIssueDisplayTemplate.Id;
						issueDisplayTemplate.Icon = oldRealmIssueDisplayTemplate.Icon;
						// Each header slot that was set in the old object changes from its default
						// to a Field slot. For example, a VersionReference of v3 yields
						// {"versionReference": "v3"}, because the doubled braces are escaped
						// braces inside the interpolated string.
						if (!MigrationHelper.DynamicObjectIsNull(oldRealmIssueDisplayTemplate.TitleIssueFieldTemplate))
						{
							issueDisplayTemplate.TitleIssueHeaderFieldTemplate.FieldType = "Field";
							var versionReference = oldRealmIssueDisplayTemplate.TitleIssueFieldTemplate.VersionReference;
							issueDisplayTemplate.TitleIssueHeaderFieldTemplate.Attributes =
								$"{{\"versionReference\": \"{versionReference}\"}}";
						}
						if (!MigrationHelper.DynamicObjectIsNull(oldRealmIssueDisplayTemplate.SubtitleIssueFieldTemplate))
						{
							issueDisplayTemplate.SubtitleIssueHeaderFieldTemplate.FieldType = "Field";
							var versionReference = oldRealmIssueDisplayTemplate.SubtitleIssueFieldTemplate.VersionReference;
							issueDisplayTemplate.SubtitleIssueHeaderFieldTemplate.Attributes =
								$"{{\"versionReference\": \"{versionReference}\"}}";
						}
						if (!MigrationHelper.DynamicObjectIsNull(oldRealmIssueDisplayTemplate.ThumbnailIssueFieldTemplate))
						{
							issueDisplayTemplate.ThumbnailIssueHeaderFieldTemplate.FieldType = "Field";
							var versionReference = oldRealmIssueDisplayTemplate.ThumbnailIssueFieldTemplate.VersionReference;
							issueDisplayTemplate.ThumbnailIssueHeaderFieldTemplate.Attributes =
								$"{{\"versionReference\": \"{versionReference}\"}}";
						}
						if (!MigrationHelper.DynamicObjectIsNull(oldRealmIssueDisplayTemplate.LabelIssueFieldTemplate))
						{
							issueDisplayTemplate.LabelIssueHeaderFieldTemplate.FieldType = "Field";
							var versionReference = oldRealmIssueDisplayTemplate.LabelIssueFieldTemplate.VersionReference;
							issueDisplayTemplate.LabelIssueHeaderFieldTemplate.Attributes =
								$"{{\"versionReference\": \"{versionReference}\"}}";
						}
						realmIssueTemplate.IssueDisplayTemplate = issueDisplayTemplate;
					}
				}
			}
			// Each old display field template reaches its issue template through the
			// IssueDisplayTemplate link. Entries with no link, or whose issue template is missing
			// in the new Realm, are dropped.
			if (migration.OldRealm.Schema.TryFindObjectSchema("RealmIssueDisplayFieldTemplate", out _))
			{
				IQueryable<dynamic> oldRealmIssueDisplayFieldTemplates = migration.OldRealm.DynamicApi.All("RealmIssueDisplayFieldTemplate");
				for (var i = 0; i < oldRealmIssueDisplayFieldTemplates.Count(); i++)
				{
					dynamic displayFieldTemplate = oldRealmIssueDisplayFieldTemplates.ElementAt(i);
					dynamic issueDisplayTemplate = displayFieldTemplate.IssueDisplayTemplate;
					if (issueDisplayTemplate != null)
					{
						RealmIssueTemplate realmIssueTemplate = migration.NewRealm.Find<RealmIssueTemplate>(issueDisplayTemplate.IssueTemplateId);
						if (realmIssueTemplate != null)
						{
							dynamic attributes = displayFieldTemplate.Attributes;
							// Field entries have their attributes rewritten from a field template
							// id to that template's version reference. For example,
							// {"issueFieldTemplateId":"f1"}, where f1 has version reference v7,
							// becomes {"versionReference":"v7"}. If the key is absent or f1 is not
							// found, the original attribute string is kept.
							if ((string)displayFieldTemplate.FieldType == "Field")
							{
								IDictionary<string, string> issueFieldValuesByFieldTemplateId =
									JsonConvert.DeserializeObject<IDictionary<string, string>>(displayFieldTemplate.Attributes);
								if (issueFieldValuesByFieldTemplateId.TryGetValue("issueFieldTemplateId", out var issueFieldTemplateId))
								{
									var realmIssueFieldTemplate = migration.NewRealm.Find<RealmIssueFieldTemplate>(issueFieldTemplateId);
									if (realmIssueFieldTemplate != null)
									{
										// Dictionary Add throws if the stored JSON already
										// contains a versionReference key.
										issueFieldValuesByFieldTemplateId.Add("versionReference", realmIssueFieldTemplate.VersionReference);
										issueFieldValuesByFieldTemplateId.Remove("issueFieldTemplateId");
										attributes = JsonConvert.SerializeObject(issueFieldValuesByFieldTemplateId);
									}
								}
							}
							// The entry is appended to the embedded template created earlier and
							// keeps the old Id and field type. The stored Sort value is cast to
							// int.
							IList<RealmEmbeddedIssueDisplayFieldTemplate> issueDisplayFieldTemplates = realmIssueTemplate.IssueDisplayTemplate.IssueDisplayFieldTemplates;
							issueDisplayFieldTemplates.Add(new RealmEmbeddedIssueDisplayFieldTemplate
							{
								Id = displayFieldTemplate.Id,
								FieldType = displayFieldTemplate.FieldType,
								Attributes = attributes,
								Sort = (int)displayFieldTemplate.Sort
							});
						}
					}
				}
			}
			// Every new process template gets a default display template whose four header slots
			// are all attribute-based. CustomPositioning is false here, whereas issue templates
			// get true.
			if (migration.OldRealm.Schema.TryFindObjectSchema(nameof(RealmProcessTemplate), out _))
			{
				IQueryable<RealmProcessTemplate> realmProcessTemplates = migration.NewRealm.All<RealmProcessTemplate>();
				IQueryable<dynamic> oldRealmProcessTemplates = migration.OldRealm.DynamicApi.All(nameof(RealmProcessTemplate));
				for (var i = 0; i < realmProcessTemplates.Count(); i++)
				{
					RealmProcessTemplate newRealmProcessTemplate = realmProcessTemplates.ElementAt(i);
					var newRealmEmbeddedProcessDisplayTemplate = new RealmEmbeddedProcessDisplayTemplate
					{
						Id = IdHelper.GetNewId(),
						Icon = string.Empty,
						CustomPositioning = false,
						PlanViewerPreview = true,
						TitleProcessHeaderFieldTemplate = new RealmEmbeddedProcessHeaderDisplayFieldTemplate
						{
							Id = IdHelper.GetNewId(),
							FieldType = "Attribute",
							Attributes = "{\"attribute\": \"profileTitle\"}"
						},
						SubtitleProcessHeaderFieldTemplate = new RealmEmbeddedProcessHeaderDisplayFieldTemplate
						{
							Id = IdHelper.GetNewId(),
							FieldType = "Attribute",
							Attributes = "{\"attribute\": \"externalReference\"}"
						},
						ThumbnailProcessHeaderFieldTemplate = new RealmEmbeddedProcessHeaderDisplayFieldTemplate
						{
							Id = IdHelper.GetNewId(),
							FieldType = "Attribute",
							Attributes = "{\"attribute\": \"pageImage\"}"
						},
						LabelProcessHeaderFieldTemplate = new RealmEmbeddedProcessHeaderDisplayFieldTemplate
						{
							Id = IdHelper.GetNewId(),
							FieldType = "Attribute",
							Attributes = "{\"attribute\": \"clientId\"}"
						}
					};
					newRealmProcessTemplate.ProcessDisplayTemplate = newRealmEmbeddedProcessDisplayTemplate;
				}
			}
		}

		/// <summary>
		/// Holds the directory layout and Realm file names this migrator works against. For
		/// example, if AppPrivateDirectoryPath is /app, CompaniesDirectoryPath is
		/// /app/Data/Companies on a platform that uses / separators.
		/// </summary>
		private static class DataStorageModel
		{
			/// <summary>
			/// Set by the constructor. Every path property below depends on it.
			/// </summary>
			public static string AppPrivateDirectoryPath { get; set; }

			public static string DataDirectoryPath => Path.Combine(AppPrivateDirectoryPath, "Data");

			public static string CompaniesDirectoryPath => Path.Combine(AppPrivateDirectoryPath, "Data", "Companies");

			public static string AppContextDirectoryPath => Path.Combine(AppPrivateDirectoryPath, "Data", "AppData");

			public static string AppContextRealmFileName => "ApplicationContextDatabase.realm";

			public static string UserContextRealmFileName => "UserContextDatabase.realm";

			public static string ProjectContextRealmFileName => "ProjectContextDatabase.realm";

			public static string ProjectContextProjectiontRealmFileName => "ProjectContextProjectionDatabase.realm";

			public static string ProjectContextMetaDataRealmFileName => "ProjectContextMetaDataDatabase.realm";
		}
	}
}

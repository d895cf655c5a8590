/*
 * Upgrades a project's Realm database from data storage model version 2 to version 20 by running a
 * chain of schema migration steps. The overrides give the base migrator the companies directory
 * and the project realm file name, both built by the nested DataStorageModel from the root path
 * that the constructor stores. DoProjectMigration takes a Realm migration and the old schema
 * version. It runs DoMigrationTowardController first, then each later step in ascending order,
 * each gated by the old schema version. Those later steps are static methods of the other
 * DataMigratorFrom*To20 classes. DoMigrationTowardController reshapes data older than schema 13:
 * it ensures a fallback user and team exist, converts participant records, fills creator user and
 * team fields, and attaches controller and team participant records to issues, processes and
 * forms.
 */
using Business.Context.Project;
using Business.Contract.Service.ContentEncryption;
using Business.Delegate;
using Common.Contract.Logger;
using Common.Extension;

using Realms;
using Realms.Schema;
using System.IO;
using System.Linq;

namespace Business.Implementation.Service.DataMigration.DataMigrator
{
    /// <summary>
    /// Covers the widest version span of the *To20 migrators, so it reuses every later migrator's
    /// static step instead of repeating their logic.
    /// </summary>
    internal class DataMigratorFrom2To20 : BaseProjectDataMigrator
    {
        /// <summary>
        /// Kept for the two chained steps that need it: the resource entity step and the project
        /// metadata step.
        /// </summary>
        private readonly IContentEncryptionService _contentEncryptionService;

        /// <summary>
        /// The logger, path delegate and realm configuration provider go to the base class. The
        /// encryption service and the app private path are kept here for the migration steps and
        /// the path properties.
        /// </summary>
        public DataMigratorFrom2To20(
            ILogger logger,
            IBusinessAppPrivateDirectoryPathProviderDelegate businessAppPrivateDirectoryPathProviderDelegate,
            IProjectContextRealmConfigurationProvider projectContextRealmConfigurationProvider,
            IContentEncryptionService contentEncryptionService)
            : base(
                logger,
                businessAppPrivateDirectoryPathProviderDelegate,
                projectContextRealmConfigurationProvider)
        {
            // The service is checked before it is stored, because the chained steps receive it
            // only through this field.
            contentEncryptionService.AssertNotNull(nameof(contentEncryptionService));
            _contentEncryptionService = contentEncryptionService;

            // DataStorageModel is static, so this assignment is shared by every instance and
            // replaces any earlier value. It must run before any path property is read, since
            // Path.Combine throws ArgumentNullException when given a null segment.
            DataStorageModel.AppPrivateDirectoryPath = businessAppPrivateDirectoryPathProviderDelegate.AppPrivateDirectoryPath;
        }

        /// <summary>
        /// These are data storage model versions (2 to 20). They are separate from the ulong Realm
        /// schema versions tested in DoProjectMigration, which run from below 13 up to 30.
        /// </summary>
        public override int FromDataStorageModelVersion => 2;
        public override int ToDataStorageModelVersion => 20;

        protected override string CompaniesDirectoryPath => DataStorageModel.CompaniesDirectoryPath;
        protected override string ProjectContextRealmFileName => DataStorageModel.ProjectContextRealmFileName;
        /// <summary>
        /// Only the project context realm file is named for this span; the projection and metadata
        /// file names are left null.
        /// </summary>
        protected override string ProjectContextProjectionRealmFileName => null;
        protected override string ProjectContextMetaDataRealmFileName => null;

        /// <summary>
        /// Each gate uses &lt;=, so the steps are cumulative. A database at old schema 16 skips the
        /// controller work (it returns early at 13 and above), skips the resource entity and form
        /// field box sort steps, then runs every step from team tags through received date, in this
        /// order. Each step may depend on the shape left by the one before, so the order must not
        /// change.
        /// </summary>
        protected override void DoProjectMigration(Realms.Migration migration, ulong oldSchemaVersion)
        {
            DoMigrationTowardController(migration, oldSchemaVersion);
            // Schema 14 and below still lack the resource entity shape. The encryption service is
            // passed along because that step needs it.
            if (oldSchemaVersion <= 14)
                DataMigratorFrom3To20.DoMigrationTowardResourceEntity(migration, oldSchemaVersion, _contentEncryptionService);
            if (oldSchemaVersion <= 15)
                DataMigratorFrom4To20.DoMigrationTowardFormFieldTemplateFieldBoxSortProperty(migration, oldSchemaVersion);
            if (oldSchemaVersion <= 16)
                DataMigratorFrom5To20.DoMigrationTowardTeamTags(migration, oldSchemaVersion);
            if (oldSchemaVersion <= 17)
                DataMigratorFrom6To20.DoMigrationTowardItemClientIdFormat(migration, oldSchemaVersion);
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
            // This step also gets the realm configuration provider from the base class along with
            // the encryption service, because it works with the project metadata database as well
            // as the project realm.
            if (oldSchemaVersion <= 23)
                DataMigratorFrom12To20.DoMigrationTowardProjectMetaDataDB(migration, oldSchemaVersion, ProjectContextRealmConfigurationProvider, _contentEncryptionService);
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
            // The last gate is 30. Any old schema above 30 runs only DoMigrationTowardController,
            // which returns at once, so nothing changes.
            if (oldSchemaVersion <= 30)
                DataMigratorFrom19To20.DoMigrationTowardReceivedDate(migration, oldSchemaVersion);
        }

        /// <summary>
        /// Left empty: this span has no metadata migration, which matches the null metadata realm
        /// file name.
        /// </summary>
        protected override void DoProjectMetaDataMigration(Migration migration, ulong oldSchemaVersion)
        {
        }

        /// <summary>
        /// Internal static so other migrators can share it. Databases at schema 13 or above already
        /// have the controller and participant model and return at once; for example, old schema 12
        /// runs the whole body.
        /// </summary>
        internal static void DoMigrationTowardController(Migration migration, ulong oldSchemaVersion)
        {
            if (oldSchemaVersion >= 13)
                return;

            // Takes the first user whose Id is "1" or whose Email matches either of two fixed
            // values. The result may be null, which is handled below.
            global::Data.RealmDatabase.Model.User.RealmUser user = migration.NewRealm.All<global::Data.RealmDatabase.Model.User.RealmUser>()
                                                                            .Where(u => u.Id == "1" || u.Email == "admin@company.example" || u.Email == "user@company.example")
                                                                            .FirstOrDefault()
                                                                            as global::Data.RealmDatabase.Model.User.RealmUser;
            // The team is looked up by the user's DefaultTeamId, or by "1" when there is no user
            // or that id is null. The ?? only replaces null, so an empty DefaultTeamId is passed
            // to Find as an empty string.
            global::Data.RealmDatabase.Model.Team.RealmTeam team = migration.NewRealm.Find<global::Data.RealmDatabase.Model.Team.RealmTeam>(user?.DefaultTeamId ?? "1");

            // Create the team if it is missing
            if (team is null)
            {
                // The fallback team always gets Id "1", whatever id the lookup used. If a found
                // user's DefaultTeamId is "7" and no team "7" exists, a team "1" is added and the
                // user's DefaultTeamId stays "7".
                team = new global::Data.RealmDatabase.Model.Team.RealmTeam()
                {
                    Id = "1",
                    Code = "",
                    Current = false,
                    Name = "Admin",
                };
                migration.NewRealm.Add(team);
            }
            // Create the user if it is missing
            if (user is null)
            {
                // A created user points at the team resolved or created just above, so the team
                // must be resolved first.
                user = new global::Data.RealmDatabase.Model.User.RealmUser()
                {
                    AvatarUrl = "",
                    Current = false,
                    DefaultTeamId = team.Id,
                    DisplayName = "Admin",
                    Email = "admin@company.example",
                    Id = "1",
                    Locale = "en-GB"
                };
                migration.NewRealm.Add(user);
            }

            #region RealmIssueUserParticipant and RealmIssueParticipant
            // Each old participant type is converted only if the old schema declares it; otherwise
            // that block is skipped. The copies start with null creator fields. Issue and form
            // user participants get their creator user and team later in this method; the process
            // user participant type is not in those lists, so its creator fields stay null.
            if (migration.OldRealm.Schema.TryFindObjectSchema("RealmIssueParticipant", out ObjectSchema issueUserParticipant))
            {
                // The variable named newRealm holds the old realm's dynamic API. The Issue and
                // User links are found in the new realm by the old ids, so those objects must
                // already exist there when this runs.
                dynamic newRealm = migration.OldRealm.DynamicApi;
                foreach (dynamic d in newRealm.All("RealmIssueParticipant"))
                {
                    global::Data.RealmDatabase.Model.Issue.RealmIssueUserParticipant p = new global::Data.RealmDatabase.Model.Issue.RealmIssueUserParticipant()
                    {
                        Id = d.Id,
                        CreatedByTeam = null,
                        CreatedByTeamId = null,
                        CreatedByUser = null,
                        CreatedByUserId = null,
                        CreatedDate = d.CreatedDate,
                        Issue = migration.NewRealm.Find<global::Data.RealmDatabase.Model.Issue.RealmIssue>(d.IssueId),
                        IssueId = d.IssueId,
                        NeedSync = d.NeedSync,
                        SyncedDate = d.SyncedDate,
                        User = migration.NewRealm.Find<global::Data.RealmDatabase.Model.User.RealmUser>(d.UserId),
                        UserId = d.UserId,
                    };
                    migration.NewRealm.Add(p);
                }
            }
            // Same conversion as for issues, but keyed by ProcessId and linked to RealmProcess.
            if (migration.OldRealm.Schema.TryFindObjectSchema("RealmProcessParticipant", out ObjectSchema processUserParticipant))
            {
                dynamic newRealm = migration.OldRealm.DynamicApi;
                foreach (dynamic d in newRealm.All("RealmProcessParticipant"))
                {
                    global::Data.RealmDatabase.Model.Process.RealmProcessUserParticipant p = new global::Data.RealmDatabase.Model.Process.RealmProcessUserParticipant()
                    {
                        Id = d.Id,
                        CreatedByTeam = null,
                        CreatedByTeamId = null,
                        CreatedByUser = null,
                        CreatedByUserId = null,
                        CreatedDate = d.CreatedDate,
                        Process = migration.NewRealm.Find<global::Data.RealmDatabase.Model.Process.RealmProcess>(d.ProcessId),
                        ProcessId = d.ProcessId,
                        NeedSync = d.NeedSync,
                        SyncedDate = d.SyncedDate,
                        User = migration.NewRealm.Find<global::Data.RealmDatabase.Model.User.RealmUser>(d.UserId),
                        UserId = d.UserId,
                    };
                    migration.NewRealm.Add(p);
                }
            }
            // Same conversion again, keyed by FormId and linked to RealmForm.
            if (migration.OldRealm.Schema.TryFindObjectSchema("RealmFormParticipant", out ObjectSchema formUserParticipant))
            {
                dynamic newRealm = migration.OldRealm.DynamicApi;
                foreach (dynamic d in newRealm.All("RealmFormParticipant"))
                {
                    global::Data.RealmDatabase.Model.Form.RealmFormUserParticipant p = new global::Data.RealmDatabase.Model.Form.RealmFormUserParticipant()
                    {
                        Id = d.Id,
                        CreatedByTeam = null,
                        CreatedByTeamId = null,
                        CreatedByUser = null,
                        CreatedByUserId = null,
                        CreatedDate = d.CreatedDate,
                        Form = migration.NewRealm.Find<global::Data.RealmDatabase.Model.Form.RealmForm>(d.FormId),
                        FormId = d.FormId,
                        NeedSync = d.NeedSync,
                        SyncedDate = d.SyncedDate,
                        User = migration.NewRealm.Find<global::Data.RealmDatabase.Model.User.RealmUser>(d.UserId),
                        UserId = d.UserId,
                    };
                    migration.NewRealm.Add(p);
                }
            }
            #endregion
            #region Set Controller and Participant Parent
            // Update the issue
            IQueryable<global::Data.RealmDatabase.Model.Issue.RealmIssue> newIssues = migration.NewRealm.All<global::Data.RealmDatabase.Model.Issue.RealmIssue>();
            // Old and new issues are matched by position, not by id. This assumes both queries
            // return the same objects in the same order.
            dynamic oldRealm = migration.OldRealm.DynamicApi;
            IQueryable<Realms.IRealmObject> oldIssues = oldRealm.All("RealmIssue");
            // The loop bound comes from the new realm's count, and each ElementAt(i) reads the old
            // query at the same index.
            for (int i = 0; i < newIssues.Count(); i++)
            {
                Realms.IRealmObject oldIssue = oldIssues.ElementAt(i);
                global::Data.RealmDatabase.Model.Issue.RealmIssue newIssue = newIssues.ElementAt(i);

                // Passes the old creator property names in order of preference, because old
                // schemas used either CreatedById or CreatedByUserId. The team id is read the same
                // way from CreatedByTeamId or OwnedByTeamId.
                newIssue.CreatedByUserId = MigrationHelper.TryGetProperty<string>(oldIssue, new string[] { "CreatedById", "CreatedByUserId" });
                // The user and team links are resolved in the new realm from the ids just read, so
                // each link points at the object with that id.
                newIssue.CreatedByUser = migration.NewRealm.Find<global::Data.RealmDatabase.Model.User.RealmUser>(newIssue.CreatedByUserId);
                newIssue.CreatedByTeamId = MigrationHelper.TryGetProperty<string>(oldIssue, new string[] { "CreatedByTeamId", "OwnedByTeamId" });
                newIssue.CreatedByTeam = migration.NewRealm.Find<global::Data.RealmDatabase.Model.Team.RealmTeam>(newIssue.CreatedByTeamId);
            }
            // Update the process
            IQueryable<global::Data.RealmDatabase.Model.Process.RealmProcess> newProcesses = migration.NewRealm.All<global::Data.RealmDatabase.Model.Process.RealmProcess>();
            // Processes get the same position-matched treatment as issues, with the same candidate
            // property names.
            oldRealm = migration.OldRealm.DynamicApi;
            IQueryable<Realms.IRealmObject> oldProcesses = oldRealm.All("RealmProcess");
            for (int i = 0; i < newProcesses.Count(); i++)
            {
                Realms.IRealmObject oldProcess = oldProcesses.ElementAt(i);
                global::Data.RealmDatabase.Model.Process.RealmProcess newProcess = newProcesses.ElementAt(i);

                newProcess.CreatedByUserId = MigrationHelper.TryGetProperty<string>(oldProcess, new string[] { "CreatedById", "CreatedByUserId" });
                newProcess.CreatedByUser = migration.NewRealm.Find<global::Data.RealmDatabase.Model.User.RealmUser>(newProcess.CreatedByUserId);
                newProcess.CreatedByTeamId = MigrationHelper.TryGetProperty<string>(oldProcess, new string[] { "CreatedByTeamId", "OwnedByTeamId" });
                newProcess.CreatedByTeam = migration.NewRealm.Find<global::Data.RealmDatabase.Model.Team.RealmTeam>(newProcess.CreatedByTeamId);
            }
            // Update all the data that are CreatedByUserRealmEntity and CreatedByTeamRealmEntity
            foreach (global::Data.RealmDatabase.Model.ICreatedByUserRealmEntity data
                    in migration.NewRealm.All<global::Data.RealmDatabase.Model.Form.RealmFormComment>().Concat<global::Data.RealmDatabase.Model.ICreatedByUserRealmEntity>(migration.NewRealm.All<global::Data.RealmDatabase.Model.Issue.RealmIssueComment>())
                                        .Concat(migration.NewRealm.All<global::Data.RealmDatabase.Model.Form.RealmForm>())
                                        .Concat(migration.NewRealm.All<global::Data.RealmDatabase.Model.Form.Field.RealmFormFieldHistory>())
                                        .Concat(migration.NewRealm.All<global::Data.RealmDatabase.Model.Issue.RealmIssueFieldHistory>())
                                        .Concat(migration.NewRealm.All<global::Data.RealmDatabase.Model.Form.FormStatus.RealmFormStatusHistory>())
                                        .Concat(migration.NewRealm.All<global::Data.RealmDatabase.Model.Issue.RealmIssueStatusHistory>())
                                        .Concat(migration.NewRealm.All<global::Data.RealmDatabase.Model.Document.RealmDocument>()))
            {
                // The old object is found by the new object's runtime class name and Id. This
                // assumes the class name equals the old schema's object name. AuthorId is an extra
                // candidate name for these types.
                oldRealm = migration.OldRealm.DynamicApi;
                string oldUserId = MigrationHelper.TryGetProperty<string>(oldRealm.Find(data.GetType().Name, data.Id), new string[] { "CreatedById", "CreatedByUserId", "AuthorId" });
                // The lookup result is used without a null check. Every old creator id in these
                // collections must therefore match a user already present in the new realm.
                global::Data.RealmDatabase.Model.User.RealmUser oldUser = migration.NewRealm.Find<global::Data.RealmDatabase.Model.User.RealmUser>(oldUserId);
                data.CreatedByUserId = oldUser.Id;
                data.CreatedByUser = oldUser;

                // Only entities that also track a creator team enter this branch. The team is the
                // creator's default team; the fallback team is used when that id is empty or
                // points at no team. For example, DefaultTeamId "5" with no team "5" gives the
                // fallback team.
                if (data is global::Data.RealmDatabase.Model.ICreatedByTeamRealmEntity t)
                {
                    global::Data.RealmDatabase.Model.Team.RealmTeam oldTeam = null;
                    if (string.IsNullOrEmpty(oldUser.DefaultTeamId))
                        oldTeam = team;
                    else
                        oldTeam = migration.NewRealm.Find<global::Data.RealmDatabase.Model.Team.RealmTeam>(oldUser.DefaultTeamId) ?? team;
                    t.CreatedByTeamId = oldTeam.Id;
                    t.CreatedByTeam = oldTeam;
                }
            }
            // These collections have no old creator to read, so each item gets the single user
            // found or created at the start, replacing whatever creator it had.
            foreach (global::Data.RealmDatabase.Model.ICreatedByUserRealmEntity data
                    in migration.NewRealm.All<global::Data.RealmDatabase.Model.Drawing.RealmDrawing>().Concat<global::Data.RealmDatabase.Model.ICreatedByUserRealmEntity>(migration.NewRealm.All<global::Data.RealmDatabase.Model.Drawing.RealmDrawingSet>())
                                        .Concat(migration.NewRealm.All<global::Data.RealmDatabase.Model.DrillDown.RealmDrillDown>())
                                        .Concat(migration.NewRealm.All<global::Data.RealmDatabase.Model.Form.RealmFormProfile>())
                                        .Concat(migration.NewRealm.All<global::Data.RealmDatabase.Model.Issue.RealmIssueProfile>())
                                        .Concat(migration.NewRealm.All<global::Data.RealmDatabase.Model.Location.RealmLocation>())
                                        .Concat(migration.NewRealm.All<global::Data.RealmDatabase.Model.Process.RealmProcessProfile>())
                                        .Concat(migration.NewRealm.All<global::Data.RealmDatabase.Model.Form.RealmFormAssignee>())
                                        .Concat(migration.NewRealm.All<global::Data.RealmDatabase.Model.Issue.RealmIssueAssignee>())
                                        .Concat(migration.NewRealm.All<global::Data.RealmDatabase.Model.Form.RealmFormUserParticipant>())
                                        .Concat(migration.NewRealm.All<global::Data.RealmDatabase.Model.Issue.RealmIssueUserParticipant>())
                                        .Concat(migration.NewRealm.All<global::Data.RealmDatabase.Model.Form.RealmFormSubscriber>())
                                        .Concat(migration.NewRealm.All<global::Data.RealmDatabase.Model.Issue.RealmIssueSubscriber>()))
            {
                data.CreatedByUserId = user.Id;
                data.CreatedByUser = user;
            }
            // The same collections get the fallback team as creator team. The same query is built
            // separately because the element type differs.
            foreach (global::Data.RealmDatabase.Model.ICreatedByTeamRealmEntity data
                    in migration.NewRealm.All<global::Data.RealmDatabase.Model.Drawing.RealmDrawing>().Concat<global::Data.RealmDatabase.Model.ICreatedByTeamRealmEntity>(migration.NewRealm.All<global::Data.RealmDatabase.Model.Drawing.RealmDrawingSet>())
                                        .Concat(migration.NewRealm.All<global::Data.RealmDatabase.Model.DrillDown.RealmDrillDown>())
                                        .Concat(migration.NewRealm.All<global::Data.RealmDatabase.Model.Form.RealmFormProfile>())
                                        .Concat(migration.NewRealm.All<global::Data.RealmDatabase.Model.Issue.RealmIssueProfile>())
                                        .Concat(migration.NewRealm.All<global::Data.RealmDatabase.Model.Location.RealmLocation>())
                                        .Concat(migration.NewRealm.All<global::Data.RealmDatabase.Model.Process.RealmProcessProfile>())
                                        .Concat(migration.NewRealm.All<global::Data.RealmDatabase.Model.Form.RealmFormAssignee>())
                                        .Concat(migration.NewRealm.All<global::Data.RealmDatabase.Model.Issue.RealmIssueAssignee>())
                                        .Concat(migration.NewRealm.All<global::Data.RealmDatabase.Model.Form.RealmFormUserParticipant>())
                                        .Concat(migration.NewRealm.All<global::Data.RealmDatabase.Model.Issue.RealmIssueUserParticipant>())
                                        .Concat(migration.NewRealm.All<global::Data.RealmDatabase.Model.Form.RealmFormSubscriber>())
                                        .Concat(migration.NewRealm.All<global::Data.RealmDatabase.Model.Issue.RealmIssueSubscriber>()))
            {
                data.CreatedByTeamId = team.Id;
                data.CreatedByTeam = team;
            }

            // Form field templates of type "CreatedBy" are renamed to "CreatedByUser" to match the
            // split into creator user and creator team.
            foreach (global::Data.RealmDatabase.Model.Form.Field.RealmFormFieldTemplate template
                in migration.NewRealm.All<global::Data.RealmDatabase.Model.Form.Field.RealmFormFieldTemplate>()
                    .Where(t => t.FieldType == "CreatedBy"))
            {
                template.FieldType = "CreatedByUser";
            }
            // Issue field templates get the same rename.
            foreach (global::Data.RealmDatabase.Model.Issue.RealmIssueFieldTemplate template
                in migration.NewRealm.All<global::Data.RealmDatabase.Model.Issue.RealmIssueFieldTemplate>()
                    .Where(t => t.FieldType == "CreatedBy"))
            {
                template.FieldType = "CreatedByUser";
            }

            // Assign data to controller and participant through issue and process
            foreach (global::Data.RealmDatabase.Model.Issue.RealmIssue issue in migration.NewRealm.All<global::Data.RealmDatabase.Model.Issue.RealmIssue>())
            {
                // Each issue gets one controller owned by its creator team. This relies on
                // CreatedByTeam having been filled above, so this block must stay after the
                // creator assignment. Each record gets a fresh id and a null SyncedDate, and
                // copies the issue's NeedSync flag.
                global::Data.RealmDatabase.Model.Issue.RealmIssueController controller = new global::Data.RealmDatabase.Model.Issue.RealmIssueController()
                {
                    Id = Business.Helper.IdHelper.GetNewId(),
                    CreatedDate = issue.CreatedDate,
                    IssueId = issue.Id,
                    Issue = issue,
                    SyncedDate = null,
                    TeamId = issue.CreatedByTeamId,
                    Team = issue.CreatedByTeam,
                    CreatedByUserId = issue.CreatedByUserId,
                    CreatedByUser = issue.CreatedByUser,
                    CreatedByTeamId = issue.CreatedByTeamId,
                    CreatedByTeam = issue.CreatedByTeam,
                    NeedSync = issue.NeedSync,
                };
                migration.NewRealm.Add(controller);

                // A team participant is added alongside the controller, with the same team,
                // creator and sync flag but its own fresh id.
                global::Data.RealmDatabase.Model.Issue.RealmIssueTeamParticipant p = new global::Data.RealmDatabase.Model.Issue.RealmIssueTeamParticipant()
                {
                    Id = Business.Helper.IdHelper.GetNewId(),
                    CreatedDate = issue.CreatedDate,
                    IssueId = issue.Id,
                    Issue = issue,
                    TeamId = issue.CreatedByTeamId,
                    Team = issue.CreatedByTeam,
                    SyncedDate = null,
                    CreatedByUserId = issue.CreatedByUserId,
                    CreatedByUser = issue.CreatedByUser,
                    CreatedByTeamId = issue.CreatedByTeamId,
                    CreatedByTeam = issue.CreatedByTeam,
                    NeedSync = issue.NeedSync,
                };
                migration.NewRealm.Add(p);
            }
            // Processes get the same controller and team participant pair, using the creator
            // fields set by the position-matched loop above.
            foreach (global::Data.RealmDatabase.Model.Process.RealmProcess process in migration.NewRealm.All<global::Data.RealmDatabase.Model.Process.RealmProcess>())
            {
                global::Data.RealmDatabase.Model.Process.RealmProcessController controller = new global::Data.RealmDatabase.Model.Process.RealmProcessController()
                {
                    Id = Business.Helper.IdHelper.GetNewId(),
                    CreatedDate = process.CreatedDate,
                    ProcessId = process.Id,
                    Process = process,
                    SyncedDate = null,
                    TeamId = process.CreatedByTeamId,
                    Team = process.CreatedByTeam,
                    CreatedByUserId = process.CreatedByUserId,
                    CreatedByUser = process.CreatedByUser,
                    CreatedByTeamId = process.CreatedByTeamId,
                    CreatedByTeam = process.CreatedByTeam,
                    NeedSync = process.NeedSync,
                };
                migration.NewRealm.Add(controller);

                global::Data.RealmDatabase.Model.Process.RealmProcessTeamParticipant p = new global::Data.RealmDatabase.Model.Process.RealmProcessTeamParticipant()
                {
                    Id = Business.Helper.IdHelper.GetNewId(),
                    CreatedDate = process.CreatedDate,
                    ProcessId = process.Id,
                    Process = process,
                    TeamId = process.CreatedByTeamId,
                    Team = process.CreatedByTeam,
                    SyncedDate = null,
                    CreatedByUserId = process.CreatedByUserId,
                    CreatedByUser = process.CreatedByUser,
                    CreatedByTeamId = process.CreatedByTeamId,
                    CreatedByTeam = process.CreatedByTeam,
                    NeedSync = process.NeedSync,
                };
                migration.NewRealm.Add(p);
            }
            // Forms get only a team participant and no controller. The team comes from the creator
            // team set by the history and comment loop above.
            foreach (global::Data.RealmDatabase.Model.Form.RealmForm form in migration.NewRealm.All<global::Data.RealmDatabase.Model.Form.RealmForm>())
            {
                global::Data.RealmDatabase.Model.Form.RealmFormTeamParticipant p = new global::Data.RealmDatabase.Model.Form.RealmFormTeamParticipant()
                {
                    Id = Business.Helper.IdHelper.GetNewId(),
                    CreatedDate = form.CreatedDate,
                    FormId = form.Id,
                    Form = form,
                    TeamId = form.CreatedByTeamId,
                    Team = form.CreatedByTeam,
                    SyncedDate = null,
                    CreatedByUserId = form.CreatedByUserId,
                    CreatedByUser = form.CreatedByUser,
                    CreatedByTeamId = form.CreatedByTeamId,
                    CreatedByTeam = form.CreatedByTeam,
                    NeedSync = form.NeedSync,
                };
                migration.NewRealm.Add(p);
            }
            #endregion
        }

        /// <summary>
        /// Builds the file system layout for this model version. Every path derives from
        /// AppPrivateDirectoryPath, so reading any path before the constructor sets it throws.
        /// </summary>
        static class DataStorageModel
        {
            public static string AppPrivateDirectoryPath { get; set; }
            /// <summary>
            /// With AppPrivateDirectoryPath "/app" and "/" as separator, this gives "/app/Data".
            /// </summary>
            public static string DataDirectoryPath => Path.Combine(AppPrivateDirectoryPath, "Data");
            /// <summary>
            /// With "/app" this gives "/app/Data/Companies". The base migrator receives it through
            /// CompaniesDirectoryPath.
            /// </summary>
            public static string CompaniesDirectoryPath => Path.Combine(AppPrivateDirectoryPath, "Data", "Companies");
            /// <summary>
            /// With "/app" this gives "/app/Data/AppData".
            /// </summary>
            public static string AppContextDirectoryPath => Path.Combine(AppPrivateDirectoryPath, "Data", "AppData");
            /// <summary>
            /// File names are relative. Callers join them to a directory; only
            /// ProjectContextRealmFileName is passed on by this migrator.
            /// </summary>
            public static string AppContextRealmFileName => "ApplicationContextDatabase.realm";
            public static string UserContextRealmFileName => "UserContextDatabase.realm";
            public static string ProjectContextRealmFileName => "ProjectContextDatabase.realm";
        }
    }
}

/*
 * Builds the Realm configurations for the three databases kept per user and project: the main
 * project data, the derived projection data, and metadata about installation, synchronization
 * sessions and stored values. All three files sit in the same project context directory supplied
 * by the file path delegate and differ only by a fixed file name. The main database is configured
 * by the base class from its path. The projection and metadata configurations are assembled here
 * with the key from the base key provider, and the projection database gets its own schema version
 * and a migration that empties it and schedules a rebuild.
 */
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Contract.Service.Projection;
using Business.Delegate;
using Business.Service.ContentEncryption;
using Business.Service.Projection;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Model.Bundle;
using Data.RealmDatabase.Model.Category;
using Data.RealmDatabase.Model.ComputedField;
using Data.RealmDatabase.Model.Dashboard;
using Data.RealmDatabase.Model.Document;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.DrillDown;
using Data.RealmDatabase.Model.ExternalDataCapture;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Installation;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Location;
using Data.RealmDatabase.Model.Preset;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Projection;
using Data.RealmDatabase.Model.Projection.PercentageComplete;
using Data.RealmDatabase.Model.Projection.Status;
using Data.RealmDatabase.Model.Resource;
using Data.RealmDatabase.Model.Storage;
using Data.RealmDatabase.Model.Synchronization;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Data.RealmDatabase.Model.UserInterface;
using System;
using System.IO;
using Realms;

namespace Business.Context.Project
{
    internal class ProjectContextRealmConfigurationProvider : AbstractRealmConfigurationProvider, IProjectContextRealmConfigurationProvider, IProjectContextDatabaseFilePathProvider
    {
        /// <summary>
        /// Resolves the per-user, per-project directory under which all three database files are
        /// created.
        /// </summary>
        private readonly IBusinessFilePathDelegate _businessFilePathDelegate;
        /// <summary>
        /// Used only from the projection migration callback, to rebuild projections after that
        /// database has been emptied.
        /// </summary>
        private readonly IProjectionServiceInternal _projectionService;

        public ProjectContextRealmConfigurationProvider(ILogger logger,
            IBusinessFilePathDelegate businessFilePathDelegate,
            IRealmEncryptionKeyProvider realmEncryptionKeyProvider,
            IProjectionServiceInternal projectionService) : base(logger, realmEncryptionKeyProvider)
        {
            businessFilePathDelegate.AssertNotNull(nameof(businessFilePathDelegate));
            projectionService.AssertNotNull(nameof(projectionService));

            _businessFilePathDelegate = businessFilePathDelegate;
            _projectionService = projectionService;
        }

        /// <summary>
        /// Model types of the main project database. Projection and metadata types are kept in
        /// separate lists, so each database file is configured with its own set of classes.
        /// </summary>
        protected override Type[] RealmObjects =>
            new[]
            {
                        typeof(RealmBundle),
                        typeof(RealmCategory),
                        typeof(RealmComputationCellAttribute),
                        typeof(RealmComputationTemplate),
                        typeof(RealmDashboard),
                        typeof(RealmDocumentBundle),
                        typeof(RealmDocument),
                        typeof(RealmLocalLinkedDocument),
                        typeof(RealmDrawing),
                        typeof(RealmDrawingSet),
                        typeof(RealmDrawingTag),
                        typeof(RealmDrillDown),
                        typeof(RealmFormFieldHistory),
                        typeof(RealmFormStatusHistory),
                        typeof(RealmForm),
                        typeof(RealmFormComment),
                        typeof(RealmFormDocument),
                        typeof(RealmFormAssignee),
                        typeof(RealmFormSubscriber),
                        typeof(RealmFormUserParticipant),
                        typeof(RealmFormTeamParticipant),
                        typeof(RealmFormFieldTemplate),
                        typeof(RealmFormStatus),
                        typeof(RealmFormPageTemplate),
                        typeof(RealmFormProfile),
                        typeof(RealmFormTemplate),
                        typeof(RealmFormTemplateExternalDataCaptureTemplate),
                        typeof(RealmIssue),
                        typeof(RealmIssueTemplate),
                        typeof(RealmIssueTemplateExternalDataCaptureTemplate),
                        typeof(RealmIssueAssignee),
                        typeof(RealmIssueComment),
                        typeof(RealmIssueController),
                        typeof(RealmEmbeddedIssueDisplayFieldTemplate),
                        typeof(RealmEmbeddedIssueDisplayTemplate),
                        typeof(RealmEmbeddedIssueHeaderDisplayFieldTemplate),
                        typeof(RealmIssueFieldHistory),
                        typeof(RealmIssueFieldTemplate),
                        typeof(RealmIssueUserParticipant),
                        typeof(RealmIssueTeamParticipant),
                        typeof(RealmIssueSubscriber),
                        typeof(RealmIssueUserParticipant),
                        typeof(RealmIssueProfile),
                        typeof(RealmIssueProfileTag),
                        typeof(RealmIssueStatus),
                        typeof(RealmIssueStatusHistory),
                        typeof(RealmIssueSubscriber),
                        typeof(RealmLocation),
                        typeof(RealmLocationTag),
                        typeof(RealmPersistedDocument),
                        typeof(RealmPreset),
                        typeof(RealmProcess),
                        typeof(RealmProcessController),
                        typeof(RealmProcessUserParticipant),
                        typeof(RealmProcessTeamParticipant),
                        typeof(RealmProcessProfile),
                        typeof(RealmProcessProfileTag),
                        typeof(RealmProcessTemplate),
                        typeof(RealmEmbeddedProcessDisplayTemplate),
                        typeof(RealmEmbeddedProcessHeaderDisplayFieldTemplate),
                        typeof(RealmResource),
                        typeof(RealmSubcategory),
                        typeof(RealmTeam),
                        typeof(RealmTeamTag),
                        typeof(RealmTeamUser),
                        typeof(RealmTeamProfile),
                        typeof(RealmUser),
                        typeof(RealmInaccessibleFormPercentageComplete),
                        typeof(RealmIssueDisplaySettings),
                        typeof(RealmProcessDisplaySettings)
            };

        /// <summary>
        /// Schema for the projection database only; the projection service regenerates these
        /// objects, which is why the migration below can drop them all.
        /// </summary>
        protected Type[] ProjectionRealmObjects =>
            new[]
            {
                        typeof(RealmFormStatusProjection),
                        typeof(RealmProcessStatusProjection),
                        typeof(RealmIssueStatusProjection),
                        typeof(RealmFormFieldScanningDataInputProjection),
                        typeof(RealmIssueFieldScanningDataInputProjection),
                        typeof(RealmLinkReferenceProjection),
                        typeof(RealmItemPercentageCompleteProjection),
                        typeof(RealmItemTemplateTotalFieldWeightingProjection)
            };

        /// <summary>
        /// Schema for the metadata database, which keeps installation details, synchronization
        /// sessions and their attempts, and stored values apart from project data.
        /// </summary>
        protected Type[] MetaDataRealmObjects =>
            new[]
            {
                        typeof(RealmInstallationInfo),
                        typeof(RealmSynchronizationSession),
                        typeof(RealmSynchronizationSessionAttempt),
                        typeof(RealmStorageValue)
            };

        /// <summary>
        /// The three path methods share one directory per user and project, and only the file name
        /// tells the databases apart, for example ProjectContextDatabase.realm next to
        /// ProjectContextProjectionDatabase.realm.
        /// </summary>
        public string GetProjectDatabaseFilePath(IUser user, IProject project)
        {
            var projectContextDirectoryPath = _businessFilePathDelegate.GetProjectContextDirectoryPath(user, project);
            return Path.Combine(projectContextDirectoryPath, "ProjectContextDatabase.realm");
        }

        public string GetProjectProjectionDatabaseFilePath(IUser user, IProject project)
        {
            var projectContextDirectoryPath = _businessFilePathDelegate.GetProjectContextDirectoryPath(user, project);
            return Path.Combine(projectContextDirectoryPath, "ProjectContextProjectionDatabase.realm");
        }

        public string GetProjectMetaDataDatabaseFilePath(IUser user, IProject project)
        {
            var projectContextDirectoryPath = _businessFilePathDelegate.GetProjectContextDirectoryPath(user, project);
            return Path.Combine(projectContextDirectoryPath, "ProjectContextMetaDataDatabase.realm");
        }

        public RealmConfiguration GetProjectRealmConfiguration(IUser user, IProject project)
        {
            var filePath = GetProjectDatabaseFilePath(user, project);
            // The main database configuration, including its key and schema version, is left
            // entirely to the base class.
            return GetRealmConfiguration(filePath);
        }

        public RealmConfiguration GetProjectProjectionRealmConfiguration(IUser user, IProject project)
        {
            var filePath = GetProjectProjectionDatabaseFilePath(user, project);
            // Blocks on the asynchronous key lookup, so the calling thread waits until the key is
            // available.
            var encryptionKey = RealmEncryptionKeyProvider.GetRealmEncryptionKeyAsync().Result;

            var realmConfiguration = new RealmConfiguration(filePath);
            // When Realm opens a projection file written with a lower schema version, it runs the
            // migration callback below before the file can be used.
            realmConfiguration.SchemaVersion = 5;
            realmConfiguration.MigrationCallback = (migration, oldSchemaVersion) =>
            {
                // Every object is removed rather than converted, because the projections are
                // rebuilt from project data afterwards.
                migration.NewRealm.RemoveAll();
                // The rebuild is started on the thread pool and not awaited, so the migration
                // finishes and the empty database opens first. The projections are refilled later,
                // marked as a storage migration.
                System.Threading.Tasks.Task.Run(() => _projectionService.RegenerateProjectProjectionsAsync(user, project, ProjectionInitiator.StorageMigration));
                return;
            };
            realmConfiguration.EncryptionKey = encryptionKey;
            // Restricting the schema to the projection types keeps all other model classes out of
            // this file.
            realmConfiguration.Schema = ProjectionRealmObjects;

            return realmConfiguration;
        }

        /// <summary>
        /// Takes an explicit path, so a metadata database can be opened at any location and not
        /// only at the per-project one. The schema version comes from the base class, unlike the
        /// fixed 5 used for the projection database.
        /// </summary>
        public RealmConfiguration GetProjectMetaDataRealmConfiguration(string dbPath)
        {
            var encryptionKey = RealmEncryptionKeyProvider.GetRealmEncryptionKeyAsync().Result;

            var realmConfiguration = new RealmConfiguration(dbPath);
            realmConfiguration.SchemaVersion = SchemaVersion;
            realmConfiguration.EncryptionKey = encryptionKey;
            realmConfiguration.Schema = MetaDataRealmObjects;

            return realmConfiguration;
        }

        /// <summary>
        /// Resolves the standard per-project metadata path first, then builds the configuration
        /// from it.
        /// </summary>
        public RealmConfiguration GetProjectMetaDataRealmConfiguration(IUser user, IProject project)
        {
            var filePath = GetProjectMetaDataDatabaseFilePath(user, project);
            return GetProjectMetaDataRealmConfiguration(filePath);
        }
    }
}

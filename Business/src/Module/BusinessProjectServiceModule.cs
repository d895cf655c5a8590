/*
 * Registers the project-level services of the business layer with Autofac: consistency checking,
 * the synchronization pipeline, the Realm-to-DTO converters, and the archive, backup and recovery
 * services. The observable passed to the constructor is kept until Load runs and is then handed to
 * the single ProjectService instance. Load also builds a factory delegate that picks a
 * transactional or non-transactional synchronization context per project. That choice depends on
 * the project's local data status, which the factory reads from the same ProjectService singleton.
 * All converters share one date-mapping delegate built inside Load.
 */
using Autofac;
using Autofac.Core;
using CoreWebApi.Sync;
using Data.RealmDatabase.Model.Document;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Location;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Resource;
using Business.Contract.Service.Project.Consistency;
using Business.Implementation.Synchronization;
using Business.Implementation.Synchronization.Context;
using Business.Implementation.Synchronization.DataNormalizer;
using Business.Implementation.Synchronization.FinalizerAction;
using Business.Model.Converter.DataDTOConverter;
using Business.Model.Converter.DataDTOConverter.Document;
using Business.Model.Converter.DataDTOConverter.Form;
using Business.Model.Converter.DataDTOConverter.Issue;
using Business.Model.Converter.DataDTOConverter.Location;
using Business.Model.Converter.DataDTOConverter.Process;
using Business.Model.Converter.DataDTOConverter.Resource;
using Business.Service.Project;
using Business.Service.Project.Consistency;
using Business.Service.Project.Recovery;
using Business.Service.Project.Synchronization;

using System;
using System.Reactive;

using TalreRen.RDrive.Synchronization.Contract;

using Business.Implementation.Service.Project.Consistency;

namespace Business.Module
{
    /// <summary>
    /// Autofac module for project services; Autofac calls Load once when the module is registered
    /// on a ContainerBuilder, so every registration here happens in that single pass.
    /// </summary>
    public class BusinessProjectServiceModule : Autofac.Module
    {
        /// <summary>
        /// Stored only so Load can pass it to ProjectService; the module itself never subscribes to
        /// it.
        /// </summary>
        readonly IObservable<Unit> _entityCreatedUpdatedEventObservable;

        /// <summary>
        /// Only keeps the observable; no registration happens until Autofac calls Load.
        /// </summary>
        public BusinessProjectServiceModule(IObservable<Unit> entityCreatedUpdatedEventObservable)
        {
            _entityCreatedUpdatedEventObservable = entityCreatedUpdatedEventObservable;
        }

        /// <summary>
        /// Registrations without SingleInstance use the Autofac default, so each dependency that
        /// needs them gets a new instance; SingleInstance ones are shared for the container's
        /// lifetime.
        /// </summary>
        protected override void Load(ContainerBuilder containerBuilder)
        {
            base.Load(containerBuilder);

            // Registered under a shared interface, so consumers can resolve every collector as a
            // collection; this module adds only this one.
            containerBuilder.RegisterType<MissingUnsyncedLocalResourceInconsistencyCollector>()
                .As<IProjectInconsistencyCollector>();
            containerBuilder.RegisterType<ProjectConsistencyService>()
                .As<IProjectConsistencyService>().SingleInstance();

            // Both contexts are registered as themselves, which lets Autofac supply the
            // Func<IUser, IProject, T> factories resolved below, matching the user and project
            // arguments to constructor parameters by type.
            containerBuilder.RegisterType<SingleTransactionRealmSynchronizationContext>();
            containerBuilder.RegisterType<NonTransactionalRealmSynchronizationContext>();

            // Exposes a Func<IUser, IProject, IRealmSynchronizationContext> so callers get the
            // right context type without knowing about the two concrete classes. The services are
            // resolved once when the delegate is built and then captured by the returned lambda.
            containerBuilder.Register(c =>
            {
                // With the registration further down, this resolves the same ProjectService
                // singleton that is also exposed as IProjectService.
                var projectService = c.Resolve<IProjectServiceInternal>();
                var singleTransactionRealmSynchronizationContextFactory =
                    c.Resolve<Func<Business.Contract.Model.User.IUser, Business.Contract.Model.Project.IProject,
                        SingleTransactionRealmSynchronizationContext>>();
                var nonTransactionalRealmSynchronizationContextFactory =
                    c.Resolve<Func<Business.Contract.Model.User.IUser, Business.Contract.Model.Project.IProject,
                        NonTransactionalRealmSynchronizationContext>>();

                return new Func<Business.Contract.Model.User.IUser, Business.Contract.Model.Project.IProject,
                    IRealmSynchronizationContext>(
                    (user, project) =>
                    {
                        // Blocks the calling thread until the status task finishes; if it fails,
                        // GetAwaiter().GetResult() rethrows the original exception rather than an
                        // AggregateException.
                        var projectStatusAggregate =
                            projectService.GetProjectStatusAggregateAsync(project).GetAwaiter().GetResult();

                        // Only a NotDownloaded project gets the non-transactional context; every
                        // other status, for example an already downloaded project, falls through
                        // to the single-transaction context.
                        if (projectStatusAggregate.LocalDataStatus == Contract.Service.Project.ProjectLocalDataStatus.NotDownloaded)
                            return nonTransactionalRealmSynchronizationContextFactory(user, project);
                        else
                            // Default to the transactional one
                            return singleTransactionRealmSynchronizationContextFactory(user, project);
                    });
            });

            // All seven finalizer actions share one service type. Resolving
            // IEnumerable<ISynchronizationFinalizerAction> yields all of them in registration
            // order, while resolving a single one gives the last registration,
            // ProjectionGeneratorFinalizerAction.
            containerBuilder.RegisterType<PermissionReloadSynchronizationFinalizerAction>().As<ISynchronizationFinalizerAction>();
            containerBuilder.RegisterType<AutomationRuleReloadSynchronizationFinalizerAction>().As<ISynchronizationFinalizerAction>();
            containerBuilder.RegisterType<RemovingLocalLinkedDocumentDBRecordsSynchronizationFinalizerAction>().As<ISynchronizationFinalizerAction>();
            containerBuilder.RegisterType<UserAvatarDownloaderSynchronizationFinalizerAction>().As<ISynchronizationFinalizerAction>();
            containerBuilder.RegisterType<DisplaySettingsSynchronizationFinalizerAction>().As<ISynchronizationFinalizerAction>();
            containerBuilder.RegisterType<ItemPercentageCompleteProjectionInvalidationFinalizerAction>().As<ISynchronizationFinalizerAction>();
            containerBuilder.RegisterType<ProjectionGeneratorFinalizerAction>().As<ISynchronizationFinalizerAction>();
            containerBuilder.RegisterType<InstallationManager>().As<IInstallationManager>();

            // One handler per DTO type. The generic argument of IRealmRemoteDataHandler selects
            // which handler a consumer receives for pulls, upserts, removals and push results.
            containerBuilder.RegisterType<RealmSyncPullDTODataHandler>().As<IRealmRemoteDataHandler<SyncPullDTO>>();
            containerBuilder.RegisterType<RealmSyncPullUpsertDTODataHandler>().As<IRealmRemoteDataHandler<SyncPullUpsertDTO>>();
            containerBuilder.RegisterType<RealmSyncPullRemoveDTODataHandler>().As<IRealmRemoteDataHandler<SyncPullRemoveDTO>>();
            containerBuilder.RegisterType<RealmSyncPushResultDTODataHandler>().As<IRealmRemoteDataHandler<SyncPushResultDTO>>();

            containerBuilder.RegisterType<SynchronizationErrorListener>().As<ISynchronizationErrorListener>();
            containerBuilder.RegisterType<SynchronizationConfigurationFactory>().As<ISynchronizationConfigurationFactory>();
            containerBuilder.RegisterType<SynchronizationFinalizer>().As<ISynchronizationFinalizer>();
            containerBuilder.RegisterType<SynchronizationInitializer>().As<ISynchronizationInitializer>();
            containerBuilder.RegisterType<SynchronizationLocalDataCollector>().As<ISynchronizationLocalDataCollector>();
            // Exposed only as IProgress<SynchronizationProgress>, so consumers see it as a
            // standard .NET progress sink rather than by its concrete type.
            containerBuilder.RegisterType<SynchronizationProgressHandler>().As<IProgress<TalreRen.RDrive.Synchronization.Contract.SynchronizationProgress>>();
            containerBuilder.RegisterType<SynchronizationRemoteDataHandler>().As<ISynchronizationRemoteDataHandler>();

            // Anyone resolving ISynchronizationRemoteDataHandler receives this decorator, which
            // Autofac builds around the SynchronizationRemoteDataHandler registered just above.
            // Removing this line would hand out the undecorated handler.
            containerBuilder.RegisterDecorator<DataNormalizerSynchronizationRemoteDataHandlerDecorator,
                ISynchronizationRemoteDataHandler>();

            // This is the only ISyncDTODataNormalizer this module registers.
            containerBuilder.RegisterType<ReceivedDateSyncDTODataNormalizer>().As<ISyncDTODataNormalizer>();

            containerBuilder.RegisterType<SynchronizationRemoteDataManager>().As<ISynchronizationRemoteDataManager>();
            containerBuilder.RegisterType<SynchronizationDataProgressListener>().As<ISynchronizationDataProgressListener>();
            containerBuilder.RegisterType<SynchronizationResourceTransferProgressListener>().As<ISynchronizationResourceTransferProgressListener>();
            containerBuilder.RegisterType<SynchronizationSessionManager>().As<ISynchronizationSessionManager>();

            // Singleton, so the non-shared services it depends on are created once and held for
            // the container's lifetime instead of per synchronization.
            containerBuilder.RegisterType<ProjectSynchronizationService>().As<Contract.Service.Project.Synchronization.IProjectSynchronizationService>().SingleInstance();

            // Turns an optional server timestamp into a DateTime for Realm. A null or pre-1970
            // value becomes 1970-01-01; any other value becomes its UTC equivalent. For example,
            // 2020-05-01T10:00+02:00 maps to 2020-05-01T08:00 with Kind Utc.
            Func<DateTimeOffset?, DateTime> mapToDateTime = dto =>
            {
                // Has DateTimeKind.Unspecified, unlike the Utc results of the other branch. In the
                // comparison below it is implicitly converted to a DateTimeOffset, and that
                // conversion treats an Unspecified value as local time.
                var minDate = new DateTime(1970, 1, 1);

                // A lifted comparison, so it is false for null. The HasValue check is still needed
                // so that dto.Value is never read on null.
                if (dto.HasValue && dto >= minDate)
                    return dto.Value.UtcDateTime;
                return minDate;
            };

            // Every converter is a singleton that receives the same mapToDateTime delegate;
            // TypedParameter matches it to the constructor parameter of type Func<DateTimeOffset?,
            // DateTime>. Any new converter needs that parameter type to get the same date rules.
            containerBuilder.RegisterType<RealmDocumentDTOConverter>().As<IDataDTOConverter<RealmDocument, SyncDocumentDTO>>()
                .WithParameter(TypedParameter.From(mapToDateTime)).SingleInstance();
            containerBuilder.RegisterType<RealmLocalLinkedDocumentDTOConverter>().As<IDataDTOConverter<RealmLocalLinkedDocument, SyncDocumentDTO>>()
                .WithParameter(TypedParameter.From(mapToDateTime)).SingleInstance();
            containerBuilder.RegisterType<RealmIssueDTOConverter>().As<IDataDTOConverter<RealmIssue, SyncIssueDTO>>()
                .WithParameter(TypedParameter.From(mapToDateTime)).SingleInstance();
            containerBuilder.RegisterType<RealmIssueControllerDTOConverter>().As<IDataDTOConverter<RealmIssueController, SyncIssueControllerDTO>>()
                .WithParameter(TypedParameter.From(mapToDateTime)).SingleInstance();
            containerBuilder.RegisterType<RealmIssueCommentDTOConverter>().As<IDataDTOConverter<RealmIssueComment, SyncIssueCommentDTO>>()
                .WithParameter(TypedParameter.From(mapToDateTime)).SingleInstance();
            containerBuilder.RegisterType<RealmIssueStatusHistoryDTOConverter>().As<IDataDTOConverter<RealmIssueStatusHistory, SyncIssueStatusHistoryDTO>>()
                .WithParameter(TypedParameter.From(mapToDateTime)).SingleInstance();
            containerBuilder.RegisterType<RealmIssueFieldHistoryDTOConverter>().As<IDataDTOConverter<RealmIssueFieldHistory, SyncIssueFieldHistoryDTO>>()
                .WithParameter(TypedParameter.From(mapToDateTime)).SingleInstance();
            containerBuilder.RegisterType<RealmIssueAssigneeDTOConverter>().As<IDataDTOConverter<RealmIssueAssignee, SyncIssueAssigneeDTO>>()
                .WithParameter(TypedParameter.From(mapToDateTime)).SingleInstance();
            containerBuilder.RegisterType<RealmIssueUserParticipantDTOConverter>().As<IDataDTOConverter<RealmIssueUserParticipant, SyncIssueUserParticipantDTO>>()
                .WithParameter(TypedParameter.From(mapToDateTime)).SingleInstance();
            containerBuilder.RegisterType<RealmIssueTeamParticipantDTOConverter>().As<IDataDTOConverter<RealmIssueTeamParticipant, SyncIssueTeamParticipantDTO>>()
                .WithParameter(TypedParameter.From(mapToDateTime)).SingleInstance();
            containerBuilder.RegisterType<RealmIssueSubscriberDTOConverter>().As<IDataDTOConverter<RealmIssueSubscriber, SyncIssueSubscriberDTO>>()
                .WithParameter(TypedParameter.From(mapToDateTime)).SingleInstance();
            containerBuilder.RegisterType<RealmLocationDTOConverter>().As<IDataDTOConverter<RealmLocation, SyncLocationDTO>>()
                .WithParameter(TypedParameter.From(mapToDateTime)).SingleInstance();
            containerBuilder.RegisterType<RealmLocationTagDTOConverter>().As<IDataDTOConverter<RealmLocationTag, SyncLocationTagDTO>>()
                .WithParameter(TypedParameter.From(mapToDateTime)).SingleInstance();
            containerBuilder.RegisterType<RealmProcessDTOConverter>().As<IDataDTOConverter<RealmProcess, SyncProcessDTO>>()
                .WithParameter(TypedParameter.From(mapToDateTime)).SingleInstance();
            containerBuilder.RegisterType<RealmProcessControllerDTOConverter>().As<IDataDTOConverter<RealmProcessController, SyncProcessControllerDTO>>()
                .WithParameter(TypedParameter.From(mapToDateTime)).SingleInstance();
            containerBuilder.RegisterType<RealmProcessUserParticipantDTOConverter>().As<IDataDTOConverter<RealmProcessUserParticipant, SyncProcessUserParticipantDTO>>()
                .WithParameter(TypedParameter.From(mapToDateTime)).SingleInstance();
            containerBuilder.RegisterType<RealmProcessTeamParticipantDTOConverter>().As<IDataDTOConverter<RealmProcessTeamParticipant, SyncProcessTeamParticipantDTO>>()
                .WithParameter(TypedParameter.From(mapToDateTime)).SingleInstance();
            containerBuilder.RegisterType<RealmFormDTOConverter>().As<IDataDTOConverter<RealmForm, SyncFormDTO>>()
                .WithParameter(TypedParameter.From(mapToDateTime)).SingleInstance();
            containerBuilder.RegisterType<RealmFormFieldHistoryDTOConverter>().As<IDataDTOConverter<RealmFormFieldHistory, SyncFormFieldHistoryDTO>>()
                .WithParameter(TypedParameter.From(mapToDateTime)).SingleInstance();
            containerBuilder.RegisterType<RealmFormStatusHistoryDTOConverter>().As<IDataDTOConverter<RealmFormStatusHistory, SyncFormStatusHistoryDTO>>()
                .WithParameter(TypedParameter.From(mapToDateTime)).SingleInstance();
            containerBuilder.RegisterType<RealmFormCommentDTOConverter>().As<IDataDTOConverter<RealmFormComment, SyncFormCommentDTO>>()
                .WithParameter(TypedParameter.From(mapToDateTime)).SingleInstance();
            containerBuilder.RegisterType<RealmFormAssigneeDTOConverter>().As<IDataDTOConverter<RealmFormAssignee, SyncFormAssigneeDTO>>()
                .WithParameter(TypedParameter.From(mapToDateTime)).SingleInstance();
            containerBuilder.RegisterType<RealmFormUserParticipantDTOConverter>().As<IDataDTOConverter<RealmFormUserParticipant, SyncFormUserParticipantDTO>>()
                .WithParameter(TypedParameter.From(mapToDateTime)).SingleInstance();
            containerBuilder.RegisterType<RealmFormTeamParticipantDTOConverter>().As<IDataDTOConverter<RealmFormTeamParticipant, SyncFormTeamParticipantDTO>>()
                .WithParameter(TypedParameter.From(mapToDateTime)).SingleInstance();
            containerBuilder.RegisterType<RealmFormSubscriberDTOConverter>().As<IDataDTOConverter<RealmFormSubscriber, SyncFormSubscriberDTO>>()
                .WithParameter(TypedParameter.From(mapToDateTime)).SingleInstance();
            // Last converter; the document, issue, location, process, form and resource model
            // families each register their converters in the blocks above.
            containerBuilder.RegisterType<RealmResourceDTOConverter>().As<IDataDTOConverter<RealmResource, SyncResourceDTO>>()
                .WithParameter(TypedParameter.From(mapToDateTime)).SingleInstance();

            // The archive password provider, encryptor, date-time service and archive service are
            // singletons, so any state they keep is shared by all consumers.
            containerBuilder.RegisterType<ProjectArchivePasswordProvider>().As<IProjectArchivePasswordProvider>().SingleInstance();
            containerBuilder.RegisterType<ProjectArchivePasswordEncryptor>().As<IProjectArchivePasswordEncryptor>().SingleInstance();
            containerBuilder.RegisterType<ProjectDateTimeService>().As<IProjectDateTimeService>().SingleInstance();
            containerBuilder.RegisterType<ProjectArchiveService>().As<Contract.Service.Project.IProjectArchiveService>().SingleInstance();
            containerBuilder.RegisterType<ProjectArchiveService>().As<Contract.Service.Project.IProjectArchiveService>().SingleInstance();
            // One singleton registration exposed under three interfaces, so IProjectService,
            // IProjectServiceInternal and IProjectLocalStateListener all resolve to the same
            // object. The module's observable reaches the IObservable<Unit> constructor parameter
            // by type.
            containerBuilder.RegisterType<ProjectService>().As<Contract.Service.Project.IProjectService>().As<IProjectServiceInternal>().As
                    <IProjectLocalStateListener>()
                .WithParameter(TypedParameter.From(_entityCreatedUpdatedEventObservable)).SingleInstance();

            containerBuilder.RegisterType<ProjectBackupComponentPathProvider>().As<IProjectBackupComponentPathProvider>().SingleInstance();
            // The recovery service is shared, but the backup creator and restorer below are not
            // SingleInstance, so each dependency on them gets its own new instance.
            containerBuilder.RegisterType<ProjectRecoveryService>().As<IProjectRecoveryService>().SingleInstance();
            containerBuilder.RegisterType<ProjectBackupCreator>().As<IProjectBackupCreator>();
            containerBuilder.RegisterType<ProjectRestorer>().As<IProjectRestorer>();

            // Singleton, so preferences stored through it pass through one shared instance.
            containerBuilder.RegisterType<ProjectPreferenceStorageService>().As<Contract.Service.Project.IProjectPreferenceStorageService>().SingleInstance();
        }
    }
}

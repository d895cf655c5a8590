/*
 * Keeps the current user's list of projects in a Realm database in step with the server, and
 * reports each project's local data status and participation status. RefreshProjectsAsync fetches
 * the user's projects through the REST service. It works out which downloaded projects the user no
 * longer takes part in, then rewrites the project and revoked-project records in one write
 * transaction. Two subjects act as change signals, one for per-project local state changes and one
 * for whole-list refreshes; ObserveProject and ObserveProjects re-read status on every signal.
 * Counting and deleting unsynced entities finds the ISynchronizable types by reflection and calls
 * a generic helper per type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Reflection;
using System.Threading.Tasks;
using Business.Context.Project;
using Business.Context.User;
using Business.Contract.Manager;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Contract.Service.Project;
using Business.Service.Project.Recovery;
using Business.Model;
using Business.Model.EntityConverter;
using Common.Caching.Contract;
using Common.Extension;
using Common.Reactive;
using Data.RealmDatabase;
using Data.RealmDatabase.Model;
using Data.RealmDatabase.Model.Project;
using Data.RealmDatabase.Model.User;
using Data.RestApi.Contract.Model;
using Data.RestApi.Contract.Model.Project;
using Data.RestApi.Contract.Service.Project;
using EntitySynchronizer.Contract.Entity;
using Realms;
using Realms.Schema;

namespace Business.Service.Project
{
    /// <summary>
    /// Through IProjectLocalStateListener, OnProjectStateChanged feeds the local-state subject that
    /// the observe methods react to.
    /// </summary>
    internal class ProjectService : IProjectService, IProjectServiceInternal, IProjectLocalStateListener
    {

        /// <summary>
        /// An immutable snapshot pairing one project with its two statuses. Project returns the
        /// root entity held by the base aggregate.
        /// </summary>
        private class ProjectStatusAggregate : BaseAggregate<IProject>, IProjectStatusAggregate
        {

            public ProjectStatusAggregate(IProject rootEntity, ProjectLocalDataStatus localDataStatus, ProjectParticipationStatus participationStatus) : base(rootEntity)
            {
                LocalDataStatus = localDataStatus;
                ParticipationStatus = participationStatus;
            }

            public IProject Project => RootEntity;

            public ProjectLocalDataStatus LocalDataStatus { get; }

            public ProjectParticipationStatus ParticipationStatus { get; }
        }

        /// <summary>
        /// Carries a project and its new local state. ObserveProject filters it with == on
        /// IProject, which compares references, so only the same project instance that was passed
        /// in triggers a re-read.
        /// </summary>
        private readonly ISubject<ValueTuple<IProject, LocalState>> _projectLocalStateSubject;

        /// <summary>
        /// Signals that the whole stored project list was rewritten, so every single-project and
        /// all-project observer re-reads.
        /// </summary>
        private readonly ISubject<Unit> _projectListUpdateSubject;

        private readonly IBusinessContextManager _businessContextManager;

        private readonly IUserContextProvider _userContextProvider;

        private readonly IProjectContextProvider _projectContextProvider;

        private readonly IProjectRecoveryService _projectRecoveryService;

        private readonly IRestApiProjectService _restApiProjectService;

        private readonly IEntityConverter<RealmProject, IProject> _projectEntityConverter;

        /// <summary>
        /// Used only in ObserveUnsynchronizedChanges, throttled, to trigger recounts of unsynced
        /// entities.
        /// </summary>
        private readonly IObservable<Unit> _entityUpdateObservable;

        /// <summary>
        /// Lazy, so the assembly scan runs once, on first use, and its result is shared by the
        /// counting and the deletion paths.
        /// </summary>
        private readonly Lazy<IEnumerable<Type>> _lazyRealmSynchronizableTypes;

        public ProjectService(
            IBusinessContextManager businessContextManager,
            IUserContextProvider userContextProvider,
            IProjectContextProvider projectContextProvider,
            IProjectRecoveryService projectRecoveryService,
            IRestApiProjectService restApiProjectService,
            IEntityConverter<RealmProject, IProject> projectEntityConverter,
            IObservable<Unit> entityUpdateObservable)
        {
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            userContextProvider.AssertNotNull(nameof(userContextProvider));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            projectRecoveryService.AssertNotNull(nameof(projectRecoveryService));
            restApiProjectService.AssertNotNull(nameof(restApiProjectService));
            projectEntityConverter.AssertNotNull(nameof(projectEntityConverter));
            entityUpdateObservable.AssertNotNull(nameof(entityUpdateObservable));

            _businessContextManager = businessContextManager;
            _userContextProvider = userContextProvider;
            _projectContextProvider = projectContextProvider;
            _projectRecoveryService = projectRecoveryService;
            _restApiProjectService = restApiProjectService;
            _projectEntityConverter = projectEntityConverter;
            _entityUpdateObservable = entityUpdateObservable;
            _projectLocalStateSubject = new Subject<ValueTuple<IProject, LocalState>>();
            _projectListUpdateSubject = new Subject<Unit>();
            _lazyRealmSynchronizableTypes = new Lazy<IEnumerable<Type>>(FindAllRealmSynchronizationTypes);
        }

        private IUser CurrentUser => _businessContextManager.CurrentUser;

        /// <summary>
        /// Evaluated on every access, so each call works against whichever user is current at that
        /// moment.
        /// </summary>
        private IUserContext CurrentUserContext => _userContextProvider.GetUserContext(CurrentUser);

        public async Task<ProjectLastSynchronizationInfo?> GetLastSynchronizationInfoAsync(IProject project)
        {
            // Yields null when the project has no downloaded record or when either synchronization
            // date is missing.
            return await CurrentUserContext.RealmService.ExecuteInRealmThreadAsync<ProjectLastSynchronizationInfo?>(realm =>
            {
                var downloadedProject = realm.All<RealmDownloadedProject>().Where(p => p.ProjectId == project.Id).FirstOrDefault();
                if (downloadedProject?.LastSynchronizationStartingDate == null ||
                    downloadedProject?.LastSynchronizationEndingDate == null)
                {
                    return null;
                }
                return new ProjectLastSynchronizationInfo
                {
                    StartingDate = downloadedProject.LastSynchronizationStartingDate.Value,
                    EndingDate = downloadedProject.LastSynchronizationEndingDate.Value
                };
            });
        }

        public async Task LocallyDeleteProjectAsync(IProject project)
        {
            project.AssertNotNull(nameof(project));

            // The project context's own data is deleted first; the bookkeeping records in the user
            // realm are removed only after that succeeds.
            await _projectContextProvider.GetProjectContext(CurrentUser, project).DeleteProjectAsync();
            await CurrentUserContext.RealmService.ExecuteInRealmThreadAsync(realm =>
            {
                // Find returns null when a record is absent, so the list may hold nulls, which the
                // filter in the write skips.
                var recordsToBeDeleted = new List<IRealmObject>
                {
                    realm.Find<RealmDownloadedProject>(project.Id)
                };
                var revokedProject = realm.Find<RealmRevokedProject>(project.Id);
                // The RealmProject row is removed only for a revoked project; a project still
                // participated in stays listed and afterwards reads as NotDownloaded.
                if (revokedProject != null)
                {
                    recordsToBeDeleted.Add(revokedProject);
                    recordsToBeDeleted.Add(realm.Find<RealmProject>(project.Id));
                }
                realm.Write(() =>
                {
                    foreach (var record in recordsToBeDeleted.Where(r => r != null))
                    {
                        realm.Remove(record);
                    }
                });
            });
            OnProjectStateChanged(project, LocalState.Deleted);
        }

        public async Task DeleteUnsyncedProjectDataAsync(IProject project)
        {
            project.AssertNotNull(nameof(project));

            // Works on the project's own realm, not the user realm that holds the project list.
            await _projectContextProvider.GetProjectContext(CurrentUser, project).ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                // AllUnsynced is a private generic method, so it is looked up with NonPublic |
                // Instance and closed over each synchronizable type with MakeGenericMethod.
                var allUnsyncedMethod = this.GetType().GetMethod(nameof(AllUnsynced), BindingFlags.NonPublic | BindingFlags.Instance);
                realm.Write(() =>
                {
                    // Every type's unsynced records are collected into lists before any removal,
                    // so nothing is removed while a live query result is being enumerated.
                    var recordsToBeRemoved = _lazyRealmSynchronizableTypes.Value
                        .SelectMany(type => ((IEnumerable)allUnsyncedMethod.MakeGenericMethod(type).Invoke(this, new object[] {realm})).Cast<ISynchronizable>().ToList())
                        .ToList();
                    foreach (var record in recordsToBeRemoved)
                    {
                        realm.Remove((IRealmObjectBase)record);
                    }
                });
            });
            // With the unsynced records gone, the project is reported as Synchronized.
            OnProjectStateChanged(project, LocalState.Synchronized);
        }

        public IObservable<IProjectStatusAggregate> ObserveProject(IProject project)
        {
            // Defer gives each subscriber its own pipeline. StartWith yields an immediate first
            // read. Switch drops the result of an earlier read once a newer signal has arrived.
            return Observable.Defer(() =>
                _projectLocalStateSubject.Where(x => x.Item1 == project).Select(_ => Unit.Default)
                    .Merge(_projectListUpdateSubject)
                    .StartWith(Unit.Default)
                    .Select(_ => GetProjectStatusAggregateAsync(project))
                    .Switch()
            );
        }

        public IObservable<IEnumerable<IProjectStatusAggregate>> ObserveProjects()
        {
            // Any project's local state change triggers a full re-read of all aggregates, not just
            // the one project.
            return Observable.Defer(() =>
                _projectLocalStateSubject.Select(_ => Unit.Default)
                    .Merge(_projectListUpdateSubject)
                    .StartWith(Unit.Default)
                    .Select(_ => GetAllProjectStatusAggregatesAsync())
                    .Switch()
            );
        }

        public IObservable<int> ObserveUnsynchronizedChanges(IProject project)
        {
            // Throttle turns a burst of updates into one recount after a quiet second.
            // DistinctUntilChanged suppresses repeats, so counts 3, 3, 2 emit only 3 then 2.
            return Observable.Defer(() =>
                _entityUpdateObservable
                    .Throttle(TimeSpan.FromSeconds(1))
                    .Select(_ => Unit.Default)
                    .StartWith(Unit.Default)
                    .Select(_ => _projectContextProvider.GetProjectContext(CurrentUser, project).ProjectRealmService.ExecuteInRealmThreadAsync(GetNumberOfUnsyncedSynchronizableEntityInRealmDatabase))
                    .Switch()
                    .DistinctUntilChanged());
        }

        public async Task RefreshProjectsAsync()
        {
            // The network call happens before any realm work, so a failure here leaves local data
            // untouched.
            var latestParticipatedProjects = await _restApiProjectService.GetUserProjectsAsync(CurrentUser.Id);
            IEnumerable<IProject> revokedProjects = null;
            // revokedProjects is assigned inside the realm delegate and is used only after that
            // call has completed.
            await CurrentUserContext.RealmService.ExecuteInRealmThreadAsync(realm =>
            {
                revokedProjects = CalculateRevokedProjectsFromRealm(realm, latestParticipatedProjects);
                // Order matters: non-revoked rows are cleared, the server list is upserted, and
                // the revoked table is rebuilt. For example, with A and B downloaded and the
                // server returning B and C, A is revoked; afterwards the project rows are A, B and
                // C, and only A is marked revoked.
                realm.Write(() =>
                {
                    RemoveAllProjectsExceptRevokedFromRealm(realm, revokedProjects);
                    AddParticipatedProjectsToRealm(realm, latestParticipatedProjects);
                    ReplaceRevokedProjects(realm, revokedProjects);
                });
            });
            // Raised only after the write, so observers re-read the new list.
            _projectListUpdateSubject.OnNext(Unit.Default);
        }

        public async Task RestoreProjectAsync(IProject project)
        {
            // Only a project whose local data status is SynchronizationInterrupted may be
            // restored; any other status throws.
            if ((await GetProjectStatusAggregateAsync(project)).LocalDataStatus != ProjectLocalDataStatus.SynchronizationInterrupted)
            {
                throw new Exception("The project is in healthy state and cannot be restored.");
            }
            // The backup is deleted only after the restore call returns, so a failing restore
            // leaves the backup in place.
            _projectRecoveryService.RestoreProjectFromBackup(project);
            _projectRecoveryService.DeleteBackupOfProject(project);
            OnProjectStateChanged(project, LocalState.Recovered);
        }

        public void OnProjectStateChanged(IProject project, LocalState localState)
        {
            _projectLocalStateSubject.OnNext(ValueTuple.Create(project, localState));
        }

        public Task<IEnumerable<IProjectStatusAggregate>> GetAllProjectStatusAggregatesAsync()
        {
            return CurrentUserContext.RealmService.ExecuteInRealmThreadAsync<IEnumerable<IProjectStatusAggregate>>(realm =>
            {
                // ToList materializes each query before keying by project id; ToDictionary throws
                // if two records share an id.
                var projectDic = realm.All<RealmProject>().ToList().ToDictionary(p => p.Id, p => p);
                var realmDownloadedProjectDic = realm.All<RealmDownloadedProject>().ToList().ToDictionary(p => p.ProjectId, p => p);
                var realmRevokedProjectDic = realm.All<RealmRevokedProject>().ToList().ToDictionary(p => p.ProjectId, p => p);
                // One conversion context is shared by all conversions. ToList forces every
                // conversion to run before the context is disposed.
                using (var conversionContext = ConversionContext.CreateNew())
                {
                    return projectDic.Values.Select<RealmProject, IProjectStatusAggregate>(realmProject =>
                    {
                        // The conversion is awaited synchronously, because this delegate must
                        // return a finished value.
                        var project = _projectEntityConverter.Convert(realmProject, conversionContext).ResolveAsync().GetAwaiter().GetResult();
                        realmDownloadedProjectDic.TryGetValue(realmProject.Id, out var realmDownloadedProject);
                        // No downloaded record gives NotDownloaded. Otherwise the recovery
                        // service's health check picks Downloaded or SynchronizationInterrupted.
                        var localDataStatus = realmDownloadedProject == null
                            ? ProjectLocalDataStatus.NotDownloaded
                            : (_projectRecoveryService.IsProjectHealthy(project)
                                ? ProjectLocalDataStatus.Downloaded
                                : ProjectLocalDataStatus.SynchronizationInterrupted);
                        realmRevokedProjectDic.TryGetValue(realmProject.Id, out var realmRevokedProject);
                        // Participation is decided independently of local data, solely by whether
                        // a revoked record exists.
                        var participationStatus = realmRevokedProject != null
                            ? ProjectParticipationStatus.Revoked
                            : ProjectParticipationStatus.Participated;
                        return new ProjectStatusAggregate(project, localDataStatus, participationStatus);
                    }).ToList();
                }
            });
        }

        public Task<IProjectStatusAggregate> GetProjectStatusAggregateAsync(IProject project)
        {
            // Applies the same status rules as GetAllProjectStatusAggregatesAsync, looking up by
            // id, and returns the caller's project instance without converting it.
            return CurrentUserContext.RealmService.ExecuteInRealmThreadAsync<IProjectStatusAggregate>(realm =>
            {
                var downloadedProject = realm.Find<RealmDownloadedProject>(project.Id);
                var localDataStatus = downloadedProject == null
                    ? ProjectLocalDataStatus.NotDownloaded
                    : (_projectRecoveryService.IsProjectHealthy(project)
                        ? ProjectLocalDataStatus.Downloaded
                        : ProjectLocalDataStatus.SynchronizationInterrupted);
                var revokedProject = realm.Find<RealmRevokedProject>(project.Id);
                var participationStatus = revokedProject != null
                    ? ProjectParticipationStatus.Revoked
                    : ProjectParticipationStatus.Participated;
                return new ProjectStatusAggregate(project, localDataStatus, participationStatus);
            });
        }

        private IEnumerable<IProject> CalculateRevokedProjectsFromRealm(Realm realm, IEnumerable<IProjectInfo> participatedProjects)
        {
            // The ids are converted back to IProject because the remove and replace steps take
            // projects rather than ids.
            var idsOfRevokedProjects = CalculateIdsOfRevokedProjects(realm, participatedProjects);
            var revokedRealmProjects = realm.All<RealmProject>().ToList()
                .Where(p => idsOfRevokedProjects.Contains(p.Id));
            using (var conversionContext = ConversionContext.CreateNew())
            {
                // All conversions are started, then awaited together synchronously before the
                // conversion context is disposed.
                return Task.WhenAll(revokedRealmProjects.Select(p => _projectEntityConverter.Convert(p, conversionContext)).ToList().Select(u => u.ResolveAsync()))
                    .GetAwaiter().GetResult();
            }
        }

        private void RemoveAllProjectsExceptRevokedFromRealm(Realm realm, IEnumerable<IProject> revokedProjects)
        {
            // Revoked projects keep their rows, since the server list no longer contains them;
            // every other row is removed and re-added from the server list.
            var revokedProjecIds = new HashSet<string>(revokedProjects.Select(p => p.Id));
            realm.All<RealmProject>().ToList().Where(p => !revokedProjecIds.Contains(p.Id)).ToList().ForEach(realm.Remove);
        }

        private void AddParticipatedProjectsToRealm(Realm realm, IEnumerable<IProjectInfo> participatedProjects)
        {
            // Passing true makes Add update existing objects with the same primary key instead of
            // failing on them.
            var realmProjects = participatedProjects.Select(ConvertDataLayerProjectToRealmProject).ToList();
            realm.Add(realmProjects, true);
        }

        private void ReplaceRevokedProjects(Realm realm, IEnumerable<IProject> revokedProjects)
        {
            // The table is emptied first, so plain inserts with update false cannot collide with
            // stale records.
            realm.RemoveAll<RealmRevokedProject>();
            var projects = revokedProjects.Select(ConvertProjectToRealmRevokedProject).ToList();
            realm.Add(projects, false);
        }

        private IEnumerable<string> CalculateIdsOfRevokedProjects(Realm realm, IEnumerable<IProjectInfo> participatedProjects)
        {
            // A revoked project is one that is downloaded locally but absent from the server list.
            // A project that is absent but not downloaded is not counted and simply disappears in
            // the refresh.
            var downloadedProjectIds = realm.All<RealmDownloadedProject>().ToList().Select(p => p.ProjectId);
            var participatedProjectIds = new HashSet<string>(participatedProjects.Select(p => p.Id));
            return downloadedProjectIds.Where(downloaded => !participatedProjectIds.Contains(downloaded)).ToList();
        }

        private RealmProject ConvertDataLayerProjectToRealmProject(IProjectInfo dataLayerProject)
        {
            // Scalar fields are copied directly; Tags is a list property, so it is filled item by
            // item in the With action.
            return new RealmProject()
            {
                Id = dataLayerProject.Id,
                Code = dataLayerProject.Code,
                DisplayName = dataLayerProject.DisplayName,
                Language = dataLayerProject.Language,
                TimeZone = dataLayerProject.TimeZone,
                SyncedDate = dataLayerProject.SyncedDate,
                CreatedDate = dataLayerProject.CreatedDate,
                Current = dataLayerProject.Current,
                LogoUrl = dataLayerProject.LogoUrl
            }.With(project =>
            {
                foreach (var tag in dataLayerProject.Tags)
                {
                    project.Tags.Add(tag);
                }
            });
        }

        private RealmRevokedProject ConvertProjectToRealmRevokedProject(IProject project)
        {
            return new RealmRevokedProject
            {
                ProjectId = project.Id
            };
        }

        private IEnumerable<Type> FindAllRealmSynchronizationTypes()
        {
            Type realmSynchronizableType = typeof(ISynchronizable);
            // Scans only the assembly that declares ISynchronizable. Interfaces are excluded, but
            // any other implementing type, including abstract ones, is kept.
            return realmSynchronizableType.Assembly.GetTypes()
                .Where(t => realmSynchronizableType.IsAssignableFrom(t) && !t.IsInterface)
                .ToList();
        }

        private int GetNumberOfUnsyncedSynchronizableEntityInRealmDatabase(Realm realm)
        {
            int numberOfUnsyncedEntities = 0;
            // Sums the per-type counts by invoking the private generic Count, closed over each
            // type, through reflection.
            foreach (var type in _lazyRealmSynchronizableTypes.Value)
            {
                var countMethod = (this.GetType().GetMethod(nameof(Count), BindingFlags.NonPublic | BindingFlags.Instance))
                    .MakeGenericMethod(type);
                numberOfUnsyncedEntities += (int)countMethod.Invoke(this, new object[] {realm});
            }
            return numberOfUnsyncedEntities;
        }
        
        private int Count<T>(Realm realm) where T : class, IRealmObject, ISynchronizable
        {
            // A type missing from this realm's schema counts as 0 instead of making the query
            // fail.
            if (!realm.Schema.TryFindObjectSchema(typeof(T).Name, out ObjectSchema schema))
                return 0;
            var q = realm.All<T>();
            var arg = System.Linq.Expressions.Expression.Parameter(typeof(T), "t");
            // Builds the expression t => t.NeedSync from the property getter, so Realm's LINQ
            // provider can translate the predicate into a query rather than receiving an opaque
            // delegate.
            return q.Count(System.Linq.Expressions.Expression.Lambda<Func<T, bool>>(System.Linq.Expressions.Expression.Property(arg, typeof(ISynchronizable).GetMethod("get_NeedSync", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)),
                new System.Linq.Expressions.ParameterExpression[1]
                {
                    arg
                }));
        }

        private IList<T> AllUnsynced<T>(Realm realm) where T : class, IRealmObject, ISynchronizable
        {
            // Like Count, returns an empty list when the type is not in this realm's schema.
            if (!realm.Schema.TryFindObjectSchema(typeof(T).Name, out ObjectSchema schema))
                return new List<T>(0);
            var q = realm.All<T>();
            var arg = System.Linq.Expressions.Expression.Parameter(typeof(T), "t");
            // Uses the same NeedSync predicate as Count, but materializes the matching objects so
            // the caller can remove them.
            return q.Where(System.Linq.Expressions.Expression.Lambda<Func<T, bool>>(System.Linq.Expressions.Expression.Property(arg, typeof(ISynchronizable).GetMethod("get_NeedSync", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)),
                new System.Linq.Expressions.ParameterExpression[1]
                {
                    arg
                })).ToList();
        }
    }

}

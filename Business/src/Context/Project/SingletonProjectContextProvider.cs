/*
 * Caches one project context per user and project, creating each on first request through the
 * injected factory and handing out a wrapper around it. The cache is a two-level dictionary keyed
 * by user id and then project id, guarded by a single lock. Entries leave the cache in three ways:
 * an explicit DisposeProjectContext call, a successful project deletion through the wrapper, or
 * the current user becoming null, which disposes and clears everything. Archiving looks up the
 * managed context, unwraps it and delegates to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Business.Contract.Manager;
using Business.Contract.Model.Dashboard;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Installation;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Location;
using Business.Contract.Model.Preset;
using Business.Contract.Model.Process;
using Business.Contract.Model.Project;
using Business.Contract.Model.Resource;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Service.Project;
using Business.Contract.Service.Resource;
using Business.Service.Project;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Service.Realm;
using DynamicData;
using Entity = EntitySynchronizer.Contract.Entity;
using ICSharpCode.SharpZipLib.Zip;
using ReactiveUI;

namespace Business.Context.Project
{
    internal class SingletonProjectContextProvider : IProjectContextProvider, IProjectComponentArchiver
    {
        /// <summary>
        /// Forwards every member to the created context, but after a successful deletion it also
        /// runs a callback that disposes the context and removes it from the cache.
        /// </summary>
        private class ProjectContextWrapper : IProjectContext
        {
            private readonly IProjectContext _projectContext;
            private readonly Action _deletionCallBack;

            public ProjectContextWrapper(IProjectContext projectContext, Action deletionCallBack)
            {
                _projectContext = projectContext;
                _deletionCallBack = deletionCallBack;
            }

            public IUser User => _projectContext.User;
            public IProject Project => _projectContext.Project;
            public IInstallationInfo InstallationInfo { get { return _projectContext.InstallationInfo; } set { _projectContext.InstallationInfo = value; } }
            public IRealmService ProjectRealmService => _projectContext.ProjectRealmService;
            public IResourceService ResourceService => _projectContext.ResourceService;
            public IRealmService ProjectProjectionRealmService => _projectContext.ProjectProjectionRealmService;
            public IRealmService ProjectMetaDataRealmService => _projectContext.ProjectMetaDataRealmService;
            /// <summary>
            /// Lets the provider reach the factory-created context, because the wrapper itself does
            /// not implement the archiver interface.
            /// </summary>
            internal IProjectContext InnerProjectContext => _projectContext;

            public async Task DeleteProjectAsync()
            {
                await _projectContext.DeleteProjectAsync();
                // Runs only if the deletion did not throw, so a failed deletion leaves the cached
                // entry in place.
                _deletionCallBack();
            }

            public void Dispose()
            {
                _projectContext.Dispose();
            }
        }

        private readonly ILogger _logger;
        private readonly IBusinessContextManager _businessContextManager;
        private readonly Func<IUser, IProject, IProjectContext> _projectContextFactory;
        private readonly object _lock;

        /// <summary>
        /// Maps a user id to a map of project id to wrapped context; it is read and changed only
        /// under _lock.
        /// </summary>
        private readonly IDictionary<string, IDictionary<string, IProjectContext>> _contextCache;

        public SingletonProjectContextProvider(
            ILogger logger,
            IBusinessContextManager businessContextManager,
            Func<IUser, IProject, IProjectContext> projectContextFactory)
        {
            logger.AssertNotNull(nameof(logger));
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            projectContextFactory.AssertNotNull(nameof(projectContextFactory));

            _logger = logger;
            _businessContextManager = businessContextManager;
            _projectContextFactory = projectContextFactory;

            _contextCache = new Dictionary<string, IDictionary<string, IProjectContext>>();
            _lock = new object();

            // WhenAnyValue also emits the current value on subscription, so this fires at once if
            // no user is set. Every later change to null disposes all cached contexts and empties
            // the cache.
            _businessContextManager
                .WhenAnyValue(m => m.CurrentUser)
                .Where(u => u == null)
                .Subscribe(_ =>
                {
                    lock (_lock)
                    {
                        foreach (var projectContext in _contextCache.Values.SelectMany(x => x.Values))
                        {
                            projectContext.Dispose();
                        }

                        _contextCache.Clear();
                    }
                });

        }

        public IProjectContext GetProjectContext(IUser user, IProject project)
        {
            return GetProjectContext(user, project, true);
        }

        public void DisposeProjectContext(IUser user, IProject project)
        {
            lock (_lock)
            {
                // An unknown user or project is a no-op, so calling this twice for the same pair
                // does nothing the second time.
                if (!_contextCache.ContainsKey(user.Id))
                {
                    return;
                }

                var projectMap = _contextCache[user.Id];
                if (!projectMap.ContainsKey(project.Id))
                {
                    return;
                }

                // Disposing the wrapper disposes the inner context; the entry is then dropped, so
                // the next request creates a fresh one.
                projectMap[project.Id].Dispose();
                projectMap.Remove(project.Id);
            }
        }

        public Task ArchiveProjectComponentsAsync(
            IProjectContext projectContext,
            ZipOutputStream zipOutputStream,
            ResourceArchiveType resourceArchiveType = ResourceArchiveType.NotSynchronized,
            CancellationToken? cancellationToken = null)
        {
            // Looks up the cached context for the same user and project, creating one if none is
            // cached yet.
            var managedProjectContext = GetProjectContext(projectContext.User, projectContext.Project);

            if (managedProjectContext is ProjectContextWrapper wrapper)
            {
                managedProjectContext = wrapper.InnerProjectContext;
            }

            if (!(managedProjectContext is IProjectComponentArchiver projectComponentArchiver))
            {
                throw new Exception("Managed project context does not implement IProjectComponentArchiver");
            }

            // The caller's context, not the managed one, is passed on, along with the other
            // arguments unchanged.
            return projectComponentArchiver.ArchiveProjectComponentsAsync(
                projectContext,
                zipOutputStream,
                resourceArchiveType,
                cancellationToken);
        }

        /// <summary>
        /// With autoCreate false, a missing entry yields null; in both cases an empty project map
        /// is added for a user not seen before.
        /// </summary>
        private IProjectContext GetProjectContext(IUser user, IProject project, bool autoCreate)
        {
            user.AssertNotNull(nameof(user));
            project.AssertNotNull(nameof(project));

            lock (_lock)
            {
                var uId = user.Id;
                var pId = project.Id;

                if (!_contextCache.TryGetValue(uId, out var projectMap))
                {
                    projectMap = new Dictionary<string, IProjectContext>();
                    _contextCache[uId] = projectMap;
                }

                if (!projectMap.TryGetValue(pId, out var projectionContext) && autoCreate)
                {
                    projectionContext = _projectContextFactory(user, project);
                    // Captures this user and project, so the wrapper's deletion callback removes
                    // exactly this entry.
                    projectionContext = new ProjectContextWrapper(projectionContext, () => DisposeProjectContext(user, project));

                    projectMap[pId] = projectionContext;
                }

                return projectionContext;
            }
        }
    }
}

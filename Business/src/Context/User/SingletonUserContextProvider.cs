/*
 * Hands out one user context per user id: it is created through the injected factory on first
 * request and cached under a lock. The cache is emptied whenever the business context manager's
 * CurrentUser becomes null, so contexts are built again after that. Project exports are forwarded
 * to the cached context for the export's user, which adds its own components to the zip archive.
 */
using Common.Contract.Logger;
using Business.Contract.Manager;
using Business.Contract.Model.User;
using Common.Extension;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using ReactiveUI;
using ICSharpCode.SharpZipLib.Zip;
using Business.Service.Project;
using System;
using System.Threading.Tasks;
using Business.Context.Project;
using System.Threading;
using Business.Contract.Service.Project;

namespace Business.Context.User
{
    internal class SingletonUserContextProvider: IUserContextProvider, IProjectComponentArchiver
    {
        private readonly ILogger _logger;
        private readonly IBusinessContextManager _businessContextManager;
        private readonly Func<IUser, IUserContext> _userContextFactory;

        private readonly object _lock;
        /// <summary>
        /// Keyed by user.Id, with one entry per user until the next clear.
        /// </summary>
        private readonly IDictionary<string, IUserContext /* keyed by user id */> _contextCache;

        public SingletonUserContextProvider(
            ILogger logger,
            IBusinessContextManager businessContextManager,
            Func<IUser, IUserContext> userContextFactory)
        {
            logger.AssertNotNull(nameof(logger));
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            userContextFactory.AssertNotNull(nameof(userContextFactory));

            _logger = logger;
            _businessContextManager = businessContextManager;
            _userContextFactory = userContextFactory;

            _contextCache = new Dictionary<string, IUserContext>();
            _lock = new object();

            // WhenAnyValue also emits the current value on subscription, so a null CurrentUser at
            // construction clears the still-empty cache once. Clear only drops the references; a
            // later request for the same id runs the factory again.
            _businessContextManager.WhenAnyValue(m => m.CurrentUser)
                .Where(u => u is null)
                .Subscribe(_ =>
                {
                    lock (_lock)
                    {
                        _contextCache.Clear();
                    }
                });
        }

        public IUserContext GetUserContext(IUser user)
        {
            return GetOrCreateUserContext(user);
        }

        public Task ArchiveProjectComponentsAsync(  IProjectContext projectContext,
                                                    ZipOutputStream zipOutputStream,
                                                    ResourceArchiveType resourceArchiveType = ResourceArchiveType.NotSynchronized,
                                                    CancellationToken? cancellationToken = null)
        {
            // projectContext must be non-null, because its User is read before any check. The cast
            // gives null, and so the throw below, when the factory produced a context without
            // archiving support.
            var persistentUserContext = GetOrCreateUserContext(projectContext.User) as IProjectComponentArchiver;
            if (persistentUserContext is null)
            {
                throw new Exception("Managed user context does not implement IProjectComponentArchiver");
            }

            return persistentUserContext.ArchiveProjectComponentsAsync(projectContext, zipOutputStream, resourceArchiveType, cancellationToken);
        }

        /// <summary>
        /// Returns an existing context, if available for the user. Creates a user context instance otherwise.
        /// </summary>
        private IUserContext GetOrCreateUserContext(IUser user)
        {
            user.AssertNotNull(nameof(user));

            // The factory runs while the lock is held. Two threads asking for user "u1" at the
            // same time therefore get the same instance, and a slow factory delays every other
            // lookup.
            lock (_lock)
            {
                var userId = user.Id;

                if (!_contextCache.TryGetValue(userId, out var userContext))
                {
                    _logger.Debug($"User context created for {user}");
                    userContext = _userContextFactory(user);
                    _contextCache[userId] = userContext;
                }

                return userContext;
            }
        }
    }
}

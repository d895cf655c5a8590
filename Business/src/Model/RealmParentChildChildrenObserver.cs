using System;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Business.Context.Project;
using Common.Caching.Contract;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Service.Realm;
using EntitySynchronizer.Contract.Entity;
using EntitySynchronizer.Contract.Observer;
using Realms;

namespace Business.Model
{
    /// <summary>
    /// Class RealmParentChildChildrenObserver.
    /// </summary>
    /// <typeparam name="TChild">The type of the t child.</typeparam>
    /// <seealso cref="IChildrenObserver{TChild}" />
    /// <seealso cref="EntitySynchronizer.Contract.Observer.IChildrenObserver{TChild}" />
    internal class RealmParentChildChildrenObserver<TChild> : IChildrenObserver<TChild> where TChild : class, IEntity
    {
        /// <summary>
        /// The logger
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// The project context resolver
        /// </summary>
        private readonly Func<IProjectContext> _projectContextResolver;
        /// <summary>
        /// The parent identifier resolver task
        /// </summary>
        private readonly Func<Realm, Type, TChild, string> _parentIdResolverTask;
        /// <summary>
        /// The child observable
        /// </summary>
        private readonly IObservable<IEntityChild<TChild>> _childObservable;
        /// <summary>
        /// The parent identifier cache
        /// </summary>
        private readonly ICache<string> _parentIdCache;
        /// <summary>
        /// The _parent identifier semaphore
        /// </summary>
        private readonly SemaphoreSlim _parentIdSemaphore;
        /// <summary>
        /// The _parent child children observer
        /// </summary>
        private readonly IChildrenObserver<TChild> _parentChildChildrenObserver;

        /// <summary>
        /// Initializes a new instance of the <see cref="RealmParentChildChildrenObserver{TChild}" /> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="projectContextResolver">The project context resolver.</param>
        /// <param name="parentChildRelationshipValidationFunction">The parent child relationship validation function.</param>
        /// <param name="parentIdResolverTask">The parent identifier resolver task.</param>
        /// <param name="childObservable">The dependency observable.</param>
        /// <param name="parentIdCache">The parent identifier cache.</param>
        public RealmParentChildChildrenObserver(
            ILogger logger,
            Func<IProjectContext> projectContextResolver,
            Func<Type, bool> parentChildRelationshipValidationFunction,
            Func<Realm, Type, TChild, string> parentIdResolverTask,
            IObservable<IEntityChild<TChild>> childObservable,
            ICache<string> parentIdCache
        )
        {
            logger.AssertNotNull(nameof(logger));
            projectContextResolver.AssertNotNull(nameof(projectContextResolver));
            parentChildRelationshipValidationFunction.AssertNotNull(nameof(parentChildRelationshipValidationFunction));
            parentIdResolverTask.AssertNotNull(nameof(parentIdResolverTask));
            childObservable.AssertNotNull(nameof(childObservable));
            parentIdCache.AssertNotNull(nameof(parentIdCache));

            _logger = logger;
            _projectContextResolver = projectContextResolver;
            _parentIdResolverTask = parentIdResolverTask;
            _childObservable = childObservable;
            _parentIdCache = parentIdCache;
            // The semaphore's initial count is one, so it works as an asynchronous mutex around
            // the parent id cache.
            _parentIdSemaphore = new SemaphoreSlim(1);
            // The inner observer owns the filtering, and this class provides the Realm-backed,
            // cached way to resolve a child's parent id.
            _parentChildChildrenObserver = new TempParentChildChildrenObserver<TChild>(
                parentChildRelationshipValidationFunction,
                ResolveParentIdAsync,
                _childObservable
            );
        }

        /// <summary>
        /// Observes the children of.
        /// </summary>
        /// <typeparam name="TParent">The type of the t parent.</typeparam>
        /// <param name="parent">The parent.</param>
        /// <returns>IObservable&lt;IEntityChild&lt;TChild&gt;&gt;.</returns>
        public IObservable<IEntityChild<TChild>> ObserveChildrenOf<TParent>(TParent parent) where TParent : class, IEntity
            =>
            _parentChildChildrenObserver
                .ObserveChildrenOf(parent)
                .Do(c => _logger.LazyLog(LogLevel.Trace, () => $"[{parent.GetType().Name}, id: {parent.Id}] has one of its dependency [{c.Entity.GetType().Name}, id: {c.Entity.Id}] {c.Action.ToString().ToLowerInvariant()}"));

        /// <summary>
        /// Resolves the parent identifier asynchronous.
        /// </summary>
        /// <param name="child">The child.</param>
        /// <param name="parentType">Type of the parent.</param>
        /// <returns>Task&lt;System.String&gt;.</returns>
        private async Task<string> ResolveParentIdAsync(TChild child, Type parentType)
        {
            // The key combines the parent type, the child type and the child id, so one child can
            // hold a separate cached parent id for each parent type it is checked against.
            var cacheKey = $"{parentType.Name}-[{typeof(TChild).Name}-{child.Id}]";
            // Lookups run one at a time, so two simultaneous checks of the same child reuse the
            // first cached result and do not both query the database.
            await _parentIdSemaphore.WaitAsync();
            string result;
            try
            {
                result = await _parentIdCache.GetOrCreateAsync(
                    cacheKey,
                    async cacheEntry =>
                    {
                        // Each cached parent id lives for only three seconds, so a child moved to
                        // another parent is matched to the new parent soon after the move.
                        cacheEntry.AbsoluteExpiration = DateTimeOffset.Now.AddSeconds(3);
                        try
                        {
                            var realmService = _projectContextResolver().ProjectRealmService;
                            // The resolver receives a Realm instance, so the work is passed to the
                            // project's Realm thread instead of running on the caller's thread.
                            var id = await realmService.ExecuteInRealmThreadAsync(realm => _parentIdResolverTask(realm, parentType, child));
                            _logger.LazyLog(LogLevel.Trace, () => $"[{typeof(TChild).Name}: id: {child.Id}] has as parent -> [{parentType.Name}, id: {id}]");
                            return id;
                        }
                        catch (Exception exception)
                        {
                            _logger.Error(exception);
                            // The error is logged here and then rethrown, so the failure still
                            // reaches the filter that asked for the parent id.
                            throw exception;
                        }
                    }
                );
            }
            finally
            {
                // The semaphore is released in finally, so a failed lookup does not block every
                // later lookup.
                _parentIdSemaphore.Release();
            }
            return result;
        }

        /// <summary>
        /// Class TempParentChildChildrenObserver.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <seealso cref="IChildrenObserver{T}" />
        /// <seealso cref="EntitySynchronizer.Contract.Observer.IChildrenObserver{T}" />
        private class TempParentChildChildrenObserver<T> : IChildrenObserver<T> where T : class, IEntity
        {
            /// <summary>
            /// The parent child relationship validation function
            /// </summary>
            private readonly Func<Type, bool> _parentChildRelationshipValidationFunction;
            /// <summary>
            /// The parent identifier resolver
            /// </summary>
            private readonly Func<T, Type, Task<string>> _parentIdResolvingFunction;
            /// <summary>
            /// The dependency observable
            /// </summary>
            private readonly IObservable<IEntityChild<T>> _dependencyObservable;

            /// <summary>
            /// Initializes a new instance of the <see cref="TempParentChildChildrenObserver{T}"/> class.
            /// </summary>
            /// <param name="parentChildRelationshipValidationFunction">The parent child relationship validation function.</param>
            /// <param name="parentIdResolvingFunction">The parent identifier resolver.</param>
            /// <param name="dependencyObservable">The dependency observable.</param>
            /// <exception cref="System.ArgumentNullException">
            /// parentChildRelationshipValidationFunction
            /// or
            /// parentIdResolvingFunction
            /// or
            /// dependencyObservable
            /// </exception>
            public TempParentChildChildrenObserver(
                Func<Type, bool> parentChildRelationshipValidationFunction,
                Func<T, Type, Task<string>> parentIdResolvingFunction,
                IObservable<IEntityChild<T>> dependencyObservable
            )
            {
                _parentChildRelationshipValidationFunction = parentChildRelationshipValidationFunction
                    ?? throw new ArgumentNullException(nameof(parentChildRelationshipValidationFunction));
                _parentIdResolvingFunction = parentIdResolvingFunction
                    ?? throw new ArgumentNullException(nameof(parentIdResolvingFunction));
                _dependencyObservable = dependencyObservable
                    ?? throw new ArgumentNullException(nameof(dependencyObservable));
            }

            /// <summary>
            /// Observes the children of.
            /// </summary>
            /// <typeparam name="TParent"></typeparam>
            /// <param name="parent">The parent.</param>
            /// <returns>IObservable&lt;IEntityChild&lt;T&gt;&gt;.</returns>
            /// <exception cref="System.ArgumentNullException">parent</exception>
            /// <exception cref="System.Exception"></exception>
            public IObservable<IEntityChild<T>> ObserveChildrenOf<TParent>(TParent parent) where TParent : class, IEntity
            {
                if (parent is null)
                {
                    throw new ArgumentNullException(nameof(parent));
                }

                // The parent type is checked once per subscription request. An unsupported type
                // throws at once, not on each child event.
                if (!_parentChildRelationshipValidationFunction(typeof(TParent)))
                {
                    throw new Exception($"Type {typeof(TParent).Name} cannot depends on {typeof(T).Name}");
                }

                // The id is read once here, so every later comparison uses the parent's id at
                // subscription time.
                var parentId = parent.Id;
                return _dependencyObservable
                    .Where(child => child != null)
                    .Where(child =>
                    {
                        // Deleted children pass without a parent check, so every subscriber
                        // receives every deletion, whichever parent it belongs to.
                        if (child.Action == DependencyAction.Removed)
                        {
                            return true;
                        }

                        // This blocks the event thread until the parent id is resolved. The event
                        // passes only when that id exactly equals the subscribed parent's id.
                        return Task.Run(() => _parentIdResolvingFunction(child.Entity, typeof(TParent))).Result == parentId;
                    });
            }
        }
    }
}

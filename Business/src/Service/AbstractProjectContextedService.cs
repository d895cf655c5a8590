using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Manager;
using Business.Contract.Model;
using Business.Contract.Model.Project;
using Business.Contract.Model.User;
using Business.Context.Project;
using Business.Extension;
using Business.Model.EntityConverter;
using Business.Provider;
using Business.Service.ErrorTracking;
using EntitySynchronizer.Contract.Observer;
using Realms;
using DependencyAction = EntitySynchronizer.Contract.Observer.DependencyAction;
using IProject = Business.Contract.Model.Project.IProject;
using ITeam = Business.Contract.Model.Team.ITeam;

namespace Business.Service
{
    /// <summary>
    /// This is a base for services that read the open project's realm and publish converted domain
    /// entities.
    /// </summary>
    internal abstract class AbstractProjectContextedService
    {
        private readonly IBusinessContextManager _businessContextManager;
        private readonly ICurrentProjectContextProvider _currentProjectContextProvider;
        private readonly INonCriticalServiceErrorTrackingService _nonCriticalServiceErrorTrackingService;

        public AbstractProjectContextedService(IBusinessContextManager businessContextManager,
            ICurrentProjectContextProvider currentProjectContextProvider,
            INonCriticalServiceErrorTrackingService nonCriticalServiceErrorTrackingService)
        {
            _businessContextManager = businessContextManager;
            _currentProjectContextProvider = currentProjectContextProvider;
            _nonCriticalServiceErrorTrackingService = nonCriticalServiceErrorTrackingService;
        }

        protected IUser CurrentUser => _businessContextManager.CurrentUser;

        protected ITeam CurrentTeam => _businessContextManager.CurrentTeam;

        protected IProject CurrentProject => _businessContextManager.CurrentProject;

        /// <summary>
        /// This reads the provider on every access and is not cached, so services follow project
        /// switches.
        /// </summary>
        protected IProjectContext CurrentProjectContext => _currentProjectContextProvider.GetCurrentProjectContext();

        protected INonCriticalServiceErrorTrackingService NonCriticalServiceErrorTrackingService =>
            _nonCriticalServiceErrorTrackingService;

        /// <summary>
        /// Each access resolves the current project context again, so work goes to whichever
        /// project is open at call time.
        /// </summary>
        private Data.RealmDatabase.Service.Realm.IRealmService ProjectRealmService => CurrentProjectContext.ProjectRealmService;

        /// <summary>
        /// Convert a Realm entity using the specified converter and the provided converter context 
        /// and force the resolution of the entity if it is a proxy with an async resolution method.
        /// </summary>
        /// <typeparam name="TRealmEntity">The type of the Realm entity input</typeparam>
        /// <typeparam name="TConverted">The type of the converted output entity</typeparam>
        /// <param name="entity">The realm entity to convert</param>
        /// <param name="converter">The converter that will convert the entity</param>
        /// <param name="conversionContext">The conversion contexte that can cache the converted entity for further conversions</param>
        /// <returns>The converted and resolved entity</returns>
        protected TConverted ConvertAndResolveRealmEntity<TRealmEntity, TConverted>(TRealmEntity entity,
            IEntityConverter<TRealmEntity, TConverted> converter, ConversionContext conversionContext = null)
            where TRealmEntity : class, IRealmObjectBase where TConverted : class, IEntity
        {
            // Only a context created here is disposed here. A caller's context must outlive this
            // call because bulk conversion passes the same one for every entity.
            var locallyCreatedContext = conversionContext == null;
            if(locallyCreatedContext)
            {
                conversionContext = ConversionContext.CreateNew();
            }

            // Result blocks until the proxy is resolved. A failure surfaces as an
            // AggregateException, not as the original exception.
            var convertedEntity = converter.Convert(entity, conversionContext)
                .ResolveAsync().Result;

            // If conversion throws, this dispose is skipped and a locally created context is not
            // disposed.
            if(locallyCreatedContext)
            {
                conversionContext.Dispose();
            }

            return convertedEntity;
        }

        /// <summary>
        /// Convert all Realm entities using the specified converter and the provided converter context 
        /// and force the resolution of the entities if they is a proxy with an async resolution method.
        /// </summary>
        /// <typeparam name="TRealmEntity">The type of the Realm entities input</typeparam>
        /// <typeparam name="TConverted">The type of the converted output entities</typeparam>
        /// <param name="realmEntities">The list Realm entities to convert</param>
        /// <param name="converter">The converter that will convert the entities</param>
        /// <param name="conversionContext">The conversion contexte that can cache the converted entities for further conversions</param>
        /// <returns>The list of converted and resolved entities</returns>
        protected IEnumerable<TConverted> BulkConvertAndResolveRealmEntities<TRealmEntity, TConverted>(IEnumerable<TRealmEntity> realmEntities,
            IEntityConverter<TRealmEntity, TConverted> converter, ConversionContext conversionContext = null)
            where TRealmEntity : class, IRealmObjectBase where TConverted : class, IEntity
        {
            // A context created here is never disposed by this method, unlike in the single and
            // error-handling variants.
            if(conversionContext == null)
            {
                conversionContext = ConversionContext.CreateNew();
            }

            // All conversions start before any is awaited and share one conversion context. The
            // first failure faults Task.WhenAll and GetResult rethrows it, so one bad entity fails
            // the whole batch.
            return Task.WhenAll(realmEntities.Select(e =>
                    converter.Convert(e, conversionContext)
                        .ResolveAsync()))
                .GetAwaiter().GetResult();
        }

        /// <summary>
        /// Convert all Realm entities using the specified converter and the provided converter context 
        /// and force the resolution of the entities if they is a proxy with an async resolution method.
        /// Entity conversion error are handled by logging them instead of failing the entire bulk convertion.
        /// </summary>
        /// <typeparam name="TRealmEntity">The type of the Realm entities input</typeparam>
        /// <typeparam name="TConverted">The type of the converted output entities</typeparam>
        /// <param name="realmEntities">The list Realm entities to convert</param>
        /// <param name="converter">The converter that will convert the entities</param>
        /// <param name="conversionContext">The conversion contexte that can cache the converted entities for further conversions</param>
        /// <returns>The list of converted and resolved entities</returns>
        protected IEnumerable<TConverted> BulkConvertAndResolveRealmEntitiesWithErrorHandling<TRealmEntity, TConverted>(IEnumerable<TRealmEntity> realmEntities,
            IEntityConverter<TRealmEntity, TConverted> converter, ConversionContext conversionContext = null)
            where TRealmEntity : class, IRealmObjectBase where TConverted : class, IEntity
        {
            // Only a context created here is disposed at the end. A caller-supplied context stays
            // owned by the caller so it can keep caching across calls.
            var locallyCreatedContext = conversionContext == null;
            if(conversionContext == null)
            {
                conversionContext = ConversionContext.CreateNew();
            }

            var result = new List<TConverted>();
            foreach(var entity in realmEntities)
            {
                try
                {
                    // Each entity is converted on its own, so an exception in one conversion or
                    // resolution is caught below and the loop goes on with the next entity.
                    var convertedEntity = ConvertAndResolveRealmEntity(entity, converter, conversionContext);
                    result.Add(convertedEntity);
                }
                catch(Exception ex)
                {
                    // A failed entity is logged and left out of the result, so the returned list
                    // can be shorter than the input. It is empty if every entity fails or the
                    // input is empty.
                    _nonCriticalServiceErrorTrackingService.TrackNonCriticalError(ex, null);
                }
            }

            if(locallyCreatedContext)
            {
                conversionContext.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Performs a predicate search on the project realm of the current project and then convert
        /// all matching result to the specified converted entity.
        /// </summary>
        /// <typeparam name="TRealmEntity">The type of the realm entity on which to perform the search</typeparam>
        /// <typeparam name="TConverted">The converted entity type</typeparam>
        /// <param name="predicate">The predicate to filter the realm entities</param>
        /// <param name="converter">The converter that will convert the realm entities</param>
        /// <returns>A list of converted matching entities</returns>
        protected IEnumerable<TConverted> SimpleRealmSearchAndBulkConvert<TRealmEntity, TConverted>(Expression<Func<TRealmEntity, bool>> predicate,
            IEntityConverter<TRealmEntity, TConverted> converter, Func<IEnumerable<TRealmEntity>, IEnumerable<TRealmEntity>> resultDecorator = null)
            where TRealmEntity : class, IRealmObject where TConverted : class, IEntity
        {
            return ExecuteInProjectRealm(realm =>
            {
                // The search runs inside the project realm's thread callback. Conversion is done
                // there too because Realm objects cannot be used outside the thread that opened
                // the realm.
                var matches = realm.Search(predicate);

                if(resultDecorator != null)
                {
                    // The decorator can reorder, filter or page the matches before conversion, and
                    // it runs on the realm thread too.
                    matches = resultDecorator(matches);
                }

                // Results are converted eagerly inside the callback so no live Realm objects
                // escape the realm thread.
                return BulkConvertAndResolveRealmEntities(matches, converter);
            });
        }

        /// <summary>
        /// Performs a predicate search on the project realm of the current project and then convert
        /// all matching result to the specified converted entity.
        /// </summary>
        /// <typeparam name="TRealmEntity">The type of the realm entity on which to perform the search</typeparam>
        /// <typeparam name="TConverted">The converted entity type</typeparam>
        /// <param name="predicate">The predicate to filter the realm entities</param>
        /// <param name="converter">The converter that will convert the realm entities</param>
        /// <returns>A list of converted matching entities</returns>
        protected Task<IEnumerable<TConverted>> SimpleRealmSearchAndBulkConvertAsync<TRealmEntity, TConverted>(
            Expression<Func<TRealmEntity, bool>> predicate, IEntityConverter<TRealmEntity, TConverted> converter,
            Func<IEnumerable<TRealmEntity>, IEnumerable<TRealmEntity>> resultDecorator = null)
            where TRealmEntity : class, IRealmObject where TConverted : class, IEntity
        {
            return ExecuteInProjectRealmAsync(realm =>
            {
                var matches = realm.Search(predicate);

                if(resultDecorator != null)
                {
                    matches = resultDecorator(matches);
                }

                // The conversion is finished before the task completes, so the returned entities
                // do not depend on the realm.
                return BulkConvertAndResolveRealmEntities(matches, converter);
            });
        }

        /// <summary>
        /// Performs a predicate search on the project realm of the current project and then convert
        /// all matching result to the specified converted entity.
        /// Entity conversion error are handled by logging them instead of failing the entire bulk convertion.
        /// </summary>
        /// <typeparam name="TRealmEntity">The type of the realm entity on which to perform the search</typeparam>
        /// <typeparam name="TConverted">The converted entity type</typeparam>
        /// <param name="predicate">The predicate to filter the realm entities</param>
        /// <param name="converter">The converter that will convert the realm entities</param>
        /// <returns>A list of converted matching entities</returns>
        protected IEnumerable<TConverted> SimpleRealmSearchAndBulkConvertWithErrorHandling<TRealmEntity, TConverted>(
            Expression<Func<TRealmEntity, bool>> predicate, IEntityConverter<TRealmEntity, TConverted> converter,
            Func<IEnumerable<TRealmEntity>, IEnumerable<TRealmEntity>> resultDecorator = null)
            where TRealmEntity : class, IRealmObject where TConverted : class, IEntity
        {
            return ExecuteInProjectRealm(realm =>
            {
                var matches = realm.Search(predicate);

                if(resultDecorator != null)
                {
                    matches = resultDecorator(matches);
                }

                // Unlike the plain variant, conversion failures are logged and skipped here, not
                // thrown.
                return BulkConvertAndResolveRealmEntitiesWithErrorHandling(matches, converter);
            });
        }

        /// <summary>
        /// Performs a predicate search on the project realm of the current project and then convert
        /// all matching result to the specified converted entity.
        /// Entity conversion error are handled by logging them instead of failing the entire bulk convertion.
        /// </summary>
        /// <typeparam name="TRealmEntity">The type of the realm entity on which to perform the search</typeparam>
        /// <typeparam name="TConverted">The converted entity type</typeparam>
        /// <param name="predicate">The predicate to filter the realm entities</param>
        /// <param name="converter">The converter that will convert the realm entities</param>
        /// <returns>A list of converted matching entities</returns>
        protected Task<IEnumerable<TConverted>> SimpleRealmSearchAndBulkConvertWithErrorHandlingAsync<TRealmEntity,
            TConverted>(
            Expression<Func<TRealmEntity, bool>> predicate, IEntityConverter<TRealmEntity, TConverted> converter,
            Func<IEnumerable<TRealmEntity>, IEnumerable<TRealmEntity>> resultDecorator = null)
            where TRealmEntity : class, IRealmObject where TConverted : class, IEntity
        {
            return ExecuteInProjectRealmAsync(realm =>
            {
                var matches = realm.Search(predicate);

                if(resultDecorator != null)
                {
                    matches = resultDecorator(matches);
                }

                return BulkConvertAndResolveRealmEntitiesWithErrorHandling(matches, converter);
            });
        }

        /// <summary>
        /// Every realm access in derived services should go through these helpers so it runs on the
        /// project realm's own thread.
        /// </summary>
        protected void ExecuteInProjectRealm(Action<Realm> action)
        {
            ProjectRealmService.ExecuteInRealmThread(action);
        }

        protected Task ExecuteInProjectRealmAsync(Action<Realm> action)
        {
            return ProjectRealmService.ExecuteInRealmThreadAsync(action);
        }

        protected TResult ExecuteInProjectRealm<TResult>(Func<Realm, TResult> func)
        {
            return ProjectRealmService.ExecuteInRealmThread(func);
        }

        protected Task<TResult> ExecuteInProjectRealmAsync<TResult>(Func<Realm, TResult> func)
        {
            return ProjectRealmService.ExecuteInRealmThreadAsync(func);
        }

        protected IObservable<IEnumerable<TEntity>> CreateEntityEventAwareObservableEntityCollection<TEntity>(
            Func<IEnumerable<TEntity>> initialCollectionFactory, IObservable<IEntityChild<TEntity>> entityEventOb)
            where TEntity : IEntity
            => CreateEntityEventAwareObservableEntityCollection(() => Task.FromResult(initialCollectionFactory()), entityEventOb);

        /// <summary>
        /// Creates an observable collection of entities, starting from the initial collection and
        /// updated with each entity event (added or removed entities).
        /// </summary>
        /// <typeparam name="TEntity">The type of the entities in the collection</typeparam>
        /// <param name="initialCollectionFactory">The factory providing the initial collection</param>
        /// <param name="entityEventOb">The observable of the entity events</param>
        /// <returns>An observable emitting the collection each time it changes</returns>
        protected IObservable<IEnumerable<TEntity>> CreateEntityEventAwareObservableEntityCollection<TEntity>(
            Func<Task<IEnumerable<TEntity>>> initialCollectionFactory, IObservable<IEntityChild<TEntity>> entityEventOb)
            where TEntity : IEntity
        {
            // The initial collection is loaded once and turned into one List that every later
            // event mutates in place. Each emission hands out a copy of that list, so a subscriber
            // that keeps an earlier emission does not see it change afterwards.
            return initialCollectionFactory()
                .ToObservable()
                .Select(e => e.ToList())
                .CombineLatest(entityEventOb.StartWith(default(IEntityChild<TEntity>)),
                    (initial, entityEvent) => ApplyEntityEventToEnumerable(entityEvent, initial))
                .Where(result => result.refresh)
                .Select(result => (IEnumerable<TEntity>)result.enumerable.ToList());
        }

        /// <summary>
        /// Based on a source collection apply the result of an entity event i.e. add or remove from the source
        /// collection depending on the event action and the related entity.
        ///
        /// Return a notification bool to track changes.
        /// </summary>
        /// <typeparam name="TEntity">The type of the entities in the collection</typeparam>
        /// <param name="entityEvent">The entity event to apply</param>
        /// <param name="sourceCollection">The collection to update</param>
        /// <returns>The updated collection and whether it changed</returns>
        private (IEnumerable<TEntity> enumerable, bool refresh) ApplyEntityEventToEnumerable<TEntity>(
            IEntityChild<TEntity> entityEvent, ICollection<TEntity> sourceCollection)
        {
            // This means entityEvents has not been initialized yet
            if(entityEvent == null)
            {
                // The null event is the StartWith placeholder, so the unchanged initial collection
                // is emitted once.
                return (sourceCollection, true);
            }

            var entity = entityEvent.Entity;
            var refresh = false;
            switch(entityEvent.Action)
            {
                case DependencyAction.Added:
                    // Added always appends, even if an equal entity is already present, so a
                    // repeated Added event leaves a duplicate in the list.
                    sourceCollection.Add(entity);
                    refresh = true;
                    break;
                case DependencyAction.Removed:
                    // Remove returns false when the entity is absent, so refresh stays false and
                    // no emission follows. Matching relies on the entity's equality, and only the
                    // first equal item is removed.
                    refresh = sourceCollection.Remove(entity);
                    break;
            }

            return (sourceCollection, refresh);
        }
    }
}

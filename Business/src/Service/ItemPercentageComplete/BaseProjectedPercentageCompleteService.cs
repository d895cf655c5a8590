/*
 * Works out an item's percentage complete, optionally reading and writing a cached projection in
 * the project's projection realm, and leaves the actual calculation to subclasses. A one-slot
 * semaphore lets only one evaluation per instance run at a time. When caching is allowed, a stored
 * projection is returned as is. Otherwise any old projection is removed, the item template's total
 * field weighting is read, and the subclass computes the value. The result can then be cached and
 * announced on a subject as a (projectId, itemId) pair.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Context.Project;
using Business.Contract.Manager;
using Business.Extension.Context;
using Business.Extension.Projection.PercentageComplete;
using Common.Extension;
using Data.RealmDatabase.Model.Projection.PercentageComplete;
using EntitySynchronizer.Contract.Entity;
using Realms;

namespace Business.Service.ItemPercentageComplete
{
    internal abstract class BaseProjectedPercentageCompleteService<TEntity> : IInternalItemPercentageCompleteService<TEntity>
    {
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IProjectContextProvider _projectContextProvider;
        private readonly System.Threading.SemaphoreSlim _semaphore;

        protected BaseProjectedPercentageCompleteService(IBusinessContextManager businessContextManager, IProjectContextProvider projectContextProvider)
        {
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;
            // With one slot, another evaluation on this instance cannot interleave its remove,
            // compute and add steps with this one.
            _semaphore = new System.Threading.SemaphoreSlim(initialCount: 1);
            _percentageCompleteChangedSubject = new System.Reactive.Subjects.Subject<(string projectId, string itemId)>();
        }

        protected IBusinessContextManager BusinessContextManager => _businessContextManager;
        protected IProjectContextProvider ProjectContextProvider => _projectContextProvider;

        /// <summary>
        /// Combined with the item id to build the percentage-complete projection id, so each
        /// subclass keeps its own projections.
        /// </summary>
        protected abstract string ItemPercentageCompleteTypeProjectionKey { get; }
        /// <summary>
        /// Combined with the item's template id to find the total field weighting projection.
        /// </summary>
        protected abstract string ItemTemplateTotalFieldWeightingProjectionKey { get; }

        public async Task<double?> EvaluatePercentageCompleteAsync(TEntity entity, EvaluationOptions options)
        {
            try
            {
                await _semaphore.WaitAsync();

                IProjectContext projectContext = _projectContextProvider.GetProjectContext(_businessContextManager);
                string entityId = GetItemId(entity);
                string projectionId = RealmItemPercentageCompleteProjection.GetId(ItemPercentageCompleteTypeProjectionKey, entityId);

                if (options.UseCache)
                {
                    // Attempt to retrieve from projection cache
                    (bool successful, double? result) = await projectContext.ProjectProjectionRealmService.ExecuteInRealmThreadAsync(realm =>
                    {
                        RealmItemPercentageCompleteProjection projection = realm.Find<RealmItemPercentageCompleteProjection>(projectionId);
                        if (projection == null)
                            return (false, default(double?));

                        // A found projection counts as a hit even when it holds a negative value,
                        // which is read back as null. For example, a stored -1 returns (true,
                        // null), so null is returned without recomputing.
                        return (true, projection.PercentageComplete >= 0 ? projection.PercentageComplete : default(double?));
                    });

                    if (successful)
                        return result;
                }

                // Evaluate and find projection
                double? totalFieldWeighting = await projectContext.ProjectProjectionRealmService.ExecuteInRealmThreadAsync(realm =>
                {
                    RealmItemPercentageCompleteProjection projection = realm.Find<RealmItemPercentageCompleteProjection>(projectionId);
                    if (projection != null)
                    {
                        // The old projection is removed before recomputing. If CacheEvaluatedValue
                        // is false, nothing is re-added, so the next cached lookup misses.
                        realm.Write(() => realm.Remove(projection));
                    }

                    RealmItemTemplateTotalFieldWeightingProjection calculationBasis = realm.Find<RealmItemTemplateTotalFieldWeightingProjection>(RealmItemTemplateTotalFieldWeightingProjection.GetId(ItemTemplateTotalFieldWeightingProjectionKey, GetItemTemplateId(entity)));
                    // A missing template projection, or one not compatible with percentage
                    // complete, gives a null weighting to the subclass.
                    if (calculationBasis == null || calculationBasis.IsTemplateCompatibleWithPercentageComplete() == false)
                        return default(double?);

                    return calculationBasis.TotalFieldWeighting;
                });

                double? evaluatedPercentageComplete = await GetPercentageCompleteAsync(entity, totalFieldWeighting);
                
                // Cache evaluated value
                if (options.CacheEvaluatedValue)
                {
                    await projectContext.ProjectProjectionRealmService.ExecuteInRealmThreadAsync(realm =>
                    {
                        // A null result is stored as -1, which the cached lookup above turns back
                        // into null.
                        RealmItemPercentageCompleteProjection newProjection = RealmItemPercentageCompleteProjection.Create(ItemPercentageCompleteTypeProjectionKey, entityId, evaluatedPercentageComplete ?? -1);
                        realm.Write(() => realm.Add(newProjection));
                    });
                }

                // Notify percentage complete changed
                if (options.NotifyPercentageCompleteChanged)
                {
                    // The project id is null when the context has no project.
                    _percentageCompleteChangedSubject.OnNext((projectContext.Project?.Id, entityId));
                }

                return evaluatedPercentageComplete;
            }
            finally
            {
                // Released in finally so that an exception in any step does not leave later
                // evaluations waiting forever.
                _semaphore.Release();
            }
        }

        private readonly System.Reactive.Subjects.ISubject<(string projectId, string itemId)> _percentageCompleteChangedSubject;
        /// <summary>
        /// Exposes the same subject that evaluations publish to, so subclasses can subscribe to it
        /// or push their own changes.
        /// </summary>
        protected System.Reactive.Subjects.ISubject<(string projectId, string itemId)> PercentageCompleteChangedSubject => _percentageCompleteChangedSubject;

        public abstract string GetItemId(TEntity entity);
        public abstract string GetItemTemplateId(TEntity entity);
        /// <summary>
        /// totalFieldWeighting is null when the template projection is missing or not compatible.
        /// </summary>
        protected abstract Task<double?> GetPercentageCompleteAsync(TEntity entity, double? totalFieldWeighting);
    }
}

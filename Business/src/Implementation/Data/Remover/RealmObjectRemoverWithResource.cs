/*
 * Wraps another realm object remover so that removing a record also deletes the resource described
 * for it, unless that resource is a preset. Remove resolves the project context from the realm's
 * configuration and asks the resource identifier for the record's description. It then schedules
 * DeleteResourceAsync either for after the project's running synchronization or at once on the
 * thread pool. The inner remover is always called afterwards, and its result is returned whether
 * or not a resource was found or deleted.
 */
using Business.Context.Project;
using Business.Resource;
using Common;
using Common.Extension;
using Common.Contract.Logger;
using Data.RealmDatabase.Model;
using Data.RealmDatabase.Remover;
using Realms;
using System;
using System.Threading.Tasks;
using Business.Contract.Model;

namespace Business.Implementation.Data.Remover
{
    class RealmObjectRemoverWithResource<TRealmObject, TEntity> : IRealmObjectRemover<TRealmObject>
        where TRealmObject : class, IRealmObject, IRealmEntity
        where TEntity : IEntity
    {
        private readonly ILogger _logger;
        private readonly IRealmObjectRemover<TRealmObject> _innerRemover;
        private readonly Func<RealmConfigurationBase, IProjectContext> _projectContextProvider;
        private readonly IRealmEntityResourceIdentifier _realmEntityResourceIdentifier;
        private readonly IProjectSynchronizationScheduler _projectSynchronizationScheduler;

        public RealmObjectRemoverWithResource(ILogger logger,
            IRealmObjectRemover<TRealmObject> innerRemover,
            Func<RealmConfigurationBase, IProjectContext> projectContextProvider,
            IRealmEntityResourceIdentifier realmEntityResourceIdentifier,
            IProjectSynchronizationScheduler projectSynchronizationScheduler)
        {
            logger.AssertNotNull(nameof(logger));
            innerRemover.AssertNotNull(nameof(innerRemover));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            realmEntityResourceIdentifier.AssertNotNull(nameof(realmEntityResourceIdentifier));
            projectSynchronizationScheduler.AssertNotNull(nameof(projectSynchronizationScheduler));

            _logger = logger;
            _innerRemover = innerRemover;
            _projectContextProvider = projectContextProvider;
            _realmEntityResourceIdentifier = realmEntityResourceIdentifier;
            _projectSynchronizationScheduler = projectSynchronizationScheduler;
        }

        public bool Remove(Realm realm, TRealmObject record, RemovalType removalType = RemovalType.Cascading)
        {
            // The id is read before anything else, so the log messages and the deferred deletion
            // need only this string and not the record, which the inner remover may already have
            // removed by the time they run.
            var recordId = record.Id;
            IExtendedResourceDescription resourceDescription = null;
            IProjectContext projectContext = null;
            try
            {
                _logger.Debug(
                    "Trying to get resource description associated to [" + typeof(TEntity).Name + ": " + recordId + "]");

                projectContext = _projectContextProvider(realm.Config);

                resourceDescription = _realmEntityResourceIdentifier.GetResourceDescription(record,
                    projectContext.User, projectContext.Project);
            }
            catch (Exception ex)
            {
                // Failures here are only logged: the description stays null, and so does
                // projectContext if the provider threw, so no resource is deleted but the record
                // is still removed below.
                _logger.Error(
                    "Cannot get resource description associated to [" + typeof(TEntity).Name + ": " + recordId + "]");
                _logger.Error(ex);
            }

            // Passes only when a description was found and it is not a preset: for a null
            // description ?? yields true, and the negation makes the test false.
            if (!(resourceDescription?.IsPresetResource ?? true) && projectContext != null)
            {
                var project = projectContext.Project;

                // While syncing, the deletion waits in the scheduler until the synchronization
                // handle finishes; otherwise it starts at once and is not awaited.
                if (_projectSynchronizationScheduler.IsProjectSynchronizing(project))
                {
                    _projectSynchronizationScheduler.ExecuteTaskWhenSynchronizationIsSuccessful(project,
                        () => DeleteResourceAsync(recordId, projectContext, resourceDescription));
                }
                else
                {
                    Task.Run(() => DeleteResourceAsync(recordId, projectContext, resourceDescription));
                }
            }

            return _innerRemover.Remove(realm, record, removalType);
        }

        /// <summary>
        /// Errors are caught and logged, so the unawaited task never faults; success is logged only
        /// when the resource existed and the delete call returned true.
        /// </summary>
        private async Task DeleteResourceAsync(string recordId,
            IProjectContext projectContext,
            IExtendedResourceDescription resourceDescription)
        {
            try
            {
                var resourceService = projectContext.ResourceService;

                var exist = resourceService.Exists(resourceDescription);

                if (exist)
                {
                    // exist is reused to hold the delete result, so a missing resource and a false
                    // return both skip the success log.
                    exist = await resourceService.DeleteResourceAsync(resourceDescription);
                }

                if (exist)
                {
                    _logger.Debug(
                        "Resource associated to [" + typeof(TEntity).Name + ": " + recordId +
                        "] --> successfully deleted");
                }
            }
            catch (Exception ex)
            {
                _logger.Error(
                    "Cannot delete Resource associated to [" + typeof(TEntity).Name + ": " + recordId + "]");
                _logger.Error(ex);
            }
        }
    }
}

/*
 * Finalizes a synchronization session by logging it and running every injected finalizer action
 * against the shared realm synchronization context. FinalizeAsync starts all actions together and
 * returns a task that completes when all have finished. With no actions it completes at once.
 */
using Business.Contract.Service.Project.Synchronization;
using Business.Contract.Service.User;
using Business.Implementation.Synchronization.Context;
using Common.Contract.Logger;
using Common.Extension;
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalreRen.RDrive.Synchronization.Contract;

namespace Business.Implementation.Synchronization
{
    internal class SynchronizationFinalizer : ISynchronizationFinalizer
    {
        private readonly ILogger _logger;
        private readonly IList<ISynchronizationFinalizerAction> _finalizerActions;
        private readonly IRealmSynchronizationContext _realmSynchronizationContext;

        public SynchronizationFinalizer(
            [NotNull] ILogger logger,
            [NotNull] IEnumerable<ISynchronizationFinalizerAction> finalizerActions,
            [NotNull] IRealmSynchronizationContext realmSynchronizationContext)
        {
            _logger = logger.AssertNotNull(nameof(logger));
            // ToList fixes the action set once, so a lazily produced sequence is not enumerated
            // again on each finalization.
            _finalizerActions = finalizerActions.AssertNotNull(nameof(finalizerActions)).ToList();
            _realmSynchronizationContext = realmSynchronizationContext.AssertNotNull(nameof(realmSynchronizationContext));
        }

        public Task FinalizeAsync(IProject project, ISynchronizationSession synchronizationSession)
        {
            _logger.Debug($"Finalizing sync session {synchronizationSession.Id}, for project {project.Code}");

            // WhenAll enumerates the Select, calling every ExecuteAsync before any is awaited, so
            // the actions run concurrently. If one fails, the returned task faults only after the
            // rest have completed.
            return Task.WhenAll(_finalizerActions
                .Select(action => action.ExecuteAsync(_realmSynchronizationContext)));
        }
    }
}

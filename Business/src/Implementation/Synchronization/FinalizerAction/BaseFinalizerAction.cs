/*
 * Base class for synchronization finalizer actions. It holds a required logger and wraps each
 * subclass's ExecuteInternalAsync in a debug-level timed log scope. Callers go through
 * ExecuteAsync, and subclasses implement only ExecuteInternalAsync and may log through Logger.
 */
namespace Business.Implementation.Synchronization.FinalizerAction
{
    using Business.Implementation.Synchronization.Context;
    using Common.Contract.Logger;
    using Common.Extension;
    using System.Threading.Tasks;

    internal abstract class BaseFinalizerAction : ISynchronizationFinalizerAction
    {
        private readonly ILogger _logger;

        protected BaseFinalizerAction(ILogger logger)
        {
            logger.AssertNotNull(nameof(logger));

            _logger = logger;
        }

        protected ILogger Logger => _logger;

        public async Task ExecuteAsync(IRealmSynchronizationContext realmSynchronizationContext)
        {
            // The timing scope is disposed only after the awaited work ends, so the logged time
            // spans the whole asynchronous action, including one that ends by throwing.
            using (_logger.Time("Executing", LogLevel.Debug))
            {
                await ExecuteInternalAsync(realmSynchronizationContext);
            }
        }

        public abstract Task ExecuteInternalAsync(IRealmSynchronizationContext realmSynchronizationContext);
    }
}

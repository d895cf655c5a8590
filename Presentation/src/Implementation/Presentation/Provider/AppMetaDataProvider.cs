/*
 * Gathers metadata from every injected collector concurrently, each under its own timeout and
 * error handler, and drops the entries that produced nothing. A failing collector is logged under
 * its runtime type name and yields null, so it does not fault the combined task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.Provider
{
    internal class AppMetaDataProvider : IAppMetaDataProvider
    {
        /// <summary>
        /// Each collector gets 500 ms; a slow or failing collector is skipped, not fatal.
        /// </summary>
        private static TimeSpan _metaDataCollectionTimeout = TimeSpan.FromMilliseconds(500);

        private readonly ILogger _logger;
        private readonly IEnumerable<IMetaDataCollector> _metaDataCollectors;

        public AppMetaDataProvider(ILogger logger, IEnumerable<IMetaDataCollector> metaDataCollectors)
        {
            logger.AssertNotNull(nameof(logger));
            metaDataCollectors.AssertNotNull(nameof(metaDataCollectors));

            _logger = logger;
            _metaDataCollectors = metaDataCollectors;
        }

        /// <summary>
        /// Collectors run in parallel on the thread pool, and the results come back in collector
        /// order.
        /// </summary>
        public Task<IEnumerable<global::Presentation.Contract.Provider.MetaData>> CollectMetaDataAsync()
        {
            // WhenAll keeps input order; because the continuation runs only on completion, a
            // faulted WhenAll leaves the returned task canceled instead of holding results.
            return Task
                .WhenAll(_metaDataCollectors.Select(c => Task.Run(async () =>
                {
                    try
                    {
                        return await c.CollectMetaDataAsync().AwaitWithTimeout(_metaDataCollectionTimeout).ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        _logger.Error($"{c.GetType().Name} - {ex}");
                        // The continuation's filter drops this null, along with any null a
                        // collector returns itself.
                        return null;
                    }
                })))
                .ContinueWith(t => t.Result.Where(m => m != null), TaskContinuationOptions.OnlyOnRanToCompletion);
        }
    }
}

/*
 * Gathers metadata for a sync session and for a single sync attempt from two separate metadata
 * providers and reshapes each provider's MetaData items into a dictionary keyed by item name. Both
 * collect methods share one conversion path and differ only in which provider they call; the
 * session id is used just for the log line. Awaits use ConfigureAwait(false), so the conversion
 * may run off the calling context.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Business.Delegate;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Business.Delegate
{
    /// <inheritdoc />
    public class BusinessSynchronizationSessionManagerDelegate : IBusinessSynchronizationSessionManagerDelegate
    {
        private readonly ILogger _logger;

        private readonly IAppMetaDataProvider _synchronizationSessionMetaDataProvider;

        private readonly IAppMetaDataProvider _synchronizationSessionAttemptMetaDataProvider;

        public BusinessSynchronizationSessionManagerDelegate(ILogger logger,
                                                             IAppMetaDataProvider synchronizationSessionMetaDataProvider,
                                                             IAppMetaDataProvider
                                                                 synchronizationSessionAttemptMetaDataProvider)
        {
            // Only the two providers are checked; the logger is stored as given.
            synchronizationSessionMetaDataProvider.AssertNotNull(nameof(synchronizationSessionMetaDataProvider));

            synchronizationSessionAttemptMetaDataProvider.AssertNotNull(nameof(
                                                                            synchronizationSessionAttemptMetaDataProvider));

            _logger = logger;
            _synchronizationSessionMetaDataProvider = synchronizationSessionMetaDataProvider;
            _synchronizationSessionAttemptMetaDataProvider = synchronizationSessionAttemptMetaDataProvider;
        }

        /// <inheritdoc />
        public async Task<IDictionary<string, object>> CollectSynchronizationSessionMetaDataAsync()
        {
            _logger.Debug("Collection sync session meta data");
            var metaData = await _synchronizationSessionMetaDataProvider.CollectMetaDataAsync().ConfigureAwait(false);
            return Convert(metaData);
        }

        /// <inheritdoc />
        public async Task<IDictionary<string, object>> CollectSynchronizationSessionAttemptMetaDataAsync(
            string sessionId)
        {
            _logger.Debug($"Collection sync session attempt meta data for session [Id: {sessionId}]");
            // The attempt provider is called without the session id, so its metadata cannot vary
            // with the session asked for.
            var metaData =
                await _synchronizationSessionAttemptMetaDataProvider.CollectMetaDataAsync().ConfigureAwait(false);
            return Convert(metaData);
        }

        private static IDictionary<string, object> Convert(IEnumerable<MetaData> metaData)
        {
            // A null result from a provider becomes an empty dictionary instead of an exception.
            if (metaData is null)
            {
                return new Dictionary<string, object>();
            }

            // Each item becomes one entry: its MultiAttr dictionary when present, otherwise its
            // SingleAttr value boxed as object, so an item named "A" with SingleAttr "x" yields
            // {"A": "x"}. Two items with the same name make ToDictionary throw an
            // ArgumentException.
            return metaData.ToDictionary(m => FormatToCamelCase(m.Name),
                m => m.MultiAttr != null
                    ? m.MultiAttr.ToDictionary(kvp => FormatToCamelCase(kvp.Key), kvp => kvp.Value)
                    : (object) m.SingleAttr);
        }

        /// <summary>
        /// Returns the key unchanged, so names keep the provider's spelling; it is applied to both
        /// item names and nested MultiAttr keys.
        /// </summary>
        private static string FormatToCamelCase(string key)
        {
            return key;
        }
    }
}

/*
 * Keeps the server base URL in a string key-value store under a fixed key, with an in-memory copy
 * in front of it. The getter loads from storage on first read, and the setter writes through to
 * storage before updating the copy. Both block the calling thread on the storage's async calls.
 */
using Common.Contract.Logger;
using Common.Contract.Storage;
using Common.Extension;
using Presentation.Contract.Manager;

namespace Presentation.Implementation.Presentation.Manager
{
    public class PersistentConfigurationManager : IConfigurationManager
    {
        internal static string _persistentConfigurationManagerStorageKey = "PersistentConfigurationManagerStorageKey";

        private readonly ILogger _logger;
        private readonly IStorageService<string, string> _storageService;

        private string _serverBaseURLCache;

        public PersistentConfigurationManager(ILogger logger, IStorageService<string, string> storageService)
        {
            logger.AssertNotNull(nameof(logger));
            storageService.AssertNotNull(nameof(storageService));

            _logger = logger;
            _storageService = storageService;
        }

        public string ServerBaseURL
        {
            get
            {
                // A null cache means nothing has been loaded yet. If storage also returns null,
                // every later read goes back to storage.
                if (_serverBaseURLCache == null)
                {
                    _serverBaseURLCache = _storageService.RestoreAsync(_persistentConfigurationManagerStorageKey).GetAwaiter().GetResult();
                }

                return _serverBaseURLCache;
            }
            set
            {
                // The check is made against the cache only. Before the first read the cache is
                // null, so setting null is skipped without touching storage.
                if (_serverBaseURLCache == value)
                {
                    return;
                }

                _logger.Trace($@"Saving serverBaseURL '{value}'...");
                _storageService.SaveAsync(_persistentConfigurationManagerStorageKey, value).GetAwaiter().GetResult();
                // The cache is updated only after the save returns, so if the save throws, the
                // cache keeps its old value.
                _serverBaseURLCache = value;
            }
        }
    }
}

using Business.Service.ContentEncryption;
using Common.Contract.Logger;
using Common.Extension;
using Realms;
using Realms.Schema;
using System;

namespace Business.Context
{
    /// <summary>
    /// Builds the encrypted Realm configuration shared by concrete providers, which supply only the
    /// schema types.
    /// </summary>
    internal abstract class AbstractRealmConfigurationProvider : IRealmConfigurationProvider
    {
        private readonly ILogger _logger;
        private readonly IRealmEncryptionKeyProvider _realmEncryptionKeyProvider;

        protected abstract Type[] RealmObjects { get; }

        /// <summary>
        /// Gets the realm encryption key provider.
        /// </summary>
        /// <value>The realm encryption key provider.</value>
        protected IRealmEncryptionKeyProvider RealmEncryptionKeyProvider => _realmEncryptionKeyProvider;

        /// <summary>
        /// Gets the schema version.
        /// </summary>
        /// <value>The schema version.</value>
        /// <remarks>Increment this to migrate to a new version of the realm. See: https://realm.io/docs/dotnet/latest/#migrations </remarks>
        protected ulong SchemaVersion => 31;

        public AbstractRealmConfigurationProvider(ILogger logger, IRealmEncryptionKeyProvider realmEncryptionKeyProvider)
        {
            logger.AssertNotNull(nameof(logger));
            realmEncryptionKeyProvider.AssertNotNull(nameof(realmEncryptionKeyProvider));

            _logger = logger;
            _realmEncryptionKeyProvider = realmEncryptionKeyProvider;
        }

        public RealmConfiguration GetRealmConfiguration(string dbPath)
        {
            // The key is fetched synchronously on every call, so this blocks the caller until the
            // async provider finishes.
            byte[] key = RealmEncryptionKeyProvider.GetRealmEncryptionKeyAsync().Result;

            return new RealmConfiguration(dbPath) { SchemaVersion = SchemaVersion, EncryptionKey = key, Schema = RealmObjects, ShouldCompactOnLaunch = (ulong totalBytes, ulong usedBytes) =>
            {
                // 200 * 1024 * 1024 = 209,715,200 bytes.
                const double maxSize = (200 * 1024 * 1024);
                // Note: realm internally rounds file size to nearest page size(mostly 4096, but this may vary per-platform)
                double usedPercentage = (double)usedBytes / totalBytes;

                // Compact after the file reaches 200 MB and when less than 80% of the space is in use.
                bool shouldCompact = (totalBytes > maxSize) && (usedPercentage < 0.8);
                // A positive decision is logged at Warning so that compactions stand out in the
                // logs.
                _logger.Log(shouldCompact ? LogLevel.Warn : LogLevel.Info,
                    $"DB at [{dbPath}] should compact -> {shouldCompact} [totalBytes: {totalBytes}, bytesUsed: {usedBytes}]");
                return shouldCompact;
            }};
        }
    }
}

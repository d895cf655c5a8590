/*
 * Tells the business layer whether content encryption is on, taken from a feature flag, and reads
 * or stores the content key in secure storage under one fixed entry name.
 */
using System.Threading.Tasks;
using ApplicationService.Contract.Storage;
using Business.Delegate;
using Common.Extension;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Business.Delegate
{
    public class BusinessContentEncryptionConfigurationDelegate : IBusinessContentEncryptionConfigurationDelegate
    {
        /// <summary>
        /// Both the getter and the setter use this single secure storage entry, so only one content
        /// key is kept at a time.
        /// </summary>
        private const string _encryptionKeyRetrivalKey = "ContentEncryptionKey";

        private readonly IFeatureFlagProvider _featureFlagProvider;

        private readonly ISecureStorageService _secureStorageService;

        public BusinessContentEncryptionConfigurationDelegate(IFeatureFlagProvider featureFlagProvider,
                                                              ISecureStorageService secureStorageService)
        {
            featureFlagProvider.AssertNotNull(nameof(featureFlagProvider));
            secureStorageService.AssertNotNull(nameof(secureStorageService));
            _featureFlagProvider = featureFlagProvider;
            _secureStorageService = secureStorageService;
        }

        /// <inheritdoc cref="IBusinessContentEncryptionConfigurationDelegate.ContentEncryptionEnabled"/>
        public bool ContentEncryptionEnabled => _featureFlagProvider.ContentEncryptionEnabled;

        public Task<string> GetEncryptionKey()
        {
            // With the flag off no secure storage read happens and the caller gets a null key,
            // even if a key was stored earlier.
            if (!ContentEncryptionEnabled)
            {
                return Task.FromResult<string>(null);
            }

            return _secureStorageService.GetAsync(_encryptionKeyRetrivalKey);
        }

        public Task SetEncryptionKey(string key)
        {
            // Saving is not gated by the flag, so a key can be stored while encryption is switched
            // off.
            return _secureStorageService.SaveAsync(_encryptionKeyRetrivalKey, key);
        }
    }
}

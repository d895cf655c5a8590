/*
 * Registers the Syncfusion license key from the Android build config at startup. If the key is
 * null or empty, it logs a warning and registers nothing.
 */
using Common.Contract.Logger;
using Common.Extension;
using Syncfusion.Licensing;
using TalreRen.Forms.Droid.Config;

namespace TalreRen.Forms.Droid.Initializer
{
    public class SyncFusionBootstrapperAppInitializer : IBoostrapperAppInitializer
    {
        private readonly ILogger _logger;
        private readonly IAndroidBuildConfigProvider _buildConfigProvider;
        public SyncFusionBootstrapperAppInitializer(ILogger logger,
            IAndroidBuildConfigProvider buildConfigProvider)
        {
            logger.AssertNotNull(nameof(logger));
            buildConfigProvider.AssertNotNull(nameof(buildConfigProvider));

            _logger = logger;
            _buildConfigProvider = buildConfigProvider;
        }

        public int Priority => 0;

        public void Init()
        {
            var key = _buildConfigProvider.SyncFusionLicenseKey;

            if (string.IsNullOrEmpty(key))
            {
                _logger.Warn($"SyncFusion key is not provided");
                return;
            }

            // The key is registered exactly as read from the build config, with no trimming or
            // further validation.
            SyncfusionLicenseProvider.RegisterLicense(key);
        }

    }
}
